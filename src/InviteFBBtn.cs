/*
 * Sends Facebook app invites to friends who do not use the app yet and rewards the player. A
 * successful request adds 25 per recipient not counted before on this button, up to 100
 * recipients, then refreshes the top bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class InviteFBBtn : MonoBehaviour {
    /// <summary>
    /// Comma list of recipient ids already counted, so inviting the same people again earns
    /// nothing.
    /// </summary>
    string excludeIdsS=string.Empty;
    // Use this for initialization
    void Start()
    {
        if (!FB.IsLoggedIn || Connect.connectOBJ.type == 0)
            Destroy(gameObject);
    }

    public void click()
    {
        UiAudioManger.UAM.play(0);
        string message = "Come try Tank Box there's a special gift for you ;)";
        List<object> opt = new List<object>();
        opt.Add("app_non_users");
        FB.AppRequest(message, null, opt, null, null, string.Empty, "Invite to Play", appRequestCallback);
    }

    void appRequestCallback(IAppRequestResult FBR)
    {
        if (!string.IsNullOrEmpty(FBR.RequestID))
        {
            int sentFR = 0;
            foreach (string toid in FBR.To)
            {
                if (System.Array.IndexOf(excludeIdsS.Split(','), toid)==-1)
                {
                    excludeIdsS += "," + toid;
                    sentFR++;
                }
            }
            // 3 new recipients give 75; 150 new recipients are capped at 100 * 25 = 2500.
            Connect.connectOBJ.addCns(Mathf.Min(100, sentFR) * 25);
            // The first append leaves a leading comma, which is trimmed here.
            if (excludeIdsS.StartsWith(","))
                excludeIdsS = excludeIdsS.Substring(1);            
            TopBar.topbar.updateUI();
        }
    }
}
