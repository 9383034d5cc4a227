// Rockets, planets and space through the start: upgrade, unlock and evolve, launch and arrival, reorder, conquest,
// the star map, explore items, rocket items and Starship Dash.
using UnityEngine.SceneManagement;
using Xunit;

public class RocketTests : GameTest
{
    /// <summary>
    /// Shortcut to the current player's save data; the tests read and write its fields directly to
    /// set up and check state without going through the UI.
    /// </summary>
    static UserData U { get { return UserData.Current; } }
    /// <summary>
    /// Looks up a planet's table row by index; Planet(1) is the Moon, the planet that rocket slot 0
    /// carries, as LaunchMoon pairs them.
    /// </summary>
    static PlanetData.Data Planet(int index) { return DataManager.Planet.GetData(index); }

    /// <summary>Rocket slot 0 (the Moon) full and launched by its launcher.</summary>
    void LaunchMoon()
    {
        // Filling the seats to the Moon's capacity lets the launcher send it; afterwards a seat
        // count of -1 marks the rocket as in flight, which the other tests rely on.
        U.RocketRabbitCount[0] = Planet(1).Capacity;
        Run("press LauncherPanel Launch 0");
        Assert.Equal(-1, U.RocketRabbitCount[0]);
    }

    [Fact]
    public void UpgradePaysCoinsForOneOrTenLevelsAndIsRefusedWithoutThem()
    {
        FinishTutorial();
        U.Coin = 1000;
        // Each price is read from the table just before its press, because the price changes with
        // the level. Option 0 buys one level and option 1 buys ten.
        double one = Planet(1).UpgradePrice;
        Run("press RocketCellView#0 OnBtnUpgrade 0");
        Assert.Equal(2, U.RocketLevel[1]);
        Assert.Equal(1000 - one, U.Coin);

        double ten = Planet(1).UpgradePrice10;
        Run("press RocketCellView#0 OnBtnUpgrade 1");
        Assert.Equal(12, U.RocketLevel[1]);
        Assert.Equal(1000 - one - ten, U.Coin);
        // The quest counter rises once per level bought, so 1 + 10 = 11.
        Assert.Equal(11, U.QuestCount[(int)Quest.eQuest.RocketLevelUp]);

        // 128 coins left, the next level costs 129.
        double left = U.Coin;
        // After the refused press, the level, the balance and the capacity text must all be
        // unchanged.
        Assert.True(Planet(1).UpgradePrice > left);
        string screen = Run("press RocketCellView#0 OnBtnUpgrade 0", "screen");
        Assert.Equal(12, U.RocketLevel[1]);
        Assert.Equal(left, U.Coin);
        Assert.Contains("MessagePopup/txtMessage \"Not enough coins.\"", screen);
        Assert.Contains("RocketCellView0/txtName \"Moon <color=#ff0000>Lv.12</color>\"", screen);
        // At level 12 the capacity is 32, and the arrow shows the 34 that the next level would
        // give.
        Assert.Contains("RocketCellView0/txtCapacity \"Capacity 32 → 34\"", screen);
    }

    [Fact]
    public void MaxBuysTheLevelsLeftTo100AndNothingAfter()
    {
        FinishTutorial();
        U.RocketLevel[1] = 95;
        U.Coin = 1e9;
        // Option 2 is the max buy: from level 95 it buys the five levels up to 100 for the table's
        // UpgradePriceMax.
        double max = Planet(1).UpgradePriceMax;
        string screen = Run("press RocketCellView#0 OnBtnUpgrade 2", "screen");
        Assert.Equal(100, U.RocketLevel[1]);
        Assert.Equal(1e9 - max, U.Coin);
        // At level 100 the capacity line loses its arrow and shows MAX instead.
        Assert.Contains("RocketCellView0/txtCapacity \"Capacity 208 (MAX)\"", screen);

        // At the cap, even a billion coins cannot buy one more level: the press is refused and
        // nothing is spent.
        screen = Run("press RocketCellView#0 OnBtnUpgrade 0", "screen");
        Assert.Equal(100, U.RocketLevel[1]);
        Assert.Equal(1e9 - max, U.Coin);
        Assert.Contains("Not enough coins.", screen);
    }

