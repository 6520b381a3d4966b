/*
 * Links an existing account to Facebook. The button removes itself for players already logged in
 * to Facebook or playing as guests. click starts the SDK, logs in with email and friends
 * permissions, reads the profile id and sends an ifb request with the account email. Update polls
 * that request, and on "integration_done" FriendsPanel imports the player's Facebook friends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class IFBBtn : MonoBehaviour {

    WWW fbwww;
    /// <summary>
    /// 2 while fbwww is pending, 1 once the reply is handled.
    /// </summary>
    int fbChecked = 0;
    // Use this for initialization
	void Start () {
        if (FB.IsLoggedIn || Connect.connectOBJ.type == 0)
            Destroy(gameObject);
	}

    public void click()
    {
        UiAudioManger.UAM.play(0);       
        FB.Init(OnInitComplete);
    }

    private void OnInitComplete()
    {        
        // If already logged in, no link request is sent.
        if (FB.IsLoggedIn)
        {            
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
            return;
        FB.API("/me?fields=id,email,name", HttpMethod.GET, myInfo);
    }

    void myInfo(IGraphResult fbr)
    {
        if (fbr.Error != null)
            return;
        IDictionary<string, object> res = fbr.ResultDictionary;
        
        fbwww = Connect.sendRequest("action=ifb&id=" + (string)res["id"] + "&email=" + WWW.EscapeURL(Connect.connectOBJ.email) + "&fb_token=" + AccessToken.CurrentAccessToken.TokenString);
        fbChecked = 2;
    }

    void Update()
    {
        if (fbChecked == 2 && fbwww.isDone && fbwww.error==null)
        {            
            string str = DraroZa.Decode(fbwww.text);
            if (str == "integration_done")
            {                
                // Finds FriendsPanel by object name to start the friend import.
                GameObject.Find("FriendsPanel").GetComponent<FriendsPanel>().addFBFriends();
            }
            fbChecked = 1;
        }
    }
}
