// The scenes the game loads by name, built from their root objects and the game's real
// components, as a scene file would. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModernWarplanes.Definitions;
using ModernWarplanes.Upgrades;
using PushNotifications;
using DraviBex.ChatClient;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder creates root objects with Add, which fills empty serialized fields through
/// Fill, then wires the fields it cares about. The static bulletPrefab and missilePrefabs are
/// shared: BattleLevel sets them, and Craft reads them only when inBattle is true.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The same name is the registration key, the entry in the Ads prefab's DisabledForLevels, the
    /// legacy Hangar's _battleScene, the Level's object and _levelName, and the server room's scene
    /// argument, so all of these stay in step.
    /// </summary>
    public const string Battle = "Battle_Arctic";

    /// <summary>
    /// Binds scene names to builder delegates. "MainMenu" and "Loduot" share the MainMenu builder,
    /// so loading either one gives the same objects. "cheater" builds only a CurrencyBehaviour and
    /// one Text.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Preloader", Preloader);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Loduot", MainMenu);
        Engine.RegisterScene(Battle, BattleLevel);
        Engine.RegisterScene("Arctic_enviroment", Environment);
        Engine.RegisterScene("cheater", () => { Add<CurrencyBehaviour>("CurrencyBehaviour"); Text(new GameObject("CheaterScreen"), "You are a cheater"); });
    }

    // ---- helpers ----
    public static T Add<T>(string name) where T : Component => Add<T>(new GameObject(name));
    /// <summary>
    /// An existing component of type T on the object is reused rather than duplicated. Fill runs
    /// either way, but it only fills fields that are still empty, so fields set earlier survive.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component { var c = go.GetComponent<T>() ?? go.AddComponent<T>(); Fill(c); return c; }
    /// <summary>
    /// worldPositionStays false keeps the child's local position and rotation at identity relative
    /// to the parent.
    /// </summary>
    public static GameObject Child(GameObject parent, string name) { var go = new GameObject(name); go.transform.SetParent(parent.transform, false); return go; }
    /// <summary>
    /// Adds a Text to the object and sets its text; callers pass a fresh child, so no component
    /// clash arises.
    /// </summary>
    static Text Text(GameObject go, string text) { var t = go.AddComponent<Text>(); t.text = text; return t; }

    /// <summary>
    /// Fields are matched by exact type with Contains, so a field declared as a subclass or a base
    /// type of these (for example Component or MonoBehaviour) is never filled.
    /// </summary>
    static readonly Type[] placeholders = { typeof(Text), typeof(Image), typeof(Slider), typeof(Scrollbar), typeof(InputField), typeof(Button),
        typeof(Toggle), typeof(ScrollRect), typeof(Animator), typeof(GameObject), typeof(Transform), typeof(RectTransform),
        typeof(Blur), typeof(UiSlider), typeof(BonusSlider), typeof(ButtonWithCurrency), typeof(UpgradesStateHeader), typeof(UiKillEffect) };

    /// <summary>
    /// A serialized UI field the scene leaves empty gets a placeholder child of its type (widgets,
    /// and the game's own small UI parts, filled the same way), a prefab for a field named so;
    /// a nested serializable group of them too.
    /// </summary>
    public static void Fill(Component c) => Fill(c, c.GetType(), c.gameObject);

    /// <summary>
    /// Walks from the runtime type up through its bases and stops at the first type whose namespace
    /// is exactly "UnityEngine", such as MonoBehaviour, so the engine's own fields are never
    /// touched. DeclaredOnly makes each field visited once, on the type that declares it.
    /// </summary>
    static void Fill(object target, Type type, GameObject owner)
    {
        for (var t = type; t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields Unity would serialize are considered: writable, per-instance, and
                // either public or marked [SerializeField].
                if (f.IsInitOnly || f.IsStatic || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                var value = f.GetValue(target);
                // A nested group is a [Serializable] class from the game's assembly (the one
                // holding VehShip) that is not a UnityEngine.Object. The assembly test keeps
                // framework classes such as List<T>, which are also [Serializable], from being
                // created and walked.
                if (f.FieldType.IsClass && f.FieldType.GetCustomAttribute<SerializableAttribute>() != null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    && f.FieldType.Assembly == typeof(VehShip).Assembly)
                {
                    // An existing group instance is kept; a null one is built with its
                    // parameterless constructor, and CreateInstance throws if the type has none.
                    value ??= Activator.CreateInstance(f.FieldType);
                    // The group's own fields are filled under a child named after the field, so
                    // objects made for nested members end up one level deeper, under that child.
                    Fill(value, f.FieldType, Child(owner, f.Name));
                    // Written back because the instance may have just been created in the line
                    // above.
                    f.SetValue(target, value);
                    continue;
                }
                // The bool conversion of UnityEngine.Object treats a destroyed object as empty, so
                // such a field is refilled just like a null one.
                if (!placeholders.Contains(f.FieldType) || (value is UnityEngine.Object o && o)) continue;
                // A RectTransform field needs the object to be created with RectTransform.
                // Otherwise go.transform is a plain Transform, and the SetValue two lines below
                // would throw on the type mismatch.
                var go = f.FieldType == typeof(RectTransform) ? new GameObject(f.Name, typeof(RectTransform)) : new GameObject(f.Name);
                go.transform.SetParent(owner.transform, false);
                // A GameObject field receives the new child object itself.
                if (f.FieldType == typeof(GameObject)) { f.SetValue(target, go); continue; }
                // Transform and RectTransform fields receive the child's transform rather than a
                // new component.
                if (typeof(Transform).IsAssignableFrom(f.FieldType)) { f.SetValue(target, go.transform); continue; }
                // Every other listed type, whether a widget or one of the game's own UI parts, is
                // added as a component on the new child.
                var part = go.AddComponent(f.FieldType);
                // Only the game's own parts, such as UiSlider or ButtonWithCurrency, recurse to
                // fill their own fields; UnityEngine.UI widgets are left as AddComponent made
                // them.
                if (part.GetType().Namespace != "UnityEngine.UI") Fill(part);
                // A field whose name ends in "Prefab" has its object detached to the root before
                // it is passed to Engine.Prefab. Every other filled object stays a child of its
                // owner.
                if (f.Name.EndsWith("Prefab")) { go.transform.SetParent(null, false); Engine.Prefab(go); }
                // The field receives the component, which sits on the detached object when the
                // previous line applied.
                f.SetValue(target, part);
            }
    }

    // ---- Preloader ----
    static void Preloader()
    {
        // The BB_Preloader object is created before any prefab is built.
        Add<BB_Preloader>("BB_Preloader");
        var prefabs = new List<GameObject>();
        // Adds the given component types in order and records Engine.Prefab's result in prefabs.
        // It returns the built object so a caller can still adjust its components.
        GameObject Prefab(string name, params Type[] types)
        {
            var go = new GameObject(name);
            foreach (var t in types) go.AddComponent(t);
            prefabs.Add(Engine.Prefab(go));
            return go;
        }
        Prefab("GooglePlayLogin", typeof(GooglePlayLogin));
        Prefab("Analytics", typeof(AnalyticsBehaviour), typeof(AnalyticsHelpers));
        // Ads are turned off for the battle scene by adding its name to DisabledForLevels.
        Prefab("Ads", typeof(UnityAdsCamping), typeof(AdsBehaviour)).GetComponent<AdsBehaviour>().DisabledForLevels.Add(Battle);
        Prefab("AntiSpeedHack", typeof(AntiSpeedHack));
        Prefab("LegionStateMachine", typeof(LegionStateMachine));
        Prefab("PushNotifications", typeof(PushNotificationsTracker), typeof(PushNotificationsDispatcher));
        // Created last, so by the time Prefabs is set, all six prefabs built above are already in
        // the list.
        Add<PreloaderInitializer>("PreloaderInitializer").Prefabs = prefabs;
    }

    // ---- MainMenu (also the hangar, Loduot) ----
    /// <summary>The hangar; once its objects are awake the older lists load their entries.</summary>
    static void MainMenu()
    {
        // Everything is built first, because the lines below look objects up by name: "StoreItem"
        // and "ServerRoom" are children that Legacy creates under LegacyScreens.
        Engine.Build(HangarScene);
        // Items[0] is the first plane, because Loadout adds planes before any other class.
        GameObject.Find("StoreItem").GetComponent<UIStoreItem>().LoadItemReference(BB_LodoutData.instance.Items[0].GetComponent<BB_Item>());
        // Points the legacy server room at the battle scene under the map label "Arctic", with the
        // remaining arguments passed as given.
        GameObject.Find("ServerRoom").GetComponent<UIServerRoom>().SetServerProperty("Arctic", Battle, 3, 8, "1", "1");
    }

    static void HangarScene()
    {
        Add<GameStartup>("GameStartup");
        Add<ServerTiming>("ServerTiming");
        // A loadout that already exists from an earlier scene is reused. Otherwise Loadout builds
        // one, and it reads DefinitionsContainer.instance.data, so that object must already exist.
        var loadout = BB_LodoutData.instance != null ? BB_LodoutData.instance : Loadout();
        Add<CurrencyBehaviour>("CurrencyBehaviour");
        Add<BB_PlayerInfo>("BB_PlayerInfo");
        Add<PlayerName>("PlayerName");
        var lastEquip = Add<BB_LastEquipBehaviour>("BB_LastEquipBehaviour");
        // Four entries, one for each ItemType in the order SHIP, PRIMARYGUN, SECONDARYGUN, COLOR.
        lastEquip._lastEquip = new[] { ItemType.SHIP, ItemType.PRIMARYGUN, ItemType.SECONDARYGUN, ItemType.COLOR }.Select(t => new LastEquipItem { Type = t }).ToList();
        // The upgrade objects are built only when no UpgradesController instance exists yet, so
        // later loads of the hangar reuse them.
        if (UpgradesController.instance == null) Upgrades();
        // inBattle false means the preview craft's gun and launcher get no projectile prefab.
        var preview = Craft("PreviewCraft", loadout.ship, false);
        preview.gameObject.AddComponent<AircraftFuelBehaviour>();
        Add<BB_Customizer>("BB_Customizer").Vehicle = preview;

        var ui = new GameObject("MainMenuUi");
        var state = Add<MainMenuUiState>(ui);
        var playerPanel = Add<MainMenuUiPlayerPanelBehaviour>(Child(ui, "PlayerPanel"));
        // PlayButton was filled by Fill when PlayerPanel was added, so its object already exists
        // and can take a "Play" label.
        Text(Child(playerPanel.PlayButton.gameObject, "Label"), "Play");
        playerPanel.PlayButton.gameObject.AddComponent<AnalyticsButton>();
        var premium = Add<MainMenuUiPremiumMenuBehaviour>(Child(ui, "PremiumMenu"));
        var tabs = Add<TabPanel>(premium.gameObject);
        // The premium menu has three tab children, all on the same object as the TabPanel.
        tabs._tabs = new List<GameObject> { Child(premium.gameObject, "GoldPacks"), Child(premium.gameObject, "SilverPacks"), Child(premium.gameObject, "Subscriptions") };
        // Maps the two interface states to the objects they show.
        state._panels = new List<MainMenuUiState.StatePanel>
        {
            new MainMenuUiState.StatePanel { State = MainMenuUiState.UserInterfaceState.MainMenu, Panel = playerPanel.gameObject },
            new MainMenuUiState.StatePanel { State = MainMenuUiState.UserInterfaceState.PremiumMenu, Panel = premium.gameObject },
        };
        // The panel id "PremiumMenu" refers to the same premium object that is registered as a
        // state panel above.
        Add<MainMenuUiBehaviour>(ui)._panels = new List<MainMenuUiPanel> { new MainMenuUiPanel { Id = "PremiumMenu", Panel = premium } };
        var mainPanel = Add<MainMenuUiMainPanelBehaviour>(Child(ui, "MainPanel"));
        // _chatAlert is the child Fill created for it; it is hidden at start.
        mainPanel._chatAlert.SetActive(false);
        var profile = Add<UIProfile>(Child(ui, "PlayerStatistics"));
        // The statistics panel is the profile object. It is hidden only after its stat fields are
        // added below, so those fields exist inside it.
        mainPanel._statisticsPanel = profile.gameObject;
        Add<StatisticTracker>("StatisticTracker");
        var kills = Add<StatisticField>(Child(profile.gameObject, "KillsField"));
        // The kills field reads the tracker parameter named "Kills"; the KD field is selected by
        // type instead.
        kills._statisticTrackerParametr = "Kills";
        Add<StatisticField>(Child(profile.gameObject, "KDField"))._type = StatisticFieldType.KD;
        Add<MainMenuUiStatusByTournament>(Child(ui, "TournamentStatus"));
        profile.gameObject.SetActive(false);
        Add<PhpVersionTest>("PhpVersionTest");
        // The request overlay object from Fill starts hidden.
        Add<BB_RequestOperator>("RequestOperator")._overlay.SetActive(false);
        Add<BuyUpgradeMenuButton>(Child(ui, "BuyUpgradeButton"));
        Add<UpgradesTimer>(Child(ui, "UpgradesTimer"));
        // Hangar and Legacy run after the main UI exists. Legacy creates the "StoreItem" and
        // "ServerRoom" objects that MainMenu looks up.
        Hangar(ui, loadout, preview);
        Legacy();
        Add<MainMenuUiTransfer>(ui);
        var messageBox = Add<MainMenuUiMessageBox>(Child(ui, "MessageBox"));
        // Caption and message are moved under the box, so hiding the box also hides them.
        messageBox._caption.transform.SetParent(messageBox._box.transform, false);
        messageBox._message.transform.SetParent(messageBox._box.transform, false);
        messageBox._box.SetActive(false);
        Add<MainMenuUIGetGoldFromAdsPanel>(ui);
        var levels = Add<LevelSystem>("LevelSystem");
        // The level's child object is named after the battle scene; it is listed with two game
        // modes.
        var level = Add<Level>(Child(levels.gameObject, Battle));
        level._levelName = Battle;
        level._gameModes = new[] { GameTypeMode.FREE_FOR_ALL, GameTypeMode.TEAM_DM };
        levels.LevelList = new List<Level> { level };

        var chat = new GameObject("Chat");
        Add<ChatClientUnity>(chat);
        var window = Add<MainMenuUIChatWindow>(chat);
        // The message reference is an inactive template object held by the chat window.
        var message = Add<MainMenuUiChatMessage>(Child(chat, "MessageReference"));
        message.gameObject.SetActive(false);
        window._messageReference = message;
        Add<AntiCheat>("AntiCheat");
    }

    /// <summary>The upgrade controller and its dialogs, which live across scenes.</summary>
    static void Upgrades()
    {
        // Both dialog controllers and UpgradesController are placed on one object.
        // UpgradesController is added last, once the dialog controllers are set up.
        var upgrades = new GameObject("UpgradesController");
        var dialogs = Add<UpgradesDialogController>(upgrades);
        var view = Add<UpgradesDialogView>(new GameObject("UpgradesDialog"));
        // _forceByAdsBtn is private, so it is read through reflection. Fill has just given it a
        // Button, so the value is not null here.
        var adsButton = (Button)typeof(UpgradesDialogView).GetField("_forceByAdsBtn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        Child(adsButton.gameObject, "Icon");
        Child(adsButton.gameObject, "Label").AddComponent<Text>();
        // The dialog view itself, with its filled children, becomes the dialog prefab.
        Set(dialogs, "_dialogPrefab", Engine.Prefab(view));
        Set(dialogs, "_finishedPopupPrefab", Engine.Prefab(Add<UpgradeFinishedDialog>(new GameObject("UpgradeFinishedDialog"))));
        Set(Add<UpgradesCompareDialogController>(upgrades), "_dialogPrefab", Engine.Prefab(Add<UpgradesCompareDialogView>(new GameObject("UpgradesCompareDialog"))));
        Add<UpgradesController>(upgrades);
    }

    /// <summary>
    /// Looks up the field on the runtime type only, so a private field declared on a base class is
    /// not found. A wrong name makes GetField return null, and the SetValue call then throws.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>The hangar's screens: the item list, the craft's characteristics and customization.</summary>
    static void Hangar(GameObject ui, BB_LodoutData loadout, VehShip preview)
    {
        var selectorObject = Child(ui, "ItemSelector");
        var scroll = Add<MainMenuUiItemScrollView>(selectorObject);
        // The entry template sits under the scroll view object that Fill created; the field stores
        // its GameObject.
        scroll._scrollViewItem = Add<MainMenuUiScrollViewItem>(Child(scroll._scrollView.gameObject, "Entry")).gameObject;
        Add<MainMenuUiAircraftSliderMenu>(selectorObject);
        Add<MainMenuUiItemSelector>(selectorObject);
        Add<MainMenuUiAircraftCharacteristics>(Child(ui, "Characteristics"));
        Add<MainMenuUiAircraftCurrentCustomization>(Child(ui, "CurrentCustomization")).Vehicle = preview;
        Add<MainMenuUiAircraftHidder>(Child(ui, "AircraftHidder")).OnStatusChanged(false);
        // One camouflage entry is created per COLOR item, named after the item id plus "Entry",
        // each with a 1×1 texture that carries that id as its name.
        var camo = Add<MainMenuUIAircraftCamoCustomization>(Child(ui, "CamoCustomization"));
        foreach (var item in loadout.Items.Select(x => x.GetComponent<BB_Item>()).Where(x => x._itemClass == ItemClass.COLOR))
            Add<MainMenuUiCamouflageItem>(Child(camo.gameObject, item.itemId + "Entry")).Camouflage = new Camouflage { Texture = new Texture2D(1, 1) { name = item.itemId } };
    }

    /// <summary>
    /// Builds count children named name0 through name(count-1), each with a filled T; for example
    /// count 5 and "Value" give Value0 to Value4.
    /// </summary>
    static T[] Many<T>(GameObject parent, string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => Add<T>(Child(parent, name + i))).ToArray();

    /// <summary>The older version's screens, as its scene held them.</summary>
    static void Legacy()
    {
        var root = new GameObject("LegacyScreens");
        // Every legacy screen component on this root is added through Add, so each one's empty
        // fields are filled too.
        Add<BB_GUI>(root);
        Add<BB_Settings>(root);
        Add<LoadOutMarketplace>(root);
        // Add<Hangar> refers to the game's Hangar component type, not the Hangar method above.
        Add<Hangar>(root)._battleScene = Battle;
        var goods = Add<GoodsDB>(root);
        // Each of the five goods uses the same string as its id and its name.
        foreach (var id in new[] { "Gold1", "Gold7", "Gold15", "Gold100", "Gold250" })
            goods.items.Add(new GoodsDBItemInfo { itemId = id, name = id });

        var registration = Add<UIRegistration>(Child(root, "Registration"));
        // Input is a GameObject filled by Fill, so the InputField is added to it by hand.
        registration.Input.AddComponent<InputField>();
        foreach (var fail in new[] { registration.FailIdenty, registration.FailNoName, registration.FailLen, registration.FailWords }) fail.SetActive(false);
        Add<UI_PremiumAccountMng>(Child(root, "PremiumAccount"));
        var pack = Add<UIConvertorLabel>(Child(root, "GoldPack"));
        // The chained assignment gives both _convertFunc and ConvertFuncPhp the value "Gold7",
        // which matches one of the goods ids above.
        pack._convertFunc = pack.ConvertFuncPhp = "Gold7";
        pack.GoldConvertor = true;
        var convert = Add<UIConvertorLabel>(Child(root, "GoldToMoney"));
        convert._convertFunc = "toMoney";
        convert._convertFrom1 = 10;
        convert._convertTo1 = 1000;

        var upgrades = Add<UIUpgrades>(Child(root, "Upgrades"));
        // Five level objects, Level0 to Level4, match the five-entry arrays of the F16
        // modifications below.
        upgrades.CurentUpgradeSlider = Enumerable.Range(0, 5).Select(i => Child(upgrades.gameObject, "Level" + i)).ToArray();
        upgrades.NoMoneyIco = new[] { Child(upgrades.gameObject, "NoMoneyIcon"), Child(upgrades.gameObject, "NoGoldIcon") };
        upgrades.LevelNames = Many<Text>(upgrades.gameObject, "LevelName", 5);
        // The level names read "Mk 1" to "Mk 5".
        for (int i = 0; i < 5; i++) upgrades.LevelNames[i].text = "Mk " + (i + 1);
        // Four stat rows, one for each of the four params_names, each holding five value labels.
        upgrades.StatParametrs = Many<UIStatParametrs>(upgrades.gameObject, "Stat", 4);
        foreach (var stat in upgrades.StatParametrs) stat.StatParametsLabel = Many<Text>(stat.gameObject, "Value", 5);
        upgrades.StatPrice = Add<UIStatPrice>(Child(upgrades.gameObject, "Prices"));
        // The money and gold markers and the three price label sets each have five entries, one
        // per level.
        upgrades.StatPrice.StatMoney = Enumerable.Range(0, 5).Select(i => Child(upgrades.StatPrice.gameObject, "Money" + i)).ToArray();
        upgrades.StatPrice.StatGold = Enumerable.Range(0, 5).Select(i => Child(upgrades.StatPrice.gameObject, "Gold" + i)).ToArray();
        upgrades.StatPrice.StatPriceMoney = Many<Text>(upgrades.StatPrice.gameObject, "MoneyPrice", 5);
        upgrades.StatPrice.StatPriceGold = Many<Text>(upgrades.StatPrice.gameObject, "GoldPrice", 5);
        upgrades.StatPrice.StatPriceOk = Many<Text>(upgrades.StatPrice.gameObject, "Bought", 5);
        // The F16 item is a separate root object that goes only to Engine.Prefab, not under
        // LegacyScreens.
        var plane = new GameObject("F16");
        var planeItem = plane.AddComponent<BB_Item>();
        planeItem.itemId = planeItem._name = "F16";
        planeItem._price = 1000;
        var mods = plane.AddComponent<BB_Modifications>();
        mods.params_names = new[] { "Armor", "Regeneration", "Speed", "Turning" };
        mods.params_hp_dmg = new[] { 400f, 450f, 500f, 550f, 600f };
        mods.params_regen_dmg = new[] { 1f, 2f, 3f, 4f, 5f };
        mods.params_spd_ammo = new[] { 20f, 22f, 24f, 26f, 28f };
        mods.params_orient_ops = new[] { 60f, 65f, 70f, 75f, 80f };
        // Level i yields elements { money[i], i*5 }: level 0 gives { 0, 0 }, level 2 gives { 1000,
        // 10 }, and level 4 gives { 4000, 20 }.
        mods.params_prices = new[] { 0, 500, 1000, 2000, 4000 }.Select((m, i) => new BB_Modifications.PriceClass { elements = new[] { m, i * 5 } }).ToArray();
        Engine.Prefab(plane);

        Add<UIStoreItem>(Child(root, "StoreItem")).SelectorRect.SetActive(false);
        var selected = Add<UIItemSelected>(Child(root, "ItemSelected"));
        selected.ItemButton.gameObject.AddComponent<ButtonDriver>();
        selected.ModifyButton.gameObject.AddComponent<ButtonDriver>();
        Add<UILoadOutItem>(Child(root, "LoadOutItem"));
        var leaderboard = Add<UILeaderboard>(Child(root, "Leaderboard"));
        // The row is built as its own root object, its Me marker is hidden, and the row then
        // becomes the leaderboard prefab.
        var row = Add<UILeaderboardPlayer>("LeaderboardRow");
        row.Me.SetActive(false);
        leaderboard.UILeadersPrefab = Engine.Prefab(row.gameObject);
        var room = Add<UIServerRoom>(Child(root, "ServerRoom"));
        // The full, noobs and pro marks start hidden.
        foreach (var mark in new[] { room._full, room._noobs, room._pro }) mark.gameObject.SetActive(false);
        var settings = Add<UIGameSettings>(Child(root, "GameSettings"));
        settings.FxCheckBox.AddComponent<Toggle>();
        // The Save button's ButtonDriver carries the message "SaveSettings".
        settings.Save.gameObject.AddComponent<ButtonDriver>()._message = "SaveSettings";
    }

    /// <summary>The shop items of the definitions data, and the loadout that lives across scenes.</summary>
    static BB_LodoutData Loadout()
    {
        var root = new GameObject("LodoutData");
        var loadout = Add<BB_LodoutData>(root);
        var data = DefinitionsContainer.instance.data;
        void Item(string id, ItemClass itemClass)
        {
            // An id that is already present is skipped. An id that appears in two definition lists
            // therefore keeps the class from the list handled first.
            if (loadout.GetItemById(id) != null) return;
            var go = Child(root, id);
            var item = go.AddComponent<BB_Item>();
            // Every item costs 100, and _hiddenEffect is true only for planes.
            item.itemId = id; item._name = id; item._itemClass = itemClass; item._hiddenEffect = itemClass == ItemClass.PLANE; item._price = 100;
            // The soft-currency offer repeats the item's price, 100.
            go.AddComponent<CurrencyOffer>().Cost = new CurrencyCost { Type = CurrencyType.SOFT, Cost = item._price };
            loadout.Items.Add(go);
        }
        // The order planes, cannons, missiles, camouflage makes Items[0] the first plane, provided
        // planesData is not empty.
        foreach (var p in data.planesData) Item(p.id, ItemClass.PLANE);
        foreach (var c in data.cannonsData) Item(c.id, ItemClass.PRIMARYWEAPON);
        foreach (var m in data.misslesData) Item(m.id, ItemClass.SECONDARYWEAPON);
        foreach (var c in data.camouflageData) Item(c.id, ItemClass.COLOR);
        var inventory = Add<BlackBirdPlayerInventory>(root);
        // The first id of each list is always owned. Each of the four lists must be non-empty, or
        // the indexing throws.
        inventory._alwaysHaveItems = new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredString>
            { data.planesData[0].id, data.cannonsData[0].id, data.misslesData[0].id, data.camouflageData[0].id };
        loadout.inventory = inventory;
        loadout.ship = loadout.Items[0];
        return loadout;
    }

    /// <summary>The battle's surroundings: distant explosions, a cruiser, turning radar dishes.</summary>
    static void Environment()
    {
        var explosion = new GameObject("Explosion");
        explosion.AddComponent<Light>();
        // The explosion object removes itself after 2 seconds.
        explosion.AddComponent<TimeOutDestroy>()._time = 2f;
        explosion.AddComponent<SceneSfxBase>();
        var spawner = Add<Random_PointSpawner>("ExplosionSpawner");
        spawner.transform.position = new Vector3(0, 50, 500);
        // The spawner's object to spawn is the explosion prefab, and the spawner sits at (0, 50,
        // 500).
        spawner.spawnObjectPref = Engine.Prefab(explosion);
        var wreckSmoke = new GameObject("Smoke");
        wreckSmoke.AddComponent<DestroyByTime>().time = 3f;
        // The cruiser's death effect is a smoke prefab that is removed after 3.
        Add<VehCruiser>("Cruiser")._effectDeath = Engine.Prefab(wreckSmoke);
        var radar = new GameObject("Radar");
        // The rotator targets the Dish child of a separate Radar root with a rotation of (0, 30,
        // 0); the rotator itself is not part of that root.
        Add<ObjectsRotator>("RadarRotator").Objects = new[] { new ObjectsRotatorElements { _target = Child(radar, "Dish"), _rotation = new Vector3(0, 30, 0) } };
    }

    // ---- battle ----
    static GameObject bulletPrefab;
    /// <summary>
    /// Keyed by projectile object name ("AIM9", "R73"). Craft looks entries up by the launcher's
    /// item id, so only ids equal to those names get a missile; any other id gets null.
    /// </summary>
    static Dictionary<string, GameObject> missilePrefabs = new Dictionary<string, GameObject>();

    /// <summary>A craft: its body, gun and health, as the craft prefab holds them.</summary>
    public static VehShip Craft(string name, GameObject planeItem, bool inBattle)
    {
        var go = new GameObject(name);
        // The body collider has radius 5, smaller than the player's ram trigger, which has radius
        // 8.
        go.AddComponent<SphereCollider>().radius = 5f;
        go.AddComponent<FireableObjects>();
        go.AddComponent<AircraftAlertDetector>();
        go.AddComponent<VehicelTargetibles>();
        go.AddComponent<PhotonView>();
        var vehicle = go.AddComponent<VehShip>();
        var body = Child(go, "Ship");
        // With no plane item, the body's id is the empty string.
        body.AddComponent<BB_Item>().itemId = planeItem != null ? planeItem.GetComponent<BB_Item>().itemId : "";
        var ship = body.AddComponent<Ship>();
        ship.Vehicle = vehicle;
        ship.ShipRoot = body;
        // Ship and VehShip hold references to each other.
        vehicle._ship = ship;
        ship.Chassing = Add<ShipChassing>(Child(body, "Chassis"));
        ship.MainGun = Add<ShipMainGun>(Child(body, "MainGun"));
        // Two fire points sit 2 units forward, at -1 and +1 on x.
        ship.MainGun.FirePoints = new List<Transform> { Child(body, "FirePointLeft").transform, Child(body, "FirePointRight").transform };
        ship.MainGun.FirePoints[0].localPosition = new Vector3(-1, 0, 2);
        ship.MainGun.FirePoints[1].localPosition = new Vector3(1, 0, 2);
        ship.SpecialWeapon = Add<ShipSpecialWeapon>(Child(body, "SpecialWeapon"));
        ship._shipAbilityUseCnt = 2;
        ship.SpecialWeapon.SpecialWeaponFireParts = new List<GameObject> { Child(body, "MissileMeshLeft"), Child(body, "MissileMeshRight") };
        // The material's shader is looked up by ShipCamo's constant before ShipCamo is added.
        body.AddComponent<MeshRenderer>().material = new Material(Shader.Find(ShipCamo.WEAPON_SHADER_NAME));
        body.AddComponent<ShipCamo>();
        ship.DistructionModel = Add<Distruction_Aircraft>(Child(body, "Destruction"));
        // The wreck object from Fill starts hidden.
        ship.DistructionModel._wreck.SetActive(false);
        var loadout = BB_LodoutData.instance;
        // The gun's bullet is the battle's bullet prefab only when inBattle is true; it is null
        // outside battle or before BattleLevel has set it.
        var weapon = Weapon(vehicle, "Gun", loadout != null ? loadout.primaryWeapon : null, inBattle ? bulletPrefab : null);
        vehicle.PrimaryWeapons = new[] { weapon };
        var missiles = Weapon(vehicle, "Launcher", loadout != null ? loadout.secondaryWeapon : null, null);
        // The launcher's item id comes from the loadout's secondaryWeapon; an empty or unlisted id
        // leaves _bullet null.
        if (inBattle) missiles._bullet = missilePrefabs.GetValueOrDefault(missiles.GetComponent<BB_Item>().itemId);
        var launcher = missiles.gameObject;
        missiles._guidance = true;
        missiles._fireRate = 1f;
        // Two pylons, each with a mesh child named Missile0 or Missile1 under the launcher.
        missiles._pilons = new[] { 0, 1 }.Select(i => new WeapoonPilonProjectile { Mesh = Child(launcher, "Missile" + i).transform }).ToArray();
        vehicle.SecondaryWeapons = new[] { missiles };
        go.AddComponent<Cons_Repair>();
        return vehicle;
    }

    /// <summary>A gun or launcher of the craft, carrying the equipped item's id.</summary>
    static VehWeapon Weapon(VehShip vehicle, string name, GameObject equipped, GameObject bullet)
    {
        var go = Child(vehicle.gameObject, name);
        var item = go.AddComponent<BB_Item>();
        // The name and the id are both the equipped item's id, or the empty string when nothing is
        // equipped.
        item.itemId = item._name = equipped != null ? equipped.GetComponent<BB_Item>().itemId : "";
        var weapon = go.AddComponent<VehWeapon>();
        weapon.Vehicle = vehicle;
        weapon._bullet = bullet;
        return weapon;
    }

    /// <summary>A craft flown by the computer.</summary>
    static VehShip AiCraft(string name, int owner, Vector3 position, Quaternion rotation)
    {
        // Uses the loadout's ship, so BB_LodoutData.instance must exist; otherwise this line
        // throws.
        var craft = Craft(name, BB_LodoutData.instance.ship, true);
        // Uses the existing PhotonPlayer with that id, or else creates one named after the craft.
        craft.GetComponent<PhotonView>().ownerId = (PhotonPlayer.Find(owner) ?? new PhotonPlayer(owner, name)).ID;
        craft._isAI = true;
        craft.transform.position = position;
        craft.transform.rotation = rotation;
        // The AI component and a Player are added after the craft is placed at its position and
        // rotation.
        craft.gameObject.AddComponent<BoatAritifitialInteligence>();
        craft.gameObject.AddComponent<Player>().Vehicle = craft;
        return craft;
    }

    static WeapBullet Projectile(string name, float speed, float life, GameObject impact)
    {
        // Distance detonation is on for every projectile made here, and the impact is used as the
        // end effect.
        var bullet = new GameObject(name).AddComponent<WeapBullet>();
        bullet._bulletSpeed = speed;
        bullet._timeToLive = life;
        bullet._bulletDistanceDetonate = true;
        bullet._BulletEndEffect = impact;
        return bullet;
    }

    /// <summary>
    /// The impact, bullet and missile prefabs are built before any craft, because Craft with
    /// inBattle true reads bulletPrefab and missilePrefabs.
    /// </summary>
    static void BattleLevel()
    {
        var impact = new GameObject("Impact");
        impact.AddComponent<TimeOutDestroy>()._time = 1f;
        Engine.Prefab(impact);
        bulletPrefab = Engine.Prefab(Projectile("Bullet", 200f, 3f, impact).gameObject);
        // AIM9: dropped before its engine starts, then guided to the target, with a blast radius.
        var aim9 = Projectile("AIM9", 150f, 6f, impact);
        aim9._bulletGuidance = true;
        aim9.LaunchType = ProjectilLaunchType.DROPDOWN;
        aim9._bulletGuidanceSpeed = 2f;
        aim9.RadiusDamageDistance = 30f;
        // R73: a cluster missile, watched through its TV camera.
        var r73 = Projectile("R73", 120f, 4f, impact);
        // The R73 spawns four R73Cluster projectiles, each with speed 150 and a lifetime of 1.
        r73.SpewerBullet = Engine.Prefab(Projectile("R73Cluster", 150f, 1f, impact).gameObject);
        r73.SpewerCount = 4;
        r73._tvCamera = Child(r73.gameObject, "TV").AddComponent<WeapBulletTVCamera>();
        r73._tvCamera._tvCamera = Child(r73._tvCamera.gameObject, "TVCamera").AddComponent<Camera>();
        // The TV camera object starts inactive.
        r73._tvCamera._tvCamera.gameObject.SetActive(false);
        // The dictionary is replaced on each battle build, with one entry per missile keyed by its
        // object name.
        missilePrefabs = new[] { aim9, r73 }.ToDictionary(m => m.name, m => Engine.Prefab(m.gameObject));

        Add<GameMode>("GameMode");
        Add<CurrencyBehaviour>("CurrencyBehaviour");
        Add<InputHandler>("InputHandler");
        Add<LeaveBattleBehaviour>("LeaveBattle");
        Add<SceneLoader>("SceneLoader");
        Add<SceneBehaviour>("SceneBehaviour");
        var camera = Add<Camera>("Main Camera");
        // The object is tagged "MainCamera".
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<SkyRenderer>();
        camera.gameObject.AddComponent<BB_GraphicsSettingsCamera>();
        var glare = camera.gameObject.AddComponent<glareFxClassic>();
        // The glare effect's three shaders are found by name.
        glare.shader = Shader.Find("Glare");
        glare.blurShader = Shader.Find("Blur");
        glare.compositeShader = Shader.Find("Composite");

        var player = Craft("PlayerCraft", BB_LodoutData.instance.ship, true);
        player._isGlobalPlayer = true;
        // A trigger sphere of radius 8 holds VehShipCollision, which points back to the player.
        // The same collider serves as the vehicle search collider.
        var ram = Child(player.gameObject, "RamTrigger");
        var ramCollider = ram.AddComponent<SphereCollider>();
        ramCollider.isTrigger = true;
        ramCollider.radius = 8f;
        ram.AddComponent<VehShipCollision>().VehShip = player;
        player._vehicleSearchCollider = ramCollider;
        player.gameObject.AddComponent<AircraftFuelBehaviour>();
        var pilot = player.gameObject.AddComponent<Player>();
        pilot.IsGlobalPlayer = true;
        pilot.Vehicle = player;
        // Player and VehShip are linked in both directions.
        player.Pilot = pilot;
        player.gameObject.AddComponent<PlayerJoystick>();

        // The enemy is placed 150 along z and turned 180 degrees about y, so it faces back toward
        // the origin. The wingman is placed 300 along x with no rotation.
        AiCraft("EnemyCraft", 2, new Vector3(0, 0, 150), Quaternion.Euler(0, 180, 0));
        AiCraft("WingmanCraft", 3, new Vector3(300, 0, 0), Quaternion.identity);

        var hud = new GameObject("Hud");
        // The kill message object is built as a root object and becomes the kill box prefab.
        Add<UIKillBox>(hud).UIKillerPrefab = Engine.Prefab(Add<UIKillMessage>("KillMessage").gameObject);
        Add<UiPlayerAcircrafthud>(hud);
        // The TV screen object from Fill gets a "Missile camera" label.
        Text(Child(Add<UiPlayerTVMissileController>(hud)._tvScreen, "Label"), "Missile camera");
        Add<UISingleMessage>(hud).Stack = new List<UISingleMessageLabel>();
        Add<UIStatTracker>(hud).Ship = player;
        var leaders = Add<UIMatchLeaders>(hud);
        // One row prefab serves both the deathmatch leaders and the team leaders.
        leaders.UILeadersPrefab = leaders.UITDMLeadersPrefab = Engine.Prefab(Add<UIMatchPlayerLead>("LeaderRow").gameObject);
        // There are two team grids under TDMLeads, and the single leaders grid is moved under
        // DMLeads.
        leaders.UITDMLeadersGrid = new[] { Child(leaders.TDMLeads, "Team1"), Child(leaders.TDMLeads, "Team2") };
        leaders.UILeadersGrid.transform.SetParent(leaders.DMLeads.transform, false);
        var chat = Add<UIChatbox>(hud);
        hud.AddComponent<PhotonView>();
        chat.MessagePrefab = Engine.Prefab(Add<UIChatMessage>("ChatMessage"));
        Add<bBPhotonGame>("PhotonGame");
        var dialogue = Add<UiDialogueBehaiour>(Child(hud, "Dialogue"));
        // Transform.Find only sees direct children, so it relies on Fill having created a child
        // named "DialogPanel". That child is moved under the root panel, and the root panel is
        // then hidden.
        dialogue.transform.Find("DialogPanel").SetParent(dialogue.DialogRootPanel.transform, false);
        dialogue.DialogRootPanel.SetActive(false);
        var missions = Add<UOW_MissionDialogueBase>("MissionDialogues");
        missions.DialogueHeroes.Add(new DialogueHero { ID = "commander", DisplayNameID = "Commander" });
        // The single "intro" entry refers to the "commander" hero added just above.
        missions.DialogueStack.Add(new DialogueBaseStack { ID = "intro", HeroID = "commander", Reference = new DialogueStackItem { DescriptionID = "Enemy fighters ahead" } });
        Add<BB_Settings>("Settings");
        var observer = Add<ObserverKillCameraBehaviour>("ObserverCamera");
        // The observer camera object gets its own Camera and AudioListener.
        observer.gameObject.AddComponent<Camera>();
        observer.gameObject.AddComponent<AudioListener>();
    }
}
