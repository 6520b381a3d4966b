/*
 * Runs the training tutorial as a series of popups. The move hint appears a second after start and
 * the fire hint on the first trigger contact. Later steps appear when training targets are
 * destroyed, through changeEvent.
 */
using UnityEngine;

public class TrainingController : MonoBehaviour {

    public GameObject changeWeapon;
    public GameObject fire;
    public GameObject moveTank;
    public GameObject exit;
    GameObject objectToHide;


    bool fireShown = false;
	// Use this for initialization
	void Start () {
        Invoke("showMove",1);
	}

    void showMove()
    {
        changeEvent(0);
    }

    public void showPopup(GameObject popup)
    {
        popup.SetActive(true);
        // Playing the "popup" clip backwards from its end shows the popup, and hidePopup plays it
        // forward.
        popup.GetComponent<Animation>()["popup"].speed = -1;
        popup.GetComponent<Animation>()["popup"].time = popup.GetComponent<Animation>()["popup"].length;
        popup.GetComponent<Animation>().Play();
    }

    public void hidePopup(GameObject popup)
    {
        popup.GetComponent<Animation>()["popup"].speed = 1;
        popup.GetComponent<Animation>().Play();
        objectToHide = popup;
        // The popup is switched off when the clip ends, and only the most recently hidden popup is
        // remembered.
        Invoke("deActive",popup.GetComponent<Animation>()["popup"].length);
    }

    void deActive()
    {
        objectToHide.SetActive(false);
    }

    public void changeEvent(int index)
    {
        // Index values other than 0 to 3 show nothing.
        if(index == 0)
        {
            showPopup(moveTank);
        }
        else if(index == 1)
        {
            showPopup(fire);
        }
        else if (index == 2)
        {
            showPopup(changeWeapon);
        }
        else if (index == 3)
        {
            showPopup(exit);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(!fireShown)
        {
            changeEvent(1);
            fireShown = true;
        }
    }
}
