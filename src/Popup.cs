/*
 * Shows or hides the shared popup with the title and text set on this component, after a click
 * sound.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
    public string title;
    public string text;
    public void show () {
        UiAudioManger.UAM.play(0);
        PopupIdentifier.show(title,text);
    }
    public void hide () {
        UiAudioManger.UAM.play(0);
        PopupIdentifier.hide();
    }
}
