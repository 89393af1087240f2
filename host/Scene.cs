/*
 * Builds in code the object graph the game's scripts expect from their scene, and wires every
 * reference by hand. Compose is the single entry point. The helpers Root, AddChild/Child,
 * MakeButton, Sub, Prefab and Fill create the objects, and the static roots list collects each
 * top-level one so a final loop can switch them on together. Fill fills in, by reflection, any
 * public UI field that is still empty, so references assigned before Fill are kept. The order
 * inside Compose matters wherever one object reads a field that Fill or an earlier step created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out what the game's Unity scene holds: the windows and sub-windows, every handler, the row prefabs and
/// the Resources entries, with their references set as their fields name them. Sprites and clips are blank,
/// named placeholders. Everything is built inactive and then woken, as a loaded scene is.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Holder for row templates, the sector and the markers; the activation loop skips it, so it
    /// never gets switched on.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Every object made by Root, in creation order; the activation loop at the end of Compose
    /// walks this list.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// One sprite per race and per name here is made for UI_Building's factions.
    /// </summary>
    static readonly string[] buildingNames = Enum.GetNames(typeof(UI_Build_Button.BuildingType));
    /// <summary>
    /// The index in this array is the race number, and AttackHandler reads Factions[race] with it;
    /// race 1, for example, picks the second entry's soldiers.
    /// </summary>
    static readonly string[] races = { "Timur", "Ottoman", "Mongol" };

    public static void Compose()
    {
        // Cleared so that the activation loop only covers roots made by this call.
        roots.Clear();
        // Layer 8 is named here so that SectorPrefab's NameToLayer("Colliders") finds it; this
        // must happen before SectorPrefab runs.
        LayerMask.layerNames[8] = "Colliders";
        // Made first because Prefab and several other steps parent their objects under it.
        prefabs = Root("Prefabs");

        // The camera sits 10 units back on z, looking at the plane at z 0 where sector fields lie.
        GameObject camera = Root("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<BoxCollider2D>();
        camera.transform.position = new Vector3(0, 0, -10);
        // WorldMapHandler gets this as mapParent, and Commands.Show lists the Field objects found
        // under it.
        GameObject world = Root("World");
        Root("Overlay");
        // Handed to SubWindowManager as focusPanel; the activation loop leaves it inactive.
        GameObject focus = Root("Focus");

        // Windows, in Windows order.
        WinMain main = Root("Main").AddComponent<WinMain>();
        // Fill creates main's UI children; Backgrounds is a Sprite array, a type Fill never
        // handles, so it is set by hand.
        Fill(main);
        main.Backgrounds = new[] { Sprite("Background") };
        WinMap map = Root("Map").AddComponent<WinMap>();
        WinLogin login = Root("Login").AddComponent<WinLogin>();
        // Fill(login) runs before the RememberMe lines so that login.usernameInput and
        // passwordInput already hold their filled objects when they are copied.
        Fill(login);
        RememberMe remember = Child(login, "RememberMe").AddComponent<RememberMe>();
        // The Toggle lets the host's set command switch this object, since Set looks for a Toggle.
        remember.gameObject.AddComponent<Toggle>();
        remember.txtUsername = login.usernameInput;
        remember.txtPassword = login.passwordInput;

        // A null parent makes this button a root of its own.
        SwitchButton switchButton = MakeButton("SwitchButton", null).gameObject.AddComponent<SwitchButton>();
        switchButton.Image1 = Sprite("Village");
        switchButton.Image2 = Sprite("Map");
        switchButton.Status1 = "KÖY";
        switchButton.Status2 = "HARİTA";
        switchButton.status = false;
        // Wired by hand; nothing else connects the button's click to BtnClicked.
        switchButton.GetComponent<Button>().onClick.AddListener(switchButton.BtnClicked);

        // Sub-windows, at their SubWindows values.
        UI_SubWindow[] subs = new UI_SubWindow[31];
        WinTrain train = Sub<WinTrain>(subs, SubWindows.SubWin_Train);
        Sub<WinMarket>(subs, SubWindows.SubWin_Market);
        // A plain UI_SubWindow would take its type's name, so it is named explicitly;
        // AttackHandler later gets its Attacker and Defender children.
        UI_SubWindow reportDetail = Sub<UI_SubWindow>(subs, SubWindows.SubWin_ReportDetail, "ReportDetail");
        SubWinReportList reportList = Sub<SubWinReportList>(subs, SubWindows.SubWin_ReportList);
        WinResources resources = Sub<WinResources>(subs, SubWindows.SubWin_Resources);
        SubWinBuild build = Sub<SubWinBuild>(subs, SubWindows.SubWin_Build);
        Sub<SubWinProfil>(subs, SubWindows.SubWin_Profil);
        Sub<SubWinRegister>(subs, SubWindows.SubWin_RegisterStep1);
        SubWin_UpgBuild upgBuild = Sub<SubWin_UpgBuild>(subs, SubWindows.SubWin_UpgBuilding);
        // Five Text children, txtRes0 to txtRes4, in array order.
        upgBuild.txtRes = Texts(upgBuild, "txtRes", 5);
        SubWin_Clan clan = Sub<SubWin_Clan>(subs, SubWindows.SubWin_Clan);
        // btnKick already exists because Sub filled the window; it starts non-interactable.
        clan.btnKick.interactable = false;
        Sub<SubWin_MsgBox>(subs, SubWindows.SubWin_MsgBox);
        SubWinSendTroop sendTroop = Sub<SubWinSendTroop>(subs, SubWindows.SubWin_SendTroop);
        // Ten filled children, Soldier0 to Soldier9, are appended to the soldiers list in that
        // order.
        for (int i = 0; i < 10; i++)
            sendTroop.soldiers.Add(Fill(Child(sendTroop, "Soldier" + i).AddComponent<UI_Soldier_AttackPanel>()));
        SubWinCreateVillage createVillage = Sub<SubWinCreateVillage>(subs, SubWindows.SubWin_CreateVillage);
        createVillage.txtRequirements = Texts(createVillage, "txtRequirements", 5);
        Sub<SubWinAttackType>(subs, SubWindows.SubWin_AttackType);
        SubWinChangeVillage changeVillage = Sub<SubWinChangeVillage>(subs, SubWindows.SubWin_ChangeVillage);
        SubWinFieldProfile fieldProfile = Sub<SubWinFieldProfile>(subs, SubWindows.SubWin_FieldProfile);
        // Order is Farm, Gold, Iron, Rock, Wood.
        fieldProfile.imgRes = new[] { Sprite("Farm"), Sprite("Gold"), Sprite("Iron"), Sprite("Rock"), Sprite("Wood") };
        SubWinPlayerProfile playerProfile = Sub<SubWinPlayerProfile>(subs, SubWindows.SubWin_OtherVillageProfile);
        SubWin_Invite invite = Sub<SubWin_Invite>(subs, SubWindows.SubWin_Invite);
        invite.Parent = Child(invite, "Invitations");
        invite.PrefabInvite = Prefab<ClanInviteItem>("ClanInviteItem").gameObject;
        Fill(Child(invite, "UserSearchItem").AddComponent<UserSearchItem>());
        Sub<SubWin_InvitedList>(subs, SubWindows.SubWin_InviteList);
        SubWin_AttackList attackList = Sub<SubWin_AttackList>(subs, SubWindows.SubWin_AttackList);
        attackList.prefabAttack = Prefab<AttackItem>("AttackItem").gameObject;
        attackList.parent = Child(attackList, "List").transform;
        SubWin_GotoXY gotoXY = Sub<SubWin_GotoXY>(subs, SubWindows.SubWin_GotoXY);
        Sub<SubWin_SupportList>(subs, SubWindows.SubWin_SupportList);
        Sub<SubWin_CreateClan>(subs, SubWindows.SubWin_CreateClan);
        Sub<SubWinClanOption>(subs, SubWindows.SubWin_ClanOption);
        SubWinDefenceList defenceList = Sub<SubWinDefenceList>(subs, SubWindows.SubWin_DefenceList);
        defenceList.prefabDefence = Prefab<DefendItem>("DefendItem").gameObject;
        defenceList.parent = Child(defenceList, "List").transform;
        Sub<SubWinSelectRace>(subs, SubWindows.SubWin_RegisterStep2);
        Sub<SubWinSelectSection>(subs, SubWindows.SubWin_RegisterStep3);
        SubWinMessages messages = Sub<SubWinMessages>(subs, SubWindows.SubWin_Messages);
        messages.prefabUser = Prefab<UserItem>("UserItem").gameObject;
        messages.parent = Child(messages, "List").transform;
        SubWinMessage message = Sub<SubWinMessage>(subs, SubWindows.SubWin_Message);
        // txtEntry was made by Fill inside Sub; the EntryInput goes on that same object and is
        // pointed back at it.
        message.txtEntry.gameObject.AddComponent<EntryInput>().txtEntry = message.txtEntry;
        message.prefabOtherMessage = Prefab<MessageItem>("OtherMessage").gameObject;
        message.prefabMyMessage = Prefab<MessageItem>("MyMessage").gameObject;
        message.parent = Child(message, "List").transform;
        SubWinSoldierList soldierList = Sub<SubWinSoldierList>(subs, SubWindows.SubWin_SoldierList);

        // Made outside subs, so it is not in SubWindowManager's list; Show adds it by finding
        // "SubWinPUS", and it gets the Animator that Sub would otherwise add.
        SubWinPUS store = Root("SubWinPUS").AddComponent<SubWinPUS>();
        store.gameObject.AddComponent<Animator>();
        store.panelStore = Child(store, "Store");
        // One child per StoreTypes value, named after that value.
        foreach (StoreItem.StoreTypes type in Enum.GetValues(typeof(StoreItem.StoreTypes)))
            Child(store.panelStore, type.ToString()).AddComponent<StoreItem>().itemType = type;
        store.panelEPIN = Child(store, "Epin");
        EpinPage epin = store.panelEPIN.AddComponent<EpinPage>();
        // Four InputField children, Epin0 to Epin3, added in order.
        for (int i = 0; i < 4; i++)
            epin.txtEpins.Add(Child(epin, "Epin" + i).AddComponent<InputField>());
        // panelStore and panelEPIN are GameObjects that Fill leaves alone; Fill then adds the
        // remaining UI fields.
        Fill(store);

        // The village screen inside the main window.
        Text workerCount = Child(main, "txtWorkerCount").AddComponent<Text>();
        Text villageName = Child(main, "txtVillageName").AddComponent<Text>();
        UI_Resources resourceBar = Fill(Child(main, "Resources").AddComponent<UI_Resources>());
        UI_BuildingStatus status = Child(main, "BuildingStatus").AddComponent<UI_BuildingStatus>();
        status.box = Child(status, "Box");
        // The status box starts hidden.
        status.box.SetActive(false);
        status.txtCountdown = Child(status.box, "txtCountdown").AddComponent<Text>();
        status.txtBuilding = Child(status.box, "txtBuilding").AddComponent<Text>();
        List<VillageSlot> slots = new List<VillageSlot>();
        // Slots 0-9 get slotID 0-9 and the wall gets 10, so in UI_Building.slots each entry's list
        // index equals its slotID.
        for (int i = 0; i < 10; i++)
            slots.Add(Slot<VillageSlot>(main, "Slot" + i, i));
        WallSlot wall = Slot<WallSlot>(main, "Wall", 10);
        // Only the wall's click is wired here.
        wall.GetComponent<Button>().onClick.AddListener(wall.SlotClicked);
        slots.Add(wall);
        Child(main, "Logout").AddComponent<Logout>();
        Image soundToggle = Child(main, "SoundToggle").AddComponent<Image>();
        Opener(main, "btnProfile", SubWindows.SubWin_Profil);
        Opener(main, "btnMarket", SubWindows.SubWin_Market);
        Opener(main, "btnReports", SubWindows.SubWin_ReportList);
        Opener(main, "btnSoldiers", SubWindows.SubWin_SoldierList);
        Opener(main, "btnVillages", SubWindows.SubWin_ChangeVillage);
        Opener(main, "btnClan", SubWindows.SubWin_Clan);
        Opener(main, "btnAttacks", SubWindows.SubWin_AttackList);
        Opener(main, "btnDefences", SubWindows.SubWin_DefenceList);
        Opener(main, "btnMessages", SubWindows.SubWin_Messages);
        Opener(clan, "btnCreateClan", SubWindows.SubWin_CreateClan);
        Opener(clan, "btnInvitations", SubWindows.SubWin_Invite);
        Opener(clan, "btnInvitedList", SubWindows.SubWin_InviteList);
        Opener(clan, "btnOptions", SubWindows.SubWin_ClanOption);
        Opener(login, "btnRegister", SubWindows.SubWin_RegisterStep1);
        Button loginButton = MakeButton("btnLogin", login.transform);
        loginButton.onClick.AddListener(login.Login);
        loginButton.gameObject.AddComponent<AudioPlayer>().clip = new AudioClip { name = "Click" };
        // btnVillage is a bare child with no Button; its WindowOpener targets the main window.
        Child(map, "btnVillage").AddComponent<WindowOpener>().targetWindow = Windows.Win_Main;
        Opener(map, "btnGotoXY", SubWindows.SubWin_GotoXY);
        UI_SlotManagers slotManager = Child(main, "SlotManager").AddComponent<UI_SlotManagers>();
        // Nine slots, Slot0 to Slot8, each with an Image; the nine labels come from the same index
        // range.
        slotManager.Slots = Enumerable.Range(0, 9).Select(i => { GameObject slot = Child(slotManager, "Slot" + i); slot.AddComponent<Image>(); return slot; }).ToArray();
        slotManager.Labels = Enumerable.Range(0, 9).Select(i => Fill(Child(slotManager, "Label" + i).AddComponent<UI_Label>()).gameObject).ToArray();
        UI_BuildMenu buildMenu = Child(main, "BuildMenu").AddComponent<UI_BuildMenu>();
        buildMenu.build_preview = Fill(Child(buildMenu, "Preview").AddComponent<UI_Build_Preview>());
        Fill(Child(main, "Chat").AddComponent<BasicChat>());

        // Handlers.
        Root("LoginHandler").AddComponent<LoginHandler>();
        Root("ProfileHandler").AddComponent<ProfileHandler>();
        // Each handler sits on its own root. AttackHandler's Awake makes the first instance the
        // static Instance, and the later lambdas read such an Instance only when they fire.
        VillageHandler village = Root("VillageHandler").AddComponent<VillageHandler>();
        village.subWinNew = createVillage;
        village.subWinRes = resources;
        village.txtWorkerCount = workerCount;
        village.txtVillageName = villageName;
        // Five ChangeVillage buttons under the change-village window, listed in VillageHandler in
        // index order.
        for (int i = 0; i < 5; i++)
        {
            ChangeVillage button = MakeButton("Village" + i, changeVillage.transform).gameObject.AddComponent<ChangeVillage>();
            village.btnChangeVillage.Add(button);
        }
        village.prefabSearch = Prefab<VillageSearchItem>("VillageSearchItem").gameObject;
        village.parentSearch = Child(gotoXY, "Results").transform;
        BuildingHandler building = Root("BuildingHandler").AddComponent<BuildingHandler>();
        building.subWinUpgBuild = upgBuild;
        building.buildingStatus = status;
        GameObject soldierObject = Root("SoldierHandler");
        UI_SoldierManager soldierManager = soldierObject.AddComponent<UI_SoldierManager>();
        // One faction per race, with ten soldiers each; race "Ottoman" at i 3 gets sprite
        // "OttomanSoldier3" and name "Ottoman soldier 3". Report rows read
        // Factions[race].Soldiers[i], so these cover races 0-2 and types 0-9.
        foreach (string race in races)
        {
            UI_SoldierManager.Faction faction = new UI_SoldierManager.Faction { Soldiers = new List<UI_SoldierManager.Soldier>() };
            for (int i = 0; i < 10; i++)
                faction.Soldiers.Add(new UI_SoldierManager.Soldier { image_c = Sprite(race + "Soldier" + i), name = race + " soldier " + i });
            soldierManager.Factions.Add(faction);
        }
        // Placed on the same object as UI_SoldierManager.
        SoldierHandler soldier = soldierObject.AddComponent<SoldierHandler>();
        for (int i = 0; i < 10; i++)
        {
            // A per-iteration copy: a lambda that captured i itself would see its final value, 10,
            // for every button.
            int type = i;
            Button button = MakeButton("Soldier" + i, soldierList.transform);
            button.onClick.AddListener(() => soldier.SetSelectedTroop(type));
            soldierManager.btnSoldiers.Add(button);
        }
        soldier.subWinTrain = train;
        soldier.subWinSendTroop = sendTroop;
        soldier.txtWorker = workerCount;
        AttackHandler attack = Root("AttackHandler").AddComponent<AttackHandler>();
        attack.subWinAttackList = attackList;
        attack.subWinDefenceList = defenceList;
        attack.prefabReport = Prefab<ReportListItem>("ReportListItem").gameObject;
        attack.parentReport = Child(reportList, "List").transform;
        attack.prefabSoldierReport = Prefab<UI_Soldier_Report>("UI_Soldier_Report").gameObject;
        attack.parentAttacker = Child(reportDetail, "Attacker").transform;
        attack.parentDefender = Child(reportDetail, "Defender").transform;
        Root("SupportHandler").AddComponent<SupportHandler>();
        ClanHandler clanHandler = Root("ClanHandler").AddComponent<ClanHandler>();
        // The member template is built by hand with a Name Text child before Fill adds its other
        // UI fields.
        GameObject member = prefabs.AddChild("UI_ClanMember");
        member.AddChild("Name").AddComponent<Text>();
        clanHandler.prefabMember = Fill(member.AddComponent<UI_ClanMember>()).gameObject;
        clanHandler.parentMember = Child(clan, "Members").transform;
        clanHandler.clanPrompt = Fill(Child(clan, "ClanPrompt").AddComponent<ClanPrompt>());
        // Both the kick panel and the prompt start hidden.
        clanHandler.clanPrompt.panel = Child(clan, "KickPanel");
        clanHandler.clanPrompt.panel.SetActive(false);
        clanHandler.clanPrompt.gameObject.SetActive(false);
        ClanLeavePrompt leave = Child(clan, "ClanLeavePrompt").AddComponent<ClanLeavePrompt>();
        leave.panel = Child(clan, "LeavePanel");
        leave.panel.SetActive(false);
        leave.gameObject.SetActive(false);
        // Exit only activates the leave prompt; its panel stays inactive until something else
        // shows it.
        clan.btnExit.onClick.AddListener(() => leave.gameObject.SetActive(true));
        clanHandler.subWinInvite = invite;
        MessageHandler messageHandler = Root("MessageHandler").AddComponent<MessageHandler>();
        messageHandler.subWinMessages = messages;
        messageHandler.subWinMessage = message;
        Root("MarketHandler").AddComponent<MarketHandler>();
        Root("PremiumHandler").AddComponent<PremiumHandler>();
        Root("ResourcesHandler").AddComponent<ResourcesHandler>().subWinFieldProfile = fieldProfile;
        GameObject mapObject = Root("WorldMapHandler");
        WorldMapSlotManager slotSprites = mapObject.AddComponent<WorldMapSlotManager>();
        // For each FieldType name, in enum order, three sprites; for the type Empty they are
        // Empty0, Empty1 and Empty2.
        foreach (string type in Enum.GetNames(typeof(Field.FieldType)))
            slotSprites.fields.Add(new WorldMapSlotManager.FieldSprites { fieldTypes = Enumerable.Range(0, 3).Select(i => new WorldMapSlotManager.FieldImage { image = Sprite(type + i) }).ToList() });
        foreach (string race in races)
            slotSprites.raceImages.Add(new WorldMapSlotManager.RaceSprites { images = Enumerable.Range(0, 3).Select(i => new WorldMapSlotManager.RaceImage { sprt = Sprite(race + "Village" + i) }).ToList() });
        WorldMapHandler worldMap = mapObject.AddComponent<WorldMapHandler>();
        // Needs the layer name set at the start of Compose.
        worldMap.prefabSector = SectorPrefab();
        worldMap.mapParent = world.transform;
        worldMap.subWinPlayerProfile = playerProfile;
        UI_Building buildings = Root("UI_Building").AddComponent<UI_Building>();
        foreach (string race in races)
            buildings.factions.Add(new UI_Building.Faction { buildings = buildingNames.Select(name => new UI_Building.Building { image = Sprite(race + name), name = name }).ToList() });
        buildings.slots = slots;
        UI_Buildings timur = Root("UI_Buildings").AddComponent<UI_Buildings>();
        // Every public field of UI_Buildings.Timur gets an image named "Timur" plus the field's
        // name, 10 on each side, that name as title and "building_" plus that name as title_key.
        foreach (FieldInfo field in typeof(UI_Buildings.Timur).GetFields())
            field.SetValue(timur.timur, new UI_Buildings.BuildingImage { image = Sprite("Timur" + field.Name), left = 10, bottom = 10, right = 10, top = 10, title = field.Name, title_key = "building_" + field.Name });
        Root("SoundManager").AddComponent<AudioSource>().gameObject.AddComponent<SoundManager>();
        GameObject soundObject = Root("SoundHandler");
        soundObject.AddComponent<AudioSource>();
        SoundHandler sound = soundObject.AddComponent<SoundHandler>();
        sound.gameAudio = new AudioClip { name = "GameMusic" };
        sound.loginAudio = new AudioClip { name = "LoginMusic" };
        sound.imgMuted = Sprite("Muted");
        sound.imgNormal = Sprite("Sound");
        sound.btnToggle = soundToggle;
        Root("GameManager").AddComponent<GameManager>();
        Refresher refresher = Root("Refresher").AddComponent<Refresher>();
        refresher.time = 30;
        // ProfileHandler.Instance is read each time the refresh fires, not when this line runs.
        refresher.OnRefresh.AddListener(() => ProfileHandler.Instance.UpdateProfile());
        WindowManager windows = Root("WindowManager").AddComponent<WindowManager>();
        // In Windows order; Commands.Show walks this list.
        windows.windows = new List<UI_Window> { main, map, login };
        SubWindowManager subWindows = Root("SubWindowManager").AddComponent<SubWindowManager>();
        // Holds all 31 slots, nulls included, so a list index equals the SubWindows value.
        subWindows.subWindows = subs.ToList();
        subWindows.focusPanel = focus;
        Root("Connection").AddComponent<Connection>();
        Root("RequestClass").AddComponent<RequestClass>();

        // Build menu buttons: one per building type but the wall, which has its own slot.
        foreach (UI_Build_Button.BuildingType type in Enum.GetValues(typeof(UI_Build_Button.BuildingType)))
        {
            if (type == UI_Build_Button.BuildingType.Wall)
                continue;
            UI_Build_Button button = Fill(MakeButton(type.ToString(), build.transform).gameObject.AddComponent<UI_Build_Button>());
            button.buildingType = type;
            build.buttons.Add(button.imgBuilding);
        }

        // Rows and Resources entries.
        GameObject player = MakeButton("Player", prefabs.transform).gameObject;
        Resources.Register("Player", player);
        ImgLevel level = Prefab<ImgLevel>("Level");
        level.gameObject.AddComponent<SpriteRenderer>();
        // Level1 to Level10, so list index 0 holds Level1.
        for (int i = 1; i <= 10; i++)
            level.levelImgs.Add(Sprite("Level" + i));
        Resources.Register("Level", level.gameObject);
        // Marker templates with a sprite each, registered under their own names.
        foreach (string name in new[] { "Circle", "Shield" })
        {
            GameObject mark = prefabs.AddChild(name);
            mark.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            Resources.Register(name, mark);
        }

        foreach (GameObject root in roots)
        {
            // The prefab holder and the focus panel stay off; sub-windows are switched on here and
            // shown through their Animator's "Visible" flag.
            if (root != prefabs && root != focus)
                root.SetActive(true);
        }
        // Main and map are switched back off, so login is the one window left active.
        map.gameObject.SetActive(false);
        main.gameObject.SetActive(false);
    }

    /// <summary>
    /// A sector of 18 x 15 fields laid out row by row from its top-left corner, its body on the Colliders layer
    /// and a detector at each edge.
    /// </summary>
    static GameObject SectorPrefab()
    {
        // Field (column c, row r) sits at local (c, -r), so centres run x 0..17 and y 0..-14. The
        // body's offset (8.5, -7) is the middle of that block, and its size of 18 x 15 covers
        // every field.
        GameObject go = prefabs.AddChild("Sector");
        go.layer = LayerMask.NameToLayer("Colliders");
        BoxCollider2D body = go.AddComponent<BoxCollider2D>();
        body.offset = new Vector2(8.5f, -7f);
        body.size = new Vector2(18, 15);
        Sector sector = go.AddComponent<Sector>();
        for (int row = 0; row < 15; row++)
        {
            for (int column = 0; column < 18; column++)
            {
                GameObject field = go.AddChild("Field");
                field.transform.localPosition = new Vector3(column, -row, 0);
                field.AddComponent<SpriteRenderer>();
                // Row-major order: sector.fields index = row * 18 + column, e.g. row 2, column 5
                // is index 41.
                sector.fields.Add(field.AddComponent<Field>());
            }
        }
        // Each detector lies half a field beyond the outer field centres, 1 field thick and
        // spanning the full side; rayDir points outward from the sector.
        Edge(go, Detector.Directions.Left, new Vector2(-0.5f, -7f), new Vector2(1, 15), new Vector2(-1, 0));
        Edge(go, Detector.Directions.Right, new Vector2(17.5f, -7f), new Vector2(1, 15), new Vector2(1, 0));
        Edge(go, Detector.Directions.Top, new Vector2(8.5f, 0.5f), new Vector2(18, 1), new Vector2(0, 1));
        Edge(go, Detector.Directions.Bottom, new Vector2(8.5f, -14.5f), new Vector2(18, 1), new Vector2(0, -1));
        return go;
    }

    static void Edge(GameObject sector, Detector.Directions direction, Vector2 position, Vector2 size, Vector2 rayDir)
    {
        // Named "Detector" plus the direction, e.g. DetectorLeft.
        GameObject edge = sector.AddChild("Detector" + direction);
        edge.transform.localPosition = position;
        BoxCollider2D box = edge.AddComponent<BoxCollider2D>();
        box.size = size;
        // A trigger collider detects overlap without blocking movement.
        box.isTrigger = true;
        Detector detector = edge.AddComponent<Detector>();
        detector.dir = direction;
        detector.rayDir = rayDir;
    }

    static GameObject Root(string name)
    {
        // Starts inactive and is recorded, so Compose's final loop decides when it wakes.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    /// <summary>
    /// Only parents the new object; it adds no components.
    /// </summary>
    static GameObject AddChild(this GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Child(Component parent, string name)
    {
        return parent.gameObject.AddChild(name);
    }

    static GameObject Child(GameObject parent, string name)
    {
        return parent.AddChild(name);
    }

    static Sprite Sprite(string name)
    {
        // A blank sprite that carries only its name, which Commands.Show prints.
        return new Sprite { name = name };
    }

    static T Sub<T>(UI_SubWindow[] subs, SubWindows index, string name = null) where T : UI_SubWindow
    {
        // The root is named after the type unless a name is given. The Animator is what Show reads
        // "Visible" from, and the index decides where SubWindowManager finds the window.
        GameObject go = Root(name ?? typeof(T).Name);
        go.AddComponent<Animator>();
        T window = Fill(go.AddComponent<T>());
        subs[(int)index] = window;
        return window;
    }

    static T Prefab<T>(string name) where T : Component
    {
        // Templates live under prefabs and are filled before any caller adds more to them.
        return Fill(prefabs.AddChild(name).AddComponent<T>());
    }

    static Button MakeButton(string name, Transform parent)
    {
        // A null parent makes a root that stays inactive until Compose's final loop; otherwise the
        // button becomes a child.
        GameObject go = parent == null ? Root(name) : parent.gameObject.AddChild(name);
        go.AddComponent<Image>();
        // The Text child is named "Text"; the returned value is the Button, not the GameObject.
        go.AddChild("Text").AddComponent<Text>();
        return go.AddComponent<Button>();
    }

    static void Opener(Component parent, string name, SubWindows target)
    {
        // The SubWindowOpener sits on a full button, and its targetWindow is the given sub-window.
        MakeButton(name, parent.transform).gameObject.AddComponent<SubWindowOpener>().targetWindow = target;
    }

    static T Slot<T>(Component parent, string name, int slotID) where T : VillageSlot
    {
        // Like Opener, the slot is a full button, given the caller's slotID.
        T slot = MakeButton(name, parent.transform).gameObject.AddComponent<T>();
        slot.slotID = slotID;
        return slot;
    }

    static Text[] Texts(Component parent, string name, int count)
    {
        // ("txtRes", 5) gives children txtRes0 to txtRes4 in array order.
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i).AddComponent<Text>()).ToArray();
    }

    /// <summary>
    /// Gives every empty UI field of the component a child named after the field that holds that UI element.
    /// </summary>
    static T Fill<T>(T component) where T : Component
    {
        // Uses the runtime type's public instance fields, inherited ones included.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Any field that already holds a Unity object is kept; a field holding anything else
            // reads as empty, but only the UI types below get a value.
            if (field.GetValue(component) as UnityEngine.Object != null)
                continue;
            // A Button field gets a full MakeButton child; Text, InputField, Image and Dropdown
            // fields get a bare child carrying that component. Each child is named after the
            // field.
            if (field.FieldType == typeof(Button))
                field.SetValue(component, MakeButton(field.Name, component.transform));
            else if (field.FieldType == typeof(Text) || field.FieldType == typeof(InputField) || field.FieldType == typeof(Image) || field.FieldType == typeof(Dropdown))
                field.SetValue(component, Child(component, field.Name).AddComponent(field.FieldType));
        }
        // Returns the same component so calls can be chained.
        return component;
    }
}
