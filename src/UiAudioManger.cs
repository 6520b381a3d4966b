/*
 * Plays UI sound clips by index through a shared instance set in Start, but only while sound
 * effects are enabled.
 */
using UnityEngine;

public class UiAudioManger : MonoBehaviour {

    public static UiAudioManger UAM;
    public AudioClip[] audios;
    AudioSource audioSource;

	// Use this for initialization
	void Start () 
    {
        UAM = this;
        audioSource = GetComponent<AudioSource>();
	}
	
    public void play(int id = 0)
    {
        if (Connect.soundeffects)
        {
            // PlayOneShot lets clips overlap.
            audioSource.PlayOneShot(audios[id]);
        }
    }
}
