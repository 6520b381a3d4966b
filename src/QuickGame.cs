/*
 * Starts a quick game through connectToMap with map -1: free-for-all, team deathmatch, or -1 as
 * the game type too.
 */
using UnityEngine;

public class QuickGame : MonoBehaviour {
    public void qucikSingle () {
        Connect.connectOBJ.connectToMap(-1, (int)Connect.GameType.FreeForAll);
    }
    public void quickTeam () {
        Connect.connectOBJ.connectToMap(-1, (int)Connect.GameType.TeamDeathMatch);
    }
    public void quick () {
        Connect.connectOBJ.connectToMap(-1, -1);
    }
}
