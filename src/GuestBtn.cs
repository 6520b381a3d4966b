/*
 * Logs in as a guest. It fills the Connect object with type 0, a Guest_ nickname numbered 1000 to
 * 9998, fixed sxc and cns values, no friends, and item lists built from one set of strings. It
 * then shows a wait popup, logs an analytics event and connects to Photon.
 */
using UnityEngine;

public class GuestBtn : MonoBehaviour {
    public void guestLogin()
    {
        UiAudioManger.UAM.play(0);
        Connect.connectOBJ.type = 0;
        Connect.connectOBJ.email = string.Empty;
        Connect.connectOBJ.nickname = "Guest_" + Random.Range(1000, 9999);
        Connect.connectOBJ.sxc = 1988;
        Connect.connectOBJ.cns = 27;
        Connect.connectOBJ.webkey = string.Empty;
        Connect.connectOBJ.friends = new string[0];
        string[] items = new string[] { "0,10,5,3,3,3,3", string.Empty, string.Empty, string.Empty };
        // MakeItems receives the same four strings each time, with index 0 to 3 selecting the item
        // kind.
        Connect.connectOBJ.weapons = Connect.connectOBJ.MakeItems(items, 0);
        Connect.connectOBJ.tanks = Connect.connectOBJ.MakeItems(items, 1);
        Connect.connectOBJ.powers = Connect.connectOBJ.MakeItems(items, 2);
        Connect.connectOBJ.accessories = Connect.connectOBJ.MakeItems(items, 3);
        PopupIdentifier.show("Login..", "Please wait. We're logging you in.", false);
        Connect.connectOBJ.googleAnalytics.LogEvent("Login", "Guest", string.Empty, 0);
        Connect.connectOBJ.connectToPhoton();
    }
}
