/*
 * Shows the player's name, level, level progress and coins; account type 0 sees only the name. The
 * static topbar reference lets other panels refresh it after purchases.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour {

    public Text nickname;
    public Text coins;
    public Text level;
    public Text levelNum;
    public Slider levelProgress;
    public Image levelProgImage;

    public static TopBar topbar;

	void Start () {
        updateUI();
        topbar = this;
    }
	
	public void updateUI()
    {
        nickname.text = Connect.connectOBJ.nickname;
        if (Connect.connectOBJ.type == 0)
        {
            level.transform.parent.gameObject.SetActive(false);
            coins.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            level.text = "Level";
            levelNum.text = Connect.connectOBJ.getLevel().ToString();

            float progress = Connect.connectOBJ.getLevelProgress();
            Color col = Color.white;
            // The bar colour goes from red to yellow over progress 0 to 0.5 and from yellow to
            // green over 0.5 to 1. For example, 0.25 lands halfway between red and yellow.
            if (progress < 0.5f) col = Color.Lerp(Color.red, Color.yellow, progress * 2);
            if (progress >= 0.5f) col = Color.Lerp(Color.yellow, Color.green, (progress - 0.5f) * 2);
            col.a = 0.7f;
            levelProgImage.color = col;

            levelProgress.value = progress;

            coins.text = "Coins: " + (Connect.connectOBJ.cns - 27).ToString();
        }
    }
}
