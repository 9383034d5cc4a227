/*
 * Runs rabbit production and the rabbit list. Every frame, each opened rabbit, or the form it
 * evolved into, builds up its cooldown, sped up by the rabbit booster and by fever; when the
 * cooldown completes, its income is added to the Rabbit total and to its BabyTotal. After each
 * time sync it credits offline income once per run and reschedules a 24-hour local push; pausing
 * the app reschedules the push and resuming cancels all notifications. It also rotates broadcast
 * tips, calls UserController.Update every 10 seconds, and supplies cells and the tutorial hand to
 * an EnhancedScroller.
 */
using EnhancedUI.EnhancedScroller;
using SoldeFen;
using System;
using UnityEngine;

using UnityEngine.UI;

public class RabbitListPanel : MonoBehaviour, EnhancedUI.EnhancedScroller.IEnhancedScrollerDelegate {
    public static RabbitListPanel Instance { get; private set; }

    const double NOTI_TIME = 24*60*60;

    /// <summary>
    /// At this rate, 10,000 seconds away earn one round of income.
    /// </summary>
    const double OFFLINE_RATE = 1f / 10000;

    const float TIP_INTERVAL = 15;
    const float SCORE_INTERVAL = 10;

    public EnhancedScroller scroller;
    public RabbitCellView cell;
    public RectTransform tmHand;

    RabbitData.Data[] data;

    public Text txtChat;
    public Text txtTip;

    /// <summary>
    /// Both timers start full, so the first tip and the first update happen on the first frame.
    /// </summary>
    float timeTip = TIP_INTERVAL;
    float timeScore = SCORE_INTERVAL;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        scroller.Delegate = this;

        data = DataManager.Rabbit.GetList().ToArray();

        cell.gameObject.SetActive(false);

