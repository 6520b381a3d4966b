using UnityEngine;
using UnityEngine.Advertisements;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The game's hub, kept across levels: the account and its items, settings, the web server, rooms,
/// spawning, robots, deaths and the match's start and end.
/// </summary>
public class Connect : Photon.MonoBehaviour {

    public enum GameType { FreeForAll, TeamDeathMatch }

    public static Connect connectOBJ;
    public static string FBUserId;
    public static bool music = true;
    public static bool soundeffects = true;
    public static bool vibrate = true;
    public static int graphicsQ = 1;

    public GameObject blackScreen;
    public GoogleAnalyticsV3 googleAnalytics;
    public string serverURL;
    public string[] maps;
    public GameObject roboTank;

    // ACCOUNT: 0 GUEST, 1 ACCOUNT; SCORE AND COINS ARE KEPT AS sxc = score + 1988, cns = coins + 27
    public int type;
    public string email;
    public string nickname;
    public string webkey;
    public int sxc;
    public int cns;
    public int[] weapons;
    public int[] tanks;
    public int[] powers;
    public int[] accessories;
    public string[] friends;
    public int[] friends_score;
    public int myTankType = 0;
    public int myPowerCard = -1;

    // MATCH
    public int nowGameType;
    public GameObject myTank;
    public RectTransform lifeRect;
    public bool matchStarted;
    public bool realStart;
    public int killedBy;
    public int addedCoins;

    Transform spawnPoints;
    Vector3 myColor;
    int mapToJoin;
    int typeToJoin;

    void Awake()
    {
        if (connectOBJ != null && connectOBJ != this)
        {
            connectOBJ.blackScreen = blackScreen;
            Destroy(gameObject);
            return;
        }
        connectOBJ = this;
        DontDestroyOnLoad(gameObject);

        music = PlayerPrefs.GetInt("music", 1) == 1;
        soundeffects = PlayerPrefs.GetInt("soundeffects", 1) == 1;
        vibrate = PlayerPrefs.GetInt("vibrate", 1) == 1;
        graphicsQ = PlayerPrefs.GetInt("graphics", 1);
        QualitySettings.SetQualityLevel(graphicsQ + 2, false);
        GetComponent<AudioSource>().mute = !music;
        if (music) GetComponent<AudioSource>().Play();

        myColor = (Random.insideUnitSphere + Vector3.one) / 2;
    }

    public static WWW sendRequest(string query)
    {
        return new WWW(connectOBJ.serverURL + "?" + query);
    }

    // true:<nickname>|<email>|<score>|<coins>|<webkey>|<items>|<friends>
    public void setUserInfo(string info)
    {
        string[] data = info.Substring(5).Split('|');
        type = 1;
        nickname = data[0];
        email = data[1];
        sxc = int.Parse(data[2]) + 1988;
        cns = int.Parse(data[3]) + 27;
        webkey = data[4];
        string[] items = data[5].Split(';');
        weapons = MakeItems(items, 0);
        tanks = MakeItems(items, 1);
        powers = MakeItems(items, 2);
        accessories = MakeItems(items, 3);
        friendsUpdate(data[6]);
        connectToPhoton();
    }

    public int[] MakeItems(string[] items, int i)
    {
        if (i >= items.Length || items[i] == string.Empty) return new int[0];
        return System.Array.ConvertAll(items[i].Split(','), int.Parse);
    }

    // nick:score,nick:score
    public void friendsUpdate(string list)
    {
        if (list == string.Empty)
        {
            friends = null;
            friends_score = null;
            return;
        }
        string[] all = list.Split(',');
        friends = new string[all.Length];
        friends_score = new int[all.Length];
        for (int i = 0; i < all.Length; i++)
        {
            friends[i] = all[i].Split(':')[0];
            friends_score[i] = int.Parse(all[i].Split(':')[1]);
        }
    }

    // LEVEL L STARTS AT 50*L*(L-1) POINTS
    public int calculateLevel(int score)
    {
        int level = 1;
        while (50 * (level + 1) * level <= score) level++;
        return level;
    }

    public int getLevel()
    {
        return calculateLevel(sxc - 1988);
    }

    public float getLevelProgress()
    {
        int level = getLevel();
        int start = 50 * level * (level - 1);
        return (float)(sxc - 1988 - start) / (100 * level);
    }

    public bool addCns(int amount)
    {
        if (cns - 27 + amount < 0) return false;
        cns += amount;
        return true;
    }

    public void updAsi()
    {
        if (type != 1) return;
        string items = string.Join(",", weapons) + ";" + string.Join(",", tanks) + ";" + string.Join(",", powers) + ";" + string.Join(",", accessories) + ";";
        sendRequest("action=updAsi&webkey=" + webkey + "&coins=" + (cns - 27) + "&score=" + (sxc - 1988) + "&items=" + WWW.EscapeURL(items));
    }

    public WWW addFriend(string friendNickname)
    {
        return sendRequest("action=addFriend&webkey=" + webkey + "&nickname=" + WWW.EscapeURL(friendNickname));
    }

    public void setAds()
    {
        if (Advertisement.IsReady()) Advertisement.Show();
    }

    public void disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public void connectToPhoton()
    {
        PhotonNetwork.playerName = nickname;
        // THE FIRST TIME EVER IS THE TRAINING, OFFLINE
        if (PlayerPrefs.GetInt("training", 0) == 0)
        {
            PlayerPrefs.SetInt("training", 1);
            createRoom(15, true, 1, (int)GameType.FreeForAll);
            return;
        }
        PhotonNetwork.ConnectUsingSettings("1.0");
    }

