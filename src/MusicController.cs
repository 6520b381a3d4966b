/*
 * Plays the attached audio at start when music is on, and mutes it otherwise.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	void Start () {
	    if(Connect.music){
            GetComponent<AudioSource>().Play();
        }else{
            GetComponent<AudioSource>().mute=true;
        }
	}
	
}
