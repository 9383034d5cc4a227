/*
 * Drives the idle rabbit loop through typed commands on a fresh host for each test: buying,
 * leveling, searching and evolving rabbits, breeding and offline income, fever taps, gem items,
 * mate pulls, mixing and selling, the album, and the timed turtle, wolf and rainbow visitors. Each
 * test finishes the tutorial first, then sets UserData fields through U to reach a state, and
 * checks both UserData and the printed screen. Expected messages come from the localization
 * through T and L.Format. Mates and Got are used as a pair: take a snapshot of the mate counts
 * before a pull or a mix, then find the one mate whose count rose.
 */
using System;
using System.Linq;
using UnityEngine.EventSystems;
using Xunit;

public class RabbitTests : GameTest
{
    static UserData U { get { return UserData.Current; } }
    static GoogleDocsLocalization L { get { return GoogleDocsLocalization.Instance; } }
    static string T(string key) { return L.Get(key); }

    // Runs the commands, then shows the screen.
    string Screen(params string[] commands) { return Run(commands.Concat(new[] { "screen" }).ToArray()); }

    /// <summary>
    /// A copy of how many of each mate the player owns, indexed from 0 to Mate.Count - 1.
    /// </summary>
    int[] Mates() { return Enumerable.Range(0, DataManager.Mate.Count).Select(i => U.Mate[i]).ToArray(); }

    /// <summary>
    /// Single throws unless exactly one mate count equals its snapshot value plus one. A pull that
    /// gave nothing, or two counts that each rose by one, fails the test here.
    /// </summary>
    MateData.Data Got(int[] had) { return DataManager.Mate.GetData(Enumerable.Range(0, had.Length).Single(i => U.Mate[i] == had[i] + 1)); }

    [Fact]
    public void IdleRabbitsAreBoughtLeveledSearchedAndBreed()
    {
        FinishTutorial();
        U.Coin = 10;
        Assert.Contains(T("not_enough_coin"), Screen("press RabbitCellView#0 OnBtnBuy 0"));
        // 10 coins cannot pay for a level, so rabbit 0 stays at level 1 and the coins stay at 10.
        Assert.Equal(new[] { 1.0, 10 }, new[] { U.RabbitLevel[0], U.Coin });

        U.Coin = 100000;
        Run("press MessagePopup OnBtnOK", "press RabbitCellView#0 OnBtnBuy 0");
        double price10 = DataManager.Rabbit.GetData(0).Price10;
        Run("press RabbitCellView#0 OnBtnBuy 1");
        Assert.Equal(12, U.RabbitLevel[0]);
        // Argument 0 bought one level for 20, and argument 1 bought ten for Price10, taking the
        // level from 1 to 2 and then to 12.
        Assert.Equal(100000 - 20 - price10, U.Coin);

        // Ten searches of 10% each find the next rabbit.
        for (int i = 0; i < 10; i++)
            Run("press RabbitCellView#1 OnBtnBuy 0");
        Assert.Equal(2, U.RabbitOpened);
        Assert.Contains("UIMessage/txtMessage \"" + T("message_rabbit_new"), Screen());
        Assert.Contains("White Bunny <color=#ff0000>Lv.12</color>", Screen("wait 6"));
        // Both opened rabbits have bred. RabbitTotal is at least the sum of their baby totals,
        // with 0.001 allowed for double rounding.
        Assert.True(U.BabyTotal[0] >= 24 && U.BabyTotal[1] >= 2);
        Assert.True(U.RabbitTotal >= U.BabyTotal[0] + U.BabyTotal[1] - 0.001);
    }

