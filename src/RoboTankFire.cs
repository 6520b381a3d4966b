/*
 * Aims a robot's turret at the target picked by RoboTankMove. It fires local shots with no owner,
 * in the robot's colour, whenever a ray toward the target first hits a player or a danger object.
 * A random reload of 0.3 to 0.6 seconds sets the firing rate.
 */
using UnityEngine;

public class RoboTankFire : Photon.MonoBehaviour {


    Animation anim;
    public Transform turret;
    public GameObject sFire;
    public GameObject shot;
    public Transform firePosition;
    public GameObject target;
    public Color myRoboColor;
    Quaternion lastTurretRotation;

    bool loaded = true;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
        lastTurretRotation = turret.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Connect.connectOBJ.matchStarted)
            return;
        if (target == null)
            return;
        Vector3 vec = (target.transform.position - transform.position);
        RaycastHit hit;
        // A ray that hits nothing leaves hit.collider null, and the turret keeps its last aim.
        bool isDidHit = Physics.Raycast(transform.position,vec,out hit);
        // Swapping x and z and negating one turns the flat direction 90 degrees about Y, so
        // (1,0,0) becomes (0,0,-1). The turret's rotation is therefore a quarter turn from the
        // target direction.
        float tmp = vec.z;
        vec.z = -vec.x;
        vec.x = tmp;
        vec.y = 0;
        if (isDidHit && (hit.collider.tag == "Player" || hit.collider.tag == "Danger"))
        {
            turret.rotation = Quaternion.LookRotation(vec);
            lastTurretRotation = turret.rotation;
            if (loaded)
                fakeShot();
        }
        else
        {
            turret.rotation = lastTurretRotation;
        }
    }

    void fakeShot()
    {
        loaded = false;
        // Stopping first makes the firing animation restart from the beginning on every shot.
        anim.Stop();
        anim.Play();
        Instantiate(sFire, firePosition.position, firePosition.rotation);
        ShotMotion sh= Instantiate(shot, firePosition.position, firePosition.rotation).GetComponentInChildren<ShotMotion>();
        // A null owner makes ShotMotion use roboColor and report -1 as the shooter.
        sh.owner = null;
        sh.roboColor = myRoboColor;
        Invoke("reload", Random.Range(0.3f, 0.6f));
    }

    void reload()
    {
        loaded = true;
    }
}
