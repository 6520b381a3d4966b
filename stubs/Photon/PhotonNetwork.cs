// Stand-in for the multiplayer library and its cloud: one local client and an in-memory cloud of
// rooms and players. Callbacks go to every behaviour by name one frame later, held while the message
// queue is paused; my views' observed components are written about ten times a second.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly Dictionary<string, PhotonPlayer> remotes = new Dictionary<string, PhotonPlayer>();
    static readonly List<(float time, string name, object[] args)> callbacks = new List<(float, string, object[])>();
    static PhotonHandler handler;
    static bool inLobby;
    static bool offline;
    static int nextView = 1;

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer("", true);
    public static IPunPrefabPool PrefabPool;
    public static bool isMessageQueueRunning = true;
    public static List<FriendInfo> Friends { get; private set; }

    static bool connected { get { return player.connected; } }
    public static Room room { get { return player.room; } }
    public static bool inRoom { get { return player.room != null; } }
    public static bool isMasterClient { get { return offline || player.isMasterClient; } }
    public static double time { get { return Time.time; } }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    /// <summary>A local room with no cloud.</summary>
    public static bool offlineMode
    {
        get { return offline; }
        set { offline = value; player.connected = value; }
    }

    public static PhotonPlayer[] playerList { get { return inRoom ? room.players.ToArray() : new[] { player }; } }

    public static PhotonPlayer[] otherPlayers
    {
        get { return inRoom ? room.players.FindAll(p => p != player).ToArray() : new PhotonPlayer[0]; }
    }

    public static int countOfPlayers
    {
        get
        {
            int count = connected && !offline ? 1 : 0;
            foreach (PhotonPlayer p in remotes.Values) if (p.connected) count++;
            return count;
        }
    }

    /// <summary>Connects and joins the lobby.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        player.connected = true;
        EnterLobby();
        return true;
    }

    public static void Disconnect()
    {
        if (inRoom) Remove(player);
        player.connected = false;
        inLobby = false;
    }

    public static RoomInfo[] GetRoomList()
    {
        return inLobby ? rooms.FindAll(r => r.visible).ToArray() : new RoomInfo[0];
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || inRoom || (!offline && rooms.Exists(r => r.name == roomName))) return false;
        Room created = new Room { name = roomName, maxPlayers = roomOptions.maxPlayers };
        if (roomOptions.customRoomProperties != null) created.customProperties.Merge(roomOptions.customRoomProperties);
        if (!offline) rooms.Add(created);
        Enter(player, created);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        Room target = rooms.Find(r => r.name == roomName);
        if (offline || inRoom || target == null || target.playerCount >= target.maxPlayers)
        {
            Enqueue("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)32758, "Game does not exist or is full" } });
            return false;
        }
        Enter(player, target);
        return true;
    }

    /// <summary>Joins a visible, not full room whose properties equal the expected ones.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        List<Room> fitting = rooms.FindAll(r => r.visible && r.playerCount < r.maxPlayers
            && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers) && Matches(r, expectedCustomRoomProperties));
        if (offline || inRoom || fitting.Count == 0)
        {
            Enqueue("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
            return false;
        }
        Enter(player, fitting[Random.Range(0, fitting.Count)]);
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        Remove(player);
        Enqueue("OnLeftRoom");
        if (!offline) EnterLobby();
        return true;
    }

    /// <summary>Friends' status: online when connected, in a room when in one.</summary>
    public static bool FindFriends(string[] friendsToFind)
    {
        Friends = new List<FriendInfo>();
        foreach (string name in friendsToFind)
        {
            PhotonPlayer p;
            remotes.TryGetValue(name, out p);
            Friends.Add(new FriendInfo { Name = name, IsOnline = p != null && p.connected, Room = p != null && p.room != null ? p.room.name : "" });
        }
        Enqueue("OnUpdatedFriendList");
        return true;
    }

    /// <summary>Makes a networked object through the prefab pool, owned by me.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (!inRoom)
        {
            Debug.LogError("PhotonNetwork.Instantiate needs a room");
            return null;
        }
        return Spawn(player, prefabName, position, rotation);
    }

    public static void Destroy(GameObject targetGo)
    {
        if (PrefabPool != null) PrefabPool.Destroy(targetGo);
        else Object.Destroy(targetGo);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject go = PrefabPool.Instantiate(prefabName, position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        view.owner = owner;
        view.viewID = owner.ID * 1000 + nextView++;
        return go;
    }

    static bool Matches(Room r, Hashtable expected)
    {
        if (expected != null)
            foreach (KeyValuePair<object, object> pair in expected)
                if (!Equals(r.customProperties[pair.Key], pair.Value)) return false;
        return true;
    }

    static void EnterLobby()
    {
        inLobby = true;
        Enqueue("OnJoinedLobby");
        Enqueue("OnReceivedRoomListUpdate");
    }

    internal static void Enter(PhotonPlayer p, Room r)
    {
        p.room = r;
        p.ID = r.nextActor++;
        r.players.Add(p);
        if (p.isLocal)
        {
            inLobby = false;
            Enqueue("OnJoinedRoom");
        }
        else if (r == room) Enqueue("OnPhotonPlayerConnected", p);
        RoomListChanged();
    }

    /// <summary>Takes a player out of its room; the room goes when empty, its objects go with it.</summary>
    internal static void Remove(PhotonPlayer p)
    {
        Room r = p.room;
        r.players.Remove(p);
        p.room = null;
        if (r.playerCount == 0) rooms.Remove(r);
        if (!p.isLocal && r == room)
        {
            foreach (PhotonView v in Views()) if (v.owner == p) Destroy(v.gameObject);
            Enqueue("OnPhotonPlayerDisconnected", p);
        }
        RoomListChanged();
    }

    internal static void RoomListChanged()
    {
        if (inLobby) Enqueue("OnReceivedRoomListUpdate");
    }

    internal static List<PhotonView> Views()
    {
        PhotonView.views.RemoveAll(v => v == null);
        return new List<PhotonView>(PhotonView.views);
    }

    internal static void Enqueue(string name, params object[] args)
    {
        if (handler == null)
        {
            handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
            Object.DontDestroyOnLoad(handler);
        }
        callbacks.Add((Time.time, name, args));
    }

    internal static void Reset()
    {
        rooms.Clear(); remotes.Clear(); callbacks.Clear(); PhotonView.views.Clear();
        player = new PhotonPlayer("", true);
        inLobby = offline = false;
        isMessageQueueRunning = true;
        Friends = null;
        PrefabPool = null;
    }

    internal class PhotonHandler : MonoBehaviour
    {
        float nextSend;

        void Update()
        {
            while (isMessageQueueRunning && callbacks.Count > 0 && callbacks[0].time < Time.time)
            {
                var callback = callbacks[0];
                callbacks.RemoveAt(0);
                Engine.Broadcast(callback.name, callback.args);
            }
            if (Time.time < nextSend) return;
            nextSend = Time.time + 0.1f;
            if (!inRoom || offline) return;
            foreach (PhotonView view in Views())
            {
                if (!view.isMine || !view.gameObject.activeInHierarchy) continue;
                foreach (Component c in view.ObservedComponents)
                {
                    IPunObservable observed = c as IPunObservable;
                    if (observed == null || c == null) continue;
                    PhotonStream stream = new PhotonStream(true, null);
                    observed.OnPhotonSerializeView(stream, new PhotonMessageInfo());
                    PhotonCloud.Record(view.viewID, stream.written);
                }
            }
        }
    }
}