    [Fact]
    public void LevelStopsAtTheMaximumAndEvolvingFollowsTheChain()
    {
        FinishTutorial();
        U.Coin = 1e12;
        double max = DataManager.Rabbit.GetData(0).PriceMax;
        Run("press RabbitCellView#0 OnBtnBuy 2");
        // Argument 2 buys up to the maximum for PriceMax. After that a single buy prints the
        // not-enough-coin message and the level stays at 100.
        Assert.Equal(1e12 - max, U.Coin);
        Assert.Contains(T("not_enough_coin"), Screen("press RabbitCellView#0 OnBtnBuy 0"));
        Assert.Equal(100, U.RabbitLevel[0]);

        U.Gem = 29;
        Assert.Contains(T("not_enough_gem"), Screen("press MessagePopup OnBtnOK", "press RabbitCellView#0 OnBtnEvolve"));
        // Evolving costs 30 gems. With 29 the evolve is refused and the evolve stage stays at 1.
        Assert.Equal(1, U.RabbitEvolve[0]);

        U.Gem = 30;
        string screen = Screen("press MessagePopup OnBtnOK", "press RabbitCellView#0 OnBtnEvolve");
        Assert.Equal(0, U.Gem);
        // With 30 gems, all of them are spent. Slot 0's stage becomes 2 and form 17 gets stage 1,
        // and its name now shows in the cell.
        Assert.Equal(new[] { 2, 1 }, new[] { U.RabbitEvolve[0], U.RabbitEvolve[17] });
        Assert.Contains(DataManager.Rabbit.GetData(17).name + " <color=#ff0000>Lv.1</color>", screen);

        // The evolved form breeds in the slot from now on, also after a new start.
        double before = U.BabyTotal[0];
        Restart();
        Run("wait 4");
        // After the restart, four seconds add nothing to rabbit 0's total and at least 150 to form
        // 17's, so the evolved form is the one that breeds.
        Assert.Equal(before, U.BabyTotal[0]);
        Assert.True(U.BabyTotal[17] >= 150);
    }

    [Fact]
    public void OfflineIncomeIsPaidOnTheSyncAfterMoreThanTenMinutesCappedAtADay()
    {
        FinishTutorial();
        U.RabbitLevel[0] = 10;
        // No mate in a room, whose babies born while away would show a message too.
        U.CaveMate[0] = -1;
        // The last play time is set three days back before the restart that FinishTutorial does,
        // so the start's sync sees a gap larger than the one-day cap.
        UserDataManager.LastPlayedTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 86400;
        FinishTutorial();
        // Income 10 a cycle x 86400 s (the cap) / 10000.
        Assert.Contains("UIMessage/txtMessage \"" + L.Format("message_rabbit_birth", "86.4"), Screen());

        UserDataManager.LastPlayedTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 300;
        FinishTutorial();
        // Five minutes away is under the ten-minute limit, so no income message appears.
        Assert.DoesNotContain("UIMessage/txtMessage", Screen());
    }

    [Fact]
    public void TapsFillTheFeverAndFeverMultipliesBirths()
    {
        FinishTutorial();
        // A tap's heart flies to the gauge.
        MatePanel.Instance.OnPointDown(new PointerEventData(null));
        // A direct pointer-down call on the panel is one tap. After 1.1 seconds its heart has
        // reached the gauge, which reads 1/100.
        Assert.Contains("MatePanel/txtFever \"1/100\"", Screen("wait 1.1"));

        double before = U.BabyTotal[0];
        Run("wait 6");
        double normal = U.BabyTotal[0] - before;
        // Pressing FeverUp adds to the tap's 1 until IsFever turns on, at most 99 times.
        for (int i = 0; i < 99 && !MatePanel.Instance.IsFever; i++)
            Run("press MatePanel FeverUp");
        Assert.True(MatePanel.Instance.IsFever);
        before = U.BabyTotal[0];
        Run("wait 6");
        // Births during six seconds of fever must be at least five times the normal six seconds.
        // normal must be above zero so the comparison means something.
        Assert.True(U.BabyTotal[0] - before >= 5 * normal && normal > 0);
        // It drains 10 a second.
        Run("wait 5");
        Assert.False(MatePanel.Instance.IsFever);
    }

    [Fact]
    public void ItemsAreBoughtWithGemsAndCountDown()
    {
        FinishTutorial();
        U.Gem = 25;
        Assert.Contains("UseItemPopup/txtPrice \"5\"", Screen("press MatePanel OnBtnItem"));
        string screen = Screen("press UseItemPopup OnBtnOK", "wait 2");
        Assert.Equal(20, U.Gem);
        // The panel item costs 5 gems, leaving 20. After 2 seconds its timer reads 0:58, and the
        // fever bar is at least 19.
        Assert.Contains("MatePanel/txtTouchTime \"0:58\"", screen);
        Assert.True(MatePanel.Instance.barFever.value >= 19);
        // A running item can't be bought again.
        Run("wait 0.5", "press MatePanel OnBtnItem");
        // Pressing the item button while the item runs opens no popup.
        Assert.False(UseItemPopup.Instance.Visible);

        screen = Screen("press HUDPanel OnBtnItem", "press UseItemPopup OnBtnOK", "wait 1");
        Assert.Equal(10, U.Gem);
        // The HUD booster costs 10 more gems, leaving 10, and its timer reads 29:59 after one
        // second.
        Assert.Contains("HUDPanel/txtRabbitBooster \"29:59\"", screen);

        U.Gem = 4;
        Assert.Contains(T("not_enough_gem"), Screen("press FieldPanel OnBtnItem", "press UseItemPopup OnBtnOK"));
        Assert.True(StorePopup.Instance.Visible);
        Assert.Equal(4, U.Gem);
        // With 4 gems the field item is refused and the store opens. No gems are taken and the
        // touch timer stays at 0.
        Assert.Equal(0f, FieldPanel.Instance.barTouchTime.value);
    }

