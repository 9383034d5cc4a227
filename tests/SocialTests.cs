/*
 * Drives the game through host commands (press, wait, screen) and checks rankings, friends, chat,
 * settings, coupons, sharing, the dev menu and cloud save against the server's replies. The
 * constructor turns off the rabbit list panel and waits for the player's ID, so each test can
 * clear or swap the ID to act as several players on one device. Server replies land later, so the
 * helpers poll with WaitFor: Sees waits for text on screen, Code waits for a new friend code, and
 * Ranked waits for the ranking callback counter to move. NewPlayer makes a new identity by
 * clearing the ID, signing up and waiting for the server's ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class SocialTests : GameTest
{
    /// <summary>
    /// Counts ranking callbacks; Ranked compares the count before and after a request to know that
    /// a new list has arrived.
    /// </summary>
    int rankingChanges;

    public SocialTests()
    {
        // Players are switched on this phone: no 10 s server copy may interleave.
        RabbitListPanel.Instance.enabled = false;
        WaitFor(() => UserData.Current.ID != ""); // the start's copy has landed
        // The hook raises the counter each time the controller reports a ranking.
        UserController.onRankingChanged = () => rankingChanges++;
    }

    /// <summary>Asserts that the screen comes to show text.</summary>
    string Sees(string text)
    {
        string screen = "";
        // The screen is read inside the wait condition, so the last dump is the one asserted and
        // returned.
        WaitFor(() => (screen = Run("screen")).Contains(text));
        // If WaitFor returns without the text, this assert fails and shows the whole screen.
        Assert.Contains(text, screen);
        return screen;
    }

    /// <summary>The player's friend code, as the invite button shows it.</summary>
    string Code()
    {
        // The old code is kept so the wait ends only on a new code, not on one left over from
        // another player.
        string before = FriendListPopup.Instance.txtCode.text;
        Run("press FriendListPopup Show", "press FriendListPopup OnBtnCode");
        WaitFor(() => FriendListPopup.Instance.txtCode.text.Length > 0 && FriendListPopup.Instance.txtCode.text != before);
        return FriendListPopup.Instance.txtCode.text;
    }

    string Ranked(Action request)
    {
        // The count is taken before the request, so a reply that was already counted cannot end
        // the wait.
        int n = rankingChanges;
        request();
        WaitFor(() => rankingChanges > n);
        return Run("screen");
    }

    void NewPlayer(string name, double total)
    {
        // An empty ID makes the signup create a new server player. The name and total are set
        // first, so the new player is ranked with them.
        UserData.Current.ID = "";
        UserData.Current.Name = name;
        UserData.Current.RabbitTotal = total;
        UserController.SignUp(new pSignUp(), null);
        WaitFor(() => UserData.Current.ID != "");
    }

    static int Row(string screen, string name)
    {
        // Index of the ranking name line ending in the quoted name, counting ranking name lines
        // only; -1 when the name is absent.
        return screen.Split('\n').Where(l => l.Contains("UIRankingItem") && l.Contains("txtName")).ToList().FindIndex(l => l.EndsWith("\"" + name + "\""));
    }

    [Fact]
    public void RankingListsThePlayerByTheLocalTotal()
    {
        // The second signup stays current, and its local total of 900000 passes the first player's
        // 500000, so the patched list puts it first.
        NewPlayer("Alice", 500000);
        NewPlayer("Bob", 100000);
        UserData.Current.RabbitTotal = 900000; // not on the server yet: the list is patched with it
        // Having played today lets the daily list take the local total.
        UserData.Current.LastPlayedDate = TimeManager.Today;
        string screen = Ranked(() => Run("press RankingPopup Show"));
        Assert.Equal((int)RankingPopup.eType.Daily, UserController.CurrentType);
        Assert.True(Row(screen, "Bob") == 0 && Row(screen, "Alice") == 1, screen);
        Assert.Contains("txtScore \"900K\"", screen);
        // The tab toggle is switched on directly as well as pressed.
        RankingPopup.Instance.tabs[2].isOn = true;
        screen = Ranked(() => Run("press RankingPopup OnBtnTab 2"));
        Assert.Equal((int)RankingPopup.eType.Monthly, UserController.CurrentType);
        Assert.True(Row(screen, "Bob") == 0 && Row(screen, "Alice") == 1, screen);
    }

    [Fact]
    public void PeriodScoresArePatchedOnlyAfterPlayingTodayAndAMissingPlayerTakesTheBottomRowWhenAhead()
    {
        NewPlayer("Alice", 500000);
        NewPlayer("Bob", 100000);
        UserData.Current.RabbitTotal = 900000;
        // Last played yesterday: the daily list keeps the server's order, with the first player
        // ahead.
        UserData.Current.LastPlayedDate = TimeManager.Today - 1;
        string screen = Ranked(() => Run("press RankingPopup Show"));
        Assert.True(Row(screen, "Alice") == 0 && Row(screen, "Bob") == 1, screen);
        Ranked(() => UserController.GetRanking(new pBase { RankingType = (int)RankingPopup.eType.All }, null)); // overall: patched whatever the date
        Assert.Equal("Bob", UserController.Ranking[0].Name);

        // With an ID the server does not know, a total of 0 leaves the player off the overall
        // list, while 2,000,000 puts the player first in a list of three.
        UserData.Current.ID = "999"; // not on the server
        UserData.Current.Name = "Carol";
        UserData.Current.RabbitTotal = 0;
        Ranked(() => UserController.GetRanking(new pBase { RankingType = (int)RankingPopup.eType.All }, null));
        Assert.DoesNotContain(UserController.Ranking, r => r.Name == "Carol");
        UserData.Current.RabbitTotal = 2000000;
        Ranked(() => UserController.GetRanking(new pBase { RankingType = (int)RankingPopup.eType.All }, null));
        Assert.Equal("Carol", UserController.Ranking[0].Name);
        Assert.Equal(3, UserController.Ranking.Count);
    }

    [Fact]
    public void FriendsAreAddedByCodeListedAndDeleted()
    {
        string code = Code();
        Assert.Matches("^[0-9]{6}$", code);
        // Submitting one's own code is refused.
        Run("press FriendListPopup OnCodeSubmit " + code);
        Sees("\"You cannot enter your own code.\"");

        UserData.Current.ID = ""; // another player
        Run("press FriendListPopup Show");
        // Opening the friend list with no ID gets the player a new one, as the wait shows.
        WaitFor(() => UserData.Current.ID != "");
        Run("press FriendListPopup OnCodeSubmit 123");
        Sees("\"Invalid friend code.\"");
        Run("press FriendListPopup OnCodeSubmit " + code);
        Sees("\"Friend added.\"");
        // The first player now appears as a friend named Rabbit, and the count reads 1 of 10.
        Assert.Contains("FriendListPopup/txtCount \"Friends 1/10\"", Sees("UIFriendItem(Clone)/txtName \"Rabbit\""));
        Run("press FriendListPopup OnCodeSubmit " + code);
        Sees("\"You are already friends.\"");
        Assert.Equal(1, FriendListPopup.Instance.Count);

        // Delete waits for the count to reach 0; the list is then reopened and must show 0 as
        // well.
        Run("press UIFriendItem#0 OnBtnDelete");
        WaitFor(() => FriendListPopup.Instance.Count == 0);
        Run("press FriendListPopup Show");
        Assert.DoesNotContain("UIFriendItem", Sees("FriendListPopup/txtCount \"Friends 0/10\""));
    }

    [Fact]
    public void AFullFriendListIsNamedToTheOneWhoseListIsFull()
    {
        // Eleven new players submit the same code. The first ten are added, and the eleventh is
        // told that the other player's list is full.
        string fullCode = Code(), fullId = UserData.Current.ID;
        for (int i = 0; i <= 10; i++)
        {
            NewPlayer("Friend" + i, 0);
            Run("press FriendListPopup OnCodeSubmit " + fullCode);
            Sees(i < 10 ? "\"Friend added.\"" : "\"That player's friend list is full.\"");
            Run("press MessagePopup OnBtnOK");
        }
        // The eleventh player's code is taken and the full player is switched back in by ID, so
        // the refusal now names the player's own list.
        string eleventh = Code();
        UserData.Current.ID = fullId;
        Run("press FriendListPopup OnCodeSubmit " + eleventh);
        Sees("\"Your friend list is full.\"");
        // The add button follows the list that came back: off at ten friends.
        Run("press MessagePopup OnBtnOK", "press FriendListPopup Show");
        WaitFor(() => FriendListPopup.Instance.Count == 10);
        Assert.False(FriendListPopup.Instance.buttons[1].interactable);
    }

    [Fact]
    public void ChatMessagesReachTheListenersOfTheirRoom()
    {
        // The typed message is sent and appears in the panel. Then messages for two rooms are
        // posted straight to the chat server, and only the English one may show.
        ChatPanel.Instance.inputChat.text = "hello";
        Run("press ChatPanel OnBtnSend");
        WaitFor(() => ChatPanel.Instance.txtChat.text.Contains("hello"));
        using (HttpClient client = new HttpClient())
            foreach (string room in new[] { "Korean", "English" })
                client.PostAsync(SimChat.ServerUrl + "send?room=norsazo_rabbitplanet_" + room,
                    new FormUrlEncodedContent(new Dictionary<string, string> { { "sender", "Dana" }, { "message", "hi from " + room } })).Wait();
        WaitFor(() => ChatPanel.Instance.txtChat.text.Contains("English"));
        string screen = Run("screen");
        // The panel holds the player's line and the English message, while the listener holds only
        // the posted message.
        Assert.Contains("ChatPanel/txtChat \"<color=#ffffaa>Rabbit: </color> hello\\n<color=#ffffaa>Dana: </color> hi from English\"", screen);
        Assert.Contains("SimpleChatListener/txtChat \"<color=#ffffaa>Dana: </color> hi from English\"", screen);
        Assert.DoesNotContain("Korean", screen);
    }

    [Fact]
    public void SettingsAndGenderAreKeptAcrossStarts()
    {
        UserData.Current.Tutorial = DataManager.Tutorial.Count; // else the next start wipes the player
        // BGM false keeps the music playing. The true presses stop the music, mute sound and turn
        // notifications off, and after the restart those toggles read on.
        Run("press SettingsPopup OnBtnBGM false");
        Assert.True(MainPanel.Instance.bgm.isPlaying);
        Run("press SettingsPopup OnBtnBGM true", "press SettingsPopup OnBtnSound true", "press SettingsPopup OnBtnNotification true",
            "press SelectGenderPopup Show", "press SelectGenderPopup OnBtnClicked 2", "press SelectNationPopup Show");
        Assert.False(MainPanel.Instance.bgm.isPlaying);
        // The nation popup, opened last, is still showing.
        Assert.True(SelectNationPopup.Instance.Visible);
        Restart();
        Assert.False(AppData.Music || AppData.PushMessage);
        Assert.True(SoundManager.Instance.Mute);
        string screen = Run("press SettingsPopup Show", "press SelectGenderPopup Show", "screen");
        Assert.Contains("btnToggles0 toggle=on\nSettingsPopup/btnToggles1 toggle=on\nSettingsPopup/btnToggles2 toggle=on", screen);
        Assert.Contains("tmGrid/Toggle2 toggle=on", screen);
        // Gender choice 2 is stored as female, and its toggle is still on after the restart.
        Assert.Equal("female", AppData.Gender);
    }

    [Fact]
    public void ACouponGivesItsGemsOnceAndUnknownOrMalformedCodesAreRefused()
    {
        // The coupon file is written in the host's data folder before the restart.
        host.CouponFile = Path.Combine(host.DataFolder, "coupons.txt");
        File.WriteAllText(host.CouponFile, "ABCD-1234 50\n");
        Restart();
        WaitFor(() => UserData.Current.ID != "");
        // Typed in lowercase and without the dash, the code is still accepted.
        Run("press SettingsPopup Show", "press SettingsPopup OnCouponSubmit abcd1234");
        Sees("RewardPopup/txtMessage \"You received 50 gems!\"");
        Assert.Equal(50, UserData.Current.Gem);
        // The reused code, an unknown code and a too-short one all get the same refusal, and the
        // gems stay at 50.
        foreach (string code in new[] { "ABCD-1234", "ZZZZ9999", "ABC" })
        {
            Run("press MessagePopup OnBtnOK", "press SettingsPopup OnCouponSubmit " + code);
            WaitFor(() => MessagePopup.Instance.Visible);
            Assert.Contains("MessagePopup/txtMessage \"Invalid coupon.\"", Run("screen"));
        }
        Assert.Equal(50, UserData.Current.Gem);
    }

    [Fact]
    public void ShareReviewHelpSurveyAndExit()
    {
        // The screenshot key chooses the share text, and the recorded share ends with an image
        // marker.
        Run("press MainPanel OnBtnScreenshot popup_share_desc_new_planet", "wait 0.1", "press SharePopup OnBtnOK");
        Assert.Contains(SdkRecords.Shares, s => s.Contains("I discovered a new planet!") && s.EndsWith("|image"));
        Assert.Equal(1, UserData.Current.QuestCount[(int)UserData.eQuest.CONTENT_SHARE]);
        // Review sets AppData.Review to 1 and opens the store page; the survey button opens a
        // second page and closes its popup.
        Run("press SharePopup OnBtnOK", "press SettingsPopup OnBtnReview", "press HelpPopup Show");
        Assert.True(HelpPopup.Instance.Visible);
        Assert.Equal(1, AppData.Review);
        Run("press SurveyPopup Show", "press SurveyPopup OnBtnSurvey");
        Assert.False(SurveyPopup.Instance.Visible);
        Assert.Equal(new[] { AppData.MarketURL, "https://survey.example/form" }, Engine.OpenedUrls);

        Run("back"); // the top popup closes first
        Assert.False(HelpPopup.Instance.Visible);
        // All remaining popups are closed so that the next back reaches the exit popup.
        while (BasePopup.ClosePopup()) { }
        Run("wait 0.5", "back");
        Assert.True(ExitPopup.Instance.Visible);
        // Quit is requested only once OK is pressed.
        Assert.False(Engine.QuitRequested);
        Run("press ExitPopup OnBtnOK");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void DevItemsGiveGemsCoinsStarsAndLevels()
    {
        Run("press DevPopup Show", "press UIDevItem#5 OnBtnClicked"); // level down at level 1: nothing
        Assert.Equal(1, UserData.Current.Level);
        string screen = Run("press UIDevItem#1 OnBtnClicked", "press UIDevItem#2 OnBtnClicked", "press UIDevItem#26 OnBtnClicked", "press UIDevItem#0 OnBtnClicked", "wait 0.5", "screen");
        Assert.Contains("HUDPanel/txtGem \"1,000\"", screen);
        Assert.Contains("HUDPanel/txtCoin \"100K\"", screen);
        Assert.Contains("HUDPanel/txtStar \"100\"", screen);
        Assert.Contains("UIProfile/txtLevel \"Lv.2\"", screen);
        // Item 29 raises the level from 2 to 12.
        Run("press DevPopup Show", "press UIDevItem#29 OnBtnClicked", "wait 0.5");
        Assert.Equal(12, UserData.Current.Level);
    }

    [Fact]
    public void DevReloadKeepsTheSaveClearDataWipesItAndTheLoadingSceneRunsAgain()
    {
        // After the 1,000-gem grant, item 8 keeps the gems on screen; item 6 clears them to 0.
        Run("press DevPopup Show", "press UIDevItem#1 OnBtnClicked", "press UIDevItem#8 OnBtnClicked", "wait 0.5");
        Assert.Contains("HUDPanel/txtGem \"1,000\"", Run("screen"));
        Run("press DevPopup Show", "press UIDevItem#6 OnBtnClicked", "wait 0.5");
        Assert.Contains("HUDPanel/txtGem \"0\"", Run("screen"));
        Assert.Equal(0, UserData.Current.Gem);

        // The loading scene runs again and enters a new Main.
        MainPanel main = MainPanel.Instance;
        // The panel from before is compared by reference, so a new Main must have been built.
        Run("press DevPopup Show", "press UIDevItem#9 OnBtnClicked", "wait 2");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.NotSame(main, MainPanel.Instance);
    }

    [Fact]
    public void AChosenMiniGameLoadsItsScene()
    {
        // Choosing item 0 leaves the main screen, so the screen dump comes back empty.
        Run("press SelectGamePopup Show", "press UISelectGameItem#0 OnBtnClicked", "wait 0.1");
        Assert.Equal("RabbitPop", SceneManager.GetActiveScene().name);
        Assert.Equal("", Run("screen"));
    }

    [Fact]
    public void CloudSaveNeedsSignInAndHoldsTheAppDataKeys()
    {
        // The snapshot folder exists only once a save has gone through.
        string folder = Path.Combine(host.DataFolder, "snapshots");
        // Review sets key_review, which the snapshot must contain.
        Run("press SettingsPopup Show", "press SettingsPopup OnBtnReview");
        UserData.Current.Gem = 7;
        // Before sign-in, a save writes nothing.
        Run("press CloudSaveManager Save 0", "wait 0.2");
        Assert.False(Directory.Exists(folder));
        // The Starship Dash button signs the player in, after which the save writes exactly one
        // snapshot.
        Run("press StarshipDashPopup OnBtnRandom", "wait 0.1", "press CloudSaveManager Save 0", "wait 0.2");
        string snapshot = File.ReadAllText(Directory.GetFiles(folder).Single());
        Assert.Contains("\"key_review\":\"1\"", snapshot);
        Assert.DoesNotContain("key_user_gem", snapshot); // the player's own data is not an AppData key
    }
}
