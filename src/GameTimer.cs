/*
 * Counts down a match from a start time shared through the room. setTimeAndCount writes
 * PhotonNetwork.time as startTime if the room has none yet, reads the match length in minutes, and
 * starts updateUI. updateUI reschedules itself every second while in a room, ends the match below
 * zero, and hides the room in the last 26 to 30 seconds when this player is the master client.
 */
using UnityEngine;
using System.Collections;
using Photon;

public class GameTimer : Photon.MonoBehaviour {
    private UnityEngine.UI.Text myTextComp;
    public static double startTime;
    public static GameTimer gameTimer;
    double gameTime;

    void Start()
    {
        gameTimer = this;
        myTextComp = GetComponent <UnityEngine.UI.Text>();
        PhotonNetwork.isMessageQueueRunning = true;        
    }

    void updateUI()
    {
        // With a start of 1000, a gameTime of 600 and a network time of 1550, this gives 50
        // seconds, shown as "00:50".
        int remainSec = (int)(startTime + gameTime - PhotonNetwork.time);
        if (remainSec < 0)
        {
            Connect.connectOBJ.endMatch();
            return;
        }
        if (remainSec > 780)
            return;
        if (remainSec > 25 && remainSec <= 30 && PhotonNetwork.player.isMasterClient)
            PhotonNetwork.room.visible = false;
        int minutes = Mathf.FloorToInt(remainSec / 60F);
        int seconds = remainSec % 60;
        string ms = minutes.ToString();
        string ss = seconds.ToString();
        if (minutes < 10)
        {
            ms = "0" + ms;
        }
        if (seconds < 10)
        {
            ss = "0" + ss;
        }
        myTextComp.text = ms + ":" + ss;
        if (PhotonNetwork.inRoom)
            Invoke("updateUI", 1f);
        
    }
  
    public void setTimeAndCount()
    {
        // Only the first client to get here sets startTime; later clients read that same value.
        if(!PhotonNetwork.room.customProperties.ContainsKey ("startTime"))
        {
            ExitGames.Client.Photon.Hashtable hs = PhotonNetwork.room.customProperties;
            hs.Add("startTime", PhotonNetwork.time);
            PhotonNetwork.room.SetCustomProperties(hs);
        }
        gameTime = (int)PhotonNetwork.room.customProperties["gameTime"] * 60;
        startTime = (double)PhotonNetwork.room.customProperties["startTime"];
        updateUI();
    }

}