    [Fact]
    public void GachaGivesAMateByStarForATicketOrGems()
    {
        FinishTutorial();
        U.GachaTicket = 1;
        U.Gem = 22;
        int[] had = Mates();
        string screen = Screen("press RabbitShopPopup Show", "press RabbitShopPopup OnBtnGachaCoin", "wait 5");
        Assert.Equal(0, U.GachaTicket);
        // The coin pull uses the one ticket, and after five seconds the result shows the name of
        // the mate that was gained.
        Assert.Contains("RabbitShopPopup/txtName \"" + Got(had).name + "\"", screen);
        // With no ticket left, the same button is refused.
        Assert.Contains(T("not_enough_ticket"), Screen("press RabbitShopPopup OnBtnGachaCoin"));
        had = Mates();

        screen = Screen("press MessagePopup OnBtnOK", "press RabbitShopPopup OnBtnGachaGem", "wait 5");
        // The first gem pull takes all 22 gems, and the next gem pull's price now reads 20.
        Assert.Equal(0, U.Gem);
        // A gem pull gives two or three stars, and the next one costs 2 gems less.
        Assert.InRange(Got(had).star, 2, 3);
        Assert.Contains("RabbitShopPopup/txtName \"" + Got(had).name + "\"", screen);
        Assert.Contains("RabbitShopPopup/txtGachaPrice1 \"20\"", screen);
        Assert.Contains(T("not_enough_gem"), Screen("press RabbitShopPopup OnBtnGachaGem"));
        // Both pulls count toward the daily mate quest.
        Assert.Equal(2, U.QuestCount[(int)Quest.eQuest.Gacha]);
    }

    [Fact]
    public void MixingThreeOfAStarGivesAMateOfTheNextStar()
    {
        FinishTutorial();
        // The player owns mates 0, 1, 2, 8 and 18. The test picks 18, 0 and 1, then 8, which shows
        // the same-star message.
        U.Mate[0] = U.Mate[1] = U.Mate[2] = U.Mate[8] = U.Mate[18] = 1;
        U.Coin = 88;
        Run("press RabbitShopPopup Show", "press RabbitShopPopup OnBtnToggle 1",
            "press UIRabbitMixItem#18 OnBtnClick", "press UIRabbitMixItem#0 OnBtnClick", "press UIRabbitMixItem#1 OnBtnClick");
        Assert.Contains(T("popup_rabbit_mix_same_star"), Screen("press UIRabbitMixItem#8 OnBtnClick"));
        // After mate 2 is picked, the coin mix price reads 88, which matches the coins set.
        Assert.Contains("RabbitShopPopup/txtMixPrice0 \"88\"", Screen("press MessagePopup OnBtnOK", "press UIRabbitMixItem#2 OnBtnClick"));
        Assert.Contains(T("not_enough_gem"), Screen("press RabbitShopPopup OnBtnMixGem"));
        // The gem mix is refused with no gems, and mate 0 is still owned.
        Assert.Equal(1, U.Mate[0]);

        int[] had = Mates();
        // The three mixed mates are zeroed in the snapshot, so Got only succeeds if the mix used
        // them up. Otherwise each would count as a rise.
        had[0] = had[1] = had[2] = 0;
        string screen = Screen("press MessagePopup OnBtnOK", "press RabbitShopPopup OnBtnMixCoin", "wait 6");
        Assert.Equal(0, U.Coin);
        // The coin mix spends all 88 coins and gives a mate with 2 stars.
        Assert.Equal(2, Got(had).star);
        Assert.Contains("RabbitShopPopup/txtName \"" + Got(had).name + "\"", screen);
    }

