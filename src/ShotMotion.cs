/*
 * Moves a shot by pushing its parent along a fixed velocity and bounces it off walls numOfRef
 * times. On a player hit, or when the bounces run out, it shows an explosion, deals damage and
 * destroys itself. ptype picks the kind: 0 is a coloured projectile, 1 a heavy shot armed after
 * one second, and 2 a fading line that lives 0.3 seconds. Only the client that owns the hit tank
 * applies damage, so each hit counts once; shots with no owner come from robots.
 */
using UnityEngine;

public class ShotMotion : Photon.MonoBehaviour {

    public GameObject sexplosion;
    public GameObject bexplosion;
    public float speed = 10;
    public GameObject Capsule;
    public GameObject Particals;
    public int damage = 20;
    public int numOfRef = 1;
    public PhotonPlayer owner;
    public Color roboColor;

    Vector3 velocity;
    bool destroyed = false;
    Color userColor;

    public int ptype;

    void Start()
    {
        // Players carry their colour as a Vector3 in the "Color" custom property.
        if(owner != null)
        {
            Vector3 oc = (Vector3)owner.customProperties["Color"];
            userColor = new Color(oc.x, oc.y, oc.z);
        }
        else
        {
            userColor = roboColor;
        }
        if(ptype == 0)
        {
            Capsule.GetComponent<Renderer>().material.color = userColor;
            Color tmp = userColor;
            tmp.a = 0.39f;
            Particals.GetComponent<ParticleSystem>().startColor = tmp;
        }
        if (ptype == 1)
        {
            Capsule.GetComponent<Renderer>().material.color = userColor;
            // destroyed also acts as a disarm flag here, so collisions are ignored until turnOn
            // enables the box collider.
            destroyed = true;
            Invoke("turnOn", 1);
        }
        if(ptype == 2)
        {
            userColor.a = 0.5f;
            GetComponent<LineRenderer>().material.SetColor("_TintColor", userColor);
            Invoke("destroyObj", 0.3f);
        }
        if (transform.parent != null)
            velocity = transform.parent.forward * speed;
    }

    void turnOn()
    {
        destroyed = false;
        GetComponent<BoxCollider>().enabled = true;
    }

	void FixedUpdate () 
    {
        if(transform.parent != null)
            transform.parent.position += velocity * Time.fixedDeltaTime;
        if(ptype == 2)
        {
            // Alpha falls by 2 per second from 0.5, so it reaches zero after 0.25 seconds, just
            // before destroyObj runs at 0.3.
            userColor.a -= Time.deltaTime*2;
            GetComponent<LineRenderer>().material.SetColor("_TintColor", userColor);
        }
	}

    void OnCollisionEnter(Collision coll)
    {
        if (destroyed)
            return;
        if (coll.collider.tag != "Shot")
        {
            // The hit logic runs before the bounce count drops. With numOfRef 1, the first wall
            // reflects the shot and the second wall explodes it.
            OnTriggerEnter(coll.collider);
            if (numOfRef == 0 || coll.collider.tag == "Player")
                return;
            ContactPoint a = coll.contacts[0];
            velocity = Vector3.Reflect(velocity,a.normal);
            transform.parent.rotation = Quaternion.LookRotation(velocity);
            numOfRef--;
        }
    }

    public void OnTriggerEnter(Collider other)
    {


        if (destroyed || other.tag == "Danger")
            return;

        if (numOfRef == 0 || other.tag == "Player")
        {
            if (ptype == 1)
            {
                Instantiate(bexplosion, transform.position, Quaternion.identity);
            }
            else if(ptype == 0)
            {
                Instantiate(sexplosion, transform.position, Quaternion.identity);
            }
            velocity = new Vector3(0, 0, 0);
            // With the default damage of 20, a shooter holding power card 3 deals 25.
            if (other.tag == "Player" && other.GetComponent<PhotonView>().isMine)
            {
                // Shooter power card 3 adds 5 damage to each hit.
                int power = owner != null && (int)owner.customProperties["powerCard"] == 3 ? 5 : 0;
                if (Connect.connectOBJ.nowGameType == (int)Connect.GameType.TeamDeathMatch && Connect.connectOBJ.realStart)
                {
                    // In team mode damage only lands on a different team, or from a robot.
                    if (owner == null || ((int)PhotonNetwork.player.customProperties["team"]) != ((int)owner.customProperties["team"]))
                        other.GetComponent<HealthSystem>().addDamage(damage + power, owner != null ? owner.ID : -1);
                }
                else
                {
                    // A line shot fired by the local player does not damage a local object whose
                    // name lacks "RoboTank".
                    if(!(ptype == 2 && owner != null && owner.isLocal && !other.name.Contains("RoboTank")))
                        other.GetComponent<HealthSystem>().addDamage(damage + power, owner != null ? owner.ID : -1);
                }
            }
            // Removing the renderer, rigidbody and sphere collider hides the shot and stops its
            // physics while the explosion plays during the 0.4 second delay.
            if (transform.GetComponent<MeshRenderer>() != null)
            {
                Destroy(transform.GetComponent<MeshRenderer>());
                Destroy(transform.GetComponent<Rigidbody>());
                Destroy(transform.GetComponent<SphereCollider>());
            }
            Invoke("destroyObj",0.4f);
            // Line shots stay live, so they can still hit more targets before destroyObj runs.
            if(ptype != 2)
                destroyed = true;
        }
    }

    void destroyObj()
    {
        // The parent is destroyed when present, since it carries the motion.
        if (transform.parent == null)
            Destroy(transform.gameObject);
        else
            Destroy(transform.parent.gameObject);
    }
}
