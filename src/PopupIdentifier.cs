/*
 * Holds the single shared popup in a static field and shows it with a title and text, or hides it
 * with the reverse animation. show cancels any pending deactivation. It replays the open animation
 * only when the popup is hidden or closing, so repeated calls just swap the text. In scene 0,
 * Connect's blackScreen is destroyed if present.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupIdentifier : MonoBehaviour {
    public static GameObject popupObj;
    /// <summary>
    /// Uses Awake rather than Start so popupObj is set before other scripts' Start methods call
    /// show.
    /// </summary>
    void Awake () {
        popupObj=this.gameObject;
        this.gameObject.SetActive(false);
    }

    public static void show(string title,string text,bool enabled = true) {
        popupObj.GetComponent<PopupIdentifier>().CancelInvoke("deActive");
        // A speed of 1 means the close animation was the last one played, so the popup must open
        // again.
        if (!popupObj.GetActive() || popupObj.GetComponent<Animation>()["popup"].speed==1) {
			popupObj.SetActive(true);
			popupObj.GetComponent<Animation>()["popup"].speed=-1;
			popupObj.GetComponent<Animation>()["popup"].time=popupObj.GetComponent<Animation>()["popup"].length;
			popupObj.GetComponent<Animation>().Play();
        }
        // A non-interactive wait popup leaves blackScreen in place, and only an interactive one
        // removes it.
        if (enabled && Application.loadedLevel==0 && 
            Connect.connectOBJ.blackScreen!=null) {
            Destroy (Connect.connectOBJ.blackScreen);
        }

        // Passing false blocks clicks on the popup while a request is pending.
        popupObj.GetComponent<CanvasGroup>().interactable=enabled;
        popupObj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text=title;
        popupObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text=text;
    }
    public static void hide() {
        if (Application.loadedLevel==0 && 
            Connect.connectOBJ.blackScreen!=null) {
            Destroy (Connect.connectOBJ.blackScreen);
        }
        popupObj.GetComponent<Animation>()["popup"].speed=1;
        popupObj.GetComponent<Animation>().Play();
        // A static method can't call Invoke, so the delay goes through the instance.
        popupObj.GetComponent<PopupIdentifier>().deActiveTimer(popupObj.GetComponent<Animation>()["popup"].length);
    }
	public void deActiveTimer (float time) {
		Invoke("deActive",time);
	}
	private void deActive() {
		gameObject.SetActive(false);
	}
}
