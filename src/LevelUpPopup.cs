/*
 * Shows a level-up popup with the player's level and earned coins, plus a Facebook share option.
 * Start caches the object statically and hides it. showPopup reactivates it, so OnEnable refreshes
 * the texts, and plays the "popup" clip backwards to open it. hide plays the clip forwards and
 * then disables the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System; 
public class LevelUpPopup : MonoBehaviour
{

    public static GameObject levelUpGO;
    public Text clevel;
    public Text coins;
    public GameObject shareBtn;
    void OnEnable()
    {
        clevel.text = Connect.connectOBJ.getLevel().ToString();

        coins.text = "You have earned <color=yellow>" + Connect.connectOBJ.addedCoins + "</color> coins!";
        if (FB.IsLoggedIn)
        {
            shareBtn.SetActive(true);
        }
    }
    void Start()
    {
        levelUpGO = gameObject;
        levelUpGO.SetActive(false);
    }
    public static void showPopup()
    {
        // Requires Start to have run, since levelUpGO is only set there.
        levelUpGO.SetActive(true);
        levelUpGO.GetComponent<Animation>()["popup"].speed = -1;
        // Starting at the clip's end with speed -1 makes the opening the reverse of the closing.
        levelUpGO.GetComponent<Animation>()["popup"].time = levelUpGO.GetComponent<Animation>()["popup"].length;
        levelUpGO.GetComponent<Animation>().Play();
    }
    public void hide()
    {
        UiAudioManger.UAM.play(0);
        gameObject.GetComponent<Animation>()["popup"].speed = 1;
        gameObject.GetComponent<Animation>().Play();
        // Waits the full clip length so the object is disabled only after the closing animation
        // finishes.
        Invoke("deActive", levelUpGO.GetComponent<Animation>()["popup"].length);
    }
    void deActive()
    {
        gameObject.SetActive(false);
    }
    public void share()
    {
        FB.FeedShare(
          string.Empty, new Uri("http://www.game-site.example/"), "Play Now Tank Box", "Great online game, play with friends", "I did it now and now i'm in level " + clevel.text + " in Tank Box, and i get " + Connect.connectOBJ.addedCoins + " coin for free :D , play it now with me ;)", new Uri("http://www.game-site.example/images/fbshare.png"),
          string.Empty, null);
    }
}
