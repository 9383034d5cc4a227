/*
 * Manages rabbit rooms: a scroller with one cell per room plus a trailing empty-room cell, the
 * baby and mate counters, and selling babies for coins. Baby counts are stored per room in
 * UserData.CaveBabies and mirrored in BabyCount. Room cells tracked in rooms are told to add a
 * baby only when they are in view. After each time sync, time spent paused grants babies to every
 * occupied room.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

public class RoomPanel : MonoBehaviour, IEnhancedScrollerDelegate {
    public static RoomPanel Instance { get; private set; }

    public GameObject prefabBaby;
    public UIRoomItem prefabRoomItem;
    public EnhancedScroller scroller;
    public Text txtMateCount;
    public Text[] txtBabyCount;
    public Text txtTotalSellCount;

    private int mateCount;
    /// <summary>
    /// The MateCount and BabyCount setters refresh their labels on every assignment, including the
    /// resets in Awake.
    /// </summary>
    public int MateCount {
        get { return mateCount; }
        set {
            mateCount = value;
            txtMateCount.text = mateCount.ToString();
        }
    }
    private int babyCount;
    public int BabyCount {
        get { return babyCount; }
        set {
            babyCount = value;
            // Both baby labels receive the same localized text.
            txtBabyCount[0].text = txtBabyCount[1].text = GoogleDocsLocalization.Instance.Format("rabbit_count", babyCount);
        }
    }
    private const int BABY_BONUS_INTERVAL = 60;
    private const int BABY_BONUS_MAX = 60;

    /// <summary>
    /// Maps a room index to the cell view last created for it; IsRoomVisible also checks the
    /// scroller range before using an entry.
    /// </summary>
    private Dictionary<int, UIRoomItem> rooms = new Dictionary<int, UIRoomItem>();

    void Awake() {
        Instance = this;
        MateCount = 0;
        BabyCount = 0;

        scroller.Delegate = this;
    }

    void Start() {
        UserDataManager.AddIntValueChangedHandler(UserData.KEY_TOTAL_SELL_COUNT, OnTotalSellCountChanged);
        TimeManager.Instance.AfterEverySync(OnTimeSync);

        // update total sell count
        txtTotalSellCount.text = UserData.Current.TotalSellCount.ToString("N0");

        // update baby count
        for (int i = 0; i < UserData.Current.Cave; i++) {
            // A CaveMate of -1 marks an empty room; only occupied rooms add to the count.
            if (UserData.Current.CaveMate[i] != -1) {
                BabyCount += UserData.Current.CaveBabies[i];
            }
        }
    }

    private void OnTimeSync(long time) {
        // A PausedTime of 0 means no pause was recorded, so no bonus is given.
        if (TimeManager.PausedTime == 0) {
            return;
        }

        long diff = time - TimeManager.PausedTime;
        // A diff of 150 gives 150 / 60 = 2 babies per occupied room; a diff of 7200 is capped at
        // 60.
        int count = Mathf.Min((int)diff / BABY_BONUS_INTERVAL, BABY_BONUS_MAX);
        int total = 0;
        if (count > 0) {
            for (int i = 0; i < UserData.Current.Cave; i++) {
                if (UserData.Current.CaveMate[i] != -1) {
                    for (int j = 0; j < count; j++) {
                        AddBabyRoom(i);
                    }
                    // total sums over rooms, so 2 babies in each of 3 occupied rooms reports 6.
                    total += count;
                }
            }

            if (total > 0) {
                UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format("message_rabbit_birth", total));
            }
        }
    }

    void OnDestroy() {
        UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_TOTAL_SELL_COUNT, OnTotalSellCountChanged);
    }

    private void OnTotalSellCountChanged(int value) {
        txtTotalSellCount.text = UserData.Current.TotalSellCount.ToString("N0");
    }

    public int EmptyRoomCount {
        get {
            int count = 0;
            for (int i = 0; i < UserData.Current.Cave; i++) {
                if (UserData.Current.CaveMate[i] == -1) {
                    count++;
                }
            }
            return count;
        }
    }

    public void NewRoom() {
        // Adding a room increments Cave and reloads the scroller, so the empty-room cell moves one
        // place down.
        UserData.Current.Cave++;
        scroller.ReloadData();
    }

    public void AddBaby(int index) {
        // MateSlot maps a mate to its room; -1 means the mate has no room, and nothing is added.
        int room = UserData.Current.MateSlot[index];
        if (room != -1) {
            RoomPanel.Instance.BabyCount++;
            UserData.Current.CaveBabies[room]++;
            UserData.Current.TotalBabies++;

            if (IsRoomVisible(room)) {
                rooms[room].AddBaby();
            }
        }
    }

    /// <summary>
    /// Adds straight to a room, without the mate lookup done in AddBaby.
    /// </summary>
    public void AddBabyRoom(int room) {
        RoomPanel.Instance.BabyCount++;
        UserData.Current.CaveBabies[room]++;
        UserData.Current.TotalBabies++;

        if (IsRoomVisible(room)) {
            rooms[room].AddBaby();
        }
    }

    public int SellRabbits(int room, int rabbits) {
        int income = DataManager.Mate.GetData(UserData.Current.CaveMate[room]).income;

        // Coins are floored after scaling by the room's booster: 3 rabbits at income 7 with
        // booster 1.5 give floor(31.5) = 31.
        int coin = Mathf.FloorToInt(rabbits * income * Booster(room));

        UserData.Current.TotalSellCount += rabbits;
        UserData.Current.Coin += coin;
        UserData.Current.TotalBabyCoin += coin;
        RoomPanel.Instance.BabyCount -= rabbits;
        UserData.Current.CaveBabies[room] -= rabbits;
        return coin;
    }

    public void TutorialSecondRoom()
    {
        rooms[1].OnBtnInterior(1);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // The extra cell after the last room is the empty-room entry.
        return UserData.Current.Cave + 1;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 214f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Indices past the last room return the shared UIEmptyRoomItem.Instance.
        if (dataIndex < UserData.Current.Cave)
        {
            var item = scroller.GetCellView(prefabRoomItem) as UIRoomItem;
            item.Init(dataIndex);
            // The entry is replaced because the scroller can hand out a different cell for a room
            // it has shown before.
            if (rooms.ContainsKey(dataIndex))
            {
                rooms[dataIndex] = item;
            }
            else
            {
                rooms.Add(dataIndex, item);
            }
            return item;
        }
        else
        {
            return UIEmptyRoomItem.Instance;
        }
    }

    // business functions
    public float Booster(int room) {
        // The booster starts at 1 and adds the value of each owned interior, so interiors worth
        // 0.2 and 0.3 give 1.5.
        float booster = 1f;
        for (int i = 0; i < DataManager.Interior.Count; i++) {
            if (UserData.Current.HaveInterior[room][i]) {
                booster += DataManager.Interior.GetData(i).value;
            }
        }
        return booster;
    }

    private bool IsRoomVisible(int room)
    {
        // A room counts as visible only inside the scroller's current data range and only once
        // registered in rooms.
        return room >= scroller.StartDataIndex && room <= scroller.EndDataIndex && rooms.ContainsKey(room);
    }
}
