/*
 * Shows how many rooms each map has and sends the player into a map. updateList counts Photon's
 * room list per map into mapRooms, filtered by the selected mode, and writes the counts into
 * onlineText. connectToMap uses those counts to choose between creating a room and joining one.
 * changeGameType cycles the mode filter and recounts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustemPanel : Photon.MonoBehaviour
{
    public Transform content;
    public Text[] onlineText;
    public Text gameType;
    /// <summary>
    /// -1 means any mode; otherwise a Connect.GameType value compared with each room's "type"
    /// property.
    /// </summary>
    int type = -1;
    int[] mapRooms = new int[15];

    void Start()
    {
        updateList();
    }

    public void connectToMap(int id)
    {
        UiAudioManger.UAM.play(0);
        if (id == -1)
        {
            Connect.connectOBJ.connectToMap(-1, type);
        }
        else
        {
            // No room was counted for this map under the current filter, so a new one is created.
            if (mapRooms[id] == 0)
            {
                Connect.connectOBJ.createRoom(id, false, 4, type);
            }
            else
            {
                Connect.connectOBJ.connectToMap(id, type);
            }
        }
    }

    void OnReceivedRoomListUpdate()
    {
        // Room-list updates are ignored while the settings animation plays forward.
        if (GetComponent<Animation>()["settingsPanel"].speed == 1)
            return;
        updateList();
    }

    void updateList()
    {
        mapRooms = new int[15];
        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            if (type != -1 && (int)room.customProperties["type"] != type)
                continue;
            mapRooms[(int)room.customProperties["map"]]++;
        }
        for (int i = 0; i < mapRooms.Length; i++)
        {
            onlineText[i].text = "ROOMS:" + mapRooms[i];
        }
    }

    public void changeGameType()
    {
        // Cycles -1, 0, 1, then back to -1: from 1, type becomes 2 and wraps to -1 (Any).
        type++;
        if (type == 2)
        {
            type = -1;
        }

        if (type == -1)
        {
            gameType.text = "Mode: ◄ Any ►";
        }
        if (type == (int)Connect.GameType.FreeForAll)
        {
            gameType.text = "Mode: ◄ Death Match ►";
        }
        if (type == (int)Connect.GameType.TeamDeathMatch)
        {
            gameType.text = "Mode: ◄ Team Death Match ►";
        }
        updateList();
    }
}
