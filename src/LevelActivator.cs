/*
 * Shows its object only when the player's level reaches requiredLevel, or only when it does not if
 * negative is set.
 */
using UnityEngine;

public class LevelActivator : MonoBehaviour {
    public int requiredLevel;
    public bool negative;
	// Use this for initialization
	void Start () {
        if (requiredLevel <= Connect.connectOBJ.getLevel())
        {
            gameObject.SetActive(!negative);
            return;
        }
        gameObject.SetActive(negative);
	}
}
