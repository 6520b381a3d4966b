/*
 * Requests a password key for an email address and reports the result. forget checks the address
 * and tints the field if it is invalid; otherwise it sends the request and sets forgetChecked to
 * 2. Update then shows one success or failure popup and sets forgetChecked to 1. showPanel plays
 * the loginPanel clip backward to open a panel, and hidePanel plays it forward to close this one,
 * deactivating it after the clip's length.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgetPanel : MonoBehaviour
{
    public GameObject loginPanel;
    public InputField email;
    WWW forgetwww;
    /// <summary>
    /// 2 while forgetwww is pending, 1 once handled; Update only acts on 2.
    /// </summary>
    int forgetChecked;
    ColorBlock normalColor, errorColor;

    void Start()
    {
        normalColor = email.colors;
        errorColor = email.colors;
        errorColor.normalColor = new Color(1f, 0.8f, 0.8f);
    }

    void Update()
    {
        if (forgetChecked == 2 && forgetwww.isDone && forgetwww.error==null) { 
			string str = DraroZa.Decode(forgetwww.text);
			// Any decoded reply other than "true" is reported as an unknown account.
			if (str == "true")
            {
				PopupIdentifier.show("Forget..", "Your key has just been sent to your email. Check it to complete the process.", true);
			}
			else
            {
				PopupIdentifier.show("Forget Failed", "Sorry, we didn't find any account with this email, try to register with it ;)", true);                
			}			
            forgetChecked = 1;			
		}
        else if (forgetChecked == 2 && forgetwww.error != null)
        {
			PopupIdentifier.show("Forget Failed", "Sorry, there is an error with internet connection", true);
            forgetChecked = 1;
        }
	}

    public void forget()
    {
        UiAudioManger.UAM.play(0);
        // The tint is reset first so that a corrected address loses the error color.
        email.colors = normalColor;
        if (!LoginPanel.IsValidEmail(email.text))
        {
            email.colors = errorColor;
            return;
        }
        forgetChecked = 2;
        forgetwww = Connect.sendRequest("action=forgotPassKey&email=" + WWW.EscapeURL(email.text));
		PopupIdentifier.show("Forget..", "Please wait. An email will be sent to you shortly.", false);
    } 
       

    public void showPanel(GameObject panel)
    {
        UiAudioManger.UAM.play(0);
        panel.SetActive(true);
        panel.GetComponent<Animation>()["loginPanel"].speed = -1f;
        panel.GetComponent<Animation>()["loginPanel"].time = panel.GetComponent<Animation>()["loginPanel"].length;
        panel.GetComponent<Animation>().Play();
    }

    public void hidePanel()
    {
        gameObject.GetComponent<Animation>()["loginPanel"].speed = 1f;
        gameObject.GetComponent<Animation>().Play();
        Invoke("deActive", gameObject.GetComponent<Animation>()["loginPanel"].length);
    }

    void deActive()
    {
        gameObject.SetActive(false);
    }
}
