/*
 * Runs the shop for weapons, tank types and power cards, and removes itself for account type 0.
 * Rental expiries are stored as yyyyMMddHH integers and compared with the current UTC hour in the
 * same format, so a later hour is always a larger number. Buy handlers parse a comma-separated
 * button argument, charge coins through addCns, save with updAsi, then refresh the top bar and the
 * visible screen. changeScreen animates between screen panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopPanel : MonoBehaviour {

    public Text[] weapons_count;
    public Text[] tanks_text;
    public Text[] powers_text;

    public GameObject[] screens;
    public int lastScreen;
    public int nowScreen;

    void Start() {

        if (Connect.connectOBJ.type == 0)
        {
            Destroy(this.gameObject);
        }
        else
        {

            // Saved selections are restored, then fall back to tank 0 or to no power card (-1) if
            // their rental has expired.
            Connect.connectOBJ.myTankType = PlayerPrefs.GetInt("myTankType", 0);
            Connect.connectOBJ.myPowerCard = PlayerPrefs.GetInt("myPowerCard", -1);

            int time = int.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHH"));
            if (Connect.connectOBJ.tanks[Connect.connectOBJ.myTankType] < time)
            {
                Connect.connectOBJ.myTankType = 0;
            }

            if (Connect.connectOBJ.myPowerCard != -1 && Connect.connectOBJ.powers[Connect.connectOBJ.myPowerCard] < time)
            {
                Connect.connectOBJ.myPowerCard = -1;
            }

            updateTankPrev();
        }

    }

    public void changeScreen(int id)
    {
        UiAudioManger.UAM.play(0);

        screens[id].SetActive(true);
        screens[id].GetComponent<Animation>()["popup"].speed = -1;
        screens[id].GetComponent<Animation>()["popup"].time = screens[id].GetComponent<Animation>()["popup"].length;
        screens[id].GetComponent<Animation>().Play();

        screens[lastScreen].GetComponent<Animation>()["popup"].speed = 1;
        screens[lastScreen].GetComponent<Animation>().Play();
        // lastScreen advances only when the deactivation runs, after the closing clip's length.
        Invoke("deActiveScreen", screens[lastScreen].GetComponent<Animation>()["popup"].length);

        nowScreen = id;

        updateScreen(nowScreen);
    }

    private void deActiveScreen()
    {
        screens[lastScreen].SetActive(false);
        lastScreen = nowScreen;
    }

    public void buyWeapon(string data)
    {
        // data has the form "id,price,count". For example, "2,50,10" adds 10 shots of weapon 2 for
        // 50 coins, but only if addCns returns true.
        string[] splData = data.Split(new char[] { ',' });

        int weaponID = int.Parse(splData[0]);
        int price = int.Parse(splData[1]);
        int shotN = int.Parse(splData[2]);

        if (Connect.connectOBJ.addCns(-price))
        {
            UiAudioManger.UAM.play(2);
            Connect.connectOBJ.weapons[weaponID] += shotN;
            Connect.connectOBJ.updAsi();

            TopBar.topbar.updateUI();
            updateScreen(nowScreen);
        }

    }

    public void buyTank(string data)
    {
        string[] splData = data.Split(new char[] { ',' });

        int weaponID = int.Parse(splData[0]);
        int price = int.Parse(splData[1]);
        int day = int.Parse(splData[2]);

        int time = int.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHH"));
        // Tank 0 is always owned; other tanks count as owned until their expiry hour has passed.
        bool ok = (Connect.connectOBJ.tanks[weaponID] >= time || weaponID == 0);
        if (!ok && Connect.connectOBJ.addCns(-price))
        {
            UiAudioManger.UAM.play(2);
            // The expiry is the current UTC hour plus day days, in the same integer format.
            Connect.connectOBJ.tanks[weaponID] = int.Parse(System.DateTime.UtcNow.AddDays(day).ToString("yyyyMMddHH"));
            Connect.connectOBJ.updAsi();

            TopBar.topbar.updateUI();
            ok = (Connect.connectOBJ.tanks[weaponID] >= time || weaponID == 0);
        }

        if (ok)
        {
            UiAudioManger.UAM.play(0);

            // Choosing the tank already in use switches back to tank 0, so the button toggles.
            if (Connect.connectOBJ.myTankType == weaponID) weaponID = 0;

            Connect.connectOBJ.myTankType = weaponID;
            PlayerPrefs.SetInt("myTankType", weaponID);

            updateTankPrev();
        }

        updateScreen(nowScreen);
    }

    public void buyPower(string data)
    {
        string[] splData = data.Split(new char[] { ',' });

        int weaponID = int.Parse(splData[0]);
        int price = int.Parse(splData[1]);
        int day = int.Parse(splData[2]);

        int time = int.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHH"));
        bool ok = (Connect.connectOBJ.powers[weaponID] >= time);
        if (!ok && Connect.connectOBJ.addCns(-price))
        {
            UiAudioManger.UAM.play(2);
            Connect.connectOBJ.powers[weaponID] = int.Parse(System.DateTime.UtcNow.AddDays(day).ToString("yyyyMMddHH"));
            Connect.connectOBJ.updAsi();

            TopBar.topbar.updateUI();
            ok = (Connect.connectOBJ.powers[weaponID] >= time);
        }

        if (ok)
        {
            UiAudioManger.UAM.play(0);

            // Power cards toggle the same way, with -1 meaning none.
            if (Connect.connectOBJ.myPowerCard == weaponID) weaponID = -1;

            Connect.connectOBJ.myPowerCard = weaponID;
            PlayerPrefs.SetInt("myPowerCard", weaponID);
        }

        updateScreen(nowScreen);
    }

    private void updateScreen(int index)
    {
        if (index == 1)
        {
            for (int a = 0; a < weapons_count.Length; a++)
            {
                // Label a shows the count for weapon a+1, skipping weapon 0, which has unlimited
                // ammo.
                weapons_count[a].text ="YOU HAVE "+ Connect.connectOBJ.weapons[a + 1] + " SHOT";
            }
        }
        else if (index == 2)
        {
            int time = int.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHH"));
            for (int a = 0; a < tanks_text.Length; a++)
            {
                // Labels read BUY for expired rentals and USE for owned ones, and the current
                // selection reads USED; tank 0 never shows BUY.
                tanks_text[a].text = (a != 0 && Connect.connectOBJ.tanks[a]<time)?"BUY":"USE";
                if (Connect.connectOBJ.myTankType == a) tanks_text[a].text = "USED";
            }
        }
        else if (index == 3)
        {
            int time = int.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHH"));
            for (int a = 0; a < powers_text.Length; a++)
            {
                powers_text[a].text = (Connect.connectOBJ.powers[a] < time) ? "BUY" : "USE";
                if (Connect.connectOBJ.myPowerCard == a) powers_text[a].text = "USED";
            }
        }
    }

    private void updateTankPrev()
    {
        GameObject prevsHolder = GameObject.Find("TanksPreview");
        for (int a = 0; a < prevsHolder.transform.childCount; a++)
        { 
            prevsHolder.transform.GetChild(a).gameObject.SetActive(false);
        }

        // Only the preview child at the selected tank index is left active.
        prevsHolder.transform.GetChild(Connect.connectOBJ.myTankType).gameObject.SetActive(true);
    }
}
