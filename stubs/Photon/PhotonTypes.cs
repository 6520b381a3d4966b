// Stand-in for the multiplayer library: its behaviour base, views, players, rooms, friends,
// the serialization stream, RPC targets and the property table.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>A property table; a missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; TryGetValue(key, out value); return value; }
            set { base[key] = value; }
        }

        internal void Merge(Hashtable other)
        {
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(other)) this[pair.Key] = pair.Value;
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others }

/// <summary>
/// Empty in this stub, so a method run by RPC gets no sender, timestamp or view, all of which PUN's
/// PhotonMessageInfo carries.
/// </summary>
public struct PhotonMessageInfo { }

public class PhotonStream
{
    readonly Queue<object> values = new Queue<object>();
    internal readonly List<object> written = new List<object>();
    public bool isWriting { get; private set; }

    internal PhotonStream(bool writing, IEnumerable<object> incoming)
    {
        isWriting = writing;
        if (incoming != null) foreach (object o in incoming) values.Enqueue(o);
    }

    public void SendNext(object obj) { written.Add(obj); }
    public object ReceiveNext() { return values.Dequeue(); }
}

public class PhotonPlayer
{
    public string name;
    public int ID = -1;
    public readonly bool isLocal;
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
    internal Room room;
    internal bool connected;

    internal PhotonPlayer(string name, bool isLocal) { this.name = name; this.isLocal = isLocal; }

    public bool isMasterClient { get { return room != null && room.master == this; } }

    /// <summary>Merges the given properties into this player's, also when handed the very table it holds.</summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties) { customProperties.Merge(properties); }

    public static PhotonPlayer Find(int ID)
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList) if (p.ID == ID) return p;
        return null;
    }
}

public class RoomInfo
{
    public string name { get; internal set; }
    public ExitGames.Client.Photon.Hashtable customProperties { get; internal set; } = new ExitGames.Client.Photon.Hashtable();
    internal int maxPlayers;
    public bool visible { get; set; } = true;
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int playerCount { get { return players.Count; } }
}

/// <summary>A room of the in-memory cloud, shared by every client in it.</summary>
public class Room : RoomInfo
{
    internal int nextActor = 1;

    internal PhotonPlayer master
    {
        get
        {
            PhotonPlayer lowest = null;
            foreach (PhotonPlayer p in players) if (lowest == null || p.ID < lowest.ID) lowest = p;
            return lowest;
        }
    }

    /// <summary>
    /// A null value is stored here as a value, where PUN deletes a custom room property whose new
    /// value is null.
    /// </summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties) { customProperties.Merge(properties); }
}

public class RoomOptions
{
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    /// <summary>The properties the lobby lists; this cloud lists them all.</summary>
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class FriendInfo
{
    public string Name { get; internal set; }
    public bool IsOnline { get; internal set; }
    public string Room { get; internal set; }
    public bool IsInRoom { get { return !string.IsNullOrEmpty(Room); } }
}

public class PhotonView : Photon.MonoBehaviour
{
    internal static readonly List<PhotonView> views = new List<PhotonView>();

    public int viewID;
    public PhotonPlayer owner;
    public List<Component> ObservedComponents = new List<Component>();

    /// <summary>Mine when I own it; a view with no owner is mine when I am master or offline.</summary>
    public bool isMine
    {
        get { return owner == null ? PhotonNetwork.isMasterClient : owner.isLocal; }
    }

    void Awake() { views.Add(this); }

    /// <summary>To All the method runs here at once; to Others nothing runs here.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // In this stub, Others does nothing at all and All only runs the method on this client; in
        // PUN, both targets also send the call to the other players in the room.
        if (target == PhotonTargets.All) ExecuteRpc(methodName, parameters);
    }

    internal void ExecuteRpc(string methodName, object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour b in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
            foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.GetCustomAttribute<PunRPC>() != null)
                {
                    try { m.Invoke(b, parameters); }
                    catch (TargetInvocationException e)
                    {
                        Engine.errors.Add("RPC " + methodName + ": " + e.InnerException);
                        Debug.LogError("RPC " + methodName + ": " + e.InnerException);
                    }
                }
    }
}
