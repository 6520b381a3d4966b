/*
 * Applies damage and healing to a tank, a training target or a robot, and handles death. Player
 * tanks take damage only on the owning client and update the shared life bar in Connect. On death
 * they broadcast showBExplosion to all clients, where the owner reports its death and the
 * shooter's client scores the kill. Training targets and robots skip networking and destroy
 * themselves locally when health reaches zero.
 */
using UnityEngine;

public class HealthSystem : Photon.MonoBehaviour {

    public float health = 100;
    public GameObject bexplosion;
    public bool isFake;
    public bool isRobo;
    public float shield = 1; 
    RectTransform lifeRect;
    bool isActiveH = true;
    int lastShotOwnerID;

	/// <summary>
	/// Returns true only on the hit that kills. Training and robot objects are dispatched before
	/// the ownership check, so they take damage on any client.
	/// </summary>
	public bool addDamage(int amount,int shotOwnerID)
	{	
        if (isFake)
            return fakeAddDamage(amount);
        if (isRobo)
            return roboAddDamage(amount, shotOwnerID);
		if(!photonView.isMine || !isActiveH)
			return false;
        // The division is by the float shield, so 20 damage with shield 2 removes 10, and power
        // card 4 then gives back 5.
        health -= amount/shield;
        if (Connect.connectOBJ.myPowerCard == 4)
        {
            health += 5;
        }
		health = Mathf.Max(health,0);
		// Health runs from 0 to 100, so health/100 is the life bar's width fraction.
		Connect.connectOBJ.lifeRect.anchorMax = new Vector2(health/100,1);
		if(health<1)
		{
			// Clearing isActiveH first makes later hits return false, so the death is reported
			// once even while power card 2 delays the explosion by 5 seconds.
			isActiveH = false;
            lastShotOwnerID = shotOwnerID;
            if (Connect.connectOBJ.myPowerCard == 2)
            {
                Invoke("sendRPCBExplosion",5);
            }
            else
            {
                sendRPCBExplosion();
            }
			Vibration.vibrate(200);
			return true;
		}
		Vibration.vibrate(100);
        DamageUI.damaged = true;
		return false;
	}

    public void addHealth(int amount)
    {
        health = Mathf.Min(100,health+amount);
        Connect.connectOBJ.lifeRect.anchorMax = new Vector2(health / 100, 1);
    }

    bool roboAddDamage(int amount, int shotOwnerID)
    {
        if (!isActiveH)
            return false;
        // Robots ignore shield and power cards.
        health = Mathf.Max(health - amount, 0);
        if(health == 0)
        {
            Instantiate(bexplosion, transform.position + new Vector3(0, 1), Quaternion.identity);
            // Robot shots pass -1 as the owner, and realStart stops the kill score, so neither
            // case counts as a kill.
            if (shotOwnerID != -1 && !Connect.connectOBJ.realStart)
            {
                ScoreSystem.kill();
            }
            Destroy(gameObject);
            isActiveH = false;
            Connect.connectOBJ.MakeNewRobo();
            return true;
        }
        return false;

    }

    bool fakeAddDamage(int amount)
    {
        health = Mathf.Max(health - amount, 0);
        if (health == 0)
        {
            Instantiate(bexplosion, transform.position + new Vector3(0, 1), Quaternion.identity);
            // The text after the dash in the object's name is the next tutorial step, so
            // "Target-2" shows the change-weapon popup.
            GameObject.Find("TrainingCT").GetComponent<TrainingController>().changeEvent(int.Parse(gameObject.name.Split('-')[1]));
            Destroy(gameObject);
            return true;
        }
        return false;
    }

    void sendRPCBExplosion()
    {
        photonView.RPC("showBExplosion",PhotonTargets.All,lastShotOwnerID);
    }

    [PunRPC]
    public void showBExplosion(int shotOwnerID)
    {
        Instantiate(bexplosion,transform.position + new Vector3(0, 1), Quaternion.identity);
        if (photonView.isMine)
        {
            ScoreSystem.died();
            Connect.connectOBJ.killedBy = shotOwnerID;
            Invoke("killTankAfter", 0.1f);
        }
        else
        {
            if (PhotonNetwork.player.ID == shotOwnerID)
            {
                ScoreSystem.kill();
                if (Connect.connectOBJ.myPowerCard == 5)
                {
                    Connect.connectOBJ.myTank.GetComponent<HealthSystem>().addHealth(20);
                }
            }
        }
    }

    void killTankAfter()
    {
        Connect.connectOBJ.killMyTank();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Danger")
        {
            // Touching a "Danger" trigger deals damage beyond any health, enough to kill whatever
            // the power card.
            addDamage(int.MaxValue, PhotonNetwork.player.ID);
        }
    }
}
