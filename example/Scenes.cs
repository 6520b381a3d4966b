// The host's part of the engine: each level's objects, built as its scene holds them, with only what
// the scripts find, read and play.
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Fifteen names, the same count as the arenas at levels 2 to 16 and the MapRooms texts in
    /// Rooms.
    /// </summary>
    public static readonly string[] Maps = {
        "Desert", "Forest", "Snow", "City", "Harbor", "Canyon", "Island", "Factory",
        "Castle", "Swamp", "Volcano", "Arctic", "Jungle", "Ruins", "Training" };

    /// <summary>
    /// Set by Host.Start before any level loads; Login copies it into Connect.
    /// </summary>
    public static string serverURL;

    /// <summary>
    /// Levels 0 and 1 are login and menu, 2 to 16 are all the same arena, and 17 is that arena with
    /// the training objects added.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterLevel(0, Login);
        Engine.RegisterLevel(1, Menu);
        for (int level = 2; level <= 16; level++) Engine.RegisterLevel(level, () => Arena(false));
        Engine.RegisterLevel(17, () => Arena(true));
    }

    static void Login()
    {
        GameObject hub = Make.Obj("Connect");
        Connect connect = hub.AddComponent<Connect>();
        hub.AddComponent<AudioSource>();
        connect.googleAnalytics = hub.AddComponent<GoogleAnalyticsV3>();
        connect.serverURL = serverURL;
        connect.maps = Maps;
        connect.roboTank = Prefabs.roboTank;
        connect.blackScreen = Make.Obj("BlackScreen");
        Slider loader = Make.Comp<Slider>("Loader", connect.blackScreen.transform);
        // The loader's slider goes up to 12.
        loader.maxValue = 12;
        loader.gameObject.AddComponent<FakeLoader>();
        UiAudio();
        Popup();

        LoginPanel login = Make.Popup("LoginPanel", null, true).AddComponent<LoginPanel>();
        login.email = Make.Comp<InputField>("Email", login.transform);
        login.password = Make.Comp<InputField>("Password", login.transform);
        login.autologin = Make.Comp<Toggle>("AutoLogin", login.transform);

        RegisterPanel register = Make.Popup("RegisterPanel").AddComponent<RegisterPanel>();
        register.email = Make.Comp<InputField>("RegEmail", register.transform);
        register.nickname = Make.Comp<InputField>("RegNickname", register.transform);
        register.password = Make.Comp<InputField>("RegPassword", register.transform);
        // The three panels are linked both ways; login's links are set last because the register
        // and forget panels must exist first.
        register.loginPanel = login.gameObject;

        ForgetPanel forget = Make.Popup("ForgetPanel").AddComponent<ForgetPanel>();
        forget.email = Make.Comp<InputField>("ForgetEmail", forget.transform);
        forget.loginPanel = login.gameObject;
        login.registerPanel = register.gameObject;
        login.forgetPanel = forget.gameObject;

        Make.Comp<GuestBtn>("GuestBtn");
        FBBtn fb = Make.Comp<FBBtn>("FBBtn");
        fb.nicknamePopup = Make.Popup("NicknamePopup");
        fb.nickname = Make.Comp<InputField>("FBNickname", fb.nicknamePopup.transform);
    }

    static void Menu()
    {
        UiAudio();
        Popup();
        CameraChanger changer = Make.Comp<CameraChanger>("MenuCamera");
        changer.gameObject.AddComponent<Camera>();
        // Seven camera points along x at 0, 10, …, 60, each at y 5, z -10.
        changer.points = Make.Array(7, i =>
        {
            Transform point = Make.Obj("CameraPoint" + i).transform;
            point.position = new Vector3(i * 10, 5, -10);
            return point;
        });

        TopBar bar = Make.Comp<TopBar>("TopBar");
        bar.nickname = Make.Text("Nickname", bar.transform);
        bar.coins = Make.Text("CoinsText", Make.Obj("CoinsBox", bar.transform).transform);
        GameObject levelBox = Make.Obj("LevelBox", bar.transform);
        bar.level = Make.Text("LevelText", levelBox.transform);
        bar.levelNum = Make.Text("LevelNum", levelBox.transform);
        bar.levelProgress = Make.Comp<Slider>("LevelProgress", levelBox.transform);
        bar.levelProgImage = Make.Comp<Image>("LevelProgImage", levelBox.transform);

        GameObject preview = Make.Obj("TanksPreview");
        for (int i = 0; i < 4; i++) Make.Obj("TankPreview" + i, preview.transform, i == 0);
        PreviewCamera previewCamera = Make.Comp<PreviewCamera>("PreviewCamera");
        previewCamera.target = preview.transform;
        previewCamera.transform.position = new Vector3(0, 2, -5);

        MenuPanel menu = Make.Comp<MenuPanel>("Menu");
        // These popups are kept through their Animation components, like the four panels below.
        menu.colorPanel = Make.Popup("ColorPanel", null, true).GetComponent<Animation>();
        menu.topPanel = Make.Popup("TopPanel", null, true).GetComponent<Animation>();
        menu.friendsZoneBtn = Make.Comp<Button>("FriendsZoneBtn", menu.transform);
        menu.gameShopBtn = Make.Comp<Button>("GameShopBtn", menu.transform);
        menu.ratePopup = Make.Popup("RatePopup", menu.transform);
        menu.nowOnline = Make.Text("NowOnline", menu.transform);

        TopPlayers top = menu.topPanel.gameObject.AddComponent<TopPlayers>();
        top.topItem = Prefabs.topItem;
        top.content = Make.Obj("TopContent", top.transform).transform;
        Make.Text("TopLoading", top.content, "Loading..");
        top.updateScreen = Make.Popup("UpdateScreen", top.transform);
        // UpdatePart4 is the only part passed false.
        for (int i = 0; i < 5; i++) Make.Obj("UpdatePart" + i, top.updateScreen.transform, i != 4);
        top.evenColor = new Color(0.9f, 0.9f, 0.9f);

        // Panels are stored in this order: Settings 0, Rooms 1, Shop 2, Friends 3.
        menu.panels = new[] { Settings(), Rooms(), Shop(), Friends() };
        Make.Comp<QuickGame>("QuickGame");
        Make.Comp<Logout>("Logout");
        LevelActivator levelLock = Make.Comp<LevelActivator>("LevelLock");
        levelLock.requiredLevel = 2;
        levelLock.negative = true;
    }

    static Animation Settings()
    {
        SettingsPanel settings = Make.Popup("SettingsPanel", null, true).AddComponent<SettingsPanel>();
        settings.musicT = Make.Comp<Toggle>("MusicToggle", settings.transform);
        settings.soundeffectsT = Make.Comp<Toggle>("SoundToggle", settings.transform);
        settings.vibrateT = Make.Comp<Toggle>("VibrateToggle", settings.transform);
        settings.graphicsT = Make.Text("GraphicsText", settings.transform);
        settings.changePasswordBtn = Make.Obj("ChangePasswordBtn", settings.transform);
        settings.changePasswordPopup = Make.Popup("ChangePasswordPopup", settings.transform);
        settings.oldPassword = Make.Comp<InputField>("OldPassword", settings.changePasswordPopup.transform);
        settings.newPassword = Make.Comp<InputField>("NewPassword", settings.changePasswordPopup.transform);
        return settings.GetComponent<Animation>();
    }

    static Animation Rooms()
    {
        CustemPanel rooms = Make.Popup("CustemPanel", null, true).AddComponent<CustemPanel>();
        rooms.content = Make.Obj("RoomsContent", rooms.transform).transform;
        // One text under the rooms content per map, MapRooms0 to MapRooms14.
        rooms.onlineText = Make.Array(15, i => Make.Text("MapRooms" + i, rooms.content));
        rooms.gameType = Make.Text("GameTypeText", rooms.transform);
        return rooms.GetComponent<Animation>();
    }

    static Animation Shop()
    {
        ShopPanel shop = Make.Popup("ShopPanel", null, true).AddComponent<ShopPanel>();
        string[] names = { "ShopHome", "ShopWeapons", "ShopTanks", "ShopPowers" };
        // The screens follow the order of names, with only ShopHome passed true; the arrays below
        // hang under screens 1 to 3, and the weapon counts alone are numbered from 1 (WeaponCount1
        // to 6).
        shop.screens = Make.Array(4, i => Make.Popup(names[i], shop.transform, i == 0));
        shop.weapons_count = Make.Array(6, i => Make.Text("WeaponCount" + (i + 1), shop.screens[1].transform));
        shop.tanks_text = Make.Array(4, i => Make.Text("TankText" + i, shop.screens[2].transform));
        shop.powers_text = Make.Array(6, i => Make.Text("PowerText" + i, shop.screens[3].transform));
        return shop.GetComponent<Animation>();
    }

    static Animation Friends()
    {
        FriendsPanel friends = Make.Popup("FriendsPanel", null, true).AddComponent<FriendsPanel>();
        friends.ScrollContent = Make.Obj("FriendsContent", friends.transform, true, true).transform;
        Make.Text("NoFriends", friends.ScrollContent, "Add your friends");
        friends.itemPrefab = Prefabs.friendItem;
        friends.addFriendPopup = Make.Popup("AddFriendPopup", friends.transform);
        // The nickname field gets no reference here; it is reached only by its name.
        Make.Comp<InputField>("FriendNickname", friends.addFriendPopup.transform);
        friends.joinFriendPopup = Make.Popup("JoinFriendPopup", friends.transform);
        Make.Obj("JoinTitle", friends.joinFriendPopup.transform);
        Make.Text("JoinBodyText", Make.Obj("JoinBody", friends.joinFriendPopup.transform).transform);
        friends.refreshFB = Make.Obj("RefreshFB", friends.transform);
        friends.onlineFriends = Make.Text("OnlineFriends", friends.transform);
        friends.allFriends = Make.Text("AllFriends", friends.transform);
        friends.joinText = Make.Text("JoinText", friends.transform);
        friends.evenColor = new ColorBlock { normalColor = new Color(0.9f, 0.9f, 0.9f) };
        Make.Comp<IFBBtn>("IFBBtn", friends.transform);
        Make.Comp<InviteFBBtn>("InviteFBBtn", friends.transform);
        return friends.GetComponent<Animation>();
    }

    // AN ARENA OF 40 x 24 WITH WALLS, SPAWN POINTS, A DANGER ZONE AND THE MATCH'S UI
    static void Arena(bool training)
    {
        UiAudio();
        Camera camera = Make.Comp<Camera>("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 25, -8);
        camera.gameObject.AddComponent<CameraSmoth>();

        // The ground is 40 x 24 with its top at y -0.5; each wall is 1 thick with its inner face
        // on the ground's edge (z ±12, x ±20), and the 42-long walls reach over the corners to x
        // ±21.
        Make.Box(Make.Obj("Ground"), new Vector3(40, 1, 24)).transform.position = new Vector3(0, -1, 0);
        Wall(new Vector3(0, 0, 12.5f), new Vector3(42, 2, 1));
        Wall(new Vector3(0, 0, -12.5f), new Vector3(42, 2, 1));
        Wall(new Vector3(20.5f, 0, 0), new Vector3(1, 2, 24));
        Wall(new Vector3(-20.5f, 0, 0), new Vector3(1, 2, 24));
        // A 3 x 3 box centred at (0,0,9), tagged "Danger".
        GameObject danger = Make.Obj("DangerZone");
        danger.tag = "Danger";
        danger.transform.position = new Vector3(0, 0, 9);
        Make.Box(danger, new Vector3(3, 1, 3), true);
        Transform spawns = Make.Obj("SpawnPoints").transform;
        // Three points at x -15 and three at x 15, each at z -6, 0 and 6: SpawnPoint4 is at
        // (15,0,0). Host.Join draws from these.
        for (int i = 0; i < 6; i++)
            Make.Obj("SpawnPoint" + i, spawns).transform.position = new Vector3(i < 3 ? -15 : 15, 0, -6 + (i % 3) * 6);

        Make.Obj("Life", null, true, true);
        Make.Text("youkill", null, "Kills: 0");
        Make.Text("deaths", null, "Deaths: 0");
        ChangeWeapon weapon = Make.Comp<ChangeWeapon>("WeaponType");
        weapon.count = Make.Text("WeaponCount", weapon.transform);
        Joystick joystick = Make.Comp<Joystick>("Joystick");
        joystick.tag = "joystick";
        joystick.gameObject.AddComponent<GUITexture>();
        joystick.joyBg = Make.Comp<GUITexture>("JoystickBg");
        Make.Comp<GameTimer>("Timer").gameObject.AddComponent<Text>();
        OrderUpdater order = Make.Comp<OrderUpdater>("Order");
        order.gameObject.AddComponent<Text>();
        // The score texts built here are shared with the log panel, which reads the same two
        // objects.
        order.redTeam = Make.Text("RedTeam", Make.Obj("RedTeamBox", null, false).transform, "0");
        order.blueTeam = Make.Text("BlueTeam", Make.Obj("BlueTeamBox", null, false).transform, "0");
        DamageUI damage = Make.Comp<DamageUI>("DamageUI");
        // The damage image starts fully transparent; the damage colour is half-transparent red.
        damage.gameObject.AddComponent<Image>().color = Color.clear;
        damage.DamageColor = new Color(1, 0, 0, 0.5f);
        damage.speed = 2;
        Make.Comp<MusicController>("Music").gameObject.AddComponent<AudioSource>();
        LogPanel(order);
        PausePanel pause = Make.Popup("PausePanel", null, true).AddComponent<PausePanel>();
        pause.exitPanel = Make.Popup("ExitPanel");
        pause.exitPanel.AddComponent<ExitPopup>();
        Make.Comp<PauseBtn>("PauseBtn");
        LevelUpPopup levelUp = Make.Popup("LevelUpPopup", null, true).AddComponent<LevelUpPopup>();
        levelUp.clevel = Make.Text("LevelUpLevel", levelUp.transform);
        levelUp.coins = Make.Text("LevelUpCoins", levelUp.transform);
        levelUp.shareBtn = Make.Obj("ShareBtn", levelUp.transform, false);
        // Training only adds to the common arena, so the training level has all the arena objects
        // too.
        if (training) Training();
    }

    static void Wall(Vector3 position, Vector3 size)
    {
        Make.Box(Make.Obj("Wall"), size).transform.position = position;
    }

    // 0-5 FIXED: GAME TYPE, MESSAGE, TEAM RESULT, RESPAWN BAR, STATUS, CLOSE; THEN A ROW A PLAYER
    static void LogPanel(OrderUpdater order)
    {
        LogPanel log = Make.Popup("LogPanel", null, true).AddComponent<LogPanel>();
        log.userPref = Prefabs.logItem;
        // The game type text starts as "DeathMatch".
        log.gameType = Make.Text("LogGameType", log.transform, "DeathMatch");
        log.descT = Make.Text("LogMessage", log.transform);
        log.teamText = Make.Text("TeamResult", log.transform);
        log.teamText.gameObject.SetActive(false);
        Make.Comp<Image>("TeamResultLeft", log.teamText.transform);
        Make.Comp<Image>("TeamResultRight", log.teamText.transform);
        log.lifeBack = Make.Comp<Slider>("RespawnBar", log.transform);
        log.StatusImage = Make.Comp<Image>("LogStatus", log.transform);
        Make.Obj("LogClose", log.transform);
        log.redTeam = order.redTeam;
        log.blueTeam = order.blueTeam;
        log.oddColor = new Color(0.9f, 0.9f, 0.9f);
        log.redColor = new Color(1, 0.3f, 0.3f);
        log.oddRedColor = new Color(0.9f, 0.3f, 0.3f);
        log.blueColor = new Color(0.3f, 0.3f, 1);
        log.oddBlueColor = new Color(0.3f, 0.3f, 0.9f);
        // Six sprites, PowerCard0 to PowerCard5.
        log.powerImages = Make.Array(6, i => new Sprite { name = "PowerCard" + i });
    }

    // DUMMIES "<name>-<event>", THE ZONE TO DRIVE INTO THAT SHOWS THE FIRE POPUP (OFF THE LINES OF FIRE), AND THE EVENT POPUPS
    static void Training()
    {
        TrainingController training = Make.Comp<TrainingController>("TrainingCT");
        // The zone's box, 6 x 2 x 4 at (0,0,-9), covers x -3 to 3 and z -11 to -7, below the
        // dummies at z 6.
        training.transform.position = new Vector3(0, 0, -9);
        training.gameObject.layer = 2;
        Make.Box(training.gameObject, new Vector3(6, 2, 4), true);
        training.moveTank = Make.Popup("MovePopup");
        training.fire = Make.Popup("FirePopup");
        training.changeWeapon = Make.Popup("ChangeWeaponPopup");
        training.exit = Make.Popup("ExitTrainingPopup");
        training.exit.AddComponent<ExitPopup>();
        Dummy("Dummy-2", new Vector3(5, 0, 6));
        Dummy("Dummy-3", new Vector3(10, 0, 6));
    }

    static void Dummy(string name, Vector3 position)
    {
        GameObject dummy = Make.Obj(name);
        // Same tag, layer and box as a tank's body, with a view and a fake health system, but no
        // Rigidbody.
        dummy.tag = "Player";
        dummy.layer = 8;
        dummy.transform.position = position;
        Make.Box(dummy, new Vector3(2, 1, 1.4f));
        dummy.AddComponent<PhotonView>();
        HealthSystem health = dummy.AddComponent<HealthSystem>();
        health.isFake = true;
        // The explosion is taken from the robot prefab, so Prefabs.Load must have run before this
        // level is built, as Host.Start ensures.
        health.bexplosion = Prefabs.roboTank.GetComponent<HealthSystem>().bexplosion;
    }

    static void UiAudio()
    {
        UiAudioManger audio = Make.Comp<UiAudioManger>("UIAudio");
        audio.gameObject.AddComponent<AudioSource>();
        // Three clips, UiSound0 to UiSound2.
        audio.audios = Make.Array(3, i => new AudioClip { name = "UiSound" + i });
    }

    // 0 TITLE HOLDER, 1 TEXT HOLDER, 2 OK BUTTON
    static void Popup()
    {
        // Both the login and menu levels build this shared popup.
        GameObject popup = Make.Popup("Popup", null, true);
        popup.AddComponent<PopupIdentifier>();
        popup.AddComponent<CanvasGroup>();
        Make.Text("PopupTitle", Make.Obj("PopupTitleBox", popup.transform).transform);
        Make.Text("PopupText", Make.Obj("PopupTextBox", popup.transform).transform);
        Make.Comp<Popup>("PopupOK", popup.transform);
    }
}
