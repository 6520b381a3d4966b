/*
 * Leaves a battle and closes the exit popup. Offline play reloads scene 0 and turns offline mode
 * off; online play leaves the Photon room. hideExitPanel plays the popup clip, then re-enables the
 * joystick and deactivates the panel.
 */
using UnityEngine;

public class ExitPopup : MonoBehaviour {

	public void exitBattle(){
        if (PhotonNetwork.offlineMode)
        {
            Application.LoadLevel(0);
            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = false;
            return;
        }
        PhotonNetwork.LeaveRoom();
        Connect.connectOBJ.updAsi();       
        Connect.connectOBJ.setAds();
	}

	public void hideExitPanel(){
		gameObject.GetComponent<Animation> () ["popup"].speed = 1f;
		gameObject.GetComponent<Animation>().Play ();
		Invoke ("deActive", gameObject.GetComponent<Animation> () ["popup"].length);
	}

	private void deActive(){
        Joystick.joystickEnabled = true;
		gameObject.SetActive (false);
	}
}
