using UnityEngine;
using UnityEngine.UI;

public class ChangeWeapon : MonoBehaviour {

    public int nowType;
    public Text count;

    void Start()
    {
        updateCount();
    }

    // Steps to the next weapon type with shots left; type 0 is endless.
    public void change()
    {
        UiAudioManger.UAM.play(0);
        int[] weapons = Connect.connectOBJ.weapons;
        for (int i = 1; i <= weapons.Length; i++)
        {
            int type = (nowType + i) % weapons.Length;
            if (type == 0 || weapons[type] > 0)
            {
                nowType = type;
                break;
            }
        }
        updateCount();
    }

    public void updateCount()
    {
        if (nowType != 0 && Connect.connectOBJ.weapons[nowType] <= 0)
        {
            nowType = 0;
        }
        count.text = nowType == 0 ? "∞" : Connect.connectOBJ.weapons[nowType].ToString();
    }
}
