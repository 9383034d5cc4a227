// Rooms, interior, dating and coupling, accessories, backgrounds and visits, run through the host's start.
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    /// <summary>
    /// Screen-dump path prefix shared by every occupied room item clone, so Names can collect all
    /// of their name lines in order.
    /// </summary>
    const string Room = "RoomPanel/scroller/Container/UIRoomItem(Clone)/";

    /// <summary>
    /// Runs before each test, so every test starts with a player the server knows and the tutorial
    /// done.
    /// </summary>
    public RoomTests()
    {
        // The first frame's "update" gives the player its server ID; an unfinished tutorial would wipe the player.
        Until(() => UserData.Current.ID != "");
        FinishTutorial();
    }

    /// <summary>
    /// Posts the body as JSON text straight to the game server, bypassing the game, and blocks on
    /// .Result for the reply. The tests use it to create other players and to read back what the
    /// server holds.
    /// </summary>
    static JObject Post(string path, object body)
    {
        // A new HttpClient is made per call, and the whole reply is parsed as JSON, so a reply
        // that is not JSON throws here.
        var answer = new HttpClient().PostAsync(AppData.SERVER_URL + path, new StringContent(JObject.FromObject(body).ToString())).Result;
        return JObject.Parse(answer.Content.ReadAsStringAsync().Result);
    }

    static string NewPlayer(string name)
    {
        // Creates another server player with fixed looks and returns its server ID. Level 7, hat 2
        // and rabbit 3 are the values that the profile and accessory checks in the later tests
        // expect.
        return (string)Post("update", new { User = new { Name = name, Level = 7, Glasses = -1, Hat = 2, Neck = 1, Rabbit = 3 } })["User"]["UserID"];
    }

    /// <summary>Runs frames until a server answer (it comes back on another thread) has landed.
    /// At most 3 s of game time: less than the 10 s between the game's own "update" posts.</summary>
    void Until(System.Func<bool> done) { WaitFor(done, 60, 50); }

    /// <summary>
    /// Keeps only the room items' name lines, in screen order, so a test can compare the whole list
    /// of rooms in one assert.
    /// </summary>
    static string[] Names(string screen) { return screen.Split('\n').Where(l => l.StartsWith(Room + "txtName")).ToArray(); }

    [Fact]
    public void RoomsListMatesAndBabiesSellForTheMatesIncome()
    {
        // 1,000 coins buy exactly one room, and Mate[1] = 1 lets the picker accept rabbit 1.
        UserData.Current.Coin = 1000;
        UserData.Current.Mate[1] = 1;
        string screen = Run("screen");
        Assert.Contains(Room + "txtRoom \"Room 1\"", screen);
        Assert.Contains(Room + "txtName \"Momo\"", screen);
        // The empty room slot shows the price that the buy below spends in full.
        Assert.Contains("RoomPanel/scroller/Container/UIEmptyRoomItem/txtPrice \"1,000\"", screen);

        // A second room, and Coco (mate 1) placed in it through the rabbit picker.
        screen = Run("press UIEmptyRoomItem OnBtnBuy", "press UIRoomItem#1 OnBtnRabbit", "press UIRabbitItem#1 OnBtnClicked", "press RabbitPopup OnBtnCancel", "screen");
        Assert.Equal(0, UserData.Current.Coin);
        Assert.Equal(new[] { Room + "txtName \"Momo\"", Room + "txtName \"Coco\"" }, Names(screen));
        Assert.Contains("RoomPanel/txtMateCount \"2\"", screen);

        // Three babies in the second room sell for three times its mate's table income, and the
        // baby count returns to zero.
        UserData.Current.CaveBabies[1] = 3;
        screen = Run("press UIRoomItem#1 OnBtnSell", "screen");
        Assert.Equal(3 * DataManager.Mate.GetData(1).income, UserData.Current.Coin);
        Assert.Equal(0, UserData.Current.CaveBabies[1]);
        Assert.Contains("RoomPanel/txtTotalSellCount \"3\"", screen);
    }

    [Fact]
    public void RoomsWithAMateHaveABabyAMinuteWhileAwayUpToSixty()
    {
        // Momo is in room 1 from the start; the player was away 5 minutes, then 3 days.
        UserDataManager.LastPlayedTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 300;
        // LastPlayedTime is moved back before each Restart so the start counts the absence. 300 s
        // gives 5 babies; three days is far over sixty minutes, so only 60 more are added, giving
        // 65.
        Restart();
        Assert.Equal(5, UserData.Current.CaveBabies[0]);
        UserDataManager.LastPlayedTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 86400;
        Restart();
        Assert.Equal(65, UserData.Current.CaveBabies[0]);
    }

    [Fact]
    public void MovingAMateEmptiesItsOldRoomAndUnownedMatesAreRefused()
    {
        // Rabbit item 2 is not owned, so a message shows and the second room stays at -1.
        UserData.Current.Coin = 1000;
        string screen = Run("press UIEmptyRoomItem OnBtnBuy", "press UIRoomItem#1 OnBtnRabbit", "press UIRabbitItem#2 OnBtnClicked", "screen");
        Assert.Contains("MessagePopup/txtMessage", screen);
        Assert.Equal(-1, UserData.Current.CaveMate[1]);

        // Placing rabbit 0 in the second room takes it out of the first room, which drops to -1,
        // and MateSlot[0] becomes 1, the index of its new room.
        screen = Run("press UIRabbitItem#0 OnBtnClicked", "screen");
        Assert.Equal(new[] { -1, 0, 1 }, new[] { UserData.Current.CaveMate[0], UserData.Current.CaveMate[1], UserData.Current.MateSlot[0] });
        // Only one room item lists a name, because the emptied room has no mate.
        Assert.Equal(new[] { Room + "txtName \"Momo\"" }, Names(screen));
        Assert.Contains("RoomPanel/txtMateCount \"1\"", screen);

        // An empty room's date button opens the picker instead; a room costs more coins than are left.
        Run("press RabbitPopup OnBtnCancel", "press UIRoomItem#0 OnBtnDate");
        Assert.True(RoomInteriorPanel.Instance.gameObject.activeSelf);
        // The room count stays at 2: the first room plus the one bought above.
        Run("press UIEmptyRoomItem OnBtnBuy");
        Assert.Equal(2, UserData.Current.Cave);
    }

    [Fact]
    public void InteriorIsBoughtForTheRoomAndRaisesItsSales()
    {
        UserData.Current.Coin = 600;
        // Interior 1 for room 0 costs 500, taking 600 coins down to 100, and lifts the room's
        // booster to 110 %.
        string screen = Run("press UIRoomItem OnBtnInterior 0", "press UIInteriorItem#1 OnBtnBuy", "screen");
        Assert.Equal(100, UserData.Current.Coin);
        Assert.True(UserData.Current.HaveInterior[0][1]);
        Assert.Contains("RoomInteriorPanel/txtBooster \"110 %\"", screen);

        // The next one costs 2,000: refused, nothing changes. Buying an owned one again is free of charge.
        screen = Run("press UIInteriorItem#2 OnBtnBuy", "press UIInteriorItem#1 OnBtnBuy", "screen");
        Assert.Contains("MessagePopup/txtMessage \"Not enough coins.\"", screen);
        Assert.False(UserData.Current.HaveInterior[0][2]);
        Assert.Equal(100, UserData.Current.Coin);

        // 10 babies x income x 1.1
        UserData.Current.CaveBabies[0] = 10;
        Run("press RoomInteriorPanel OnBtnClose", "press UIRoomItem#0 OnBtnSell");
        // The interior panel is closed before the sell press.
        Assert.False(RoomInteriorPanel.Instance.gameObject.activeSelf);
        // The expected amount truncates the float product to an int before the 100 left over is
        // added.
        Assert.Equal(100 + (int)(10 * DataManager.Mate.GetData(0).income * 1.1f), UserData.Current.Coin);
    }

    [Fact]
    public void ADateMeetsAnotherPlayerFromTheServerAndASuccessBringsABaby()
    {
        // The other player exists on the server before the date, so the match-up has someone to
        // return.
        NewPlayer("Nabi");
        // Dirty starts at 0.5 so that the date's effect can be seen: it ends at 0.6.
        UserData.Current.Dirty = 0.5f;
        Run("press UIRoomItem#0 OnBtnDate");
        // The popup opens only after the server answers, so the test waits for it before reading
        // the screen.
        Until(() => MatePopup.Instance.gameObject.activeSelf);
        string screen = Run("screen");
        Assert.Contains("MatePopup/txtName \"Nabi\"", screen);

        // The argument is the date rate. At rate 1 the date succeeds within 4 s, room 1 gets its
        // baby and button 1 is shown.
        Run("press MatePopup OnBtnDate 1", "wait 4");
        Assert.Equal(1, UserData.Current.CaveBabies[0]);
        Assert.Equal(0.6f, UserData.Current.Dirty, 3);
        Assert.True(MatePopup.Instance.buttons[1].activeSelf);

        // A date at rate 0 never succeeds.
        Run("press MatePopup OnBtnCancel", "wait 0.5", "press UIRoomItem#0 OnBtnDate");
        Until(() => MatePopup.Instance.gameObject.activeSelf);
        Run("press MatePopup OnBtnDate 0", "wait 4");
        Assert.Equal(1, UserData.Current.CaveBabies[0]);
        // After the failed date, the room still reads one baby.
        Assert.Contains("RoomPanel/txtBabyCount0 \"1 rabbits\"", Run("screen"));
    }

    [Fact]
    public void CouplingWithAListedPlayerOffersTheRoomAndAVisit()
    {
        NewPlayer("Luna");
        // The mate list is fetched from the controller directly; the callback's result is cast,
        // and the wait ends once it has been stored.
        pMateList list = null;
        MateController.List(new pMateList(), res => list = (pMateList)res);
        Until(() => list != null);
        UserInfo user = list.Users.Single(u => u.Name == "Luna");
        CouplingPopup.Instance.Show(new ProfileData { Name = user.Name, Email = user.Email, ID = user.UserID, info = user });
        // A successful date at rate 1 brings up the room button.
        Assert.Contains("CouplingPopup/txtName \"Luna\"", Run("press CouplingPopup OnBtnDate 1", "wait 4", "screen"));
        Assert.True(CouplingPopup.Instance.btnRoom.activeSelf);

        // Visiting closes the coupling popup and shows the listed player's profile, with the level
        // 7 given at creation.
        string screen = Run("press CouplingPopup OnBtnVisit", "wait 1", "screen");
        Assert.False(CouplingPopup.Instance.gameObject.activeSelf);
        Assert.Contains("UIProfile/txtName \"Luna\"", screen);
        Assert.Contains("UIProfile/txtLevel \"Lv.7\"", screen);
    }

    [Fact]
    public void WearingAnAccessoryBuysItOnceSetsTheBoosterAndTellsTheServer()
    {
        // 45 gems: the 40-gem hat leaves 5, too few for the 10-gem hat tried below.
        UserData.Current.Gem = 45;
        string id = UserData.Current.ID;

        // Hat tab: the third hat (40 gems, +15 fever maximum).
        string screen = Run("press TopMenuPanel Show 1", "press AccessoryRoomPanel OnBtnTab 1", "press Item#2 OnBtnClicked", "screen");
        Assert.Equal(5, UserData.Current.Gem);
        Assert.Equal(2, UserData.Current.Accessory[UserInfo.ACCESSORY_HAT]);
        // Show 1 switches the top menu to its second page and hides the first.
        Assert.True(TopMenuPanel.Instance.menu[1].activeSelf && !TopMenuPanel.Instance.menu[0].activeSelf);
        Assert.Equal(15f, (float)UserData.Current.MaxFeverBooster);
        Assert.Contains("RabbitFaceSlot/face/imgAccessory1 sprite=accessory_hat_02", screen);
        // The server copy arrives some time after the local change, so login is polled until it
        // reports hat 2.
        Until(() => (int?)Post("user/login", new { User = new { UserID = id } })["User"]["Hat"] == 2);

        // The cheaper hat needs 10 gems: refused. Wearing the owned one again costs nothing.
        screen = Run("press Item#0 OnBtnClicked", "press Item#2 OnBtnClicked", "screen");
        Assert.Contains("MessagePopup/txtMessage \"Not enough gems.\"", screen);
        Assert.Equal(5, UserData.Current.Gem);
        Assert.False(UserData.Current.HaveAccessory[UserInfo.ACCESSORY_HAT][0]);

        // Glasses and neck boosters follow what is owned, also after a restart.
        UserData.Current.HaveAccessory[UserInfo.ACCESSORY_GLASSES][1] = true;
        UserData.Current.HaveAccessory[UserInfo.ACCESSORY_NECK][0] = true;
        Restart();
        // Glasses 1 gives a fever booster of 1.1 and neck 0 a rabbit booster of 1.05. The hat's
        // +15 maximum is restored by the restart as well.
        Assert.Equal(1.1f, (float)UserData.Current.FeverBooster, 3);
        Assert.Equal(1.05f, (float)UserData.Current.RabbitBooster, 3);
        Assert.Equal(15f, (float)UserData.Current.MaxFeverBooster);
        Assert.Contains("RabbitFaceSlot/face/imgAccessory1 sprite=accessory_hat_02", Run("screen"));
    }

    [Fact]
    public void AnOwnedSkyAndHillAreChosenAndAnUnownedPreviewIsUndone()
    {
        // 60 gems: the 50-gem hill leaves 10, too few for the 100-gem one.
        UserData.Current.Gem = 60;
        // Clicking unowned sky 2 only previews it; cancel brings sky 0 back and the saved choice
        // stays 0.
        Run("press SelectBackgroundPopup Show", "press UISelectBackgroundItem#2 OnBtnClicked");
        Assert.True(SkyPanel.Instance.transform.GetChild(2).gameObject.activeSelf);
        Run("press SelectBackgroundPopup OnBtnCancel");
        Assert.Equal(0, UserData.Current.Accessory[UserInfo.ACCESSORY_SKY]);
        Assert.True(SkyPanel.Instance.transform.GetChild(0).gameObject.activeSelf);

        // Hill tab: buy the second hill (50 gems, +0.1 gem carrots); the 100-gem one is refused.
        string screen = Run("press SelectBackgroundPopup Show", "press SelectBackgroundPopup OnBtnTap 1", "press UISelectBackgroundItem#1 OnBtnBuy",
            "press UISelectBackgroundItem#2 OnBtnBuy", "screen");
        Assert.Equal(10, UserData.Current.Gem);
        Assert.Equal(1, UserData.Current.Accessory[UserInfo.ACCESSORY_HILL]);
        Assert.False(UserData.Current.HaveAccessory[UserInfo.ACCESSORY_HILL][2]);
        Assert.Contains("MessagePopup/txtMessage \"Not enough gems.\"", screen);
        // Once the hill is owned, its item no longer shows a price.
        Assert.DoesNotContain("UISelectBackgroundItem1/txtPrice", screen);

        // An owned sky is kept on close; the boosters hold after a restart.
        UserData.Current.HaveAccessory[UserInfo.ACCESSORY_SKY][3] = true;
        // Tab 0 switches back to the skies; the owned sky 3 is chosen and kept through cancel.
        Run("press SelectBackgroundPopup OnBtnTap 0", "press UISelectBackgroundItem#3 OnBtnClicked", "press SelectBackgroundPopup OnBtnCancel");
        Assert.Equal(3, UserData.Current.Accessory[UserInfo.ACCESSORY_SKY]);
        Restart();
        Assert.True(SkyPanel.Instance.transform.GetChild(3).gameObject.activeSelf);
        Assert.True(HillPanel.Instance.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1.1f, (float)UserData.Current.GemCarrotBooster, 3);
        Assert.Equal(300L, (long)UserData.Current.RestoreBooster);
    }

    [Fact]
    public void VisitingAFriendShowsTheirProfileAndAccessoriesThenComesHome()
    {
        // A fresh player wears no rabbit (-1): the demo visit of the field must still show.
        Assert.Equal(-1, UserData.Current.Accessory[UserInfo.ACCESSORY_RABBIT]);
        Assert.Contains("VisitPanel/txtLikes", Run("press FieldPanel OnBtnVisit", "wait 1", "screen"));
        // Hiding the visit panel returns home before the server setup below.
        Run("press VisitPanel Hide", "wait 1");

        // The player gets a fresh ID from signup, then adds the new friend by the friend's code;
        // the add must return Result 1.
        UserData.Current.ID = (string)Post("user/signup", new { })["User"]["UserID"];
        string friend = NewPlayer("Nabi");
        int code = (int)Post("friend/code", new { User = new { UserID = friend } })["Code"];
        Assert.Equal(1, (int)Post("friend/add", new { User = new { UserID = UserData.Current.ID }, Code = code })["Result"]);

        Run("press FriendListPopup Show");
        // The friend list is filled from a server reply, so the test waits until an item exists.
        Until(() => Object.FindObjectOfType<UIFriendItem>() != null);
        string screen = Run("press UIFriendItem OnBtnVisit", "wait 1", "screen");
        Assert.Contains("UIProfile/txtName \"Nabi\"", screen);
        Assert.Contains("UIProfile/txtLevel \"Lv.7\"", screen);
        // The hat 2 and rabbit 3 given in NewPlayer are drawn on the visited face.
        Assert.Contains("RabbitFaceSlot/face/imgAccessory1 sprite=accessory_hat_02", screen);
        Assert.Contains("RabbitFaceSlot/face/imgAccessory3 sprite=accessory_rabbit_03", screen);
        // The accessory menu stays hidden during the visit.
        Assert.False(AccessoryRoomPanel.Instance.tmMenu.gameObject.activeSelf);

        // One like per visit; home again shows the player's own profile and bare rabbit.
        int likes = int.Parse(VisitPanel.Instance.txtLikes.text);
        Run("press VisitPanel OnBtnLike");
        Assert.Equal(likes + 1, int.Parse(VisitPanel.Instance.txtLikes.text));
        // After one like, the button is no longer interactable.
        Assert.False(VisitPanel.Instance.btnLike.interactable);
        screen = Run("press VisitPanel Hide", "wait 1", "screen");
        Assert.Contains("UIProfile/txtName \"Rabbit\"", screen);
        // The player's own rabbit wears nothing, so no accessory image remains on screen.
        Assert.DoesNotContain("imgAccessory", screen);
    }
}
