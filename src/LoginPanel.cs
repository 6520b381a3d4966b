/*
 * Handles email login. login checks the address, sends the request through Connect.sendRequest and
 * shows a non-interactive wait popup. Update then polls the request each frame until it succeeds
 * or fails. loginChecked is 2 while a request is pending and 1 once it is handled, so each reply
 * is acted on once. On success the credentials are saved to PlayerPrefs, and Start logs in again
 * automatically whenever a saved email exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class LoginPanel : MonoBehaviour {
    private WWW loginwww;
    private int loginChecked;
    private ColorBlock normalColor;
    /// <summary>
    /// A copy of the field colors with a light red normal tint, set on fields that fail.
    /// </summary>
    private ColorBlock errorColor;

    public InputField email;
    public InputField password;
    public Toggle autologin;
    public GameObject registerPanel;
    public GameObject forgetPanel;

	void Start () {
        normalColor=email.colors;
        errorColor=email.colors;
        errorColor.normalColor=new Color(1,.8f,.8f);
        if (PlayerPrefs.GetString("email",string.Empty)!=string.Empty) {
            email.text=PlayerPrefs.GetString("email");
            password.text=PlayerPrefs.GetString("password");
            login();
        }
	}

    void Update() {
        if (loginChecked==2 && loginwww.isDone && loginwww.error==null) {
            // A decoded reply starting with true: is passed whole to setUserInfo. A reply of
            // exactly false means the credentials were rejected, and anything else is an unknown
            // error.
            string result=DraroZa.Decode(loginwww.text);
            if (result.StartsWith("true:")) {
                Connect.connectOBJ.googleAnalytics.LogEvent("Login","Noraml Login",string.Empty,0);
                //save user info
                PlayerPrefs.SetString("email",email.text);
                PlayerPrefs.SetString("password",password.text);
                //setUserInfo
                Connect.connectOBJ.setUserInfo(result);
            } else if(result == "false") {
                email.colors=errorColor;
                password.colors=errorColor;
                PopupIdentifier.show("Login Failed","Sorry, your email or password could not be verified. Click on 'Forgot my password', or register if you don't have an account.");
            } else  {
                PopupIdentifier.show("Login Failed","Sorry, an unknown error has occurred, try to login later or login as a guest.");
            }
            // Setting 1 stops Update handling this reply until the next login sets 2.
            loginChecked=1;
        }
        else if (loginChecked==2 && loginwww.error!=null) {
            PopupIdentifier.show("Login Failed","Sorry, there is an error with internet connection");
            loginChecked=1;
        }
    }
	public void login() {
        UiAudioManger.UAM.play(0);

        email.colors=normalColor;
        password.colors=normalColor;

        // An invalid address only tints the field, and no request is sent.
        if (!IsValidEmail(email.text)) {
            email.colors=errorColor;
            return;
        }

        loginChecked=2;
        loginwww=Connect.sendRequest("action=login&email="+WWW.EscapeURL(email.text)+"&pass="+WWW.EscapeURL(password.text));
        PopupIdentifier.show("Login..","Please wait. We're logging you in.",false);
    }
	/// <summary>
	/// Opens another panel by playing its loginPanel clip backwards from the end. hidePanel plays
	/// the clip forward on this panel and deactivates it once the clip ends.
	/// </summary>
	public void showPanel (GameObject panel) {
        UiAudioManger.UAM.play(0);
        panel.SetActive(true);
		panel.GetComponent<Animation>()["loginPanel"].speed=-1;
		panel.GetComponent<Animation>()["loginPanel"].time=panel.GetComponent<Animation>()["loginPanel"].length;
		panel.GetComponent<Animation>().Play();
    }
	public void hidePanel () {
		gameObject.GetComponent<Animation>()["loginPanel"].speed=1;
		gameObject.GetComponent<Animation>().Play();
		Invoke("deActive",gameObject.GetComponent<Animation>()["loginPanel"].length);
	}
	private void deActive() {
		gameObject.SetActive(false);
    }

    public static bool IsValidEmail(string email)
    {
        string MatchEmailPattern =
            @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";

        return Regex.IsMatch(email, MatchEmailPattern);
    }
}
