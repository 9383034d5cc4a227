// Progress and rewards through the start: quests, attendance, level-up, the store, the free charger, profile, tutorial.
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Each test gets a new host with an empty data folder from GameTest, so every case begins as a
/// brand-new player. Most cases first call FinishTutorialAndSync and then set UserData fields
/// directly to reach the state under test. Checks go against both UserData and the text that the
/// screen command prints.
/// </summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// The current date in the form TimeManager.GetDate returns. Tests wait for saved dates to
    /// equal it, or set a saved date to Today - 1 or Today - 2 so that the next sync or frame sees
    /// a day change.
    /// </summary>
    static int Today { get { return TimeManager.GetDate(TimeManager.CurrentTime, true); } }

    // A player past the tutorial, started again: the start's time sync pays the day's attendance; quests see the date.
    void FinishTutorialAndSync()
    {
        FinishTutorial();
        // Both dates are checked because the attendance payment and the quest date update come
        // from the start's sync, which answers in a later frame; asserting straight after
        // FinishTutorial could run before either happened.
        WaitFor(() => UserData.Current.LastPlayedDate == Today && UserData.Current.QuestDate == Today);
        // The records are cleared after the sync so that later ad and store checks in a test only
        // see calls made by that test's own commands.
        SdkRecords.Clear();
    }

    // Resumes the app and waits for its time sync.
    void Resume()
    {
        int syncs = 0;
        // The callback counts every sync from now on. Taking the count before the resume makes the
        // wait depend on a new sync rather than on any earlier one.
        TimeManager.Instance.AfterEverySync(time => syncs++);
        int before = syncs;
        Run("resume");
        WaitFor(() => syncs > before);
    }

    [Fact]
    public void TheTutorialLeadsANewPlayerToTheQuestRewardAndDoesNotComeBack()
    {
        // With a fresh data folder the player is new, so the first tutorial message is on screen
        // straight after the start.
        Assert.Contains("TutorialPopup/txtMessage \"Hi! Welcome to the rabbit farm!\"", Run("screen"));
        for (int i = 0; i < DataManager.Tutorial.Count; i++)
            Assert.Equal("", Run("press TutorialPopup OnBtnClicked"));
        Assert.Equal(DataManager.Tutorial.Count, UserData.Current.Tutorial);
        Assert.False(TutorialPopup.Instance.gameObject.activeSelf);
        Assert.True(TutorialPopup.Instance.QuestTutorial);
        // The finished tutorial leaves exactly 1000 coins; the third argument is the precision, 0
        // decimal places.
        Assert.Equal(1000, UserData.Current.Coin, 0);
        // The quest list scrolls to the hinted row only where it is taller than its view.
        Run("press QuestPopup Show", "wait 0.5", "press QuestPopup OnBtnCancel");
        // A normalizedPosition.y of 1 is the top of a ScrollRect, so here the list did not scroll
        // to the hinted row.
        Assert.Equal(1f, QuestPopup.Instance.scroll.GetComponent<UnityEngine.UI.ScrollRect>().normalizedPosition.y);

        // The quest tutorial: searching the second rabbit to the end pays 5000 coins and opens the attendance.
        for (int i = 0; i < 10; i++)
            Run("press RabbitCellView#1 OnBtnBuy 0");
        Assert.Equal(2, UserData.Current.RabbitOpened);
        Assert.False(TutorialPopup.Instance.QuestTutorial);
        // The check is at least 5000 rather than equal, because the reward is added on top of the
        // coins the player still holds.
        Assert.True(UserData.Current.Coin >= 5000);
        string screen = Run("screen");
        Assert.Contains("RewardPopup/txtMessage \"Tutorial complete! You got 5000 coins.\"", screen);
        // When the quest tutorial ends, the attendance popup also opens and shows the first day's
        // reward of 1.
        Assert.Contains("AttendancePopup/tmItems/UIAttendanceItem0/txtReward \"1\"", screen);

        double coin = UserData.Current.Coin;
        // Restarting reloads the saved data. A finished tutorial is not wiped, so the popup stays
        // hidden and coins do not drop.
        Restart();
        Assert.False(TutorialPopup.Instance.gameObject.activeSelf);
        Assert.True(UserData.Current.Coin >= coin);
    }

    [Fact]
    public void AnUnfinishedTutorialStartsAnewOnTheNextStart()
    {
        // Two clicks leave the tutorial unfinished. The 777 coins set afterwards show whether the
        // restart throws the progress away or loads it.
        Run("press TutorialPopup OnBtnClicked", "press TutorialPopup OnBtnClicked");
        UserData.Current.Coin = 777;
        Restart();
        Assert.Contains("TutorialPopup/txtMessage \"Hi! Welcome to the rabbit farm!\"", Run("screen"));
        // Coins come back as 0: neither the 777 that was saved nor the 1000 a finished tutorial
        // gives.
        Assert.Equal(0, UserData.Current.Coin, 0);
    }

    [Fact]
    public void AReachedQuestPaysItsGemsOnceAndTheTotalTabShowsLifetimeQuests()
    {
        FinishTutorialAndSync();
        UserData.Current.Coin = 1000;
        // Three level-ups of rabbit 0 reach the first daily level-up goal of 3, which lights the
        // quest notice on the HUD.
        Run("press RabbitCellView#0 OnBtnBuy 0", "press RabbitCellView#0 OnBtnBuy 0", "press RabbitCellView#0 OnBtnBuy 0");
        Assert.True(HUDPanel.Instance.imgQuestNoti.activeSelf);
        string screen = Run("press QuestPopup Show", "screen");
        Assert.Contains("txtDesc \"Level up rabbits 3 times\"\nQuestPopup/tmGrid/UIQuestItem(Clone)/txtCount \"3/3\"", screen);

        int gem = UserData.Current.Gem;
        // Claiming row 2 pays 2 gems and sets Quest[2] to 1. The same row then shows the next
        // step, 10 level-ups, against the unchanged counter of 3.
        screen = Run("press UIQuestItem#2 OnBtnReward", "screen");
        Assert.Equal(gem + 2, UserData.Current.Gem);
        Assert.Equal(1, UserData.Current.Quest[2]);
        Assert.Contains("RewardPopup/txtMessage \"You got 2 gems!\"", screen);
        Assert.Contains("txtDesc \"Level up rabbits 10 times\"\nQuestPopup/tmGrid/UIQuestItem(Clone)/txtCount \"3/10\"", screen);
        // A second press at 3/10 pays nothing, so the gem count stays at gem + 2.
        Run("press UIQuestItem#2 OnBtnReward");
        Assert.Equal(gem + 2, UserData.Current.Gem);

        // Turning on tab 1 switches the popup to the Total type, which lists lifetime quests and
        // none of the daily ones.
        screen = Run("press QuestPopup/tabs1 set_isOn true", "screen");
        Assert.Equal(QuestData.eType.Total, QuestPopup.Instance.Type);
        Assert.Contains("txtDesc \"Find 3 kinds of rabbits\"\nQuestPopup/tmGrid/UIQuestItem(Clone)/txtCount \"0/3\"", screen);
        Assert.DoesNotContain("Level up rabbits", screen);
        // Opened again on the total tab, the list shows the counters as they are now.
        UserData.Current.QuestCount[(int)Quest.eQuest.RabbitOpened] = 3;
        screen = Run("press QuestPopup OnBtnCancel", "wait 0.5", "press QuestPopup Show", "screen");
        Assert.Contains("txtDesc \"Find 3 kinds of rabbits\"\nQuestPopup/tmGrid/UIQuestItem(Clone)/txtCount \"3/3\"", screen);
    }

    [Fact]
    public void DailyQuestsResetWhenTheDayChangesButLifetimeOnesStay()
    {
        FinishTutorialAndSync();
        UserData.Current.Quest[2] = 1;
        UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp] = 5;
        UserData.Current.QuestCount[(int)Quest.eQuest.RabbitOpened] = 2;
        // A QuestDate of yesterday makes the running game treat the day as changed on a following
        // frame.
        UserData.Current.QuestDate = Today - 1;
        Run("wait 1.1");
        // After 1.1 seconds of frames, the date is moved to today and the daily progress (Quest[2]
        // and the level-up counter) is zeroed. The lifetime RabbitOpened counter keeps its 2.
        Assert.Equal(Today, UserData.Current.QuestDate);
        Assert.Equal(0, UserData.Current.Quest[2]);
        Assert.Equal(0, UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp]);
        Assert.Equal(2, UserData.Current.QuestCount[(int)Quest.eQuest.RabbitOpened]);
        Assert.Contains("txtDesc \"Level up rabbits 3 times\"\nQuestPopup/tmGrid/UIQuestItem(Clone)/txtCount \"0/3\"", Run("press QuestPopup Show", "screen"));

        // The same day does not reset again.
        UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp] = 4;
        Run("wait 1.1");
        // QuestDate already equals Today, so the level-up counter set to 4 is not reset.
        Assert.Equal(4, UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp]);
    }

    [Fact]
    public void GemsGainedCountForTheDailyGemQuestAndSpendingDoesNotUndoIt()
    {
        FinishTutorialAndSync();
        int counted = UserData.Current.QuestCount[(int)Quest.eQuest.Gem];
        UserData.Current.Gem += 10;
        UserData.Current.Gem -= 5;
        // Adding 10 gems raises the gem quest counter by 10, and taking 5 away leaves it there, so
        // the counter follows gains only.
        Assert.Equal(counted + 10, UserData.Current.QuestCount[(int)Quest.eQuest.Gem]);
        // Entry 8 of the daily list counts as reached once those 10 gems are counted.
        Assert.True(QuestPopup.Instance.Check(DataManager.Quest.GetList(QuestData.eType.Daily)[8]));
    }

    [Fact]
    public void AttendancePaysOnceADayAndCountsTheStreak()
    {
        FinishTutorialAndSync();
        // The start's sync paid the first attendance day, 1 gem, and set both the attendance count
        // and the streak to 1.
        Assert.Equal(1, UserData.Current.Gem);
        Assert.Equal(1, UserData.Current.AttendanceCount);
        Assert.Equal(1, UserData.Current.ContinuousLogin.Value);
        // The fifth day's row shows a reward of 20.
        Assert.Contains("AttendancePopup/tmItems/UIAttendanceItem4/txtReward \"20\"", Run("screen"));

        // A resume on the same day gets a sync but pays nothing more.
        Resume();
        Assert.Equal(1, UserData.Current.Gem);

        // With the last played date set to yesterday, the resume is a consecutive day. Day 2 pays
        // 3 gems, making 1 + 3 = 4, and both counters reach 2.
        UserData.Current.LastPlayedDate = Today - 1;
        Resume();
        Assert.Equal(1 + 3, UserData.Current.Gem);
        Assert.Equal(2, UserData.Current.AttendanceCount);
        Assert.Equal(2, UserData.Current.ContinuousLogin.Value);

        // A missed day breaks the streak; after day 5 the cycle starts again at 1 gem.
        UserData.Current.LastPlayedDate = Today - 2;
        UserData.Current.AttendanceCount = 5;
        // Two days back breaks the streak, and AttendanceCount 5 was the last day of the cycle.
        // The count goes back to 1 and pays 1 gem, for 1 + 3 + 1 = 5 in all.
        Resume();
        Assert.Equal(1 + 3 + 1, UserData.Current.Gem);
        Assert.Equal(1, UserData.Current.AttendanceCount);
        Assert.Equal(1, UserData.Current.ContinuousLogin.Value);
    }

    [Fact]
    public void ALevelUpRefillsEnergyAndShowsTheLevelWithItsUnlocks()
    {
        FinishTutorialAndSync();
        UserData.Current.Energy = 0;
        UserData.Current.Dirty = 0.5f;
        // Setting Exp to level 9's totalExp is enough to reach level 10 on the next frame. The
        // empty energy and the Dirty value of 0.5 show that a level-up sets Energy to EnergyMax
        // and Dirty to 1.
        UserData.Current.Exp = DataManager.Level.GetLevelData(9).totalExp;
        Run("wait 1");
        Assert.Equal(10, UserData.Current.Level);
        Assert.Equal(UserData.Current.EnergyMax, UserData.Current.Energy);
        Assert.Equal(1f, UserData.Current.Dirty);
        Assert.True(LevelUpPopup.Instance.Visible);
        string screen = Run("screen");
        Assert.Contains("LevelUpPopup/imgLevel0 sprite=texLevel0", screen);
        Assert.Contains("LevelUpPopup/imgLevel1 sprite=texLevel1", screen);
        // The level-up list for level 10 includes the mate filter unlock, and the HUD profile
        // shows the new level.
        Assert.Contains("UILevelUpItem(Clone)/txtName \"Mate filter\"", screen);
        Assert.Contains("UIProfile/txtLevel \"Lv.10\"", screen);
    }

    [Fact]
    public void TheStoreGivesAdGemsWithACooldownAndItemsForGems()
    {
        FinishTutorialAndSync();
        int gem = UserData.Current.Gem;
        Run("press StorePopup ShowGem");
        Assert.Equal(StoreData.eType.Gem, StorePopup.Instance.Type);
        // Gem tab item #1 is the ad reward. It records a video ad call, pays 5 gems and counts one
        // WATCH_AD quest step.
        string screen = Run("press UIStoreItem#1 OnBtnBuy", "screen");
        Assert.Equal(gem + 5, UserData.Current.Gem);
        Assert.Contains("RewardPopup/txtMessage \"You got 5 gems!\"", screen);
        Assert.Contains("video UnityAds ", SdkRecords.Ads);
        Assert.Equal(1, UserData.Current.QuestCount[(int)UserData.eQuest.WATCH_AD]);
        // The ad row is found by its Index among the scroller's children. After the ad it is
        // disabled, and its price text shows a minutes:seconds cooldown with 04 or 05 minutes
        // left.
        UIStoreItem ad = StorePopup.Instance.scroller.GetComponentsInChildren<UIStoreItem>().First(c => c.Index == 1);
        Assert.False(ad.button.interactable);
        Assert.Matches("0[45]:[0-9][0-9]", ad.txtPrice.text);

        // Items cost gems: too few are refused and the store turns to its gem tab.
        UserData.Current.Gem = 5;
        // With 5 gems, buying item #0 is refused with a message. The store turns to its gem tab,
        // no gems are taken and no booster time starts.
        screen = Run("press RewardPopup OnBtnCancel", "press StorePopup Show", "press UIStoreItem#0 OnBtnBuy", "press UseItemPopup OnBtnOK", "screen");
        Assert.Contains("MessagePopup/txtMessage \"Not enough gems.\"", screen);
        Assert.Equal(StoreData.eType.Gem, StorePopup.Instance.Type);
        Assert.Equal(5, UserData.Current.Gem);
        Assert.Equal(0f, UserData.Current.RabbitBoosterTime);

        UserData.Current.Gem = 25;
        Run("press MessagePopup OnBtnOK", "press StorePopup Show", "press UIStoreItem#0 OnBtnBuy", "press UseItemPopup OnBtnOK");
        // With 25 gems the item costs 10, leaving 15, and RabbitBoosterTime becomes positive.
        Assert.Equal(15, UserData.Current.Gem);
        Assert.True(UserData.Current.RabbitBoosterTime > 0f);
        // A running booster is not bought twice.
        Run("press UseItemPopup Show RabbitDouble", "press UseItemPopup OnBtnOK");
        Assert.Equal(15, UserData.Current.Gem);
    }

    [Fact]
    public void GemPacksGoToTheBillingStandInAndEndUnpaid()
    {
        FinishTutorialAndSync();
        int gem = UserData.Current.Gem;
        // Gem pack #2 sends a purchase to the store records, which refuse it, so no gems are paid.
        Run("press StorePopup ShowGem", "press UIStoreItem#2 OnBtnBuy", "wait 0.2");
        Assert.Contains("purchase refused rabbitplanet_gem_25", SdkRecords.Store);
        // The 999 pack is reached from the HUD button through the event popup's OK, and it is
        // refused the same way.
        Run("press HUDPanel OnBtnGem999", "press EventPopup Show", "press EventPopup OnBtnOK", "wait 0.2");
        Assert.Contains("purchase refused rabbitplanet_gem_999", SdkRecords.Store);
        Assert.Equal(gem, UserData.Current.Gem);
        Assert.False(RewardPopup.Instance.Visible);
        Assert.True(EventPopup.Instance.Visible);
        // A refused purchase shows no reward, keeps the event popup and the 999 button up, and
        // leaves the 999 tutorial flag unset.
        Assert.True(HUDPanel.Instance.btnGem999.activeSelf);
        Assert.False(UserData.Current.Tutorials[UserData.TUTORIAL_GEM999]);
    }

    [Fact]
    public void TheFreeChargerPaysTheOfferwallsEarnedCurrencyInGems()
    {
        FinishTutorialAndSync();
        int gem = UserData.Current.Gem;
        // Gem tab item #0 opens the free charger popup, which shows an earned balance of 0.
        Run("press StorePopup ShowGem", "press UIStoreItem#0 OnBtnBuy", "wait 0.2");
        Assert.True(FreeChargerPopup.Instance.Visible);
        Assert.Contains("FreeChargerPopup/txtCoin0 \"0 earned / claim 0\"", Run("screen"));
        // Nothing earned: the claim button opens the offerwall instead.
        Run("press FreeChargerPopup OnBtnGetCoin 0", "wait 0.2");
        // With nothing earned, the claim button records exactly one offerwall opening and pays
        // nothing.
        Assert.Equal(1, SdkRecords.Ads.Count(a => a == "offerwall Tapjoy"));
        Assert.Equal(gem, UserData.Current.Gem);

        // Awarding 30 to the offerwall balance does not change the open popup. It is closed and
        // opened again so that it reads the new balance.
        TapjoyUnity.Tapjoy.AwardCurrency(30);
        Run("press FreeChargerPopup OnBtnCancel", "wait 0.5", "press StorePopup ShowGem", "press UIStoreItem#0 OnBtnBuy", "wait 0.2");
        Assert.Contains("FreeChargerPopup/txtCoin0 \"30 earned / claim 30\"", Run("screen"));
        Run("press FreeChargerPopup OnBtnGetCoin 0", "wait 0.2");
        Assert.Equal(gem + 30, UserData.Current.Gem);
        // Claiming turns the 30 earned into 30 gems, brings the handler's Balance to 0 and
        // disables the claim button.
        Assert.Equal(0, TapjoyHandler.Instance.Balance);
        Assert.False(FreeChargerPopup.Instance.btnCoin[0].interactable);

        // An AdPopcorn reward that the SDK reports pending and then confirms pays its gems.
        Run("press IgaworksManager OnRewardRequestResult 0,1,2,cv,Offer,campaign,key,5", "press IgaworksManager OnRewardCompleteResult 0,Success,0,key");
        Assert.Equal(gem + 35, UserData.Current.Gem);
    }

    [Fact]
    public void TheFirstRenameIsFreeLaterOnesCostGemsAndTooFewAreRefused()
    {
        FinishTutorialAndSync();
        UserData.Current.Exp = 250;
        string screen = Run("press ProfilePopup Show", "screen");
        Assert.Contains("ProfilePopup/txtChangePrice \"Free\"", screen);
        Assert.Contains("ProfilePopup/txtLevel \"<color=#DB7B1CFF>LV.</color>2\"", screen);
        Assert.Contains("ProfilePopup/txtExp \"49.5 %\"", screen);

        int gem = UserData.Current.Gem;
        // The first rename is free. It sets the name, raises the NameChange counter to 1 and sets
        // the next price to 10.
        screen = Run("press ProfilePopup OnNameChanged Bunny", "press MessagePopup OnBtnOK", "screen");
        Assert.Equal("Bunny", UserData.Current.Name);
        Assert.Equal(gem, UserData.Current.Gem);
        Assert.Contains("UIProfile/txtName \"Bunny\"", screen);
        Assert.Contains("ProfilePopup/txtChangePrice \"10\"", screen);
        Assert.Equal(1, UserData.Current.QuestCount[(int)Quest.eQuest.NameChange]);

        // 9 gems is one short of the price of 10, so the rename is refused and the name stays
        // Bunny.
        UserData.Current.Gem = 9;
        screen = Run("wait 0.5", "press ProfilePopup OnNameChanged Hopper", "screen");
        Assert.Contains("MessagePopup/txtMessage \"Not enough gems.\"", screen);
        Assert.Equal("Bunny", UserData.Current.Name);

        UserData.Current.Gem = 15;
        Run("press MessagePopup OnBtnOK", "wait 0.5", "press ProfilePopup OnNameChanged Hopper", "press MessagePopup OnBtnOK");
        // With 15 gems the second rename costs 10, leaving 5, and the NameChange counter reaches
        // 2.
        Assert.Equal("Hopper", UserData.Current.Name);
        Assert.Equal(5, UserData.Current.Gem);
        Assert.Equal(2, UserData.Current.QuestCount[(int)Quest.eQuest.NameChange]);
    }
}
