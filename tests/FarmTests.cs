/*
 * Drives the farm rounds, the carrot factory and its recipes, the grocery, the juice panel,
 * cleaning and the profile upgrades through Run commands. Each test checks saved counts and the
 * screen dump. Every test first finishes the tutorial and seeds Unity's Random with 7, so the
 * random draws repeat from run to run. WaitForSlot, Slots and Carrots read the farm slots and
 * saved carrot counts for before and after comparisons. Result builds the two screen lines that a
 * farm result row prints.
 */
using System;
using System.Linq;
using Xunit;

public class FarmTests : GameTest
{
    void FinishTutorialWithFixedRandom()
    {
        FinishTutorial();
        // The seed is set after FinishTutorial, so the tutorial's own draws do not shift the
        // sequence the test then sees.
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Runs frames until a farm slot is in the state; returns its slot number (UICarrotItem#n).</summary>
    int WaitForSlot(UICarrotItem.eState state, int minDuration = 0)
    {
        // It makes at most 400 checks, 0.05 s apart, which is 20 s of game time, before throwing.
        for (int frame = 0; frame < 400; frame++)
        {
            // This takes the first slot in the wanted state whose Duration is at least
            // minDuration.
            int i = Array.FindIndex(Slots(), c => c.State == state && c.Duration >= minDuration);
            if (i >= 0)
                return i;
            Run("wait 0.05");
        }
        throw new Exception("no carrot " + state);
    }

    static UICarrotItem[] Slots() => FarmPanel.Instance.tmCarrots.GetComponentsInChildren<UICarrotItem>();

    /// <summary>
    /// One saved count per carrot kind is copied into a new array, so later writes do not change a
    /// taken snapshot.
    /// </summary>
    static int[] Carrots() => Enumerable.Range(0, DataManager.Carrot.Count).Select(i => UserData.Current.Carrots[i]).ToArray();

    [Fact]
    public void HarvestRoundPullsCarrotsCountsCombosAndListsTheResult()
    {
        FinishTutorialWithFixedRandom();
        // By hand: a ripe carrot pulled counts one combo, its points and one carrot of its kind.
        Run("press FarmPanel FarmStart");
        int slot = WaitForSlot(UICarrotItem.eState.Carrot);
        CarrotData.Data kind = Slots()[slot].Current;
        double coin = UserData.Current.Coin;
        // Pressing the slot pulls the carrot, and the screen is read in the same call.
        string screen = Run("press UICarrotItem#" + slot + " OnBtnClicked", "screen");
        Assert.Equal(1, UserData.Current.Carrots[kind.index]);
        Assert.Equal(1, FarmPanel.Instance.CurrentCombo);
        Assert.Equal(coin + kind.point, UserData.Current.Coin);
        Assert.Contains("UIPlusCount(Clone)/txtPoint \"+" + kind.point + "\"", screen);
        // The combo digit sprite texNumbers1 shows a combo of 1.
        Assert.Contains("UICombo(Clone)/imgNumbers0 sprite=texNumbers1", screen);
        // The round ends: the result lists that carrot and the combo.
        screen = Run("wait 31", "screen");
        Assert.Contains("FarmPanel/txtTimer \"READY\"", screen);
        Assert.Contains(Result(kind.name, 1), screen);
        Assert.Contains("FarmResultPopup/txtCombo \"1\"", screen);

        // The mole's round pulls ripe carrots by itself for its upgrade's seconds (10 at level 0).
        Run("press FarmResultPopup OnBtnOK", "wait 1");
        int[] before = Carrots();
        Run("press FarmPanel AutoStart");
        // The auto round lasts 10 s at mole level 0, checked right after its start.
        Assert.Equal(10, FarmPanel.Instance.FarmTimeMax);
        // A 12 s wait covers the 10 s round with a margin.
        screen = Run("wait 12", "screen");
        // Gain per kind is after minus before. For example, before [2,0,4] and after [5,1,4] give
        // [3,1,0].
        int[] won = Carrots().Select((n, i) => n - before[i]).ToArray();
        Assert.True(won.Sum() > 0);
        // Each kind that gained carrots must have its own result row showing that gain.
        for (int i = 0; i < won.Length; i++)
            if (won[i] > 0)
                Assert.Contains(Result(DataManager.Carrot.GetData(i).name, won[i]), screen);
        Assert.True(UserData.Current.Dirty < 1f); // pulling carrots dirties the farm
    }

    /// <summary>
    /// This matches the end of a result row's name line followed by its count line. For example,
    /// txtName "Red Carrot" is followed by the grid's txtCount "x3".
    /// </summary>
    static string Result(string name, int n) => "Item(Clone)/txtName \"" + name + "\"\nFarmResultPopup/tmGrid/UIFarmResultItem(Clone)/txtCount \"x" + n + "\"";

    [Fact]
    public void FeverRoundShowsTheStarsForTheTurtlesSeconds()
    {
        FinishTutorialWithFixedRandom();
        UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Turtle] = 2; // turtle: 7 s
        string screen = Run("press FarmPanel FeverStart", "wait 1", "screen");
        // One second in, the first star image is on screen.
        Assert.Contains("FarmPanel/tmStars/Image0 sprite=Star", screen);
        // After 7.5 s in all, past the turtle's 7 s, no star is left.
        Assert.DoesNotContain("FarmPanel/tmStars", Run("wait 6.5", "screen"));
    }

    [Fact]
    public void CarrotInfoFinishesGrowingForAGemAndTheAlbumShowsTheCarrots()
    {
        FinishTutorialWithFixedRandom();
        Run("press FarmPanel FarmStart");
        int slot = WaitForSlot(UICarrotItem.eState.Grow, 2);
        UICarrotItem carrot = Slots()[slot];
        string screen = Run("press UICarrotItem#" + slot + " OnBtnClicked", "screen");
        // Pressing a growing slot opens its info popup rather than pulling it.
        Assert.Contains("CarrotInfoPopup/txtName \"" + carrot.Current.name + "\"", screen);
        // Without a gem nothing happens.
        UserData.Current.Gem = 0;
        // With 0 gems the carrot keeps growing.
        Run("press CarrotInfoPopup OnBtnComplete");
        Assert.Equal(UICarrotItem.eState.Grow, carrot.State);
        UserData.Current.Gem = 1;
        Run("press CarrotInfoPopup OnBtnComplete");
        // With 1 gem it ripens at once and the gem is spent.
        Assert.Equal(UICarrotItem.eState.Carrot, carrot.State);
        Assert.Equal(0, UserData.Current.Gem);
        // Half a second later the info popup is gone.
        Assert.DoesNotContain("CarrotInfoPopup/txtName", Run("wait 0.5", "screen"));

        // Kind 3 is Red Carrot, which the album check below shows with count 5.
        UserData.Current.Carrots[3] = 5;
        screen = Run("press CarrotAlbumPopup Show", "screen");
        Assert.Contains("UICarrotAlbumItem3/txtName \"Red Carrot\"\nCarrotAlbumPopup/tmGrid/UICarrotAlbumItem3/txtCount \"5\"", screen);
        Assert.Contains("UICarrotAlbumItem11/txtCount", screen); // all twelve kinds
    }

    [Fact]
    public void FactoryMakesJuicesFromCarrotsForCoins()
    {
        FinishTutorialWithFixedRandom();
        UserData.Current.Coin = 100;
        UserData.Current.Carrots[0] = 25; // 2 juices C
        UserData.Current.Carrots[1] = 2;  // juice B takes carrots 1..3, one juice each
        UserData.Current.Carrots[3] = 1;
        string screen = Run("press CarrotFactoryPopup Show", "screen");
        // The shown price is 5, and the checks below expect exactly that to leave the 100 coins.
        Assert.Contains("CarrotFactoryPopup/txtPrice \"5\"", screen);
        screen = Run("press CarrotFactoryPopup OnBtnMake", "wait 5", "screen");
        Assert.Equal(95, UserData.Current.Coin);
        Assert.Equal(2, UserData.Current.Juice[0]);
        // Juice B counts one per carrot of kinds 1 to 3: 2 + 1 = 3.
        Assert.Equal(3, UserData.Current.Juice[1]);
        Assert.All(Carrots(), n => Assert.Equal(0, n));
        // Five UIJuice images appear in the juicer, one for each juice made: 2 C plus 3 B.
        Assert.Equal(5, screen.Split('\n').Count(l => l.Contains("tmJuicer/UIJuice(Clone)/imgJuice")));
        // Closing returns the juices of both kinds to the pool.
        screen = Run("press CarrotFactoryPopup OnBtnCancel", "wait 1", "press CarrotFactoryPopup Show", "screen");
        // The make button is back for a fresh batch.
        Assert.True(CarrotFactoryPopup.Instance.btnMake.activeSelf);
        Assert.DoesNotContain("UIJuice(Clone)", screen);
    }

    [Fact]
    public void FactoryRefusesTooFewCarrotsOrCoins()
    {
        FinishTutorialWithFixedRandom();
        // 9 small carrots are refused, while 30 make 3 juices below, so a juice C takes 10 small
        // carrots.
        UserData.Current.Carrots[0] = 9;
        Assert.Contains("\"Not enough carrots.\"", Run("press CarrotFactoryPopup Show", "press CarrotFactoryPopup OnBtnMake", "screen"));
        Assert.Equal(9, UserData.Current.Carrots[0]);
        // The message and the popup are closed, and the wait lets the popup finish closing before
        // it is shown again.
        Run("press MessagePopup OnBtnOK", "press CarrotFactoryPopup OnBtnCancel", "wait 1");

        UserData.Current.Carrots[0] = 30; // 3 juices cost 3 coins
        // 2 coins are one short of the 3 that 3 juices cost.
        UserData.Current.Coin = 2;
        Assert.Contains("\"Not enough coins.\"", Run("press CarrotFactoryPopup Show", "press CarrotFactoryPopup OnBtnMake", "screen"));
        Assert.Equal(30, UserData.Current.Carrots[0]);
        Assert.Equal(0, UserData.Current.Juice[0]);
    }

    [Fact]
    public void RecipeMakesOneJuiceOnlyWithEveryCarrotItNeedsAndItsCoins()
    {
        FinishTutorialWithFixedRandom();
        // Juice B: 20 small carrots and one of each kind 1..3.
        UserData.Current.Carrots[0] = 20;
        UserData.Current.Carrots[1] = 1;
        UserData.Current.Carrots[2] = 1;
        // Kind 3 is still missing, so the recipe is refused and nothing is taken.
        Assert.Contains("\"Not enough carrots.\"", Run("press CarrotFactoryPopup Show", "press UIJuicerRecipeItem#1 OnBtnMake", "screen"));
        Assert.Equal(20, UserData.Current.Carrots[0]);
        Run("press MessagePopup OnBtnOK");
        UserData.Current.Carrots[3] = 1;
        // A juice B costs 2 coins.
        UserData.Current.Coin = 1;
        // 1 coin is below the 2 that a juice B costs.
        Assert.Contains("\"Not enough coins.\"", Run("press UIJuicerRecipeItem#1 OnBtnMake", "screen"));
        Assert.Equal(0, UserData.Current.Juice[1]);
        UserData.Current.Coin = 5;
        string screen = Run("press MessagePopup OnBtnOK", "press UIJuicerRecipeItem#1 OnBtnMake", "wait 3", "screen");
        // 5 − 2 leaves 3 coins. Every carrot the recipe uses is spent: 20 small ones plus one each
        // of kinds 1 to 3.
        Assert.Equal(3, UserData.Current.Coin);
        Assert.Equal(1, UserData.Current.Juice[1]);
        Assert.Equal(new[] { 0, 0, 0, 0 }, Carrots().Take(4));
        Assert.Contains("UIJuicerRecipeItem1/txtCount \"1\"", screen);

        // Two juices at once take two of each kind and 4 coins.
        UserData.Current.Coin = 4;
        UserData.Current.Carrots[0] = 40;
        UserData.Current.Carrots[1] = UserData.Current.Carrots[2] = UserData.Current.Carrots[3] = 2;
        // MakeJuice is called directly with recipe 1 and a count of 2, which raises juice B from 1
        // to 3.
        Run("press CarrotFactoryPopup MakeJuice 1 2", "wait 3");
        Assert.Equal(new[] { 0, 0, 0, 0 }, Carrots().Take(4));
        Assert.Equal(3, UserData.Current.Juice[1]);
    }

    [Fact]
    public void GroceryFoodIsBoughtWithCoinsAndEatingGivesExpAndALevel()
    {
        FinishTutorialWithFixedRandom();
        UserData.Current.Coin = 100;
        // With 100 coins, item 1 on shelf 0 is refused and no coins are taken.
        Assert.Contains("\"Not enough coins.\"", Run("press GroceryPanel Show 0", "press UIGroceryItem#1 OnBtnClicked", "screen"));
        Assert.Equal(100, UserData.Current.Coin);
        Run("press MessagePopup OnBtnOK");
        UserData.Current.Coin = 1000;
        Run("press UIGroceryItem#1 OnBtnClicked", "wait 0.5"); // lettuce, 150 coins, value 250
        // 1000 − 150 leaves 850.
        Assert.Equal(850, UserData.Current.Coin);
        // While food is on the plate no other can be bought.
        Assert.Contains("\"This item is already in use.\"", Run("press GroceryPanel Show 0", "press UIGroceryItem#0 OnBtnClicked", "screen"));
        Run("press MessagePopup OnBtnOK", "press GroceryPanel Hide");
        // The refused second buy took no coins.
        Assert.Equal(850, UserData.Current.Coin);
        // Three touches eat the three parts: 40% + 30% + 30% of 250 exp.
        string screen = Run("press RabbitFace OnBtnTouch", "press RabbitFace OnBtnTouch", "press RabbitFace OnBtnTouch", "wait 1", "screen");
        // 0.4·250 + 0.3·250 + 0.3·250 = 100 + 75 + 75 = 250 exp.
        Assert.Equal(250, UserData.Current.Exp);
        // 250 exp reaches level 2, which the profile shows as Lv.2.
        Assert.Equal(2, UserData.Current.Level);
        Assert.Contains("UINotice/txtNotice \"Yummy! EXP +250\"", screen);
        Assert.Contains("UIProfile/txtLevel \"Lv.2\"", screen);
    }

    [Fact]
    public void JuiceIsDrunkForEnergyOnlyWhenThereIsOneAndEnergyIsNotFull()
    {
        FinishTutorialWithFixedRandom();
        UserData.Current.Juice[2] = 1;
        UserData.Current.Energy = 0;
        // Row items2 shows the one juice of kind 2.
        Assert.Contains("JuicePanel/items2/txtCount \"1\"", Run("press JuicePanel Show", "screen"));
        // Every row reads its count again each time the panel opens.
        UserData.Current.Juice[0] = 2;
        Assert.Contains("JuicePanel/items0/txtCount \"2\"", Run("press JuicePanel Hide", "press JuicePanel Show", "screen"));
        string screen = Run("press UIJuiceItem#2 OnBtnDrink", "screen");
        Assert.Equal(0, UserData.Current.Juice[2]);
        // One juice of kind 2 takes energy from 0 to 3 and leaves 0 juice.
        Assert.Equal(3, UserData.Current.Energy);
        Assert.Contains("JuicePanel/items2/txtCount \"0\"", screen);
        // With no juice left, the press changes nothing.
        Run("press UIJuiceItem#2 OnBtnDrink");
        Assert.Equal(3, UserData.Current.Energy);
        UserData.Current.Juice[2] = 1;
        UserData.Current.Energy = UserData.Current.EnergyMax;
        Run("press UIJuiceItem#2 OnBtnDrink", "press GroceryPanel Show 2", "press UIGroceryItem#2 OnBtnClicked");
        // At full energy the drink is refused. The count stays 1 through the grocery presses that
        // follow as well.
        Assert.Equal(1, UserData.Current.Juice[2]);
    }

    [Fact]
    public void CleaningClearsTheCryingFaceAndTheFarmOpensAgain()
    {
        FinishTutorialWithFixedRandom();
        // Dirty is cleanliness: 0 is the dirtiest, and the rabbit cries.
        UserData.Current.Dirty = 0f;
        string screen = Run("press FarmPanel FarmStart", "screen");
        // A dirty farm refuses the round: the message shows, the face uses texFace2 and FarmTime
        // stays 0.
        Assert.Contains("\"The farm is dirty. Please clean it first.\"", screen);
        Assert.Contains("RabbitFaceSlot/face/imgFace sprite=texFace2", screen);
        Assert.Equal(0f, FarmPanel.Instance.FarmTime);
        Run("press MessagePopup OnBtnOK");
        // Cleaning runs over time, and 3.5 s lets it finish.
        screen = Run("press FieldPanel OnBtnClean", "wait 3.5", "screen");
        // Cleanliness is back to 1, shown as 100%, with the calm face texFace0.
        Assert.Equal(1f, UserData.Current.Dirty);
        Assert.Contains("MainPanel/txtDirty \"100%\"", screen);
        Assert.Contains("RabbitFaceSlot/face/imgFace sprite=texFace0", screen);
        Run("press FarmPanel FarmStart");
        Assert.True(FarmPanel.Instance.FarmTime > 0);

        // Soap cleans by its value for coins; without the coins it is refused.
        UserData.Current.Dirty = 0.5f;
        UserData.Current.Coin = 30;
        Run("press GroceryPanel Show 1", "press UIGroceryItem#0 OnBtnClicked", "press GroceryPanel Show 1", "press UIGroceryItem#0 OnBtnClicked");
        // From 0.5 cleanliness and 30 coins, the two buy attempts end at 0.8, within 3 decimal
        // places, and 0 coins.
        Assert.Equal(0.8f, UserData.Current.Dirty, 3);
        Assert.Equal(0, UserData.Current.Coin);
    }

    [Fact]
    public void ProfileUpgradesPayTheNextLevelAndStopAtTheMaximum()
    {
        FinishTutorialWithFixedRandom();
        UserData.Current.Coin = 250;
        // 250 coins are exactly the juicer's first upgrade price, which leaves 0.
        string screen = Run("press ProfilePopup Show", "press ProfilePopup OnBtnUpgrade 0", "press ProfileUpgradePopup OnBtnUpgrade", "screen");
        Assert.Equal(1, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer]);
        Assert.Equal(0, UserData.Current.Coin);
        Assert.Contains("\"Upgrade complete!\"", screen);
        // Upgrade level 1 is shown as Lv.2.
        Assert.Contains("ProfilePopup/txtUpgradeLevel0 \"Lv.2\"", screen);
        // Too few coins: refused.
        Run("press MessagePopup OnBtnOK");
        // With 0 coins the next level is refused and the level stays 1.
        Assert.Contains("\"Not enough coins.\"", Run("press ProfileUpgradePopup OnBtnUpgrade", "screen"));
        Assert.Equal(1, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer]);
        Run("press MessagePopup OnBtnOK", "press ProfileUpgradePopup OnBtnCancel", "wait 1");

