using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew through the host, with a new web server.</summary>
public abstract class GameTest : System.IDisposable
{
    protected GameTest()
    {
        FB.LogOut();
        Host.Start();
    }

    /// <summary>No script threw along the way.</summary>
    public void Dispose() { Assert.Empty(Engine.errors); }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Assert.Equal("", Host.Run(line));
    }

    protected static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
    protected static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    protected static Connect Hub { get { return Connect.connectOBJ; } }

    protected static void Register(string email, string nickname, string password = "pw")
    {
        Run("click LoginPanel showPanel RegisterPanel", "type RegEmail " + email, "type RegNickname " + nickname,
            "type RegPassword " + password, "click RegisterPanel register", "wait 0.3");
    }

    /// <summary>Another client in a room of the given map and mode, with the properties a client sets.</summary>
    protected static void JoinAs(string player, string room, int map, int type, int team)
    {
        PhotonCloud.Join(player, room, new Hashtable { { "map", map }, { "type", type }, { "gameTime", 5 } },
            new Hashtable { { "team", team }, { "kills", 0 }, { "deaths", 0 }, { "level", 1 }, { "powerCard", -1 }, { "Color", Vector3.one } });
    }

    /// <summary>Holds the arrow keys toward the point until my tank gets there or is gone.</summary>
    protected static void DriveTo(Vector3 point)
    {
        Vector3 d = (point - Connect.connectOBJ.myTank.transform.position).normalized;
        Run("axis " + d.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + d.z.ToString(System.Globalization.CultureInfo.InvariantCulture));
        for (int i = 0; i < 60 && Connect.connectOBJ.myTank && (Connect.connectOBJ.myTank.transform.position - point).magnitude > 1; i++) Run("wait 0.05");
        Run("axis 0 0");
    }

    /// <summary>A tap on the screen point that shows the object, through the main camera.</summary>
    protected static string TapAt(GameObject target) { return TapAt(target.transform.position); }

    protected static string TapAt(Vector3 target)
    {
        Camera camera = Camera.main;
        Vector3 p = Quaternion.Inverse(camera.transform.rotation) * (target - camera.transform.position);
        float tan = (float)System.Math.Tan(System.Math.PI / 6);
        float x = (p.x / p.z / (tan * 1280 / 720f) + 1) / 2 * 1280, y = (p.y / p.z / tan + 1) / 2 * 720;
        return "tap " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A registered player past the training, in the menu.</summary>
    protected static void ToMenu(string nickname = "Ann")
    {
        PlayerPrefs.SetInt("training", 1);
        Register(nickname.ToLower() + "@example.com", nickname);
        Assert.Equal(1, Application.loadedLevel);
    }

    /// <summary>In a match of my own on map 0, alone with the warm-up robots.</summary>
    protected static void ToMatch()
    {
        ToMenu();
        Run("click CustemPanel connectToMap 0", "wait 0.5");
        Assert.Equal(2, Application.loadedLevel);
    }

    /// <summary>In a started match with Bob, whose tank does nothing until told.</summary>
    protected static void ToRealMatch()
    {
        ToMatch();
        Run("join Bob", "wait 0.2");
        Assert.True(Hub.realStart);
    }
}
