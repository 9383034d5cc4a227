/*
 * Runs the AdMob bottom banner and interstitials as a singleton. Start matches the device model
 * against PASSED_DEVICES; a match turns every banner method into a no-op. Start then builds the
 * banner and initializes and preloads each Interstitial, and every load uses the request from
 * GetAdRequest. While an interstitial is open, game audio is paused through Sound. After it
 * closes, the next ad loads and the caller's callback runs. OnApplicationPause can show an
 * interstitial when the app resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using System;

namespace SoldeFen
{
    public class AdMob : SSingleton<AdMob>
    {
        public const int RESUME = 0;

        private static AdRequest GetAdRequest()
		{
            // Every request registers the same test device id.
            return new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();
        }


        /// <summary>
        /// Wraps one interstitial unit. isLoading keeps loads from overlapping. showOnLoad makes
        /// the next finished load show the ad at once, which is how Show works when nothing is
        /// loaded yet.
        /// </summary>
        public class Interstitial
        {
            public bool IsOpened { get; private set; }
            private InterstitialAd interstital;
            private bool showOnLoad;
            private string id;
            private Action callback;
            private bool isLoading = false;

            public Interstitial(string id)
            {
                this.id = id;
            }
           
            public void Init()
            {
                IsOpened = false;

                interstital = new InterstitialAd(id);
                interstital.OnAdLoaded += (s, e) =>
                {
                    Debug.LogFormat("Interstitial [{0}] : OnAdLoaded", id);
                    if (showOnLoad)
                    {
                        SendAnalytics();
                        interstital.Show();
                    }
                    isLoading = false;
                };
                interstital.OnAdOpening += (s, e) =>
                {
                    Debug.LogFormat("Interstitial [{0}] : OnAdOpening", id);
                    // Clearing showOnLoad here keeps a later load, such as the reload after close,
                    // from showing on its own.
                    showOnLoad = false;
                    IsOpened = true;
                    SoldeFen.AdMob.Instance.Sound(false);
                };
                interstital.OnAdFailedToLoad += (s, e) =>
                {
                    Debug.LogFormat("Interstitial [{0}] : OnAdFailedToLoad", id);
                    isLoading = false;
                };
                // Closing restores audio and starts loading the next ad right away. It then runs
                // the stored callback once, clears it, and records the close time in LastTime,
                // which OnApplicationPause checks.
                interstital.OnAdClosed += (s, e) =>
                {
                    Debug.LogFormat("Interstitial [{0}] : OnAdClosed", id);
                    IsOpened = false;
                    SoldeFen.AdMob.Instance.Sound(true);
                    isLoading = true;
                    interstital.LoadAd(AdMob.GetAdRequest());
                    if (callback != null)
                    {
                        callback();
                        callback = null;
                    }
                    SoldeFen.AdMob.Instance.LastTime = Time.time;
                };
            }

            public bool Show(Action callback)
            {
                // The callback replaces any earlier one and runs only when an ad closes. When this
                // returns false, the callback waits for the ad that showOnLoad shows after
                // loading.
                this.callback = callback;
                if (interstital.IsLoaded())
                {
                    SendAnalytics();
                    interstital.Show();
                    return true;
                }
                else
                {
                    showOnLoad = true;
                    if (!isLoading)
                        interstital.LoadAd(AdMob.GetAdRequest());
                }
                return false;
            }

            public bool IsLoaded()
            {
                return interstital.IsLoaded();
            }

            public void Load()
            {
                if (isLoading)
                    return;
                isLoading = true;
                interstital.LoadAd(AdMob.GetAdRequest());
			}

			private void SendAnalytics() {
				int adShowCount = 0;
				switch (adShowCount)
				{
					case 1:
						IgaworksManager.FirstTimeExperience("AD_banner_full1");
						IgaworksManager.Retention(string.Format("AD_banner_full{0}", adShowCount.ToString()));
						break;
					case 5:
						IgaworksManager.Retention(string.Format("AD_banner_full{0}", adShowCount.ToString()));
						break;
					case 10:
						IgaworksManager.FirstTimeExperience("AD_banner_full10over");
						IgaworksManager.Retention("AD_banner_full10over");
						break;
				}
			}
		}

        private bool bannerShowOnLoad = true;
        /// <summary>
        /// Only one unit exists, so every index parameter below must be 0; any other index throws.
        /// </summary>
        private Interstitial[] interstitials = new Interstitial[]
        {
            new Interstitial("ADMOB_INTERSTITIAL_UNIT_ID")
        };

        private string[] PASSED_DEVICES = new string[] 
        {
            "SO", "E6603", "E6653", "E6633", "E6683",
            "F5321", "F8331", "F8332", "G8231", "G8232", "G8141", "G8142",
            "F3216", "F3215", "F3212", "F3213", "F3211",
            "E5306", "E5303", "E5353",
            "D5322", "D5316", "D5303", "D5303", "D5316N",
            "G3212", "G3226", "G3221", "G3223",
            "E6633", "E6683",
            "F3313", "F3311",
            "C5502", "C5503", "C5306",
            "E2363", "E2333", "E2312",
            "aries",
            "D5833", "D5803",
            "L35h", "C6503", "C6502", "C6506",
            "D6563",
            "E6833", "E6853", "E6883",
            "D6646", "D6643", "D6653", "D6603", "D6616",
            "E6553", "E5653", "E5606", "E5603", "E5663", "E5643", "E5633"
        };

        private bool checkPassed = false;

        void Start()
        {
            // Matches by substring, so a short entry matches every model name that contains it.
            foreach (var iter in PASSED_DEVICES)
            {
                if (SystemInfo.deviceModel.Contains(iter))
                {
                    checkPassed = true;
                    break;
                }
            }

            InitBanner();
            for (int i = 0; i < interstitials.Length; ++i)
            {
                interstitials[i].Init();
                interstitials[i].Load();
            }
        }

		public void Sound(bool isOn) {
			StartCoroutine(AnimSound(isOn));
		}

		/// <summary>
		/// Audio changes wait for the end of the frame. Pausing saves SoundManager.Mute into mute
		/// before forcing it on, and resuming writes that saved value back. A resume with no prior
		/// pause therefore restores false, the field's default.
		/// </summary>
		IEnumerator AnimSound(bool isOn) {
			yield return new WaitForEndOfFrame();

			Debug.LogFormat("AnimSound {0}", isOn);
			if (isOn)
			{
				SoundManager.Instance.Mute = mute;
				Camera.main.GetComponent<AudioSource>().UnPause();
			}
			else
			{
				mute = SoundManager.Instance.Mute;
				SoundManager.Instance.Mute = true;
				Camera.main.GetComponent<AudioSource>().Pause();
			}
		}

        private BannerView BannerBottom;
        private bool bannerInit = false;
        private bool bannerLoaded = false;
        public bool IsBannerBottomLoaded { get { return bannerLoaded; } }

        public bool ShowInterstitial(int index = 0, Action callback = null)
        {
            return interstitials[index].Show(callback);
        }

        public bool InterstitialIsLoaded(int index = 0)
        {
            return interstitials[index].IsLoaded();
        }

        public bool InterstitialIsOpened()
        {
            for (int i = 0; i < interstitials.Length; ++i)
            {
                if (interstitials[i].IsOpened)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A call with no argument binds to the parameterless overload above, which checks every
        /// unit, so this one is reached only with an explicit index.
        /// </summary>
        public bool InterstitialIsOpened(int index = 0)
        {
            return interstitials[index].IsOpened;
        }

        public void LoadInterstitial(int index = 0)
        {
            interstitials[index].Load();
        }

        public bool IsVideoLoaded { get { return RewardBasedVideoAd.Instance.IsLoaded(); } }
        public float LastTime { get; set; }
        public bool IsVideoLoading { get; private set; }
        public bool IsVideoClosed { get; private set; }

        public delegate void OnVideoFinished(bool success);
        private bool showVideo;
        private OnVideoFinished onVideoFinished;
        private Action onVideoLoaded;
        private Action onVideoStarted;
        private bool mute;
        private int lastPaused = 0;

        public void AddOnVideoLoaded(Action callback)
        {
            this.onVideoLoaded += callback;
        }

        void Awake()
        {
            Init();
            _instance = this;
        }

        public void Init()
        {

        }

        public void InitBanner()
        {
            if (checkPassed) return;

            // This one model gets a banner at fixed coordinates (20, 590); every other device
            // anchors it at the bottom.
            if (SystemInfo.deviceModel.Contains("SM-G906"))
            {
                BannerBottom = new BannerView("ADMOB_BANNER_UNIT_ID", AdSize.Banner, 20, 590);
            }
            else
            {
                BannerBottom = new BannerView("ADMOB_BANNER_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
            }

            BannerBottom.OnAdLoaded += (object sender, EventArgs e) =>
            {
                Debug.Log("BOTTOM BANNER LOADED");
                bannerLoaded = true;
                bannerInit = true;
                if (bannerShowOnLoad)
                    BannerBottom.Show();
            };

            // A failed load sets bannerShowOnLoad, so the banner shows after a later successful
            // load even if HideBanner ran. It also retries after one second if no load has
            // succeeded by then.
            BannerBottom.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs e) =>
            {
                bannerShowOnLoad = true;
                Debug.Log(e.Message);
                StartCoroutine(DelayedBannerLoading());
            };

            BannerBottom.OnAdClosed += (object sender, EventArgs e) =>
            {
                BannerBottom.LoadAd(GetAdRequest());
            };

            BannerBottom.LoadAd(GetAdRequest());

            // This is false only when HideBanner ran before the banner was built, because
            // ShowBanner sets it to true before building.
            if (bannerShowOnLoad == false)
                BannerBottom.Hide();
        }

        IEnumerator DelayedBannerLoading()
        {
            yield return new WaitForSeconds(1f);
            if (bannerLoaded == false)
                BannerBottom.LoadAd(GetAdRequest());
        }

        public void ShowBanner()
        {
            if (checkPassed) return;

            this.bannerShowOnLoad = true;
            // The BannerView is built once; until it has loaded, bannerShowOnLoad shows it on load.
            if (this.BannerBottom == null)
            {
                this.InitBanner();
            }
            else if (this.bannerInit)
            {
                this.BannerBottom.Show();
            }
        }

        public void HideBanner()
        {
            if (checkPassed) return;

            this.bannerShowOnLoad = false;

            // bannerInit is set only once a load succeeds. Before that, clearing bannerShowOnLoad
            // keeps the pending load from showing the banner.
            if (this.bannerInit)
            {
                this.BannerBottom.Hide();
            }
        }

        public bool DontShow { get; set; }
        void OnApplicationPause(bool paused)
        {
            if (paused == false)
            {
                // DontShow suppresses exactly one resume and then resets.
                if (DontShow)
                {
                    DontShow = false;
                    return;
                }

                // Showing requires more than one second of Time.time since the last close,
                // IsVideoClosed, and more than 60 TimeManager.Now units since the last such show.
                // With LastTime 100, a resume at 100.5 is skipped and one at 101.2 passes the
                // first check.
                if (AdMob.Instance.LastTime + 1f < Time.time && AdMob.Instance.IsVideoClosed)
                {
                    if (lastPaused + 60 < TimeManager.Now)
                    {
                        AdMob.Instance.ShowInterstitial(0);
                        lastPaused = TimeManager.Now;
                    }
                }
            }
        }
    }
}
