/*
 * Aims and fires a tank's turret. On the owning client, Shot raycasts the tapped screen point and
 * turns the turret toward it. It refuses to fire if the muzzle area is blocked; otherwise it
 * passes the rotation and the selected weapon type to TankSerializer, spends ammo and starts the
 * reload timer. addShot is the spawn side: it applies a given rotation and instantiates the muzzle
 * flash and projectiles for the weapon type. Update forces the turret back to the last kept
 * rotation every frame.
 */
using UnityEngine;

public class FireController : Photon.MonoBehaviour {

    public float reloadTime = 0.4f;
    public float firePosTranZ = -1.2f;

    public Transform firePosition;
    public Transform turret;

    public GameObject sFire;
    public GameObject shot;
    public GameObject mine;
    public GameObject laser;

    private ChangeWeapon CW;

    /// <summary>
    /// Only a clear shot or addShot updates this, so an aim that was refused is undone on the next
    /// Update.
    /// </summary>
    private Quaternion lastTurretRotation;
    private Animation anim;
    private TankSerializer tankS;

    private Rigidbody rig;

    private bool focusStatusP = true;

    private bool loaded = true;

	void Start () {
        lastTurretRotation = turret.rotation;
        anim = GetComponent<Animation>();

        tankS = GetComponent<TankSerializer>();

        if (photonView.isMine)
        {
            CW = GameObject.Find("WeaponType").GetComponent<ChangeWeapon>();
            rig = GetComponent<Rigidbody>();
        }

        // Power card 1 shortens the reload, for example from the default 0.4 s to 0.3 s.
        if(Connect.connectOBJ.myPowerCard==1) reloadTime-=0.1f;
	}

    public void Shot(Vector3 screenPosition)
    {
        if (photonView.isMine && loaded)
        {
            Ray ray = Camera.main.ScreenPointToRay(screenPosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                // Taking the direction from the hit point to the turret, mapping (x,z) to (-z,x)
                // and flattening it rotates that direction 90 degrees about y before LookRotation
                // uses it.
                Vector3 targetPoint = turret.position - hit.point;
                float tmp = targetPoint.z;
                targetPoint.z = targetPoint.x;
                targetPoint.x = -tmp;
                targetPoint.y = 0;
                turret.rotation = Quaternion.LookRotation(targetPoint);

                // Layer mask 1 tests only the Default layer, at a point firePosTranZ along the
                // muzzle's local z. A hit returns before the rotation is kept or the gun is
                // unloaded.
                if(Physics.CheckSphere(firePosition.TransformPoint(0, 0, firePosTranZ), 0.3f,1))
                {
                    return;
                }

                lastTurretRotation = turret.rotation;
            }

            // The shot is still sent when the ray misses; it then uses the rotation Update last
            // restored.
            tankS.shotActive(turret.rotation,CW.nowType);
            // Type 0 has unlimited ammo; every other type deducts one shot from the shared weapons
            // array.
            if (CW.nowType != 0) Connect.connectOBJ.weapons[CW.nowType]--;

            CW.updateCount();

            loaded = false;
            Invoke("reload",reloadTime);
        }
    }
	
	void Update () {
        turret.rotation = lastTurretRotation;
	}

    private void reload()
    {
        loaded = true;
    }

    /// <summary>
    /// Losing focus clears the flag at once, but regaining focus restores it only after one second;
    /// addShot ignores shots while the flag is false.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            Invoke("returnFocus", 1);
        }
        else
        {
            focusStatusP = focusStatus;
        }
    }

    private void returnFocus()
    {
        focusStatusP = true;
    }

    public void addShot(Quaternion TRrotation,int type=0)
    {
        if (!focusStatusP) return;

        lastTurretRotation = TRrotation;
        turret.rotation = lastTurretRotation;
        if (anim != null) {
            anim.Stop();
            anim.Play();
        }

        // Mines (4) and lasers (6) get no muzzle flash.
        if(type!=4 && type!=6) Instantiate(sFire,firePosition.position,firePosition.rotation);

        if (type == 0)
        {
            ShotMotion shot = Instantiate(this.shot, firePosition.position, firePosition.rotation).GetComponentInChildren<ShotMotion>();
            shot.owner = photonView.owner;
        }
        else if (type == 1)
        {
            ShotMotion shot = Instantiate(this.shot, firePosition.position, firePosition.rotation).GetComponentInChildren<ShotMotion>();
            shot.numOfRef = 1;
            shot.owner = photonView.owner;
        }
        else if (type == 2)
        {
            // Type 2 fires a three-shot spread at -15, 0 and +15 degrees.
            ShotMotion shot = Instantiate(this.shot, firePosition.position, firePosition.rotation * Quaternion.Euler(0,-15,0)).GetComponentInChildren<ShotMotion>();
            shot.owner = photonView.owner;

             shot = Instantiate(this.shot, firePosition.position, firePosition.rotation).GetComponentInChildren<ShotMotion>();
             shot.owner = photonView.owner;

             shot = Instantiate(this.shot, firePosition.position, firePosition.rotation * Quaternion.Euler(0, 15, 0)).GetComponentInChildren<ShotMotion>();
             shot.owner = photonView.owner;
        }
        else if (type == 3)
        {
            ShotMotion shot = Instantiate(this.shot, firePosition.position, firePosition.rotation ).GetComponentInChildren<ShotMotion>();
            shot.owner = photonView.owner;
            shot.speed = 40;
            shot.damage = 30;
        }
        else if (type == 4)
        {
            // Mines are dropped under the tank at fixed height 0.3 with no rotation. They carry
            // ShotMotion on the root rather than on a child.
            ShotMotion shot = Instantiate(mine, new Vector3(transform.position.x, 0.3f, transform.position.z) , Quaternion.identity).GetComponent<ShotMotion>();
            shot.owner = photonView.owner;
        }
        else if (type == 5)
        {
            ShotMotion shot = Instantiate(this.shot, firePosition.position, firePosition.rotation).GetComponentInChildren<ShotMotion>();
            // Type 5 turns on the third child of the projectile's parent; the shot is slow (speed
            // 10) but deals 40 damage.
            shot.transform.parent.GetChild(2).gameObject.SetActive(true);
            shot.owner = photonView.owner;
            shot.speed = 10;
            shot.damage = 40;
        }
        else if (type == 6)
        {
            ShotMotion shot = Instantiate(laser, firePosition.position, firePosition.rotation).GetComponent<ShotMotion>();
            shot.owner = photonView.owner;
        }
    }
}