        // The mole's level sets the auto round's seconds.
        UserData.Current.Coin = 300;
        screen = Run("press ProfilePopup OnBtnUpgrade 2", "press ProfileUpgradePopup OnBtnUpgrade", "screen");
        Assert.Equal(1, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole]);
        // Mole level 1 gives a 15 s auto round, up from 10 at level 0.
        Assert.Contains("FarmPanel/txtAutoTime \"15\"", screen);
        Run("press MessagePopup OnBtnOK", "press ProfileUpgradePopup OnBtnCancel", "wait 1");

        // The mole's last level closes the dialog, hides its button and still sets the auto round's seconds.
        UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole] = 9;
        // 153600 coins pay for the step from level 9 to 10.
        UserData.Current.Coin = 153600;
        screen = Run("press ProfilePopup OnBtnUpgrade 2", "press ProfileUpgradePopup OnBtnUpgrade", "wait 1", "screen");
        // Level 10 is the last. It sets a 60 s auto round, shows the max-level message and closes
        // the upgrade dialog.
        Assert.Equal(10, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole]);
        Assert.Contains("\"Already at the max level.\"", screen);
        Assert.Contains("FarmPanel/txtAutoTime \"60\"", screen);
        Assert.DoesNotContain("ProfileUpgradePopup/txtTitle", screen);
        // Only the mole's upgrade button hides, and the turtle's stays shown.
        Assert.False(ProfilePopup.Instance.btnUpgrade[(int)UpgradeData.eType.Mole].activeSelf);
        Assert.True(ProfilePopup.Instance.btnUpgrade[(int)UpgradeData.eType.Turtle].activeSelf);
    }
}