    [Fact]
    public void TheNextRocketUnlocksForItsStars()
    {
        FinishTutorial();
        // Unlocking Mars costs 3 stars. Two stars are refused and none are taken; five stars leave
        // 2.
        U.Star = 2;
        string screen = Run("press RocketCellView#1 OnBtnDevelopStart", "screen");
        Assert.Contains("MessagePopup/txtMessage \"Not enough stars.\"", screen);
        Assert.Equal(1, U.RocketOpened);
        Assert.Equal(2, U.Star);

        U.Star = 5;
        screen = Run("press RocketCellView#1 OnBtnDevelopStart", "screen");
        Assert.Equal(2, U.RocketOpened);
        Assert.Equal(2, U.Star);
        // Slot 1 now carries planet 2 (Mars) at evolve stage 1, and the planet count reaches 3.
        Assert.Equal(1, U.RocketEvolve[2]);
        Assert.Equal(3, U.PlanetCount);
        Assert.Contains("RocketCellView1/txtName \"Mars <color=#ff0000>Lv.1</color>\"", screen);
        // The new rocket starts with none of its 20 seats filled.
        Assert.Contains("UIRocketItem1/txtCount \"0/20\"", screen);
    }

    [Fact]
    public void ARocketAtLevel100EvolvesToThePlanetSevenFurtherButNotInFlight()
    {
        // The test gives the rocket level 100, one star and the Moon's reward, then launches it.
        // The first evolve attempt therefore hits the in-flight refusal and leaves the slot and
        // the stars as they were.
        FinishTutorial();
        U.RocketLevel[1] = 100;
        U.Star = 1;
        U.PlanetReward[1] = true;
        LaunchMoon();
        string screen = Run("press RocketCellView#0 OnBtnDevelopStart", "screen");
        Assert.Contains("The rocket has not arrived yet.", screen);
        Assert.Equal(1, U.RocketSlot[0]);
        Assert.Equal(1, U.Star);

        // The gems are set only after the popup opens. The OK press spends them, and the seat
        // count going from -1 to 0 shows that the rocket is home.
        Run("press SpacePopup OnBtnItem");
        U.Gem = 10;
        Run("press UseItemPopup OnBtnOK", "wait 0.2");
        Assert.Equal(0, U.RocketRabbitCount[0]);
        // Five rabbits are seated so that the evolve can be seen returning them.
        U.RocketRabbitCount[0] = 5;
        double rabbits = U.Rabbit;
        screen = Run("press RocketCellView#0 OnBtnDevelopStart", "screen");
        // Slot 0 jumps from planet 1 to planet 8, seven further on. The old rocket moves to stage
        // 2, the new planet starts at stage 1, and the one star is spent.
        Assert.Equal(8, U.RocketSlot[0]);
        Assert.Equal(2, U.RocketEvolve[1]);
        Assert.Equal(1, U.RocketEvolve[8]);
        Assert.Equal(9, U.PlanetCount);
        Assert.Equal(0, U.Star);
        Assert.Equal(0, U.RocketRabbitCount[0]);
        // The loaded crew goes back to the rabbits.
        Assert.True(U.Rabbit >= rabbits + 5);
        Assert.Contains("RocketCellView0/txtName \"Neptune <color=#ff0000>Lv.1</color>\"", screen);
        Assert.Contains("UIRocketItem0/imgRocket sprite=rocket_08", screen);
    }

    [Fact]
    public void BirthsFillAndLaunchTheRocketWhichPaysPerRabbitOnArrival()
    {
        FinishTutorial();
        U.Rabbit = 100;
        // The first birth (3 s) loads the 10 seats and launches.
        string screen = Run("wait 4", "screen");
        Assert.Equal(-1, U.RocketRabbitCount[0]);
        Assert.Equal(10, U.RocketLaunchedRabbits[0]);
        // The flight lasts 30 s, so after about 4 s the remaining time shown begins with 0:2.
        Assert.Equal(30, U.RocketArriveTime[0] - U.RocketLaunchedTime[0]);
        Assert.Contains("RocketCellView0/txtTimer \"0:2", screen);
        Assert.Equal(0, U.Coin);

        // The 30 s wait carries the flight past its arrival time.
        Run("wait 30");
        // 10 rabbits x 2 coins each.
        Assert.Equal(20, U.Coin);
        // The ten passengers become the Moon's population.
        Assert.Equal(10, U.PlanetRabbit[1]);
        Assert.Contains("HUDPanel/txtCoin \"20\"", Run("screen"));
    }

