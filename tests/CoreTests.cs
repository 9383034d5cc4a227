// Core behaviour through the start: the engine behaviour scripts rest on, saved data, game data, localized text,
// the loading bar, pause/resume, sign-in and the game server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>What the game server stand-in keeps (null while it is being written).</summary>
    JObject Server()
    {
        // Any exception while reading or parsing yields null, for example a missing file. Callers
        // therefore index the result with ?. and poll it through WaitFor.
        try { return JObject.Parse(File.ReadAllText(Path.Combine(host.DataFolder, "game-server.json"))); }
        catch (Exception) { return null; }
    }

    // ---- engine behaviour the scripts rest on ----

    [Fact]
    public void TheGroceryGridIsEmptiedBeforeItIsRefilled()
    {
        // Argument 2 lists juice and 1 lists soap, as the name checks below show, so the juice
        // rows must be cleared first.
        string screen = Run("press GroceryPanel Show 2", "press GroceryPanel Show 1", "screen");
        // The juice rows went back to the pool (inactive, still under the grid) before the soap rows came.
        Assert.Equal(DataManager.Grocery.Count(GroceryData.eType.Soap), screen.Split('\n').Count(l => l.StartsWith("GroceryPanel/tmGrid/UIGroceryItem(Clone)/txtName")));
        Assert.Contains("\"" + DataManager.Grocery.GetData(GroceryData.eType.Soap, 0).name + "\"", screen);
        Assert.DoesNotContain("\"" + DataManager.Grocery.GetData(GroceryData.eType.Juice, 0).name + "\"", screen);
    }

    // ---- saved data ----

    [Fact]
    public void AnIndexedQuestCounterWriteLightsTheHudQuestBadge()
    {
        // The badge starts off. No frame runs between the write and the check, so the indexed
        // counter write itself must refresh the HUD.
        Assert.False(HUDPanel.Instance.imgQuestNoti.activeSelf);
        UserData.Current.QuestCount[(int)Quest.eQuest.Fever] = DataManager.Quest.GetList(QuestData.eType.Daily)[0].goals[0];
        Assert.True(HUDPanel.Instance.imgQuestNoti.activeSelf);
        // Writing 0 back must put the badge out again.
        UserData.Current.QuestCount[(int)Quest.eQuest.Fever] = 0;
        Assert.False(HUDPanel.Instance.imgQuestNoti.activeSelf);
    }

    [Fact]
    public void AfterTheGameReloadsOnlyTheNewHudFollowsTheRabbitCount()
    {
        FinishTutorial();
        HUDPanel before = HUDPanel.Instance;
        // Dev item 9 reloads the game. The wait ends once a new, non-null HUD instance exists.
        Run("press DevPopup OnBtnItem 9");
        WaitFor(() => HUDPanel.Instance != before && HUDPanel.Instance != null);
        // This gives the new HUD a second of frames before the count is written and the old text
        // is captured.
        Run("wait 1");
        string old = before.txtRabbit.text;
        UserData.Current.Rabbit = 2000;
        // 2000 rabbits are shown as 2K on the new HUD only.
        Assert.Equal("2K", HUDPanel.Instance.txtRabbit.text);
        Assert.Equal(old, before.txtRabbit.text);
    }

    [Fact]
    public void IndexedAndTypedSavedValuesSurviveARestart()
    {
        // These writes happen before FinishTutorial, and the checks after it expect every value
        // unchanged.
        UserData.Current.RabbitLevel[0] = 7;
        UserData.Current.HaveAccessory[1][2] = true;
        UserData.Current.QuestCount[(int)Quest.eQuest.Fever] = 1;
        UserData.Current.Coin = 12345;
        // A rocket's development progress and time are kept apart.
        UserData.Current.RocketDevelopment[2] = 0.5f;
        UserData.Current.RocketDevelopmentTime[2] = 600L;
        FinishTutorial();
        Assert.Equal(0.5f, UserData.Current.RocketDevelopment[2]);
        Assert.Equal(600L, UserData.Current.RocketDevelopmentTime[2]);
        Assert.Equal(7, UserData.Current.RabbitLevel[0]);
        Assert.True(UserData.Current.HaveAccessory[1][2]);
        // Only [1][2] was set, so its neighbour [1][3] must stay false.
        Assert.False(UserData.Current.HaveAccessory[1][3]);
        string screen = Run("screen");
        Assert.Contains("Lv.7</color>\"", screen);
        // 12345 coins show as 12.35K, rounded to two decimals.
        Assert.Contains("HUDPanel/txtCoin \"12.35K\"", screen);
        Assert.True(HUDPanel.Instance.imgQuestNoti.activeSelf);
    }

    // ---- game data ----

    [Fact]
    public void ExpCrossingALevelsTotalExpRaisesTheLevelAndTheEnergyMaximum()
    {
        List<LevelData.Data> rows = DataManager.Level.rows;
        // This finds the first row whose energyMax differs from the row before it, so crossing
        // into that row must change the maximum.
        int next = Enumerable.Range(1, rows.Count - 1).First(i => rows[i].energyMax != rows[i - 1].energyMax);
        // Level L reads row L-1. For example, with next = 3, Exp one short of rows[3].totalExp
        // gives level 3 and rows[2].energyMax, and one more exp gives level 4 and
        // rows[3].energyMax.
        UserData.Current.Exp = rows[next].totalExp - 1;
        Assert.Equal(next, UserData.Current.Level);
        Assert.Equal(rows[next - 1].energyMax, UserData.Current.EnergyMax);
        UserData.Current.Exp += 1;
        Assert.Equal(next + 1, UserData.Current.Level);
        Assert.Equal(rows[next].energyMax, UserData.Current.EnergyMax);
        Run("press DevPopup OnBtnItem 13");   // "Stamina Full" fills up to the new maximum
        Assert.Equal(rows[next].energyMax, UserData.Current.Energy);
        UserData.Current.Exp = rows[rows.Count - 1].totalExp * 2;   // past the last row: the level maximum
        Assert.Equal(UserData.MAX_LEVEL, UserData.Current.Level);
        Assert.Equal(rows[rows.Count - 1].energyMax, UserData.Current.EnergyMax);
    }

    [Fact]
    public void ARabbitsPriceGrowsWithItsLevelUpToTheMaximum()
    {
        RabbitData.Data rabbit = DataManager.Rabbit.GetData(0);
        double last = 0;
        // Every level from 1 to one below MAX_LEVEL must price strictly above the one before it.
        // Level 1 only has to beat 0.
        for (int level = 1; level < UserData.MAX_LEVEL; level++)
        {
            UserData.Current.RabbitLevel[0] = level;
            Assert.True(rabbit.Price > last, "price at level " + level);
            last = rabbit.Price;
        }
        // Below the maximum the price stays finite.
        Assert.False(double.IsPositiveInfinity(last));
        // Five levels short of the maximum, Price10 is expected to be infinite while PriceMax is
        // still finite.
        UserData.Current.RabbitLevel[0] = UserData.MAX_LEVEL - 5;
        Assert.True(double.IsPositiveInfinity(rabbit.Price10));
        Assert.False(double.IsPositiveInfinity(rabbit.PriceMax));
        UserData.Current.RabbitLevel[0] = UserData.MAX_LEVEL;
        // At MAX_LEVEL both Price and PriceMax are expected to be infinite.
        Assert.True(double.IsPositiveInfinity(rabbit.Price));
        Assert.True(double.IsPositiveInfinity(rabbit.PriceMax));
    }

    // ---- localized text ----

    [Fact]
    public void TheHomeScreenShowsTextNotKeys()
    {
        FinishTutorial();
        Dictionary<string, string> sheet = GoogleDocsLocalization.Instance.values;
        // Each screen line ending in a quoted text is checked. The text must be neither a sheet
        // key nor shaped like one: lowercase words joined by underscores, such as
        // message_rabbit_birth.
        foreach (Match m in Regex.Matches(Run("screen"), "\"(.*)\"$", RegexOptions.Multiline))
        {
            string text = m.Groups[1].Value;
            Assert.False(sheet.ContainsKey(text) || Regex.IsMatch(text, "^[a-z0-9]+(_[a-z0-9]+)+$"), "a key on screen: " + text);
        }
    }

    [Fact]
    public void FormatFillsASheetKeyAndAnUnknownKeyComesBackAsItself()
    {
        // A known key is replaced by its sheet text, and its {0} is filled with the argument.
        string text = GoogleDocsLocalization.Instance.Format("message_rabbit_birth", "12.5K");
        Assert.Contains("12.5K", text);
        Assert.DoesNotContain("{0}", text);
        Assert.NotEqual("message_rabbit_birth", text);
        // An unknown key comes back unchanged from both Get and Format.
        Assert.Equal("no_such_key", GoogleDocsLocalization.Instance.Get("no_such_key"));
        Assert.Equal("no_such_key", GoogleDocsLocalization.Instance.Format("no_such_key", 3));
    }

    [Fact]
    public void TheLoadingBarFillsAndTheKoreanSettingShowsTheKoreanColumn()
    {
        // The English text is read before the restart so it can be compared with the Korean one
        // afterwards.
        string english = GoogleDocsLocalization.Instance.Get("levelup");
        List<float> bar = new List<float>();
        string title = null;
        // This records the bar value and the title sprite on every frame in which the loading
        // panel is active.
        Action watch = () => {
            if (LoadingPanel.Instance != null && LoadingPanel.Instance.gameObject.activeInHierarchy)
            {
                bar.Add(LoadingPanel.Instance.barLoading.value);
                title = LoadingPanel.Instance.imgTitle.overrideSprite.name;
            }
        };
        Engine.FrameUpdate += watch;
        try
        {
            // The language must be set before Restart for the new start to read it.
            host.Language = SystemLanguage.Korean;
            Restart();
        }
        finally
        {
            // The hook is removed in finally, so it never outlives this test, even if Restart
            // throws.
            Engine.FrameUpdate -= watch;
        }
        // The bar rises step by step (MEC coroutine) to full before Main comes.
        Assert.Contains(bar, v => v > 0f && v < 1f);
        Assert.Equal(1f, bar.Last());
        // The recorded values must already be in ascending order, so the bar never moves back.
        Assert.Equal(bar.OrderBy(v => v), bar);
        Assert.Equal("title0", title);   // the Korean title

        string korean = GoogleDocsLocalization.Instance.Get("levelup");
        Assert.True(GoogleDocsLocalization.Instance.IsKorean);
        // The Korean text must contain at least one Hangul syllable.
        Assert.Matches("\\p{IsHangulSyllables}", korean);
        string screen = Run("screen");
        Assert.Contains("txtBuy \"" + korean + "\"", screen);
        Assert.DoesNotContain("txtBuy \"" + english + "\"", screen);
    }

    [Fact]
    public void LoadDocsListsTheSheetsAndReloadsTheTappedOne()
    {
        string shipped = Engine.ResourcesRoot;
        string copy = Path.Combine(host.DataFolder, "Resources");
        // Every shipped resource is copied into the data folder, so the sheet can be edited
        // without touching the shipped files.
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(copy, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        try
        {
            // The copy is read from the next Restart on. The finally block points the engine back
            // at the shipped folder.
            Engine.ResourcesRoot = copy;
            Restart();
            string sheet = Path.Combine(copy, "Docs", "Localization.csv");
            // A levelup row is appended. A newline is added first when the file lacks a final one,
            // so the row does not join the last line.
            File.AppendAllText(sheet, (File.ReadAllText(sheet).EndsWith("\n") ? "" : "\n") + "levelup,KO,Edited level up\n");
            // Dev item 7 opens LoadDocsPopup, and the half second lets its grid fill.
            string screen = Run("press DevPopup OnBtnItem 7", "wait 0.5", "screen");
            Assert.Contains("LoadDocsPopup/tmGrid/UIDevItem(Clone)/txtName \"Localization\"", screen);
            // This taps the first listed sheet, Localization, so it is read again.
            Run("press LoadDocsPopup OnBtnItem 0");
            // The sheet read again is what the texts come from on the next start.
            Restart();
            Assert.Contains("txtBuy \"Edited level up\"", Run("screen"));
        }
        finally
        {
            Engine.ResourcesRoot = shipped;
        }
    }

    // ---- pause and resume, sign-in, the game server ----

    [Fact]
    public void PauseSchedulesTheRabbitPushAndResumeCancelsItAndSyncsTheClock()
    {
        Run("wait 60");   // the game clock runs ahead of the real one meanwhile
        // After a 60 s wait the game clock must be more than 30 s ahead of real time.
        Assert.True(TimeManager.CurrentTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30);
        Run("pause");
        // Pausing must record exactly one notification. It reads push id, title, text and 86400 s
        // (24 h), joined by |.
        string push = Assert.Single(SdkRecords.Notifications);
        int paused = UserData.Current.RabbitPush;
        Assert.Equal(paused + "|" + GoogleDocsLocalization.Instance.Get("title") + "|" + GoogleDocsLocalization.Instance.Get("push_rabbit_waiting") + "|86400", push);
        Run("resume");
        // Resuming syncs the clock back to within 5 s of real time.
        WaitFor(() => Math.Abs(TimeManager.CurrentTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) < 5);
        // The paused reminder is cancelled; the sync schedules one fresh 24 h reminder.
        Assert.DoesNotContain(SdkRecords.Notifications, n => n.StartsWith(paused + "|"));
        Assert.Single(SdkRecords.Notifications, n => n.StartsWith(UserData.Current.RabbitPush + "|") && n.EndsWith("|86400"));
        // Notifications turned off in the settings: nothing is scheduled.
        Run("press SettingsPopup Show", "press SettingsPopup OnBtnNotification true", "pause");
        // The whole record list must be empty, so the reminder scheduled on resume is gone as
        // well.
        Assert.Empty(SdkRecords.Notifications);
    }

    [Fact]
    public void WithoutTheTimeServerTheClockKeepsItsOwnTime()
    {
        FinishTutorial();
        long before = TimeManager.CurrentTime;
        // This address is expected to be unreachable, so the restart runs without the time server.
        host.TimeServerUrl = "http://127.0.0.1:9/";
        Restart();
        string output = Run("pause", "resume", "wait 2");
        // No output line may name TimeManager, so the failed sync logs nothing.
        Assert.DoesNotContain("TimeManager", output);
        Assert.False(SSingleton<TimeManager>.Instance.IsSynced);
        // The clock keeps counting from its saved time and may move at most 10 s past it.
        Assert.InRange(TimeManager.CurrentTime, before, before + 10);
    }

    [Fact]
    public void TheStartSignsIn()
    {
        // The records are cleared first, so only this start's sign-in counts.
        SdkRecords.Clear();
        Restart();
        Assert.Single(SdkRecords.Analytics, a => a == "Answers login");   // logged on a successful sign-in only
    }

    [Fact]
    public void TheScoreUpdateReachesTheGameServerAndItsAnswerGivesThePlayerAnId()
    {
        // The id comes from the server's answer, so the test waits until it is non-empty.
        WaitFor(() => UserData.Current.ID.Length > 0);
        string id = UserData.Current.ID;
        UserData.Current.RabbitTotal = 1234;
        // Ten seconds lets the score update go out.
        Run("wait 10");
        // Each missing level in the path gives null, the comparison then fails, and WaitFor polls
        // again until the score reaches 1234.
        WaitFor(() => (double?)Server()?["Players"]?[id]?["User"]?["Score"] >= 1234);
        // The next update went out under the same id: the server keeps one player.
        Assert.Single((JObject)Server()["Players"]);
        Assert.Equal(id, UserData.Current.ID);
    }
}