    [Fact]
    public void SellingRabbitsPaysTheCardsMultipleWithOneRetry()
    {
        FinishTutorial();
        U.Rabbit = 15;
        // 15 rabbits is too few to launch a sale. With 1000, option 1 shows 500 rabbits.
        Assert.Contains(T("message_not_enough_rabbit_to_launch"), Screen("press RabbitSellPopup Show", "press RabbitSellPopup OnBtnSell 0"));
        U.Rabbit = 1000;
        U.Gem = 4;
        Assert.Contains("RabbitSellPopup/txtRabbits1 \"500 rabbits\"", Screen("press MessagePopup OnBtnOK"));
        Run("press RabbitSellPopup OnBtnSell 1", "wait 1", "press RabbitSellPopup OnBtnCancel");
        // The cancel press during the sale is ignored: the popup stays open and at most 500
        // rabbits remain.
        Assert.True(U.Rabbit <= 500 && RabbitSellPopup.Instance.Visible);    // no closing mid-sale

        Run("press UIRabbitSellItem#2 OnBtnClicked");
        // Picking card 2 pays no coins by itself.
        Assert.Equal(0, U.Coin);
        // Retry for 5 gems, or for an ad; once.
        Assert.Contains(T("not_enough_gem"), Screen("press RabbitSellPopup OnBtnRetry 0"));
        // With 4 gems the gem retry is refused, and the popup stays in its Result state.
        Assert.Equal(RabbitSellPopup.eState.Result, RabbitSellPopup.Instance.State);
        U.Gem = 9;
        Run("press MessagePopup OnBtnOK", "press RabbitSellPopup OnBtnRetry 0", "press UIRabbitSellItem#4 OnBtnClicked");
        // With 9 gems the retry costs 5, leaving 4, and the retry button is then disabled.
        Assert.Equal(4, U.Gem);
        Assert.False(RabbitSellPopup.Instance.btnRetry[0].interactable);
        Assert.Contains("RewardPopup/txtMessage", Screen("press RabbitSellPopup OnBtnOK", "wait 1"));
        // After OK pays out, the coins divided by the 500 rabbits sold must equal one of the
        // SELL_PERCENTAGE values.
        Assert.Contains((float)(U.Coin / 500), RabbitSellPopup.SELL_PERCENTAGE);

        Run("press RewardPopup OnBtnOK", "press RabbitSellPopup Show", "press RabbitSellPopup OnBtnSell 0", "wait 1",
            "press UIRabbitSellItem#0 OnBtnClicked", "press RabbitSellPopup OnBtnRetry 1");
        // In a second sale with option 0, retry 1 sends the popup back to its Select state.
        Assert.Equal(RabbitSellPopup.eState.Select, RabbitSellPopup.Instance.State);
    }

    [Fact]
    public void AlbumShowsOwnedAndLockedMatesWithTheirIncome()
    {
        FinishTutorial();
        U.Mate[2] = 1;
        U.BabyTotal[2] = 5;
        string screen = Screen("press RabbitAlbumPopup Show");
        Assert.Contains("UIRabbitAlbumItem(Clone)/txtName \"Lulu\"", screen);
        // Exactly two album rows show a name; each of the other Mate.Count - 2 rows shows "?".
        Assert.Equal(DataManager.Mate.Count - 2, screen.Split('\n').Count(l => l.EndsWith("UIRabbitAlbumItem(Clone)/txtName \"?\"")));
        screen = Screen("press UIRabbitAlbumItem#2 OnBtnClick");
        Assert.Contains("RabbitInfoPopup/txtName \"Lulu\"", screen);
        Assert.Contains("RabbitInfoPopup/txtIncome \"7\"", screen);
        Assert.Contains("RabbitInfoPopup/txtTotal \"Rabbits born so far: 5\"", screen);
        U.BabyTotal[2] = 12;
        // Changing BabyTotal while the info popup is open shows up on the next screen.
        Assert.Contains("RabbitInfoPopup/txtTotal \"Rabbits born so far: 12\"", Screen());
        Run("press RabbitInfoPopup OnBtnCancel", "press UIRabbitAlbumItem#1 OnBtnClick");
        // Mate 1 is not owned, so its picture is colored black.
        Assert.Equal(UnityEngine.Color.black, RabbitInfoPopup.Instance.imgRabbit.color);

        // A collection pays its gems once, when all its mates are owned.
        U.Mate[1] = 1;
        U.Gem = 0;
        Run("press RabbitInfoPopup OnBtnCancel", "press RabbitAlbumPopup OnBtnCancel", "wait 0.5", "press RabbitAlbumPopup Show",
            "press RabbitAlbumPopup OnBtnTab 1", "press UIRabbitCollectionItem#0 OnBtnReward", "press UIRabbitCollectionItem#0 OnBtnReward");
        // Owning mate 1 completes collection 0. Of two reward presses, only the first pays its 10
        // gems.
        Assert.Equal(10, U.Gem);

        screen = Screen("press RabbitCellView#0 OnBtnProfile");
        Assert.Contains("MateInfoPopup/txtName \"White Bunny\"", screen);
        // A rabbit cell's profile shows its name and its baby total written with a metric prefix.
        Assert.Contains(L.Format("total_rabbit_count", SoldeFen.Utils.ToMetricPrefixString(U.BabyTotal[0])), screen);

        // The room's mate picker moves an owned mate into the room.
        Run("press MateInfoPopup OnBtnCancel", "press UIRoomItem OnBtnRabbit", "press UIRabbitItem#2 OnBtnClicked");
        // Choosing mate 2 in room 0's picker stores 2 in CaveMate[0].
        Assert.Equal(2, U.CaveMate[0]);
        // Mate 3 is not owned, so choosing it is refused.
        Assert.Contains(T("message_rabbit_not_owned"), Screen("press UIRabbitItem#3 OnBtnClicked"));
    }

