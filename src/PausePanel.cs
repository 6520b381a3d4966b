/*
 * Shows and hides the pause popup through a static reference set in Start, which also hides the
 * popup. showPanel disables the joystick and plays the clip backwards to open. hidePanel plays it
 * forward and deactivates after the clip's length, and showExitPanel opens a second popup the same
 * way.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {
    public static GameObject pausePanel;
    public GameObject exitPanel;

	void Start () {
        pausePanel=this.gameObject;
		this.gameObject.SetActive(false);
    }

    public void showLog() {
        hidePanel();
        // Opens the log with default arguments: no message, no timer and a white status.
        LogPanel.showLogPanel();
    }
    public static void showPanel() {
        Joystick.joystickEnabled = false;
        // Cancels a pending deActive from an earlier hidePanel so that a quick reopen isn't closed
        // by the old timer.
        pausePanel.GetComponent<PausePanel>().CancelInvoke("deActive");
        pausePanel.SetActive(true);
        pausePanel.GetComponent<Animation>()["popup"].speed=-1;
        pausePanel.GetComponent<Animation>()["popup"].time=pausePanel.GetComponent<Animation>()["popup"].length;
        pausePanel.GetComponent<Animation>().Play();
	}
    public void hidePanel() {
        Joystick.joystickEnabled = true;
		this.gameObject.GetComponent<Animation>()["popup"].speed=1;
		this.gameObject.GetComponent<Animation>().Play();
		Invoke("deActive",this.gameObject.GetComponent<Animation>()["popup"].length);
	}
	private void deActive() {
		this.gameObject.SetActive(false);
    }
    public void showExitPanel() {
        Joystick.joystickEnabled = false;
        exitPanel.SetActive(true);
        exitPanel.GetComponent<Animation>()["popup"].speed=-1;
        exitPanel.GetComponent<Animation>()["popup"].time=exitPanel.GetComponent<Animation>()["popup"].length;
        exitPanel.GetComponent<Animation>().Play();
    }
}
