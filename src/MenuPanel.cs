/*
 * Runs the main menu. activePanel records what is open: -2 for nothing, -1 for the color panel, -3
 * for the top panel, and 0 or more for an index into panels. Each toggle first closes whatever is
 * open by calling the matching toggle, then opens its own panel by playing its clip backwards and
 * switching the camera. This keeps at most one panel open at a time. Escape closes the open panel,
 * or quits when nothing is open. Start also counts menu opens for the rate popup and updates the
 * online count every second.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour {
	
    public Animation colorPanel;
    public Animation topPanel;
    public Animation[] panels;

    public Button friendsZoneBtn;
    public Button gameShopBtn;

    public GameObject ratePopup;

    public Text nowOnline;

    private int activePanel = -2;

	// Use this for initialization
	void Start () {
        // HIDE IF GUEST USER
        if (Connect.connectOBJ.type==0)
		    friendsZoneBtn.interactable = false;
        
        // HIDE IF GUEST USER
        if (Connect.connectOBJ.type==0)
		    gameShopBtn.interactable = false;

        //CHECK RATE POPUP
        int menuOpened=PlayerPrefs.GetInt("menuOpened",0);
        // A stored -1 means the rate popup was dismissed, so counting stops. Otherwise the count
        // grows on each open, and the popup shows on every open from the 15th on. For example, a
        // stored 14 becomes 15 and shows it.
        if (menuOpened!=-1) {
            menuOpened++;
            if (menuOpened>=15) {
                showRatePopup();
            }
            PlayerPrefs.SetInt("menuOpened",menuOpened);
        }

        //COLOR IS OPENED ON FIRST OPEN AUTOMATICALLY
        if (PlayerPrefs.GetInt("colorPanelOpened",0)==0) {
            // Runs only on the first start, since the flag is then stored.
            toggleColor();
            PlayerPrefs.SetInt("colorPanelOpened",1);
        }
        // The first call happens immediately, then it repeats every second.
        InvokeRepeating("updateOnline",0,1);
    }
    //INDEX OF PANEL FOR PANELS ARRAY
    //CLIENT TOGGLE PANEL
    public void togglePanel (int index) {
        UiAudioManger.UAM.play(1);
		// Toggling the same index closes that panel by playing the clip forward and returning the
		// camera to view 0.
		if (activePanel==index) {
            CameraChanger.cameraChanger.Change(0);
            panels[index]["settingsPanel"].speed=1;
            panels[index].Play();
            activePanel=-2;
        } else {
            if (activePanel==-1) {
                toggleColor();
            }
    		if (activePanel==-3) {
                toggleTop();
            }
            if (activePanel>=0) {
                // The recursive call closes the other panel and resets activePanel to -2 before
                // this panel opens.
                togglePanel(activePanel);
            }
            if (index==1) { // APROOM
                PhotonNetwork.GetRoomList();
            }
            // Camera views 0 to 2 belong to none, color and top, so panel index 0 uses view 3.
            CameraChanger.cameraChanger.Change(index+3);
            panels[index]["settingsPanel"].speed=-1;
            panels[index]["settingsPanel"].time=panels[index]["settingsPanel"].length;
            panels[index].Play();
            activePanel=index;
        }
    }
    //CLIENT TOGGLE COLOR
    public void toggleColor (){
        UiAudioManger.UAM.play(1);
        if (activePanel==-1) {
            CameraChanger.cameraChanger.Change(0);
            colorPanel["colorPanel"].speed=1;
            colorPanel.Play();
            activePanel=-2;
        } else {
            if (activePanel==-3) {
                toggleTop();
			}
            if (activePanel>=0) {
                togglePanel(activePanel);
            }

            // The color panel uses camera view 1.
            CameraChanger.cameraChanger.Change(1);
            colorPanel["colorPanel"].speed=-1;
            colorPanel["colorPanel"].time=colorPanel["colorPanel"].length;
            colorPanel.Play();
			activePanel=-1;
        }
    }

    public void toggleTop () {
        UiAudioManger.UAM.play(1);
        if (activePanel==-3) {
            CameraChanger.cameraChanger.Change(0);
            topPanel["topPanel"].speed=1;
            topPanel.Play();
            activePanel=-2;
        } else {
			if (activePanel==-1) {
                toggleColor();
            }
            if (activePanel>=0) {
                togglePanel(activePanel);
            }

            // The top panel uses camera view 2.
            CameraChanger.cameraChanger.Change(2);
            topPanel["topPanel"].speed=-1;
            topPanel["topPanel"].time=topPanel["topPanel"].length;
            topPanel.Play();
			activePanel=-3;
        }
    }

    //CHECK BACK KEY FOR CLOSING PANEL
	void Update () {
		// At most one branch closes a panel. After toggleColor or toggleTop, activePanel is -2, so
		// the final check is skipped.
		if (Input.GetKeyUp(KeyCode.Escape)) {
            if (activePanel==-2) {
                Application.Quit();
            }
            if (activePanel==-1) {
                toggleColor();
            }
            if (activePanel==-3) {
                toggleTop();
            }
            if (activePanel!=-2) {
                togglePanel(activePanel);
            }
        }
    }
    //CLIENT RATE HANDLING
    public void rate () {
        // hideRatePopup stores -1, so the popup does not return after rating.
        hideRatePopup();
        Application.OpenURL("market://details?id=com.CyveTo.TankBox");
    }
    public void showRatePopup() {
        UiAudioManger.UAM.play(0);
        ratePopup.SetActive(true);
        ratePopup.GetComponent<Animation>()["popup"].speed=-1;
        ratePopup.GetComponent<Animation>()["popup"].time=ratePopup.GetComponent<Animation>()["popup"].length;
        ratePopup.GetComponent<Animation>().Play();
    }
    public void hideRatePopup() {
        UiAudioManger.UAM.play(0);
        // Storing -1 stops the counter in Start, so dismissing the popup also ends future prompts.
        PlayerPrefs.SetInt("menuOpened",-1);
        ratePopup.GetComponent<Animation>()["popup"].speed=1;
        ratePopup.GetComponent<Animation>().Play();
        Invoke("deActiveRatePopup",ratePopup.GetComponent<Animation>()["popup"].length);
    }
    private void deActiveRatePopup() {
        ratePopup.SetActive(false);
    }
    private void updateOnline() {
        nowOnline.text="ONLINE:"+PhotonNetwork.countOfPlayers;
    }
}
