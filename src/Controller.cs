/*
 * Moves only the locally owned tank: remote copies drop this component, and the owner wires the
 * joystick to its FireController. Each physics step steers by stick or keyboard, and moves the
 * tank to a spawn point when y leaves ±1.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : Photon.MonoBehaviour {

    public float speed;

    public Joystick joystick;
    private Rigidbody rig;

	void Start () {
        if (!photonView.isMine) {
            Destroy(this);
        }else{
            joystick=GameObject.FindGameObjectWithTag("joystick").GetComponent<Joystick>();
            joystick.fireController = gameObject.GetComponent<FireController>();
            rig = GetComponent<Rigidbody>();

            if (Connect.connectOBJ.myPowerCard == 0) speed += 2;
        }
	}

    void FixedUpdate() {

        if (transform.position.y <= -1.5f || transform.position.y >= 1.5f)
        {
            transform.position = Connect.connectOBJ.getRandomPosition(0).position;
        }

        Vector3 movement = joystick.position;

        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            movement = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        }

        if (movement.magnitude > 0)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(-movement.y, 0, movement.x));
        }

        Vector3 force = speed * transform.right * movement.magnitude;
        // Subtracting the current velocity makes the VelocityChange force set the planar velocity
        // directly. For example, speed 5 with a half-deflected stick gives 2.5 along
        // transform.right.
        force -= rig.velocity;
        force.y = 0;
        rig.AddForce(force, ForceMode.VelocityChange);
    }
}
