/*
 * Creates an account the same way LoginPanel logs in. register checks the email, sends one escaped
 * request with email, nickname and password, and shows a non-interactive wait popup. Update polls
 * the request while registerChecked is 2 and sets it to 1 once the reply or error is handled. A
 * reply starting with true: saves the credentials and goes to setUserInfo. The replies er:nickname
 * and er:email each tint the matching field.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterPanel : MonoBehaviour {
    private WWW registerwww;
    private int registerChecked;
    private ColorBlock normalColor;
    private ColorBlock errorColor;
    
    public InputField email;
    public InputField nickname;
    public InputField password;
    public GameObject loginPanel;
    
    void Start () {
        normalColor=email.colors;
        errorColor=email.colors;
        // A light red normal tint used to mark rejected fields.
        errorColor.normalColor=new Color(1,.8f,.8f);
    }

    void Update() {
        if (registerChecked==2 && registerwww.isDone && registerwww.error==null) {
            string result=DraroZa.Decode(registerwww.text);
            if (result.StartsWith("true:")) {
                Connect.connectOBJ.googleAnalytics.LogEvent("Login","Noraml Register",string.Empty,0);
                //save user info
                PlayerPrefs.SetString("email",email.text);
                PlayerPrefs.SetString("password",password.text);
                //setUserInfo
                Connect.connectOBJ.setUserInfo(result);
            } else if(result == "er:nickname") {
                nickname.colors=errorColor;
                PopupIdentifier.show("Register Failed","Sorry, this nickname is taken by another user, just try another one ;)");
            } else if(result == "er:email") {
                email.colors=errorColor;
                PopupIdentifier.show("Register Failed","Sorry, this email is registered, click on 'Forgot my password' if it's yours.");
            } else {
                PopupIdentifier.show("Register Failed","Sorry, an unknown error has occurred, try to register later.");
            }
            registerChecked=1;
        } else if (registerChecked==2 && registerwww.error!=null) {
            PopupIdentifier.show("Register Failed","Sorry, an unknown error has occurred, try to register later.");
            registerChecked=1;
        }
    }

	public void register() {
        UiAudioManger.UAM.play(0);

        email.colors=normalColor;
        nickname.colors=normalColor;
        password.colors=normalColor;

        // Only the email is checked locally. The nickname and password are sent as typed.
        if (!LoginPanel.IsValidEmail(email.text)) {
            email.colors=errorColor;
            return;
        }

        registerChecked=2;
        registerwww=Connect.sendRequest("action=reg&email="+WWW.EscapeURL(email.text)+"&nickname="+WWW.EscapeURL(nickname.text)+"&pass="+WWW.EscapeURL(password.text));
        PopupIdentifier.show("Register..","Please wait until you're fully registered.",false);
    }
	/// <summary>
	/// Opens another panel by playing its loginPanel clip backwards. hidePanel plays the clip
	/// forward and deactivates this panel once it ends.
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
}
