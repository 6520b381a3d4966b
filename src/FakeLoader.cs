using UnityEngine;
using UnityEngine.UI;

public class FakeLoader : MonoBehaviour {

    Slider uis;
    float timer;
	// Use this for initialization
	void Start () {
        uis = GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
        uis.value += Time.deltaTime;
        timer += Time.deltaTime;
        // After 12 seconds the black screen is destroyed, whatever the slider shows.
        if (timer > 12f)
        {
            Destroy(Connect.connectOBJ.blackScreen);
        }
	}
}
