/*
 * Drives the game client against a live test server through command strings: "call" runs a named
 * method on a scene object with optional arguments, "set" fills an input field (with no value it
 * is left empty), and "wait" advances time. Change edits the server's state directly, and the
 * asserts then read the UI texts, the sprites and the server records. Each test starts from Play,
 * which logs in a fresh user, and then checks one village feature: buildings, resources, founding
 * and switching villages, search, construction, training, support, the market, the store, and
 * small UI widgets.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VillageTests : GameTest
{
    public VillageTests(ServerFixture server) : base(server)
    {
    }

    [Fact]
    public void VillageDetail_PlacesBuildingsAndSoldierCounts_AndNamesTheVillageButtons()
    {
        User user = Play();
        Village village = VillageOf(user);
        // Slot index 4 receives building type 1 at level 2; the asserts below expect the barracks
        // sprite, that type and that level on Main/Slot4.
        Change(s => { village.Buildings[4] = 1; village.Levels[4] = 2; village.Soldiers[3] = 7; village.Worker = 12; });
        Do("call VillageHandler GetActiveVillageDetail");

        Assert.Equal("TimurBarracks", Get<Image>("Main/Slot4").sprite.name);
        Assert.Equal(2, Get<VillageSlot>("Main/Slot4").building.level);
        Assert.Equal(1, Get<VillageSlot>("Main/Slot4").building.type);
        Assert.Equal("7", Text("SubWinSendTroop/Soldier3/soldierCount"));
        Assert.Equal("12", Text("Main/txtWorkerCount"));
        Assert.Equal(village.Name, Text("SubWinChangeVillage/Village0/Text"));
        // The user owns a single village, so only the first entry of the change-village list is
        // shown.
        Assert.False(Commands.Find("SubWinChangeVillage/Village1").activeSelf);
    }

    [Fact]
    public void HourlyResources_OpenTheirWindow_GrainSignedAsItIs()
    {
        User user = Play();
        Do("call VillageHandler GetHourlyResources true");
        Assert.True(IsOpen("WinResources"));
        // With no soldiers the hourly grain is the base +10.
        Assert.Equal("+10", Text("WinResources/txtRock"));
        Assert.Equal("+10", Text("WinResources/txtGrain"));
        Assert.Equal("+1", Text("WinResources/txtWorker"));

        Change(s => VillageOf(user).Soldiers[0] = 30);
        Do("call VillageHandler GetHourlyResources true");
        // With 30 soldiers of type 0 the expected -20 is the base +10 minus 30, so each of these
        // soldiers costs one grain per hour.
        Assert.Equal("-20", Text("WinResources/txtGrain"));
    }

    [Fact]
    public void NewVillage_IsBuiltOnTheSelectedField_NotWithoutAName_AndChangeVillageSwitchesToItsOwnSlots()
    {
        User user = Play(zone: 2);
        MapField home = FieldOf(VillageOf(user));
        // Takes a field of type 1 to 5 that lies within 8 columns and 7 rows of the home field.
        MapField field = Server.State.MapFields.First(f => f.Type >= 1 && f.Type <= 5 && Math.Abs(f.X - home.X) < 8 && Math.Abs(f.Y - home.Y) < 7);
        Do("call " + FieldPath(field.X, field.Y) + " OnMouseDown", "call VillageHandler SetNewVillage");
        Assert.True(IsOpen("SubWinCreateVillage"));
        Assert.Equal("1000", Text("SubWinCreateVillage/txtRequirements0"));

        // The first attempt has no name: the window closes but no second village is created.
        Do("call SubWinCreateVillage BuildNewVillage");
        Assert.False(IsOpen("SubWinCreateVillage"));
        Assert.Single(Server.State.VillagesOf(user));

        Do("call VillageHandler SetNewVillage", "set SubWinCreateVillage/txtVillageName Yeni", "call SubWinCreateVillage BuildNewVillage");
        Assert.Equal(2, Server.State.VillagesOf(user).Count);
        // The chosen field's type becomes 6 once a village stands on it.
        Assert.Equal(6, field.Type);

        // Gives the first village a level 2 building in slot 4 and a construction running for 60
        // more seconds, so that switching to the new village must clear both from the screen.
        Change(s =>
        {
            VillageOf(user).Buildings[4] = 1;
            VillageOf(user).Levels[4] = 2;
            s.Constructions.Add(new Construction { Id = GameState.NextId(s.Constructions, c => c.Id), VillageId = VillageOf(user).Id, Position = 5, Type = 2, Level = 1, Finish = DateTime.Now.AddSeconds(60) });
        });
        Do("call VillageHandler GetVillages");
        Assert.Equal(2, Get<VillageSlot>("Main/Slot4").building.level);
        Assert.True(Commands.Find("Main/BuildingStatus/Box").activeSelf);
        Do("call SubWinChangeVillage/Village1 Click");
        Assert.Equal("Yeni", VillageHandler.Instance.GetActiveVillage().name);
        Assert.Equal(0, Get<VillageSlot>("Main/Slot4").building.level);
        Assert.Null(Get<Image>("Main/Slot4").sprite);
        Assert.False(Commands.Find("Main/BuildingStatus/Box").activeSelf);
    }

    [Fact]
    public void SearchByName_ListsTheVillages_AndGoesToOne()
    {
        User user = Play(zone: 3);
        Do("call SubWin_GotoXY SearchName");
        // An empty search returns no rows.
        Assert.Equal(0, Commands.Find("SubWin_GotoXY/Results").transform.childCount);

        Do("set SubWin_GotoXY/txtVillage " + user.Username, "call SubWin_GotoXY SearchName");
        Assert.Equal(user.Username + " Köyü(" + user.Username + ")", Text("SubWin_GotoXY/Results/0/txtVillage"));
        // Moving the camera to 0,99 first means the camera check below can only pass if
        // GoToVillage moved it back.
        Do("call WorldMapHandler GotoPos 0 99", "call SubWin_GotoXY/Results/0 GoToVillage");
        MapField home = FieldOf(VillageOf(user));
        Assert.Equal(new Vector2(home.X, home.Y), (Vector2)Camera.main.transform.position);
    }

    [Fact]
    public void BuildingOnAnEmptySlot_CountsDownAndPlacesIt()
    {
        User user = Play();
        Do("call Main/Slot1 SlotClicked");
        Assert.True(IsOpen("SubWinBuild"));
        Do("call SubWinBuild/Barracks Click");
        Assert.False(IsOpen("SubWinBuild"));
        Assert.True(IsOpen("SubWin_UpgBuild"));
        Assert.Equal("Barracks", Text("SubWin_UpgBuild/txtTitle"));
        Assert.Equal("Main SEVİYE 1 GEREKLİ", Text("SubWin_UpgBuild/txtStructure"));
        // The build time is five seconds, so the wait of 6.5 below runs past the end of the
        // construction.
        Assert.Equal("0:0:5", Text("SubWin_UpgBuild/txtTime"));
        Assert.Equal("100", Text("SubWin_UpgBuild/txtRes0"));

        Do("call SubWin_UpgBuild/btnBuild Click");
        Assert.Equal("Barracks", Text("Main/BuildingStatus/Box/txtBuilding"));
        Assert.Matches("00:00:0[45]", Text("Main/BuildingStatus/Box/txtCountdown"));   // the server's second may turn between build and status
        // The UI value is compared with the server's value after the building cost has been taken.
        Assert.Equal((user.Rock).ToString(), Text("Main/Resources/txtRock"));

        Do("wait 6.5");
        Assert.False(Commands.Find("Main/BuildingStatus/Box").activeSelf);
        Assert.Equal("TimurBarracks", Get<Image>("Main/Slot1").sprite.name);
        Assert.Equal(1, Get<VillageSlot>("Main/Slot1").building.level);
    }

    [Fact]
    public void UpgradeOfABuiltSlot_AndTheWallButton()
    {
        User user = Play();
        // Slot 0 already holds the Main building, so the window offers an upgrade and lists no
        // required building.
        Do("call Main/Slot0 SlotClicked");
        Assert.Equal("Main", Text("SubWin_UpgBuild/txtTitle"));
        Assert.Equal("YÜKSELT", Text("SubWin_UpgBuild/btnBuild/Text"));
        Assert.Equal("", Text("SubWin_UpgBuild/txtStructure"));
        Assert.Equal("300", Text("SubWin_UpgBuild/txtRes0"));
        Do("call SubWin_UpgBuild/btnBuild Click");
        // Upgrading the level 1 building queues a construction at level 2.
        Assert.Equal(2, Server.State.Constructions.Single(c => c.VillageId == VillageOf(user).Id).Level);

        Do("call Main/Wall Click");
        Assert.Equal("Wall", Text("SubWin_UpgBuild/txtTitle"));
        // No wall exists yet, so the same window offers to build one.
        Assert.Equal("İNŞA ET", Text("SubWin_UpgBuild/btnBuild/Text"));
    }

    [Fact]
    public void Training_CostsScaleWithTheCount_TrainsAndLowersWorkers_ButNotANegativeCount()
    {
        User user = Play();
        Do("call SubWinSoldierList/Soldier0 Click");
        Assert.True(IsOpen("WinTrain"));
        Assert.Equal("20", Text("WinTrain/txtWood"));
        // One soldier costs 20 wood, so three cost 60; the iron for three is 15.
        Do("set WinTrain/txtCount 3", "call WinTrain UpdateValues");
        Assert.Equal("60", Text("WinTrain/txtWood"));
        Assert.Equal("15", Text("WinTrain/txtIron"));

        Do("call WinTrain Train");
        Assert.False(IsOpen("WinTrain"));
        Assert.Equal(3, VillageOf(user).Soldiers[0]);
        // The worker count drops by one for each of the three soldiers trained.
        Assert.Equal("17", Text("Main/txtWorkerCount"));

        // The train window closed after the first training, so the troop is selected again before
        // the negative count is tried.
        Do("call SoldierHandler SetSelectedTroop 0", "set WinTrain/txtCount -1", "call WinTrain Train");
        Assert.Equal("Hatalı Asker Sayısı", Message);
        // The refused order leaves the three soldiers from before.
        Assert.Equal(3, VillageOf(user).Soldiers[0]);
    }

    [Fact]
    public void BuildableSoldiers_FollowTheBuildings_AndPropertiesAreRead()
    {
        User user = Play();
        Assert.True(Get<Button>("SubWinSoldierList/Soldier0").interactable);
        // Soldier type 1 cannot be chosen until the building in slot index 2 exists, and a click
        // on it does not open the training window.
        Assert.False(Get<Button>("SubWinSoldierList/Soldier1").interactable);
        Do("call SubWinSoldierList/Soldier1 Click");
        Assert.False(IsOpen("WinTrain"));

        Change(s => { VillageOf(user).Buildings[2] = 1; VillageOf(user).Levels[2] = 1; });
        // The logged JSON is read by the last assertion, so the flag is set before the two calls.
        Get<SoldierHandler>("SoldierHandler").ShowDataOnConsole = true;
        Do("call SoldierHandler GetBuildableSoldier", "call SoldierHandler GetSoldierProperties");
        Assert.True(Get<Button>("SubWinSoldierList/Soldier1").interactable);
        Assert.Contains("{\"soldiers\":[{\"type\":0", Log.ToString());
    }

    [Fact]
    public void Support_ListsAreRead_SentBackAndTakenBack()
    {
        User user = Play();
        User other = Register("helper" + Guid.NewGuid().ToString("N").Substring(0, 6), Guid.NewGuid().ToString("N") + "@mail.test", "secret");
        Village mine = VillageOf(user), theirs = VillageOf(other);
        Change(s =>
        {
            // The other user's village supports this user's village with 3 soldiers of type 1, and
            // this user's village supports the other one with 4 of type 2.
            s.Supports.Add(new Support { Id = GameState.NextId(s.Supports, x => x.Id), GiveVillageId = theirs.Id, TakeVillageId = mine.Id, Soldiers = new[] { 0, 3, 0, 0, 0, 0, 0, 0, 0, 0 } });
            s.Supports.Add(new Support { Id = GameState.NextId(s.Supports, x => x.Id), GiveVillageId = mine.Id, TakeVillageId = theirs.Id, Soldiers = new[] { 0, 0, 4, 0, 0, 0, 0, 0, 0, 0 } });
        });
        Get<SupportHandler>("SupportHandler").ShowDataOnConsole = true;
        Do("call SupportHandler GetSupportedList");
        Assert.True(IsOpen("SubWin_SupportList"));
        Assert.Contains(theirs.Name, Log.ToString());

        // SendBack returns the 3 soldiers to the other village and TakeBack returns the 4 to this
        // one, which the next asserts read.
        Do($"call SupportHandler SendBackSupport {theirs.Id} {mine.Id}", $"call SupportHandler TakeBackSupport {mine.Id} {theirs.Id}");
        Assert.Equal(3, theirs.Soldiers[1]);
        Assert.Equal(4, mine.Soldiers[2]);
        // After both calls no support record involves this user's village.
        Assert.DoesNotContain(Server.State.Supports, x => x.GiveVillageId == mine.Id || x.TakeVillageId == mine.Id);
    }

    [Fact]
    public void Market_TradesGoldAndHorses_RefusingEmptyAndNonPositiveAmounts()
    {
        User user = Play();
        // Ten gold traded with resource type 3 leaves the user with 550 iron.
        Do("call Main/btnMarket Click", "set WinMarket/txtGold 10", "set WinMarket/typeRes 3", "call WinMarket TradeGold");
        Assert.Equal(550, user.Iron);
        Assert.Equal("550", Text("Main/Resources/txtIron"));
        Do("set WinMarket/txtHorse 2", "call WinMarket TradeHorse");
        Assert.Equal(2, user.Horse);
        Assert.Equal("450", Text("Main/Resources/txtGold"));

        Do("set WinMarket/txtGold 0", "call WinMarket TradeGold");
        Assert.Equal("Altın Değeri - Olamaz", Message);
        // A "set" with no value leaves the field empty, which gives a different message from a
        // zero amount.
        Do("set WinMarket/txtGold", "call WinMarket TradeGold");
        Assert.Equal("Altın Değeri Boş Bırakılamaz", Message);
        Do("set WinMarket/txtHorse -1", "call WinMarket TradeHorse");
        Assert.Equal("At Değeri - Olamaz", Message);
        Do("set WinMarket/txtHorse", "call WinMarket TradeHorse");
        Assert.Equal("At Değeri Boş Bırakılamaz", Message);
        // None of the refused trades changed the gold.
        Assert.Equal(450, user.Gold);
    }

    [Fact]
    public void Store_SpendsOnlyDiamondsHeld_AndBillingRefusesEveryEpin()
    {
        User user = Play();
        Do("call SubWinPUS/Store/Rock SendData");
        // With no diamonds the purchase is refused with status 402 and the rock stays at 1000.
        Assert.Equal(402, ErrorStatus);
        Assert.Equal(1000, user.Rock);
        Do("call SubWinPUS/Store/Premium SendData");
        Assert.Null(user.PremiumUntil);

        Change(s => user.Diamond = 10);
        Do("call SubWinPUS/Store/Rock SendData");
        // With ten diamonds the same purchase adds 1000 rock and uses up all ten diamonds.
        Assert.Equal(2000, user.Rock);
        Assert.Equal(0, user.Diamond);

        Do("set SubWinPUS/Epin/Epin0 ABC", "call SubWinPUS/Epin SendEpinData");
        Assert.Equal("EPIN HATALI", Message);
        // Clears the earlier error so the 402 checked next comes from the four-field submission.
        MessageDispatcher.errorMsg = null;
        Do("set SubWinPUS/Epin/Epin0 AAAA", "set SubWinPUS/Epin/Epin1 BBBB", "set SubWinPUS/Epin/Epin2 CCCC", "set SubWinPUS/Epin/Epin3 DDDD", "call SubWinPUS/Epin SendEpinData");
        Assert.Equal(402, ErrorStatus);
        Assert.Equal(0, user.Diamond);
    }

    [Fact]
    public void SlotManagerPreviewChatAndErrorMessages()
    {
        Do("call WindowManager Open 1", "call Main/SlotManager BinaAt");
        // BinaAt is expected to show exactly one of the nine labels; Single fails if none or more
        // than one is active.
        GameObject label = Enumerable.Range(0, 9).Select(i => Commands.Find("Main/SlotManager/Label" + i)).Single(l => l.activeSelf);
        // The label name is "Label" followed by the index, so cutting the first five characters
        // gives the matching slot.
        GameObject slot = Commands.Find("Main/SlotManager/Slot" + label.name.Substring(5));
        Assert.StartsWith("Timur", slot.GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector2(10, 10), slot.GetComponent<RectTransform>().offsetMin);
        Assert.Equal(new Vector2(-10, -10), slot.GetComponent<RectTransform>().offsetMax);
        Assert.NotEqual("", label.GetComponent<UI_Label>().txt_title.text);

        Get<UI_Build_Preview>("Main/BuildMenu/Preview").Show(new Sprite { name = "Farm" }, "Çiftlik", "Tahıl");
        Assert.Equal("Farm", Get<Image>("Main/BuildMenu/Preview/preview").sprite.name);
        Assert.Equal("Tahıl", Text("Main/BuildMenu/Preview/desc"));

        Do("call Main/Chat PopMsg merhaba", "call Main/Chat PopMsg dünya");
        // PopMsg appends each message with no separator.
        Assert.Equal("merhabadünya", Text("Main/Chat/txtChat"));

        // The error JSON carries the message and the status code, which the two asserts read back.
        MessageDispatcher.HandleErrorMessage("{\"message\":\"not your village\",\"status_code\":403}");
        Assert.Equal("not your village", MessageDispatcher.errorMsg.message);
        Assert.Equal(403, ErrorStatus);
    }
}
