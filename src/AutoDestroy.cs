/*
 * Destroys its GameObject once after seconds pass, scheduled at Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {	
	public float after;	
		
		void Start () {
		Invoke("desObj",after);
	}
	void desObj(){
		Destroy(gameObject);
	}
}
