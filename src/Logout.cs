/*
 * Clears the saved login keys so no automatic login follows, reloads scene 0, disconnects, and
 * ends any Facebook session.
 */
using UnityEngine;
using Facebook.Unity;

public class Logout : MonoBehaviour {
	public void logout() {
        UiAudioManger.UAM.play(0);
        PlayerPrefs.DeleteKey("email");
		PlayerPrefs.DeleteKey("password");
        PlayerPrefs.DeleteKey("facebookLogin");
        PlayerPrefs.DeleteKey("firstFBCheck");
        Application.LoadLevel(0);
        Connect.connectOBJ.disconnect();
		if (FB.IsLoggedIn) {
			FB.LogOut();
		}
    }
}
