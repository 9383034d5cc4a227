/*
 * Lists daily and total quests in one grid by switching between two row sets built in Start. A
 * TimeManager timer handler drives the daily reset, the play-time counter and the countdown.
 * RefreshItems hides the rows of the tab being left and initializes the chosen tab's rows from
 * DataManager. Check scans both quest lists for a claimable reward and lights the notification dot
 * of the tab that is not open. TimeCheck runs on each tick: it clears daily progress when the date
 * changes, counts play time and shows the time left until local midnight.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class QuestPopup : BasePopup
{
    public static QuestPopup Instance
    {
        get;
        private set;
    }

    public Transform tmGrid;
    public Text txtTime;
    public RectTransform tmHand;
    public ScrollToSelected scroll;

    public UIQuestItem prefab;
    /// <summary>
    /// These are the daily rows, indexed by position in DataManager's daily list. MoveHand maps a
    /// quest counter id minus 1001 onto this index.
    /// </summary>
    UIQuestItem[] items;

    public UIQuestItem prefabTotal;
    UIQuestItem[] totalItems;

    public Toggle[] tabs;

    public GameObject objTimer;

    /// <summary>
    /// Element 0 marks the daily tab and element 1 the total tab, matching the tab index that
    /// OnBtnTab receives.
    /// </summary>
    public GameObject[] imgNoti;

    /// <summary>
    /// Only RefreshItems changes this value.
    /// </summary>
    public QuestData.eType Type
    {
        get;
        private set;
    }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        animate = false;

        for (int i = 0; i < imgNoti.Length; ++i)
        {
            // The dots start hidden. Check turns them on and OnBtnTab turns them off.
            imgNoti[i].SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();

        // Rechecks the rows of the open tab.
        for (int i = 0; i < DataManager.Quest.GetCount(Type); i++)
        {
            (Type == QuestData.eType.Daily ? items : totalItems)[i].Check();
        }

        // The store and ranking popups are closed if open, so neither stays up beside the quest
        // list.
        if (StorePopup.Instance.Visible)
        {
            StorePopup.Instance.OnBtnCancel();
        }

        if (RankingPopup.Instance.Visible)
        {
            RankingPopup.Instance.OnBtnCancel();
        }

        // One tick runs at once so the countdown and the date reset are current when the popup
        // appears. This call also raises the PlayTime counter by one step.
        TimeCheck(TimeManager.CurrentTime);
    }

    /// <summary>
    /// Both row sets are created once, parented under the same grid and left inactive. Their sizes
    /// come from DataManager's counts at start.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        int count = DataManager.Quest.GetCount(QuestData.eType.Daily);

        items = new UIQuestItem[count];

        for (int i = 0; i < count; i++)
        {
            UIQuestItem item = Instantiate(prefab);
            item.transform.SetParent(tmGrid);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            items[i] = item;

            item.gameObject.SetActive(false);
        }

        count = DataManager.Quest.GetCount(QuestData.eType.Total);

        totalItems = new UIQuestItem[count];

        for (int i = 0; i < count; i++)
        {
            UIQuestItem item = Instantiate(prefabTotal);
            item.transform.SetParent(tmGrid);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            totalItems[i] = item;

            item.gameObject.SetActive(false);
        }

        RefreshItems(Type);

        // TimeCheck runs once per timer tick; the PlayTime counter is raised on each call, and index 7
        // divides it by 60.
        SSingleton<TimeManager>.Instance.AddTimerHandler(TimeCheck);
    }

    void TimeCheck(long time)
    {
        // The daily reset depends only on the date value from TimeManager.GetDate, not on the time
        // of day.
        int date = TimeManager.GetDate(time, true);

        if (UserData.Current.QuestDate != date)
        {
            UserData.Current.QuestDate = date;

            // Counter ids 1001-1009 belong to the daily quests, so nine entries are zeroed:
            // Quest[0..8] and QuestCount[1001..1009].
            for (int i = 1001; i < 1010; ++i)
            {
                UserData.Current.Quest[i - 1001] = 0;
                UserData.Current.QuestCount[i] = 0;
            }

            // The open tab is re-initialized so the zeroed progress shows.
            RefreshItems(Type);

            HUDPanel.Instance.CheckQuest(0);
        }

        // 600 ticks equals 10 minutes, because quest index 7 compares count / 60 against its goal.
        // 300 ticks, i.e. 5 minutes, shows the ranking hint once, guarded by the TUTORIAL_RANKING flag.
        ++UserData.Current.QuestCount[(int)Quest.eQuest.PlayTime];
        if(UserData.Current.QuestCount[(int)Quest.eQuest.PlayTime] == 600)
        {
            HUDPanel.Instance.CheckQuest(0);
        }
        else if (UserData.Current.QuestCount[(int)Quest.eQuest.PlayTime] == 300 && !UserData.Current.Tutorials[UserData.TUTORIAL_RANKING])
        {
            UserData.Current.Tutorials[UserData.TUTORIAL_RANKING] = true;
            MenuPanel.Instance.ShowHand((int)MenuPanel.eButton.Status);
            FieldPanel.Instance.imgHandRanking.SetActive(true);
        }

        if (Type == QuestData.eType.Daily)
        {
            items[7].Check();

            // time is treated as seconds since the Unix epoch. The resulting DateTime has no kind,
            // and ToLocalTime treats that as UTC.
            DateTime dateTime = new DateTime(new DateTime(1970, 1, 1).Ticks + time * TimeSpan.TicksPerSecond);
            dateTime = dateTime.ToLocalTime();

            // This computes the time to the next local midnight with borrows. For 22:15:40,
            // seconds = 20, minutes = (60-15-1)%60 = 44 and hours = (24-22-1)%24 = 1, giving
            // 01:44:20. At exactly 00:00:00 every part is 0.
            int seconds = (60 - dateTime.Second) % 60;
            int minutes = (60 - dateTime.Minute - (seconds > 0 ? 1 : 0)) % 60;
            int hours = (24 - dateTime.Hour - (minutes > 0 || seconds > 0 ? 1 : 0)) % 24;

            txtTime.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
    }

    /// <summary>
    /// Rows are hidden according to the old Type before the new one is assigned, so the tab being
    /// left goes dark. DataManager's list must not be longer than the row array built in Start.
    /// </summary>
    void RefreshItems(QuestData.eType type)
    {
        if (Type == QuestData.eType.Daily)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < totalItems.Length; i++)
            {
                totalItems[i].gameObject.SetActive(false);
            }
        }

        Type = type;

        objTimer.SetActive(Type == QuestData.eType.Daily);

        List<QuestData.Data> tmpList = DataManager.Quest.GetList(Type);

        for (int i = 0; i < tmpList.Count; ++i)
        {
            UIQuestItem item = (Type == QuestData.eType.Daily ? items[i] : totalItems[i]);

            item.Init(tmpList[i]);
        }

        Check();
    }

    /// <summary>
    /// Returns true if any daily quest, or any total quest from element 1 onward, is claimable; the
    /// total scan skips element 0. Each scan stops at its first hit, and a dot lights only for the
    /// tab that is not open.
    /// </summary>
    public bool Check()
    {
        List<QuestData.Data> tmpList = DataManager.Quest.GetList(QuestData.eType.Daily);

        int count = tmpList.Count;

        bool ret = false;

        for (int i = 0; i < count; ++i)
        {
            if(Check(tmpList[i]))
            {
                ret = true;

                if(Type == QuestData.eType.Total)
                {
                    imgNoti[0].SetActive(true);
                }

                break;
            }
        }

        tmpList = DataManager.Quest.GetList(QuestData.eType.Total);

        count = tmpList.Count;

        for (int i = 1; i < count; ++i)
        {
            if (Check(tmpList[i]))
            {
                ret = true;

                if (Type == QuestData.eType.Daily)
                {
                    imgNoti[1].SetActive(true);
                }

                break;
            }
        }

        return ret;
    }

    public bool Check(QuestData.Data data)
    {
        int lvl = UserData.Current.Quest[data.index];
        // Daily counters are stored at index + 1001 and total counters at seq + 2000.
        int count = UserData.Current.QuestCount[data.type == QuestData.eType.Daily ? data.index + 1001 : data.seq + 2000];

        // Quest index 7 counts ticks, so the counter is divided by 60 with integer division. For
        // example, 359 ticks gives 5, which fails a goal of 6.
        if (data.index == 7)
        {
            // lvl is the reward step reached. Once it reaches goals.Length, the quest has no
            // further goal and nothing is claimable.
            if (lvl >= data.goals.Length)
                return false;

            if (count / 60 < data.goals[lvl])
                return false;

            return true;
        }
        else
        {
            if (lvl >= data.goals.Length)
                return false;

            if (count < data.goals[lvl])
                return false;

            return true;
        }
    }

    /// <summary>
    /// index is a daily counter id from 1001 upward. The hand marker moves under that row, and the
    /// scroll view brings the row into view.
    /// </summary>
    public void MoveHand(int index)
    {
        UIQuestItem item = items[index - 1001];

        tmHand.SetParent(item.transform);

        scroll.Select(item.gameObject);
    }

    public void OnBtnTab(int type)
    {
        // The method acts only while the toggle is on, so a call from a toggle being switched off
        // does nothing.
        if (tabs[type].isOn)
        {
            SoundManager.Instance.Play("button");

            RefreshItems((QuestData.eType)type);

            imgNoti[type].SetActive(false);
        }
    }

    public void Unselected(int index)
    {
        totalItems[index].btnReward.gameObject.SetActive(false);
    }
}
