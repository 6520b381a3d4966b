/*
 * Shows the scoreboard and status popup. The static fields hold the message, the timer flag, the
 * match-end flag and the status color. showLogPanel sets them, then either activates the panel,
 * whose OnEnable calls refresh, or calls refresh directly when the panel is already visible.
 * refresh rebuilds one row per Photon player from their custom properties, sorted by kills. At the
 * end of a team match it also picks victory, defeat or draw from the two team score texts. Update
 * fills the respawn slider while the timer flag is set, and hideLogPanel closes the panel with the
 * reverse animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogPanel : Photon.MonoBehaviour {
    /// <summary>
    /// Set in Start so the static showLogPanel can reach this instance, which means Start must run
    /// before showLogPanel is called.
    /// </summary>
    public static GameObject logPanel;

    public static string descS; // SERVER TO CLIENT MESSAGE
    public static bool showLifeBack;
    public static bool endMatch;
    public static Color statusColor;

    public GameObject userPref;
    public Text gameType;

    //FOR SERVER TO CLIENT MESSAGE
    public Text descT;

    //TEAM ONLY
    public Text teamText;
    public Text redTeam;
    public Text blueTeam;

    public Color oddColor;
    public Color redColor;
    public Color oddRedColor;
    public Color blueColor;
    public Color oddBlueColor;
    public Slider lifeBack; //life time slider
    public Image StatusImage;
    public Sprite[] powerImages;

    void Start () {
        logPanel = this.gameObject;
        // Stays hidden until showLogPanel activates it.
        this.gameObject.SetActive(false);

        if (Connect.connectOBJ.nowGameType == (int)Connect.GameType.TeamDeathMatch)
        {
            gameType.text = "Team DeathMatch";
        }
    }

    public void refresh () {
        if (endMatch && Connect.connectOBJ.nowGameType == (int)Connect.GameType.TeamDeathMatch)
        {
            teamText.gameObject.SetActive(true);
            // Team 0 is red and team 1 is blue, matching winnerTeam below and the banner color
            // branches.
            int myTeam = (int)PhotonNetwork.player.customProperties["team"];
            int winnerTeam = -1;
            // Both score texts must hold plain integers or int.Parse throws. Equal scores leave
            // winnerTeam at -1, a draw. For example, red 5 and blue 8 gives 1, so a team-1 player
            // sees VICTORY.
            if (int.Parse(redTeam.text)>int.Parse(blueTeam.text)) {
                winnerTeam=0;
            }
            if (int.Parse(redTeam.text)<int.Parse(blueTeam.text)) {
                winnerTeam=1;
            }
            if (winnerTeam==-1) {
                teamText.text="DRAW!";
            } else {
                if (winnerTeam==myTeam) {
                    teamText.text="VICTORY!";
                } else {
                    teamText.text="DEFEATE!";
                }
            }
            // Both banner child images take the player's own team color, whatever the outcome.
            if (myTeam==0) {
                teamText.transform.GetChild(0).GetComponent<Image>().color=redColor;
                teamText.transform.GetChild(1).GetComponent<Image>().color=redColor;
            }
            else {
                teamText.transform.GetChild(0).GetComponent<Image>().color=blueColor;
                teamText.transform.GetChild(1).GetComponent<Image>().color=blueColor;
            }
        }

        //life time max for respawn or endmatch
        lifeBack.gameObject.SetActive(showLifeBack);
        // The range is 9 at match end and 3 otherwise. Update adds elapsed seconds, so the bar
        // fills in about 9 or 3 seconds.
        if (endMatch) {
            lifeBack.maxValue=9;
        } else {
            lifeBack.maxValue=3;
        }
        // The timer restarts from 0 on every refresh while it is shown.
        if (showLifeBack)
            lifeBack.value=0;

        //status color for end
        StatusImage.color=statusColor;

        //server to client message
        descT.text=descS;

        //remove all pref objects
        int j=0;
        // Keeps the first six children (j from 0 to 5) and destroys every later one, so rows
        // parented here by an earlier refresh are removed. Destroy takes effect at the end of the
        // frame.
        foreach (Transform child in transform) {
            if (child.gameObject && j>5)
                Destroy(child.gameObject);
            j++;
        }

        //sort photon players
        int i=0;
        PhotonPlayer[] allPlayers=PhotonNetwork.playerList;
        // Comparing player2 to player1 sorts kills in descending order, so kills 3, 7, 5 become 7,
        // 5, 3. Every player needs an int kills property or the cast throws.
        System.Array.Sort(allPlayers, delegate(PhotonPlayer player1, PhotonPlayer player2) {
            return ((int)player2.customProperties["kills"]).CompareTo((int)player1.customProperties["kills"]);
        });
        foreach (PhotonPlayer player in allPlayers) {
            // The color property is stored as a Vector3 of RGB components.
            Vector3 vcolor=(Vector3)player.customProperties["Color"];
            // i is the row position after sorting and drives both the alternating shade and the
            // vertical offset.
            makeLogItem(i,
                        player.name,
                        vcolor,
                        (int)player.customProperties["kills"],
                        (int)player.customProperties["deaths"],
                        (int)player.customProperties["level"],
                        (int)player.customProperties["powerCard"],
                        (int)player.customProperties["team"]
            );
            i++;
        }
    }
    /// <summary>
    /// Builds one row from userPref, whose children are expected in this order: color swatch image,
    /// name text, K/D text, a holder whose first child is the level text, and the power card image.
    /// A powerCard of -1 hides the card, and any other value indexes powerImages.
    /// </summary>
    private void makeLogItem (int i,string name,Vector3 vcolor,int kills,int deaths,int level,int powerCard=-1, int team = 0) {
        Transform temp = Instantiate(userPref).transform;

        // The three-argument Color constructor gives alpha 1.
        temp.GetChild(0).GetComponent<Image>().color = new Color(vcolor.x,vcolor.y,vcolor.z);
        temp.GetChild(1).GetComponent<Text>().text=name;
        temp.GetChild(2).GetComponent<Text>().text="K/D: "+kills+"/"+deaths;
        temp.GetChild(3).GetChild(0).GetComponent<Text>().text=level.ToString();
        Image powerCardImage = temp.GetChild(4).GetComponent<Image>();
        powerCardImage.gameObject.SetActive(powerCard != -1);
        if (powerCard != -1)
            powerCardImage.sprite = powerImages[powerCard];

        //team match colors trick
        if (Connect.connectOBJ.nowGameType==(int)Connect.GameType.TeamDeathMatch
            && Connect.connectOBJ.realStart) {
            // For example, row 0 on team 0 gets redColor and row 1 gets oddRedColor. Any team
            // other than 0 is drawn as blue.
            if (team==0) {
                if (i%2!=0) {
                    temp.GetComponent<Image>().color=oddRedColor;
                } else {
                    temp.GetComponent<Image>().color=redColor;
                }
            } else  {
                if (i%2!=0) {
                    temp.GetComponent<Image>().color=oddBlueColor;
                } else {
                    temp.GetComponent<Image>().color=blueColor;
                }
            }
        } else {
            if (i%2!=0) {
                temp.GetComponent<Image>().color=oddColor;
            }
        }

        // SetParent keeps the world position by default, so the scale is reset to 1 to undo the
        // parent's scaling.
        temp.SetParent(transform);
        temp.localScale=new Vector3(1,1,1);
        // Rows are 23 units tall and stack downward, so row 0 spans -77 to -54 and row 2 spans
        // -123 to -100.
        temp.GetComponent<RectTransform>().offsetMin=new Vector2(2,-77-(23*i));
        temp.GetComponent<RectTransform>().offsetMax=new Vector2(-1,-54-(23*i));
    }

    //REFRESH ON ENABLE FOR UPDATING ORDER OF PLAYERS
    private void OnEnable () {
        refresh();
    }

    //ADD TIME TO RESPAWN TIME BAR
    private void Update () {
        // The slider clamps value at maxValue, so the bar stops when full.
        if (showLifeBack)
            lifeBack.value+=Time.deltaTime;
    }

    /// <summary>
    /// The statics are written before activation because activation triggers OnEnable and refresh,
    /// which read them. The defaults give an empty message, no timer, a white status and no
    /// match-end result.
    /// </summary>
    public static void showLogPanel(string desc="",bool SLB=false,Color? status=null,bool EM=false) {
        statusColor=status ?? Color.white;
        descS = desc;
        showLifeBack = SLB;
        endMatch=EM;

        Joystick.joystickEnabled = false;
        if (!logPanel.GetActive()) {
            logPanel.SetActive(true);
            // Playing the popup clip backwards from its end produces the open animation.
            logPanel.GetComponent<Animation>()["popup"].speed=-1;
            logPanel.GetComponent<Animation>()["popup"].time=logPanel.GetComponent<Animation>()["popup"].length;
            logPanel.GetComponent<Animation>().Play();
        } else {
            logPanel.GetComponent<LogPanel>().refresh();
        }
    }
    public void hideLogPanel() {
        Joystick.joystickEnabled = true;
        gameObject.GetComponent<Animation>()["popup"].speed=1;
        gameObject.GetComponent<Animation>().Play();
        // The clip plays forward to close, and the object is deactivated only after the clip's
        // length has passed.
        Invoke("deActive",gameObject.GetComponent<Animation>()["popup"].length);
    }
    private void deActive() {
        gameObject.SetActive(false);
    }
}