    [Fact]
    public void RocketsMoveUpAndDownWithTheirFlight()
    {
        // Mars is opened in the save before the tutorial ends. Its seat count of 0 means it is on
        // the ground, not in flight.
        U.RocketOpened = 2;
        U.RocketEvolve[2] = 1;
        U.RocketRabbitCount[1] = 0;
        FinishTutorial();
        LaunchMoon();
        // Moving the flying Moon down swaps the two slots, and the flight state moves with it:
        // slot 1 now holds the -1 count.
        Run("press RocketCellView#0 OnBtnDown");
        Assert.Equal(2, U.RocketSlot[0]);
        Assert.Equal(1, U.RocketSlot[1]);
        Assert.Equal(-1, U.RocketRabbitCount[1]);
        Assert.Contains("RocketCellView0/txtName \"Mars <color=#ff0000>Lv.1</color>\"", Run("screen"));

        // Slot 1 cannot go below a locked rocket, slot 0 cannot go up.
        Run("press RocketCellView#1 OnBtnDown", "press RocketCellView#0 OnBtnUp");
        Assert.Equal(1, U.RocketSlot[1]);
        Assert.Equal(2, U.RocketSlot[0]);

        // Even from slot 1, the Moon lands and pays the same 20 coins.
        Run("wait 31");
        Assert.Equal(20, U.Coin);
        Assert.Equal(10, U.PlanetRabbit[1]);

        // Moving slot 1 up swaps the two rockets back.
        Run("press RocketCellView#1 OnBtnUp");
        Assert.Equal(1, U.RocketSlot[0]);
        Assert.Equal(2, U.RocketSlot[1]);
    }

    [Fact]
    public void APlanetWithEnoughRabbitsIsConqueredAndPaysItsStarsOnce()
    {
        FinishTutorial();
        // 195 rabbits plus one 10-seat landing gives 205, past the 200 shown as the target.
        U.PlanetRabbit[1] = 195;
        LaunchMoon();
        string screen = Run("wait 31", "press MenuPanel OnBtnMenu 3", "screen");
        Assert.Equal(205, U.PlanetRabbit[1]);
        Assert.True(U.PlanetReward[1]);
        Assert.Equal(3, U.Star);
        Assert.Contains("PlanetCellView(Clone)/txtTimer \"205/200\"", screen);

        // The reward is paid once: a second landing adds ten rabbits but leaves the stars at 3.
        LaunchMoon();
        Run("wait 31");
        Assert.Equal(215, U.PlanetRabbit[1]);
        Assert.Equal(3, U.Star);

        // Planet info; the first visit shows the new planet.
        screen = Run("press PlanetCellView OnBtnInfo", "screen");
        Assert.True(U.PlanetVisit[1]);
        Assert.Contains("PlanetInfoPopup/txtRabbits \"215\"", screen);
        // The total income of 430 is the 215 rabbits at 2 coins each.
        Assert.Contains("PlanetInfoPopup/txtTotalIncome \"430\"", screen);
        Assert.Contains("NewPlanetPopup/txtName \"Moon\"", screen);
        // Two backs close both popups. On the second opening the visit flag is already set, so
        // only the info popup appears.
        screen = Run("back", "back", "press PlanetCellView OnBtnInfo", "screen");
        Assert.Contains("PlanetInfoPopup/txtName \"Moon\"", screen);
        Assert.DoesNotContain("NewPlanetPopup/", screen);
    }

