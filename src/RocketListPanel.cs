/*
 * Keeps the ordered list of rocket slots, each mapped to a planet through UserData.RocketSlot, and
 * lands rockets whose arrival time has passed. Start builds the list from the planet table and
 * initialises the cell views. Update pays coins for each rocket that lands, rebuilds its launcher
 * and raises quest progress. RocketUp and RocketDown swap a rocket with its neighbour, carry its
 * rabbit count and flight data along, and write the new order back to RocketSlot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RocketListPanel : MonoBehaviour {
    public static RocketListPanel Instance { get; private set; }
    public Transform tmRockets;
    /// <summary>
    /// Cells are matched to slots by their order under tmRockets.
    /// </summary>
    private RocketCellView[] cellRockets;
    private PlanetData.Data[] planets;
    /// <summary>
    /// rockets[i] is the planet for slot i, kept in the same order as UserData.Current.RocketSlot.
    /// </summary>
    private List<PlanetData.Data> rockets;

    public GameObject imgHandNewRocket;
    public GameObject imgHandUpgrade;

    void Awake () {
        Instance = this;
    }

    void Start () {
        planets = DataManager.Planet.GetList().ToArray();
        rockets = new List<PlanetData.Data>();
        for (int i = 0; i < (int)eRocket.Max; i++) {
            // RocketSlot holds indices into the planet list, one per slot.
            rockets.Add(planets[UserData.Current.RocketSlot[i]]);
        }

        cellRockets = tmRockets.GetComponentsInChildren<RocketCellView>();
        for (int i = 0; i < (int)eRocket.Max; i++) {
            cellRockets[i].Init(i);
        }
    }

    void Update () {
        bool landed = false;

        // Only opened slots are checked.
        for (int i = 0; i < UserData.Current.RocketOpened; i++) {
            PlanetData.Data data = rockets[i];

            // A negative RocketRabbitCount marks a slot in flight. Landing also needs the planet's
            // rocket evolved to at least amplification and the arrival time reached. Setting the
            // count to 0 below makes each flight land once.
            if (UserData.Current.RocketRabbitCount[i] < 0 && UserData.Current.RocketEvolve[data.index] >= (int)eState.amplification && UserData.Current.RocketArriveTime[i] <= TimeManager.CurrentTime) {
                double rabbits = UserData.Current.RocketLaunchedRabbits[i];
                // The payout is launched rabbits times the per-rabbit reward recorded at launch,
                // so 10 rabbits at 2.5 give 25 coins.
                UserData.Current.Coin += rabbits * UserData.Current.RocketLaunchedReward[i];
                UserData.Current.RocketRabbitCount[i] = 0;

                LauncherPanel.Instance.Build(i);

                // During the quest tutorial, landed rabbits are not added to the planet's total.
                if (TutorialPopup.Instance.QuestTutorial == false) {
                    UserData.Current.PlanetRabbit[data.index] += rabbits;
                }
                landed = true;

                SoldeFen.GPGSManager.Instance.CheckAchievementPlanet(data.index);
                // Each quest counter keeps the highest planet index reached so far.
                if (UserData.Current.QuestCount[(int)eQuestAchievement.EarthRefine] < data.index) {
                    UserData.Current.QuestCount[(int)eQuestAchievement.EarthRefine] = data.index;
                }
                if (UserData.Current.QuestCount[(int)eQuestAchievement.JupiterBalance] < data.index) {
                    UserData.Current.QuestCount[(int)eQuestAchievement.JupiterBalance] = data.index;
                }
                if (UserData.Current.QuestCount[(int)eQuestAchievement.SaturnConcentrate] < data.index) {
                    UserData.Current.QuestCount[(int)eQuestAchievement.SaturnConcentrate] = data.index;
                }
                if (UserData.Current.QuestCount[(int)eQuestAchievement.NeptuneProduction] < data.index) {
                    UserData.Current.QuestCount[(int)eQuestAchievement.NeptuneProduction] = data.index;
                }
                SpacePopup.Instance.Check(data.index);
            }
        }

        // Planet cells are refreshed once per frame, however many rockets landed.
        if (landed) {
            PlanetListPanel.Instance.RefreshCellViews();
        }
    }

    public PlanetData.Data GetRocket(int seq) {
        return rockets[seq];
    }

    public void RocketUp(PlanetData.Data data) {
        int slot = rockets.IndexOf(data);
        // IndexOf gives -1 for an absent rocket, so this test skips unknown rockets as well as the
        // top slot.
        if (slot > 0) {
            rockets.RemoveAt(slot);
            rockets.Insert(slot - 1, data);

            // The rabbit count and flight data are swapped together with the list entries, so a
            // rocket in flight keeps its state in its new slot.
            double rabbits = UserData.Current.RocketRabbitCount[slot];
            UserData.Current.RocketRabbitCount[slot] = UserData.Current.RocketRabbitCount[slot - 1];
            UserData.Current.RocketRabbitCount[slot - 1] = rabbits;
            SwapFlight(slot, slot - 1);
            // RocketSlot is rewritten from the reordered list, so the new order is saved.
            for (int i = 0; i < (int)eRocket.Max; i++) {
                UserData.Current.RocketSlot[i] = rockets[i].index;
            }

            RocketListReload();
        }
    }

    public void RocketDown(PlanetData.Data data) {
        int slot = rockets.IndexOf(data);
        // A rocket moves down only when the slot below holds a rocket evolved exactly to
        // amplification.
        if (slot < rockets.Count - 1 && UserData.Current.RocketEvolve[rockets[slot + 1].index] == (int)eState.amplification) {
            rockets.RemoveAt(slot);
            rockets.Insert(slot + 1, data);

            double rabbits = UserData.Current.RocketRabbitCount[slot];
            UserData.Current.RocketRabbitCount[slot] = UserData.Current.RocketRabbitCount[slot + 1];
            UserData.Current.RocketRabbitCount[slot + 1] = rabbits;
            SwapFlight(slot, slot + 1);
            for (int i = 0; i < (int)eRocket.Max; i++) {
                UserData.Current.RocketSlot[i] = rockets[i].index;
            }

            RocketListReload();
        }
    }

    /// <summary>
    /// A rocket in flight keeps its own times and payout when its slot moves.
    /// </summary>
    void SwapFlight(int a, int b) {
        long launched = UserData.Current.RocketLaunchedTime[a];
        UserData.Current.RocketLaunchedTime[a] = UserData.Current.RocketLaunchedTime[b];
        UserData.Current.RocketLaunchedTime[b] = launched;
        long arrive = UserData.Current.RocketArriveTime[a];
        UserData.Current.RocketArriveTime[a] = UserData.Current.RocketArriveTime[b];
        UserData.Current.RocketArriveTime[b] = arrive;
        double rabbits = UserData.Current.RocketLaunchedRabbits[a];
        UserData.Current.RocketLaunchedRabbits[a] = UserData.Current.RocketLaunchedRabbits[b];
        UserData.Current.RocketLaunchedRabbits[b] = rabbits;
        double reward = UserData.Current.RocketLaunchedReward[a];
        UserData.Current.RocketLaunchedReward[a] = UserData.Current.RocketLaunchedReward[b];
        UserData.Current.RocketLaunchedReward[b] = reward;
    }

    /// <summary>
    /// Rebuilds the slot list from the saved RocketSlot without touching the cells;
    /// RocketListReload re-initialises those.
    /// </summary>
    public void RefreshRocketList() {
        rockets.Clear();
        for (int i = 0; i < (int)eRocket.Max; i++) {
            rockets.Add(planets[UserData.Current.RocketSlot[i]]);
        }
    }

    public void RocketListReload() {
        for (int i = 0; i < (int)eRocket.Max; i++) {
            cellRockets[i].Init(i);
        }
    }
}
