/*
 * Loads audio, vibration and graphics choices from Connect into the controls, and Save writes them
 * back to Connect and PlayerPrefs and applies them. It also runs a password change.
 * savePasswordChange sends the request and sets changeChecked to 2. Update polls that request,
 * decodes the reply with DraroZa and shows a result popup, then sets changeChecked to 1 so the
 * result is reported once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour {

    public Toggle musicT;
    public Toggle soundeffectsT;
    public Toggle vibrateT;

    public InputField oldPassword;
    public InputField newPassword;

    public GameObject changePasswordPopup;
    public GameObject changePasswordBtn;

    private WWW changewww;
    private int changeChecked;

    private int nowGraphicsQ;
    public Text graphicsT;
    
    private string[] graphicsName = new string[]{"◄  LOW  ►","◄  MEDIUM  ►","◄  HIGH  ►"};

	void Start () {
        musicT.isOn = Connect.music;
        soundeffectsT.isOn = Connect.soundeffects;
        vibrateT.isOn = Connect.vibrate;

        nowGraphicsQ = Connect.graphicsQ;
        graphicsT.text = "GRAPHICS        "+graphicsName[nowGraphicsQ];

        // The change-password button is removed for Facebook logins and for account type 0.
        if (Facebook.Unity.FB.IsLoggedIn || Connect.connectOBJ.type==0) Destroy(changePasswordBtn);
    }

    public void Save()
    {
        Connect.music = musicT.isOn;
        Connect.soundeffects = soundeffectsT.isOn;
        Connect.vibrate = vibrateT.isOn;
        Connect.graphicsQ = nowGraphicsQ;

        PlayerPrefs.SetInt("music",Connect.music?1:0);
        PlayerPrefs.SetInt("soundeffects", Connect.soundeffects ? 1 : 0);
        PlayerPrefs.SetInt("vibrate", Connect.vibrate ? 1 : 0);
        PlayerPrefs.SetInt("graphics", Connect.graphicsQ);

        Connect.connectOBJ.gameObject.GetComponent<AudioSource>().mute = !Connect.music;
        if (Connect.music) Connect.connectOBJ.gameObject.GetComponent<AudioSource>().Play();

        // Quality levels are offset by 2, so the three choices map to levels 2, 3 and 4.
        QualitySettings.SetQualityLevel(nowGraphicsQ+2, false);

        UiAudioManger.UAM.play(0);
    }

    public void graphicsClick()
    {
        nowGraphicsQ++;
        // The choice cycles 0, 1, 2, then back to 0.
        if (nowGraphicsQ == 3) nowGraphicsQ = 0;

        graphicsT.text = "GRAPHICS        " + graphicsName[nowGraphicsQ];

        UiAudioManger.UAM.play(0);
    }

    public void showChangePopup()
    {
        UiAudioManger.UAM.play(0);

        changePasswordPopup.SetActive(true);
        // The popup clip is played backwards from its end to open, and forwards to close.
        changePasswordPopup.GetComponent<Animation>()["popup"].speed=-1;
        changePasswordPopup.GetComponent<Animation>()["popup"].time=changePasswordPopup.GetComponent<Animation>()["popup"].length;
        changePasswordPopup.GetComponent<Animation>().Play();
    }

    public void hideChangePopup()
    {
        UiAudioManger.UAM.play(0);

        changePasswordPopup.GetComponent<Animation>()["popup"].speed = 1;
        changePasswordPopup.GetComponent<Animation>().Play();
        // The popup is deactivated only after the closing clip's length has elapsed.
        Invoke("deActivePopup", changePasswordPopup.GetComponent<Animation>()["popup"].length);
    }

    private void deActivePopup()
    {
        changePasswordPopup.SetActive(false);
    }

    public void savePasswordChange()
    {
        changewww = Connect.sendRequest("action=changePass&oldPassword=" + WWW.EscapeURL(oldPassword.text) + "&newPassword=" + WWW.EscapeURL(newPassword.text) + "&webkey=" + Connect.connectOBJ.webkey);
        changeChecked = 2;

        hideChangePopup();
    }

	void Update () {
        // A finished reply that decodes to anything other than the two known answers is reported
        // as a connection error.
        if (changeChecked == 2 && changewww.isDone && changewww.error == null)
        {
            string responseD = DraroZa.Decode(changewww.text);
            if (responseD == "changed")
            {
                PopupIdentifier.show("Your Password Changed", "Your password has been changed successfully.",true);
            }
            else if (responseD == "oldPasswordError")
            {
                PopupIdentifier.show("Change Password Failed", "Sorry, your old password is not correct.",true);
            }
            else
            {
                PopupIdentifier.show("Change Password Failed", "Sorry, there is an error with internet connection.",true);
            }

            changeChecked = 1;
        }
        else if (changeChecked == 2 && changewww.error != null)
        {
            PopupIdentifier.show("Change Password Failed", "Sorry, there is an error with internet connection.", true);

            changeChecked = 1;
        }
	}
}
