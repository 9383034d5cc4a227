/*
 * Picks and plays a rewarded video from three ad SDKs and keeps the pacing state around ads. Show
 * refreshes each network's readiness into Available, plays the first ready one, and reports
 * completion through the caller's handler. Unity Ads reports through a per-show callback, while
 * AdColony and Vungle report through one-shot event handlers that unsubscribe themselves. Banner
 * calls go to SoldeFen.AdMob, and the interstitial methods only move the time and count pacing
 * state, skipping premium users.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    static string[] ADS = new string[]
    {
        "UnityAds", "AdColony", "Vungle"
    };

    public const int None = -1;
	public const int eUnityAds = 0;
	public const int eAdColony = 1;
	public const int eVungle = 2;
	public const int Count = 3;
    public const int iCount = 2;

    private const long AD_INTERVAL = 60 * 3;
    private const int LEVEL_LIMIT = 15;
    private const long VIDEO_AD_INTERVAL = 60 * 5;

    public static AdsManager Instance { get; private set; }

    public int Index { get; private set; }

    private long lastVideoAd;
    public int VideoAdInterval
    {
        // Time left until the next video is allowed, in TimeManager.CurrentTime units; zero or
        // below means one is due. With lastVideoAd 1000 and the current time 1100 it returns 1000
        // + 300 - 1100 = 200.
        get { return (int)(lastVideoAd + VIDEO_AD_INTERVAL - TimeManager.CurrentTime); }
    }

    void Awake ()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("UNITY_ADS_GAME_ID");
        }

        Vungle.init("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID", "");
        AdColony.Configure("0.0.1", "ADCOLONY_APP_ID", "ADCOLONY_ZONE_ID");
        Index = 0;

        UpdateInterstitialShowCount();

        // Once the clock syncs, lastVideoAd is backdated by a full VIDEO_AD_INTERVAL, so
        // VideoAdInterval reads 0 at that moment.
        TimeManager.Instance.AfterSync((time) =>
        {
            lastVideoAd = time - VIDEO_AD_INTERVAL;
        });
    }

    public bool IsAvailable()
    {
        // Each CheckAds call runs in full, so all three entries of Available are refreshed even
        // when an earlier network is ready.
        bool result = CheckAds(eUnityAds);
        result |= CheckAds(eAdColony);
        result |= CheckAds(eVungle);
        return result;
    }

    public bool CheckAds(int index)
    {
        bool available = false;
        switch (index)
        {
            case eUnityAds:
                available = Advertisement.IsReady();
                break;
            case eVungle:
                available = Vungle.isAdvertAvailable();
                break;
            case eAdColony:
                available = AdColony.IsVideoAvailable("ADCOLONY_ZONE_ID");
                break;
        }

        // index must be 0 to Count - 1; the write to Available throws for any other value.
        Available[index] = available;
        return available;
    }

    private bool[] Available = new bool[Count];

    public delegate void EventHandler();
    private event EventHandler onAdsEnd;
    public void Show(EventHandler onAdsEnd)
    {
        IsAvailable();
        // Takes the first ready network in index order: Unity Ads, then AdColony, then Vungle.
        // With none ready, the loop leaves Index at eVungle, and the Vungle branch still runs.
        for (int i = 0; i < Count; ++i)
        {
            Index = i;
            if (Available[Index])
                break;
        }

		switch (Index)
		{
			case eUnityAds:
				ShowOptions option = new ShowOptions();
				// Skipped or failed Unity Ads views never reach onAdsEnd.
				option.resultCallback = (result) =>
				{
					if (result == ShowResult.Finished)
					{
						if (onAdsEnd != null)
							onAdsEnd();
					}
				};

				Advertisement.Show(null, option);
				break;
			case eAdColony:
				// The handler is kept in a field because the static SDK events carry no per-call
				// state, and the end handlers remove their own subscription so each show adds only
				// one.
				this.onAdsEnd = onAdsEnd;
				AdColony.OnVideoFinished += OnAdcolonyEnd;
				AdColony.ShowVideoAd("ADCOLONY_ZONE_ID");
				break;
			case eVungle:
				this.onAdsEnd = onAdsEnd;
				Vungle.onAdEndedEvent += OnVungleEnd;
				Vungle.playAd(false, "", 6);
				break;
		}

        // Only a Show with an ad ready counts as a watched ad.
        if (Available[Index])
        {
            lastVideoAd = TimeManager.CurrentTime;
            AppData.AdsCount++;
            UserData.Current.QuestCount[(int)UserData.eQuest.WATCH_AD]++;
			Fabric.Answers.Answers.LogCustom("Show Video", null);
        }
    }

    private void OnAdcolonyEnd(bool ad_shown)
    {
        AdColony.OnVideoFinished -= OnAdcolonyEnd;
        if (ad_shown)
        {
            if (onAdsEnd != null)
            {
                onAdsEnd();
            }
        }
    }

    void OnVungleEnd()
    {
        // Unlike the AdColony path, this calls onAdsEnd on every ad end, with no completion flag
        // to check.
        Vungle.onAdEndedEvent -= OnVungleEnd;
        if (onAdsEnd != null)
        {
            onAdsEnd();
        }
    }

    public void ShowBottom()
    {
		SoldeFen.AdMob.Instance.ShowBanner();
        bottomBanner = 1;
    }

    public void HideBottom()
    {
		SoldeFen.AdMob.Instance.HideBanner();
        bottomBanner = 0;
    }

    int bottomBanner = None;

    int interstitialIndex = 2;

    public enum eInterstitialInterval
    {
        Time,
        Count,
    }

    private long lastAdTime;
    public void ShowInterstitial(eInterstitialInterval interval)
    {
        if (AppData.Premium == false)
        {
            switch (interval)
            {
                case eInterstitialInterval.Time:
                    ShowInterstitialByTime();
                    break;
                case eInterstitialInterval.Count:
                    ShowInterstitialByCount();
                    break;
            }
        }
    }

    private void ShowInterstitialByTime()
    {
        // The first call only starts the clock. Later calls at level 15 or above restart it once
        // more than AD_INTERVAL (180) has passed since the last restart.
        if (lastAdTime == 0)
        {
            lastAdTime = TimeManager.CurrentTime;
        }
        else if (UserData.Current.Level >= LEVEL_LIMIT)
        {
            if (TimeManager.CurrentTime - lastAdTime > AD_INTERVAL)
            {
                lastAdTime = TimeManager.CurrentTime;
            }
        }
    }

    private int lastCount, showCount;
    private void ShowInterstitialByCount()
    {
        if (UserData.Current.Level >= LEVEL_LIMIT)
        {
            // Only calls at level 15 or above are counted. On the third,
            // UpdateInterstitialShowCount sets the count back to 0, so the cycle repeats every
            // three calls.
            lastCount++;
            if (lastCount == showCount)
            {
                UpdateInterstitialShowCount();
            }
        }
    }

    void UpdateInterstitialShowCount()
    {
        showCount = 3;
        lastCount = 0;
    }
}
