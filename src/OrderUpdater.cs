using UnityEngine;
using UnityEngine.UI;

public class OrderUpdater : MonoBehaviour {
    public Text redTeam;
    public Text blueTeam;
    private Text myText;
    private int gameType;
    
    //UPDATES ORDER OF MAIN SCREEN IN TOP LEFT
	void Start () {
        myText=GetComponent<Text>();
        // The first tick comes after one second, then one every second.
        InvokeRepeating("updateOrder",1,1); //TICK ORDER

        // ONLY IF TEAM MATCH BECOME VISIBLE
        gameType=Connect.connectOBJ.nowGameType;
        if (gameType==(int)Connect.GameType.TeamDeathMatch) {
            redTeam.transform.parent.gameObject.SetActive(true);
            blueTeam.transform.parent.gameObject.SetActive(true);
        }
    }

    //INVOKE EVERY 1 SEC
    private void updateOrder() {

        //IF USER IS PLAYED LEVEL
        if (Connect.connectOBJ.realStart) {

            // Rank is one plus the number of other players with strictly more kills, so ties share
            // a rank. Kills of 5, 5 and 3 give ranks 1, 1 and 3.
            int rank=1;
            int myKills=(int)PhotonNetwork.player.customProperties["kills"];
            int redKills=0;
            int blueKills=0;
            // Only other players' kills go into the team totals here. The local player's kills are
            // added below.
            foreach (PhotonPlayer player in PhotonNetwork.otherPlayers) {
                //GET ALL PLAYERS KILLS AND COMPARE

                int otherKills=(int)player.customProperties["kills"];
                if (otherKills>myKills) {
                    rank++;
                }

                //IF GAMETYPE IS TEAM GET ALL KILLS FOR EACH TEAM
                if (gameType==(int)Connect.GameType.TeamDeathMatch) {
                    if ((int)player.customProperties["team"]==0) {
                        redKills+=otherKills;
                    } else {
                        blueKills+=otherKills;
                    }
                }
            }

            //MAKE RESULT TEXT
            string rankS="TH";
            // Every rank above 3 uses "TH", so 21 shows as "21TH".
            if (rank==1) {
                rankS="ST";
            }
            if (rank==2) {
                rankS="ND";
            }
            if (rank==3) {
                rankS="RD";
            }
            myText.text=rank+rankS;

            //UPDATE TEAM KILLS IN TEAM MATCH
            if (gameType==(int)Connect.GameType.TeamDeathMatch) {
                if ((int)PhotonNetwork.player.customProperties["team"]==0) {
                    redKills+=myKills;
                } else {
                    blueKills+=myKills;
                }
                redTeam.text=redKills.ToString();
                blueTeam.text=blueKills.ToString();
            }
        }
    }
}