        TimeManager.Instance.AfterEverySync(OnTimeSync);
    }

    bool launched;
    void OnTimeSync(long time)
    {
        // A PausedTime of 0 ends the handler early, skipping both the offline credit and the push
        // scheduling.
        if (TimeManager.PausedTime == 0)
        {
            return;
        }

        // The income total adds up each opened rabbit's Income times the booster, whatever its
        // cooldown length.
        double income = 0;
        for (int i = 0, max = UserData.Current.RabbitOpened; i < max; i++)
        {
            income += data[i].Income * UserData.Current.RabbitBooster;
        }

        double offline = income;
        // The credit applies only on the first sync of this run, after more than 10 minutes away.
        // With an income of 100 and 2 hours away (7200 s), offline = 100 × 7200 / 10000 = 72.
        // Absences longer than 24 hours are capped, so the credit is at most 8.64 times the
        // income. Amounts below 1 are not credited, but launched is still set.
        if (!launched && time - TimeManager.PausedTime > 10*60)
        {
            offline *= Mathf.Clamp(time - TimeManager.PausedTime, 0, (float)NOTI_TIME) * OFFLINE_RATE;

            if (offline >= 1)
            {
                UserData.Current.Rabbit += offline; UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format("message_rabbit_birth", offline.ToMetricPrefixString()));
            }
            launched = true;
        }

        UpdatePush();
    }

    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            UpdatePush();
        }
        else
        {
            AndroidNotificationManager.Instance.CancelAllLocalNotifications();
        }
    }

    public void UpdatePush()
    {
        // Pending notifications are cleared before one is scheduled 86,400 seconds ahead, and it
        // is scheduled only when push messages are enabled.
        AndroidNotificationManager.Instance.CancelAllLocalNotifications();

        if (AppData.PushMessage)
            UserData.Current.RabbitPush = AndroidNotificationManager.Instance.ScheduleLocalNotification(GoogleDocsLocalization.Instance.Get("title"), GoogleDocsLocalization.Instance.Get("push_rabbit_waiting"), (int)NOTI_TIME);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return UserData.RABBIT_COUNT;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 100;
    }

    void Update()
    {
        float delta = Time.deltaTime;

        timeTip += delta;

        if (timeTip >= TIP_INTERVAL)
        {
            timeTip -= TIP_INTERVAL;
            txtTip.text = GoogleDocsLocalization.Instance.Get("tip_broadcast_" + UnityEngine.Random.Range(0, 6).ToString("00"));
        }

        timeScore += delta;
        if (timeScore >= SCORE_INTERVAL)
        {
            timeScore -= SCORE_INTERVAL;

            UserController.Update(new pBase(), res =>
            {
            });
        }

        // While a wolf is visible, production and the booster countdown stop; the tip and update
        // timers above keep running.
        if (UIWolf.Instance.Visible)
        {
            return;
        }

        if (UserData.Current.RabbitBoosterTime > 0)
        {
            UserData.Current.RabbitBoosterTime -= delta;

            HUDPanel.Instance.barRabbitBooster.value = UserData.Current.RabbitBoosterTime;
            HUDPanel.Instance.txtRabbitBooster.text = TimeManager.ToString(UserData.Current.RabbitBoosterTime, TimeManager.TimeFormat.MS);

            if (UserData.Current.RabbitBoosterTime <= 0)
            {
                HUDPanel.Instance.itemRabbitBooster[0].SetActive(false);
                HUDPanel.Instance.itemRabbitBooster[1].SetActive(false);
            }

            // Both the booster and fever multiply elapsed time: with a booster value of 2 during
            // fever, each real second counts as 20 toward cooldowns.
            delta *= UserData.Current.RabbitBoosterValue;
        }

        if (MatePanel.Instance.IsFever)
        {
            delta *= 10;
        }

        for (int i = 0, max = UserData.Current.RabbitOpened; i < max; i++)
        {
            int index = i;

            // While the slot's RabbitEvolve value is 2 it follows evolveTo, through whole chains,
            // so the cooldown and income come from the last form reached.
            while (UserData.Current.RabbitEvolve[index] == 2)
            {
                index = data[index].evolveTo;
            }

            float cooltime = UserData.Current.RabbitCooltime[index];

            cooltime += delta;
            if (cooltime >= data[index].cooltime)
            {
                double gain = data[index].Income * UserData.Current.RabbitBooster;

                UserData.Current.Rabbit += gain;
                UserData.Current.BabyTotal[index] += gain;
                // The cooldown resets to 0 instead of keeping the excess, so a rabbit pays at most
                // once per frame.
                cooltime = 0;

                // After any payout, every opened rocket with a non-negative count gets two Launch
                // calls while the Rabbit total is positive.
                for (int j = 0, jMax = UserData.Current.RocketOpened; j < jMax; j++)
                {
                    double rabbitCount = UserData.Current.RocketRabbitCount[j];
                    if (rabbitCount >= 0 && UserData.Current.Rabbit > 0)
                    {
                        LauncherPanel.Instance.Launch(j);
                        LauncherPanel.Instance.Launch(j);
                    }
                }
            }

            UserData.Current.RabbitCooltime[index] = cooltime;
        }

        scroller.RefreshActiveCellViews();
    }

    public static bool IsCheckOpened { get; private set; }

    public void CheckOpened()
    {
        // Cell views can read IsCheckOpened as true only while this refresh call runs.
        IsCheckOpened = true;
        scroller.RefreshActiveCellViews();
        IsCheckOpened = false;
    }

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		RabbitCellView cellView = scroller.GetCellView (cell) as RabbitCellView;
		
		cellView.Init (dataIndex);

        // The tutorial hand is moved onto the first cell when the quest text is hidden, and onto
        // the second cell, now shown, when it is visible, so the hand follows whichever recycled
        // view holds that row.
        if (dataIndex == 0 && !MatePanel.Instance.txtQuest.gameObject.activeInHierarchy)
        {
            tmHand.SetParent(cellView.transform);
            tmHand.localScale = Vector3.one;
        }
        else if (dataIndex == 1 && MatePanel.Instance.txtQuest.gameObject.activeInHierarchy)
        {
            tmHand.SetParent(cellView.transform);
            tmHand.gameObject.SetActive(true);
            tmHand.localScale = Vector3.one;
        }
        
		return cellView;
	}

    public void OnChatToggle(bool isOn)
    {
        // An active toggle hides the tip ticker and labels itself OFF.
        txtChat.text = isOn ? "OFF" : "ON";
        txtTip.gameObject.SetActive(!isOn);
    }
}