    [Fact]
    public void TheMateFieldSendsATurtleThenAWolfAndBothPayGems()
    {
        FinishTutorial();
        U.Gem = 0;
        Run("wait 301");
        Assert.True(UITurtle.Instance.Visible);
        Assert.Contains("TurtleInfoPopup/txtButton \"" + T("watch_ad"), Screen("press UITurtle OnClicked"));
        Assert.Contains("RewardPopup/txtMessage", Screen("press TurtleInfoPopup OnBtnAd"));
        // After 301 seconds the turtle is visible, and its ad button pays 3 gems.
        Assert.Equal(3, U.Gem);

        Run("press RewardPopup OnBtnOK", "wait 310");
        // A further 310 seconds of frames bring the wolf.
        Assert.True(UIWolf.Instance.Visible);
        // Breeding pauses while the wolf is there.
        double rabbits = U.RabbitTotal;
        Assert.Contains("UIWolf/txtHP \"50/50\"", Screen("wait 4"));
        // The wolf is at full 50/50 HP, and RabbitTotal does not change over four seconds.
        Assert.Equal(rabbits, U.RabbitTotal);
        // A tap every 0.05 seconds, up to 60 taps, beats the wolf. It pays 3 more gems, 6 in all.
        for (int i = 0; i < 60 && UIWolf.Instance.Visible; i++)
        {
            UIWolf.Instance.OnPointerDown(null);
            Run("wait 0.05");
        }
        Assert.Equal(6, U.Gem);
    }

    [Fact]
    public void AnUnbeatenWolfLeavesAndTheRainbowHintsOnce()
    {
        FinishTutorial();
        U.Gem = 0;
        // The timer runs out at 99 s; the lose message comes once, not again while the wolf walks off.
        Assert.Contains(T("popup_message_wolf_lose"), Screen("press UIWolf Show", "wait 99.2"));
        Run("press MessagePopup OnBtnOK", "wait 0.8");
        Assert.False(MessagePopup.Instance.Visible);
        Assert.False(UIWolf.Instance.gameObject.activeSelf);
        // 0.8 seconds after the message is closed, the wolf is inactive and no gems were paid.
        Assert.Equal(0, U.Gem);

        // The rainbow comes 100 to 200 s after the start, with the hint hand the first time.
        Run("wait 100");
        Assert.True(UISky.Current.imgRainbow.gameObject.activeSelf);
        Assert.True(UISky.Current.imgHand.activeSelf);
        Assert.Contains(T("message_rainbow_tutorial"), Screen("press UISky OnBtnRainbow"));
        Assert.True(U.Tutorials[UserData.TUTORIAL_RAINBOW]);
        // The first rainbow tap shows the tutorial message, sets the rainbow tutorial flag and
        // hides the rainbow.
        Assert.False(UISky.Current.imgRainbow.gameObject.activeSelf);
        Run("press MessagePopup OnBtnOK", "wait 200");
        Assert.True(UISky.Current.imgRainbow.gameObject.activeSelf);
        Assert.False(UISky.Current.imgHand.activeSelf);
        Run("press UISky OnBtnRainbow");
        // The next rainbow comes without the hand, and tapping it shows no message.
        Assert.False(MessagePopup.Instance.Visible);
    }
}