    void OnJoinedLobby()
    {
        Application.LoadLevel(1);
    }

    // -1 IS ANY MAP OR TYPE
    public void connectToMap(int id, int gameType)
    {
        mapToJoin = id;
        typeToJoin = gameType;
        Hashtable expected = new Hashtable();
        if (id != -1) expected["map"] = id;
        if (gameType != -1) expected["type"] = gameType;
        PhotonNetwork.JoinRandomRoom(expected, 0);
    }

    void OnPhotonRandomJoinFailed()
    {
        int map = mapToJoin == -1 ? Random.Range(0, maps.Length) : mapToJoin;
        createRoom(map, false, 4, typeToJoin);
    }

    public void createRoom(int id, bool offline, int maxPlayers, int gameType)
    {
        if (offline) PhotonNetwork.offlineMode = true;
        RoomOptions options = new RoomOptions();
        options.maxPlayers = (byte)maxPlayers;
        options.customRoomProperties = new Hashtable();
        options.customRoomProperties["map"] = id;
        options.customRoomProperties["type"] = gameType == -1 ? (int)GameType.FreeForAll : gameType;
        options.customRoomProperties["gameTime"] = 5;
        options.customRoomPropertiesForLobby = new string[] { "map", "type" };
        PhotonNetwork.CreateRoom(id + "-" + Random.Range(1000, 100000), options, TypedLobby.Default);
    }

    public void connectToRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }

    void OnPhotonJoinRoomFailed()
    {
        PopupIdentifier.show("Join Failed", "Sorry, this room is full or no longer exists.");
    }

    void OnJoinedRoom()
    {
        nowGameType = (int)PhotonNetwork.room.customProperties["type"];
        ScoreSystem.reset();

        int red = 0;
        int blue = 0;
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if ((int)player.customProperties["team"] == 0) red++;
            else blue++;
        }
        Hashtable properties = new Hashtable();
        properties["kills"] = 0;
        properties["deaths"] = 0;
        properties["level"] = getLevel();
        properties["powerCard"] = myPowerCard;
        properties["team"] = red > blue ? 1 : 0;
        properties["Color"] = myColor;
        PhotonNetwork.player.SetCustomProperties(properties);

        // HELD UNTIL THE MAP'S GAME TIMER STARTS
        PhotonNetwork.isMessageQueueRunning = false;
        Application.LoadLevel((int)PhotonNetwork.room.customProperties["map"] + 2);
    }

    void OnLevelWasLoaded(int level)
    {
        if (level < 2) return;
        lifeRect = GameObject.Find("Life").GetComponent<RectTransform>();
        spawnPoints = GameObject.Find("SpawnPoints").transform;
        spawn();
        matchStarted = true;
        Joystick.joystickEnabled = true;
        Invoke("checkPlayers", 0.1f);
    }

    void spawn()
    {
        Transform point = getRandomPosition((int)PhotonNetwork.player.customProperties["team"]);
        myTank = PhotonNetwork.Instantiate("Tank" + myTankType, point.position, point.rotation, 0);
        lifeRect.anchorMax = new Vector2(1, 1);
    }

    // IN A STARTED TEAM MATCH THE RED TEAM TAKES THE FIRST HALF OF THE POINTS, BLUE THE SECOND
    public Transform getRandomPosition(int team)
    {
        int count = spawnPoints.childCount;
        if (nowGameType == (int)GameType.TeamDeathMatch && realStart)
        {
            return spawnPoints.GetChild(Random.Range(team * count / 2, (team + 1) * count / 2));
        }
        return spawnPoints.GetChild(Random.Range(0, count));
    }

    void checkPlayers()
    {
        if (PhotonNetwork.playerList.Length >= 2)
        {
            startReal();
            return;
        }
        for (int i = 0; i < 3; i++) MakeNewRobo();
    }

    // WARM-UP ROBOTS WHILE I AM ALONE
    public void MakeNewRobo()
    {
        if (PhotonNetwork.offlineMode || realStart || !matchStarted || PhotonNetwork.playerList.Length > 1) return;
        Transform point = getRandomPosition(0);
        Instantiate(roboTank, point.position, point.rotation);
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (matchStarted && !realStart) startReal();
    }

    void startReal()
    {
        realStart = true;
        ScoreSystem.reset();
        GameTimer.gameTimer.setTimeAndCount();
    }

    public void killMyTank()
    {
        PhotonNetwork.Destroy(myTank);
        PhotonPlayer killer = PhotonPlayer.Find(killedBy);
        LogPanel.showLogPanel("Killed by " + (killedBy == -1 || killer == null ? "a robot" : killer.name), true, Color.red);
        Invoke("respawn", 3);
    }

    void respawn()
    {
        if (!matchStarted) return;
        LogPanel.logPanel.GetComponent<LogPanel>().hideLogPanel();
        spawn();
    }

    public void endMatch()
    {
        if (!matchStarted) return;
        matchStarted = false;
        CancelInvoke();
        int kills = (int)PhotonNetwork.player.customProperties["kills"];
        int oldLevel = getLevel();
        addedCoins = 10 + 5 * kills;
        addCns(addedCoins);
        sxc += 10 + 10 * kills;
        updAsi();
        LogPanel.showLogPanel("Match Ended", true, Color.white, true);
        if (getLevel() > oldLevel) LevelUpPopup.showPopup();
        Invoke("leaveRoom", 9);
    }

    void leaveRoom()
    {
        PhotonNetwork.LeaveRoom();
    }

    void OnLeftRoom()
    {
        CancelInvoke();
        matchStarted = false;
        realStart = false;
        myTank = null;
    }
}
