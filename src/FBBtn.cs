/*
 * Logs the player in through Facebook and the game server. click starts the SDK, OnInitComplete
 * asks for email and friends permissions if needed, and myInfo reads the profile and sends an
 * fblogin request. Update polls that request. A "makenew" reply opens the nickname popup, and
 * addFacebook then sends a registration request. A "true:" reply stores the user info and sets the
 * facebookLogin preference, which Start uses to log in again automatically.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class FBBtn : MonoBehaviour {
    WWW fbwww;
    /// <summary>
    /// 0 before any request, 2 while fbwww is pending, and 1 once its reply is handled; Update acts
    /// only on 2.
    /// </summary>
    int fbChecked = 0;
    string email, fbid;
    ColorBlock normalColor, errorColor;

    public GameObject nicknamePopup;
    public InputField nickname;
    public bool firstFBLogin=false;
    // Use this for initialization
    void Start () {
        normalColor = nickname.colors;
        // A copy of the input's colors with a pink normal color, used to mark a rejected nickname.
        errorColor = nickname.colors;
        errorColor.normalColor = new Color(1f, 0.8f, 0.8f);
        // A previous Facebook login with no stored email starts a login automatically 0.2 seconds
        // after start.
        if (PlayerPrefs.GetInt("facebookLogin", 0) == 1 && PlayerPrefs.GetString("email", string.Empty) == string.Empty)
        {
            Invoke("click", 0.2f);
        }
    }

    public void click()
    {
        UiAudioManger.UAM.play(0);    
        FB.Init(OnInitComplete);
		PopupIdentifier.show ("Login..", "Please wait. We're logging you in.", false);
    }

    private void OnInitComplete()
    {
        if (!FB.IsInitialized)
        {
			PopupIdentifier.show ("Facebook Login Error", "An error occurred in initializing Facebook Login.", true);
            return;
        }       
        // If already logged in, the permission prompt is skipped and the profile is read directly.
        if (FB.IsLoggedIn)
        {
            FB.API("/me?fields=id,email,name", HttpMethod.GET, myInfo);
            return;
        }
        List<string> permissions = new List<string>();
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, fblogin);
    }

    void fblogin(IResult fbr)
    {
        if (fbr.Error != null)
        {           
			PopupIdentifier.show ("Facebook Login Error", "There is an error with Facebook Login", true);
            return;
        }       
        FB.API("/me?fields=id,email,name", HttpMethod.GET, myInfo);
    }

    void myInfo(IGraphResult fbr)
    {
        if (fbr.Error != null)
        {
			PopupIdentifier.show ("Facebook Login Error", "There is an error with Facebook Login", true);
            return;
        }                
        IDictionary<string, object> res = fbr.ResultDictionary;
        Connect.FBUserId = (string)res["id"];
        // email stays null when the profile reply has no email; Update checks this on a "makenew"
        // reply.
        email = res.ContainsKey("email") ? (string)res["email"] : null;
        fbid = (string)res["id"];
        fbwww = Connect.sendRequest("action=fblogin&id=" + fbid + "&email=" + WWW.EscapeURL(email) + "&fb_token=" + AccessToken.CurrentAccessToken.TokenString);
        fbChecked = 2;
    }

    public void showPopup()
    {
        // Cancels a pending deactivation from hidePopup so that reopening quickly does not hide
        // the popup midway.
        CancelInvoke("deActivePopup");
        nicknamePopup.SetActive(true);
        // Plays the popup clip backward from its end, which reverses what hidePopup plays.
        nicknamePopup.GetComponent<Animation>()["popup"].speed = -1f;
        nicknamePopup.GetComponent<Animation>()["popup"].time = nicknamePopup.GetComponent<Animation>()["popup"].length; 
        nicknamePopup.GetComponent<Animation>().Play();
    }

    public void hidePopup()
    {
        UiAudioManger.UAM.play(0);
        nicknamePopup.GetComponent<Animation>()["popup"].speed = 1f;
        nicknamePopup.GetComponent<Animation>().Play();
        Invoke("deActivePopup", nicknamePopup.GetComponent<Animation>()["popup"].length);
    }

    void deActivePopup()
    {
        nicknamePopup.SetActive(false);
    }

    public void addFacebook()
    {
        UiAudioManger.UAM.play(0);
        hidePopup();
		PopupIdentifier.show ("Register..", "Please wait until you're fully registered.", false);
        fbwww = Connect.sendRequest("action=reg&isfb=1&email=" + WWW.EscapeURL(email) + "&nickname="+ WWW.EscapeURL(nickname.text) +"&id=" + fbid + "&fb_token="+ AccessToken.CurrentAccessToken.TokenString);
        nickname.colors = normalColor;
        fbChecked = 2;
    }

    void Update()
    {
        // Handles the reply once it is done without error; the branch below reports a network
        // error and stops polling.
        if (fbChecked == 2 && fbwww.isDone && fbwww.error==null)
        {                     
            string str = DraroZa.Decode(fbwww.text);                         
            if (str == "makenew")
            {
                Connect.connectOBJ.googleAnalytics.LogEvent("Login", "New Facebook", string.Empty, 0);
                // With no email, the facebookLogin flag is cleared and login is retried through
                // OnInitComplete instead of opening the nickname popup.
                if (email == null)
                {
                    PlayerPrefs.SetInt("facebookLogin", 0);
                    OnInitComplete();
                }
                else
                {
                    PopupIdentifier.hide();
                    firstFBLogin = true;
                    showPopup();
                }                
                fbChecked = 1;
                return;
            }     
            
            if (str.StartsWith("true:"))
            {
                PlayerPrefs.SetInt("facebookLogin", 1);              
                // setUserInfo receives the whole decoded reply, including the "true:" prefix.
                Connect.connectOBJ.setUserInfo(str);
                Connect.connectOBJ.googleAnalytics.LogEvent("Login", "Facebook", string.Empty, 0);
            }
            else if (str == "er:nickname")
            {
                PopupIdentifier.hide();
                showPopup();
                nickname.colors = errorColor;
            }
            else
            {
				PopupIdentifier.show ("Facebook Login Error", "There is an error with Facebook Login", true);
            }
            fbChecked = 1;
        }
        else if(fbChecked == 2 && fbwww.error!=null)
        {
			PopupIdentifier.show("Facebook Login Failed", "Sorry, there is an error with internet connection", true);
            fbChecked = 1;
        }
    }
}