    [Fact]
    public void TheStarMapNamesReachedPlanetsAndOpensTheirInfo()
    {
        FinishTutorial();
        // Before any landing, the Moon's star item has no name, and clicking it opens nothing.
        string screen = Run("press MenuPanel OnBtnMenu 3", "press UIStarItem#1 OnBtnClicked", "screen");
        Assert.DoesNotContain("UIStarItem1/txtDesc", screen);
        Assert.DoesNotContain("PlanetInfoPopup/", screen);

        LaunchMoon();
        screen = Run("wait 31", "press UIStarItem#1 OnBtnClicked", "screen");
        Assert.Contains("UIStarItem1/txtDesc \"Moon\"", screen);
        Assert.Contains("PlanetInfoPopup/txtName \"Moon\"", screen);

        // The last group of six stars is on the map too, and opening the map refreshes it.
        U.PlanetRabbit[20] = 1;
        // Menu 2 and then menu 3 leave and reopen the map; star item 2 then names planet 20.
        Assert.Contains("UIStarItem2/txtDesc \"Rainbow Star\"", Run("back", "press MenuPanel OnBtnMenu 2", "press MenuPanel OnBtnMenu 3", "screen"));
    }

    [Fact]
    public void ExploreItemsRaiseTheExploreRateThenCoolDown()
    {
        FinishTutorial();
        // Item 1 adds 3 % to the Moon's explore rate and starts a one-hour cooldown. The 00:59
        // alternative allows for the clock having ticked once; item 0 is the ad-paid one.
        string screen = Run("press ExploreItemPopup Show", "press UIExploreItem#1 OnBtnUse", "wait 0.2", "screen");
        Assert.Equal(0.03f, U.PlanetExploreRate[1], 3);
        Assert.Contains("UIMessage/txtMessage \"Moon explored 3 %!\"", screen);
        Assert.Matches("UIExploreItem1/txtTime \"(01:00:00|00:59:..)\"", screen);
        Assert.Contains("UIExploreItem0/txtTime \"Watch ad\"", screen);
        // A second use during the cooldown leaves the rate at 0.03.
        Run("press UIExploreItem#1 OnBtnUse");
        Assert.Equal(0.03f, U.PlanetExploreRate[1], 3);
    }

    [Fact]
    public void TheLauncherItemDoublesTheFlightForGems()
    {
        FinishTutorial();
        // Without gems the item is refused. With gems but no rocket flying it is refused as well,
        // and the gems are kept.
        string screen = Run("press LauncherPanel OnBtnItem", "press UseItemPopup OnBtnOK", "screen");
        Assert.Contains("Not enough gems.", screen);

        U.Gem = 10;
        screen = Run("press LauncherPanel OnBtnItem", "press UseItemPopup OnBtnOK", "screen");
        Assert.Contains("No rocket is flying.", screen);
        Assert.Equal(10, U.Gem);

        LaunchMoon();
        // The boosted flight spends the 10 gems and pays 40 coins and 20 rabbits, double the 20
        // coins and 10 rabbits of a plain landing.
        Run("press LauncherPanel OnBtnItem", "press UseItemPopup OnBtnOK", "wait 31");
        Assert.Equal(0, U.Gem);
        Assert.Equal(40, U.Coin);
        Assert.Equal(20, U.PlanetRabbit[1]);
    }

    [Fact]
    public void StarshipDashQuickMatchAndInvitationLoadItsScene()
    {
        FinishTutorial();
        // Not signed in: the first tap signs in only.
        string screen = Run("press SelectGamePopup Show", "press UISelectGameItem#1 OnBtnClicked", "press StarshipDashPopup OnBtnRandom", "screen");
        Assert.Contains("StarshipDashPopup/txtMessage \"Please wait.\"", screen);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // The second press, now signed in, starts quick match and loads the scene.
        Run("press StarshipDashPopup OnBtnRandom", "wait 0.1");
        Assert.Equal("StarshipDash", SceneManager.GetActiveScene().name);

        Restart();
        // After the restart, the invite button is also pressed twice before the scene loads.
        Run("press StarshipDashPopup Show", "press StarshipDashPopup OnBtnInvite", "press StarshipDashPopup OnBtnInvite", "wait 0.1");
        Assert.Equal("StarshipDash", SceneManager.GetActiveScene().name);
    }
}
