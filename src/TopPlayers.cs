/*
 * Requests the leaderboard at start and builds its rows once the reply arrives. A reply of
 * "update" opens the update popup instead and counts how many times in a row that happened. Any
 * other reply is split into comma-separated name:score entries. Rows are stacked 26 units apart
 * from the top, with even rows tinted.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TopPlayers : MonoBehaviour {

    public GameObject topItem;
    public GameObject updateScreen;
    public Transform content;

    public Color evenColor;

    private int topCheck;
    private WWW topReq;

	void Start () {
        // A random trailing number makes each request string differ.
        topReq = Connect.sendRequest("action=topPlayers&sxc="+Connect.connectOBJ.sxc+"&" + UnityEngine.Random.Range(0, 999999));
        topCheck = 2;
    }
	
	void Update () {
        if (topCheck == 2 && topReq.isDone && topReq.error == null)
        {
            topCheck = 1;
            if (topReq.text == "update")
            {
                int uCount = PlayerPrefs.GetInt("updateCounter",0);
                uCount++;

                updateScreen.SetActive(true);
                updateScreen.GetComponent<Animation>()["popup"].speed = -1;
                updateScreen.GetComponent<Animation>()["popup"].time = updateScreen.GetComponent<Animation>()["popup"].length;
                updateScreen.GetComponent<Animation>().Play();

                // From the third consecutive update reply onward, the popup's fifth child is shown
                // as well.
                if (uCount >= 3)
                {
                    updateScreen.transform.GetChild(4).gameObject.SetActive(true);
                }

                PlayerPrefs.SetInt("updateCounter", uCount);

            }
            else
            {
                PlayerPrefs.SetInt("updateCounter", 0);

                Destroy(content.GetChild(0).gameObject);
                string[] users = topReq.text.Split(new char[] { ',' });

                int cnt=0;
                bool youInP=false;
                foreach(string userData in users){
                    string[] user=userData.Split(new char[]{':'});

                    if(user[0]=="m-e") continue;

                    if(user[0]==PhotonNetwork.playerName){
                        youInP=true;
                    }

                    makeUser(cnt,(cnt+1)+". "+user[0],Connect.connectOBJ.calculateLevel(int.Parse(user[1])));

                    cnt++;
                }

                // cnt counts only the listed rows, so users[cnt] is the m-e entry when that entry
                // comes last; its second field is taken as the local player's place.
                string placeY=users[cnt].Split(new char[]{':'})[1];
                if(!youInP){
                    // If the local player is not among the listed rows, one more row with their
                    // place and own level is appended.
                    makeUser(cnt,placeY+". "+PhotonNetwork.playerName,Connect.connectOBJ.getLevel());
                }
            }
        }
	}

    private void makeUser(int index, string name, int level)
    {
        GameObject newItem = Instantiate<GameObject>(topItem);
        newItem.transform.SetParent(content);

        if (index % 2 == 0) newItem.GetComponent<Image>().color = evenColor;

        newItem.transform.GetChild(0).GetComponent<Text>().text = name;
        newItem.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = level.ToString();

        newItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // Row i spans from -26(i+1) to -26i below the top; for example, index 2 covers -78 to -52.
        newItem.GetComponent<RectTransform>().offsetMin = new Vector2(0, -26 - 26 * index);
        newItem.GetComponent<RectTransform>().offsetMax = new Vector2(0, -26 * index);
    }
}
