/*
 * Drives a robot tank that moves along its local right axis while there is room ahead. When
 * blocked, it turns a quarter turn toward the side with more room. Once a second it looks for a
 * visible player on layer 8 within 100 units and hands it to RoboTankFire as the target. Seeing a
 * player slows it from speed 5 to 2.
 */
using UnityEngine;

public class RoboTankMove : MonoBehaviour {
    public float speed = 4;

    bool move = true;

    public GameObject teamColor;

    GameObject target;
    public Renderer turret;
    public Renderer body;
    public GameObject particals;
    bool seePlayer;
    bool collided;
    Quaternion neededRotation;
    RoboTankFire myRoboTankFire;
    Rigidbody myRigidBody;

    // Use this for initialization
    void Start()
    {
        if (Connect.connectOBJ.nowGameType == (int)Connect.GameType.TeamDeathMatch)
        {
            teamColor.SetActive(true);
        }
        // The components of insideUnitSphere lie in -1..1, so shifting and halving gives a random
        // colour with each channel in 0..1.
        Vector3 col = (Random.insideUnitSphere + Vector3.one) / 2;
        body.material.color = new Color(col.x,col.y,col.z);
        turret.material.color = body.material.color;
        particals.GetComponent<ParticleSystem>().startColor = new Color(col.x,col.y,col.z,0.4f);
        particals.GetComponent<Light>().color = body.material.color;
        particals.gameObject.SetActive(true);
        myRoboTankFire = GetComponent<RoboTankFire>();
        myRigidBody = GetComponent<Rigidbody>();
        InvokeRepeating("getMyTarget",1,1);
        neededRotation = transform.rotation;
        myRoboTankFire.myRoboColor = body.material.color;
    }

    void FixedUpdate()
    {
        if(Connect.connectOBJ.realStart)
        {
            // Once realStart is set, each physics step deals 100 damage, which destroys the robot
            // on the first step without a kill score.
            GetComponent<HealthSystem>().addDamage(100, PhotonNetwork.player.ID);
        }
        if(!seePlayer)
        {
            speed = 5;
        }
        else
        {
            speed = 2;
        }
        move = false;
        RaycastHit hit;
        Physics.Raycast(transform.position, transform.right, out hit);
        // When the ray hits nothing, the hit keeps its default distance of 0, so the robot stops
        // and turns as if blocked.
        if (hit.distance > 3.5F)
        {
            move = true;
        }
        if(move)
        {
            // Subtracting the current velocity and zeroing y makes the velocity change set the
            // horizontal speed to exactly speed along right, and leaves vertical motion to
            // physics.
            Vector3 vec = (speed * transform.right);
            vec -= myRigidBody.velocity;
            vec.y = 0;
            myRigidBody.AddForce(vec, ForceMode.VelocityChange);
        }
        else if (Quaternion.Angle(transform.rotation, neededRotation) < 1)
        {
            RaycastHit hitF;
            Physics.Raycast(transform.position, transform.forward, out hitF);
            RaycastHit hitB;
            Physics.Raycast(transform.position, transform.forward*-1, out hitB);
            // With 10 units clear behind and 4 ahead, diff is 6 and the robot turns +90 degrees.
            float diff = hitB.distance - hitF.distance;
            if (diff > 0)
            {
                neededRotation *= Quaternion.Euler(0, 90, 0);
            }
            else
            {
                neededRotation *= Quaternion.Euler(0, -90, 0);
            }
        }
        // A blocked robot adds the next 90 degree step only once the body has finished the last
        // one; the Lerp smooths the body toward it.
        transform.rotation = Quaternion.Lerp(transform.rotation,neededRotation,Time.deltaTime*8);
    }

    void getMyTarget()
    {
        Collider[] hitPlayers =  Physics.OverlapSphere(transform.position, 100, 1 << 8);
        seePlayer = false;
        for (int i = 0; i < hitPlayers.Length; i++)
        {
            // target is overwritten by each candidate, but RoboTankFire only gets the first one
            // that a ray reaches directly. If none is visible, its previous target stays.
            target = hitPlayers[i].gameObject;
            Vector3 vec = (target.transform.position - transform.position);
            RaycastHit hit;
            if(Physics.Raycast(transform.position, vec, out hit))
            {
                if(hit.collider.tag == "Player")
                {
                    seePlayer = true;
                    myRoboTankFire.target = target;
                    break;
                }
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        collided = true;
    }

    void OnCollisionExit(Collision collision)
    {
        collided = false;
    }
}
