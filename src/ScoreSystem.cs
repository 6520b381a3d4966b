/*
 * Stores this player's kill and death counts in Photon custom properties and mirrors them into two
 * UI Text labels, which are looked up by name on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using System.Collections;

public static class ScoreSystem
{

    private static int kills;
    private static int deaths;

    public static Text killsT;
    public static Text deathsT;

    public static void reset()
    {
        kills=0;
        deaths=0;

        // The UI refresh is skipped for scene indices 0 and 1.
        if (Application.loadedLevel > 1)
            updateUI();
    }

    public static void kill()
    {
        // The count comes from the published player property rather than the static field, plus
        // one.
        kills = (int)PhotonNetwork.player.customProperties["kills"]+1;
        updateUI();
    }

    public static void died()
    {
        deaths = (int)PhotonNetwork.player.customProperties["deaths"] +1;
        updateUI();
    }

    private static void updateUI(){
        ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.customProperties;
        properties["kills"] = kills;
        properties["deaths"] = deaths;
        PhotonNetwork.player.SetCustomProperties(properties);

        if (killsT == null)
        {
            killsT = GameObject.Find("youkill").GetComponent<Text>();
            deathsT = GameObject.Find("deaths").GetComponent<Text>();
        }

        killsT.text = "Kills: " + kills;
        deathsT.text = "Deaths: " + deaths;
    }

}
