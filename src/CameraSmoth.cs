/*
 * Each frame, eases the camera toward a scaled-down copy of the local tank's position while aiming
 * it at a fixed point.
 */
using UnityEngine;


public class CameraSmoth : MonoBehaviour {
	private Transform target;
	
	void Awake() {
		transform.LookAt (Vector3.forward * -0.3f);
	}
	void Update () {
		transform.LookAt (Vector3.forward * -0.8f);
		// The tank may appear after the camera starts, so the target is taken on first
		// availability.
		if(target == null && Connect.connectOBJ.myTank != null) {
			target = Connect.connectOBJ.myTank.transform;
		}
		if(target == null) { return; }
		Vector3 pos = transform.position;
		pos.x = target.position.x/55f;
		pos.z = -8f + target.position.z/25f;
		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime*3f);
	}

}
