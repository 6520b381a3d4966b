/*
 * Lists the player's friends with their online status and lets the player add friends or join a
 * friend's room. Start asks Photon for the status of Connect's friend list. OnUpdatedFriendList
 * builds or updates one 30-unit row per friend, matching rows by position. Adding a friend or
 * importing Facebook friends sends a server request. Update waits for the reply, clears the rows,
 * replaces the friend list and calls Start again. While the settings animation plays backward, the
 * status query repeats every 4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class FriendsPanel : Photon.MonoBehaviour {

    public Transform ScrollContent;
    public GameObject itemPrefab, addFriendPopup, joinFriendPopup, refreshFB;
    public Text onlineFriends, allFriends, joinText;
    public ColorBlock evenColor;
    bool firstShow = true;
    int addFriendReq;
	WWW newFriendList;
    string JRoomName;
	
    public void Start()
    {
        // Guest players (type 0, set by GuestBtn) get no friends panel.
        if (Connect.connectOBJ.type == 0)
        {
            Destroy(gameObject);
            return;
        }

        // Facebook friends are imported once per device, tracked by the firstFBCheck preference.
        if (FB.IsLoggedIn && PlayerPrefs.GetInt("firstFBCheck", 0) == 0)
        {
            addFBFriends();
            PlayerPrefs.SetInt("firstFBCheck", 1);
        }

        if (!FB.IsLoggedIn)
            Destroy(refreshFB);

        if (Connect.connectOBJ.friends != null)
        {
            // The first time a friend list exists, the first child already in the content is
            // removed.
            if (firstShow)
            {
                Destroy(ScrollContent.GetChild(0).gameObject);
                firstShow = false;
            }
            // The answer arrives in OnUpdatedFriendList.
            PhotonNetwork.FindFriends(Connect.connectOBJ.friends);
        }
    }

    public void OnUpdatedFriendList()
    {
        if (PhotonNetwork.Friends != null)
        {
            int onlines = 0;
            int rx = 0;
            foreach (FriendInfo fi in PhotonNetwork.Friends)
            {
                // 0 means offline, 1 online, and 2 in a room; being in a room overrides online.
                int status = 0;
                if (fi.IsOnline)
                {
                    status = 1;
                    onlines++;
                }
                if (fi.IsInRoom)
                    status = 2;
                
                // If row rx already shows this name, it is updated in place; otherwise a new row
                // is inserted at rx.
                if (ScrollContent.childCount > rx && ScrollContent.GetChild(rx).GetChild(0).GetComponent<Text>().text == fi.Name)            
                    updateItem(rx, fi.Name, status, fi.Room);
                else
                    makeItem(rx, fi.Name, status, fi.Room);
                
                rx++;
            }
            onlineFriends.text = "Online Friends:" + onlines;
            allFriends.text = "Total Friends:"+ PhotonNetwork.Friends.Count;
            // Stretches the content by 30 units per row below its top: 4 rows with offsetMax.y of
            // 0 give offsetMin.y of -120.
            ScrollContent.GetComponent<RectTransform>().offsetMin = new Vector2(0, rx * -30 + ScrollContent.GetComponent<RectTransform>().offsetMax.y);
        }

        //refresh
        if (GetComponent<Animation>()["settingsPanel"].speed == -1)
        {
            // CancelInvoke keeps only one scheduled refresh pending.
            CancelInvoke();
            Invoke("Start", 4f);
        }
    }

    void makeItem(int index, string name, int status, string room)
    {
        string st = string.Empty;
        if (status == 0)
            st = "Offline";
        if (status == 1)
            st = "Online, In Game Lobby";
        if (status == 2)
        {
            // The room name starts with a map index before '-': "3-abc" gives maps[3].
            int mpid = int.Parse(room.Split('-')[0]);
            st = "Online, Inside '"+ Connect.connectOBJ.maps[mpid] +"' Room" ;            
        }
        GameObject np = Instantiate(itemPrefab);
        // The object name carries the room so FriendBtn can read it back.
        np.name = "FI." + room;
        np.transform.SetParent(ScrollContent);
        np.transform.SetSiblingIndex(index);
        np.transform.GetChild(0).GetComponent<Text>().text = name;
        // The level comes from friends_score at the row index, so that array is read in Photon's
        // friend order.
        np.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = Connect.connectOBJ.calculateLevel(Connect.connectOBJ.friends_score[index]).ToString();
        np.transform.GetChild(1).GetComponent<Text>().text = st;
        if (status == 0)
        {            
            np.transform.GetChild(2).gameObject.SetActive(false);
        }
        np.transform.localScale = new Vector3(1,1,1);        
        // Row i spans y from -30(i+1) to -30i: index 2 gives -90 to -60.
        np.GetComponent<RectTransform>().offsetMin = new Vector2(0, -30 - (30 * index));
        np.GetComponent<RectTransform>().offsetMax = new Vector2(0, -(30 * index));
        // Odd rows take evenColor, which gives alternating shading.
        if (index % 2 != 0)
        {
            np.GetComponent<Button>().colors = evenColor;
        }
    }

    void updateItem(int index,string name, int status, string room)
    {
        string st = string.Empty;
        if (status == 0)
            st = "Offline";
        if (status == 1)
            st = "Online, In Game Lobby";
        if (status == 2)
        {
            int mpid = int.Parse(room.Split('-')[0]);
            st = "Online, Inside '" + Connect.connectOBJ.maps[mpid] + "' Room";
        }
        Transform np = ScrollContent.GetChild(index);        
        np.transform.GetChild(1).GetComponent<Text>().text = st;
        // Child 2 is hidden for offline friends and shown for online ones.
        if (status == 0)
        {
            np.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (status > 0)
        {
            np.transform.GetChild(2).gameObject.SetActive(true);
        }        
        np.name = "FI." + room;
    }

    public void hideAddPopup()
    {
        UiAudioManger.UAM.play(0);
        addFriendPopup.GetComponent<Animation>()["popup"].speed = 1f;
        addFriendPopup.GetComponent<Animation>().Play();
        Invoke("deActiveAddPopup", addFriendPopup.GetComponent<Animation>()["popup"].length);
    }

    void deActiveAddPopup()
    {
        addFriendPopup.SetActive(false);
    }

    public void showPopup(GameObject popup)
    {
        UiAudioManger.UAM.play(0);
        popup.SetActive(true);
        popup.GetComponent<Animation>()["popup"].speed = -1f;
        popup.GetComponent<Animation>()["popup"].time = popup.GetComponent<Animation>()["popup"].length;
        popup.GetComponent<Animation>().Play();
    }

    public void hideJoinPopup()
    {
        UiAudioManger.UAM.play(0);
        joinFriendPopup.GetComponent<Animation>()["popup"].speed = 1f;
        joinFriendPopup.GetComponent<Animation>().Play();
        Invoke("deActiveJoinPopup", joinFriendPopup.GetComponent<Animation>()["popup"].length);
    }

    void deActiveJoinPopup()
    {
        joinFriendPopup.SetActive(false);
    }

    public void addFriend(GameObject friendNickname)
    {
        UiAudioManger.UAM.play(0);
        // The server call is skipped when the nickname is already a friend; the popup closes
        // either way.
        if (Connect.connectOBJ.friends == null || System.Array.IndexOf(Connect.connectOBJ.friends, friendNickname.GetComponent<InputField>().text) == -1)
        {
            newFriendList = Connect.connectOBJ.addFriend(friendNickname.GetComponent<InputField>().text);
            addFriendReq = 2;
        }
        hideAddPopup();
    }

    public void addFBFriends()
    {
        UiAudioManger.UAM.play(0);
        FB.API("me/friends?fields=id&limit=5000", HttpMethod.GET, FBFriendsRes);
    }

    void FBFriendsRes(IGraphResult fbr)
    {
        IDictionary<string, object> res = fbr.ResultDictionary;
        // Builds a comma list of friend ids: each id gets a leading comma and Substring(1) drops
        // the first one, so ids 11 and 22 give "11,22".
        List<object> friends = (List<object>)res["data"];
        if (friends.Count != 0)
        {
            string ids = string.Empty;
            for (int i = 0; i < friends.Count; i++)
            {
                Dictionary<string, object> frn = (Dictionary<string, object>)friends[i];
                ids += "," + (string)frn["id"];
            }
            ids = ids.Substring(1);
            newFriendList = Connect.sendRequest("action=addFBFriends&webkey=" + Connect.connectOBJ.webkey + "&frids=" + WWW.EscapeURL(ids));
            addFriendReq = 2;
        }
    }

    void Update()
    {
        if (addFriendReq == 2 && newFriendList.isDone && newFriendList.error == null)
        {
            // Every row is destroyed so Start rebuilds the list from the new friend data.
            foreach (Transform child in ScrollContent)
            {
                GameObject.Destroy(child.gameObject);
            }
            // Prevents Start from destroying the first newly made row.
            firstShow = false;

            Connect.connectOBJ.friendsUpdate(DraroZa.Decode(newFriendList.text));
            ScrollContent.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            Start();
            addFriendReq = 1;
        }
    }

    public void joinFriendRoom(string friendName,string roomName)
    {
        UiAudioManger.UAM.play(0);
        joinText.text = "Do you want to join <b>"+ friendName + "</b> room?";
        showPopup(joinFriendPopup);
        // Sets the text in both joinText and the popup's own nested text.
        joinFriendPopup.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Do you want to join "+ friendName + " room?";
        // Kept for joinBtn, which connects to it once the prompt is confirmed.
        JRoomName = roomName;
    }

    public void joinBtn()
    {
        UiAudioManger.UAM.play(0);
        hideJoinPopup();
        Connect.connectOBJ.connectToRoom(JRoomName);
    }
}
