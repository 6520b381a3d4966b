/*
 * Opens the join prompt for a friend's room, reading the room from the second dot-separated part
 * of this object's name, which FriendsPanel sets to "FI." plus the room.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendBtn : MonoBehaviour {

    public void click()
    {
        string name = transform.GetChild(0).GetComponent<Text>().text;
        string roomName = gameObject.name.Split('.')[1];
        if (roomName != string.Empty)       
            GameObject.Find("FriendsPanel").GetComponent<FriendsPanel>().joinFriendRoom(name, roomName);
    }
}
