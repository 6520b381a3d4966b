/*
 * Opens the pause panel from a button or the Escape key.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour {
    public void showPausePanel() {
        PausePanel.showPanel();
    }
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            PausePanel.showPanel();
        }
    }
}
