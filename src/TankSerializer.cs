/*
 * Sets up a networked tank's colours and team marker from its owner's custom properties, and
 * relays shots through Photon serialization. The owner calls shotActive, which fires locally and
 * leaves the shot pending. The next OnPhotonSerializeView write sends it once, and remote copies
 * replay it through FireController.
 */
using UnityEngine;

public class TankSerializer : Photon.MonoBehaviour, IPunObservable {

    public Renderer turret;
    public Renderer turretMD;
    public Renderer body;
    public int powerCard = -1;
    int shotType = -1;
    public Renderer teamColor;
    public Material redColor;
    public Material blueColor;
    public Transform particals;
    FireController fireC;
    Quaternion turretRotation;

	// Use this for initialization
	void Start () 
    {
        Vector3 col = (Vector3)photonView.owner.customProperties["Color"];
        body.material.color = new Color(col.x,col.y,col.z);
        turret.material.color = body.material.color;
        if(turret.materials.Length > 1)
            turret.materials[1].color = turret.material.color;
        if (turretMD != null)
            turretMD.material = turret.material;
        particals.GetComponent<ParticleSystem>().startColor = new Color(col.x, col.y, col.z, 0.4f);
        particals.GetComponent<Light>().color = new Color(col.x, col.y, col.z);
        particals.gameObject.SetActive(true);
        powerCard = (int)(photonView.owner.customProperties["powerCard"]);
        // Team 0 gets the red material and any other value gets blue. The marker is shown only in
        // team deathmatch.
        if (((int)photonView.owner.customProperties["team"]) == 0)
        {
            teamColor.material = redColor;
        }
        else
        {
            teamColor.material = blueColor;
        }
        if (Connect.connectOBJ.nowGameType == (int)Connect.GameType.TeamDeathMatch)
        {
            teamColor.gameObject.SetActive(true);
        }
        fireC = GetComponent<FireController>();
        // Copies owned by other players lose their Rigidbody, so local physics does not move them.
        if(!photonView.isMine)
            Destroy(GetComponent<Rigidbody>());
	}


    public void shotActive(Quaternion rotation,int type = -1)
    {
        // With the default type of -1, the shot fires locally but is never sent, since -1 means
        // nothing is pending.
        shotType = type;
        turretRotation = rotation;
        fireC.addShot(rotation, shotType);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Reader and writer must keep the same order: an int every time, then a rotation only
            // when that int is not -1.
            stream.SendNext(shotType);
            if (shotType != -1)
            {
                stream.SendNext(turretRotation);
                // Resetting after writing means each shot goes out in exactly one update.
                shotType = -1;
            }
        }
        else
        {
            shotType = (int)stream.ReceiveNext();
            if(shotType != -1)
            {
                fireC.addShot((Quaternion)stream.ReceiveNext(), shotType);
            }
        }
    }
}
