/*
 * Mutes the effect when sound effects are off and gives it a random pitch between 0.8 and 1.2.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	void Start() {
	    if(!Connect.soundeffects){
            GetComponent<AudioSource>().mute=true;
        }

        GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);
	}
	
}
