// Stand-in for the multiplayer cloud's other clients, for the host and the tests: a named player
// connects, joins a room with its own properties, leaves, has its tank made in my room, sends its
// tank's stream and calls RPCs from it. The local client gets what a real client would cause.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonCloud
{
    /// <summary>What my views wrote to the stream, newest last: view id, then the values.</summary>
    public static readonly List<(int viewID, object[] values)> sent = new List<(int, object[])>();

    /// <summary>Empties the cloud and the local client.</summary>
    public static void Reset()
    {
        PhotonNetwork.Reset();
        sent.Clear();
    }

    public static PhotonPlayer Connect(string playerName)
    {
        PhotonPlayer p;
        if (!PhotonNetwork.remotes.TryGetValue(playerName, out p)) PhotonNetwork.remotes[playerName] = p = new PhotonPlayer(playerName, false);
        p.connected = true;
        return p;
    }

    /// <summary>Joins the room, made with the given properties if missing, with the player's own properties.</summary>
    public static void Join(string playerName, string roomName, Hashtable roomProperties, Hashtable playerProperties, byte maxPlayers = 4)
    {
        PhotonPlayer p = Connect(playerName);
        if (p.room != null) PhotonNetwork.Remove(p);
        if (playerProperties != null) p.SetCustomProperties(playerProperties);
        Room r = PhotonNetwork.rooms.Find(x => x.name == roomName);
        if (r == null)
        {
            r = new Room { name = roomName, maxPlayers = maxPlayers };
            if (roomProperties != null) r.customProperties.Merge(roomProperties);
            PhotonNetwork.rooms.Add(r);
        }
        PhotonNetwork.Enter(p, r);
    }

    /// <summary>The player leaves its room and the cloud.</summary>
    public static void Leave(string playerName)
    {
        PhotonPlayer p;
        if (!PhotonNetwork.remotes.TryGetValue(playerName, out p)) return;
        if (p.room != null) PhotonNetwork.Remove(p);
        p.connected = false;
    }

    /// <summary>Makes the player's tank in my room, through the prefab pool, owned by it.</summary>
    public static GameObject MakeTank(string playerName, string prefabName, Vector3 position, Quaternion rotation)
    {
        return PhotonNetwork.Spawn(PhotonNetwork.remotes[playerName], prefabName, position, rotation);
    }

    /// <summary>Hands what the player's tank wrote to the stream to my copy of it.</summary>
    public static void Receive(string playerName, params object[] values)
    {
        PhotonView view = ViewOf(playerName);
        foreach (Component c in view.ObservedComponents)
            if (c is IPunObservable observed) observed.OnPhotonSerializeView(new PhotonStream(false, values), new PhotonMessageInfo());
    }

    /// <summary>Runs an RPC that the player's client sent to all.</summary>
    public static void Rpc(string playerName, string methodName, params object[] parameters)
    {
        ViewOf(playerName).ExecuteRpc(methodName, parameters);
    }

    internal static void Record(int viewID, List<object> values)
    {
        sent.Add((viewID, values.ToArray()));
        if (sent.Count > 1000) sent.RemoveAt(0);
    }

    /// <summary>The view of the player's tank in my room.</summary>
    public static PhotonView ViewOf(string playerName)
    {
        return PhotonNetwork.Views().Find(v => v.owner != null && v.owner.name == playerName);
    }
}
