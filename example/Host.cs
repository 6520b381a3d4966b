// The host example: does the engine's part. It registers the levels, hands the multiplayer library its
// prefab pool, starts the web server stand-in unless --server URL is given, loads level 0 and runs
// commands from standard input, with 0.1 s of frames after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class Host
{
    /// <summary>
    /// The local web server from the last Start that had no address; kept so the next such Start
    /// can stop it before it starts another.
    /// </summary>
    static GameServer server;

    public static void Main(string[] args)
    {
        // Each flag takes the argument right after it as its value; an absent flag gives null, so
        // Start runs its own server and skips the prefs file.
        int i = Array.IndexOf(args, "--server");
        int p = Array.IndexOf(args, "--prefs");
        Start(i >= 0 ? args[i + 1] : null, p >= 0 ? args[p + 1] : null);
        string line;
        // The quit flag is checked before each read, so a "quit" line ends the loop once its
        // frames have run; end of input ends it too.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            // Commands that show nothing return "", so only real output is printed.
            if (output != "") Console.WriteLine(output);
        }
    }

    /// <summary>Starts the game anew: a new world, cloud and, without a server address, a new web server.</summary>
    public static void Start(string serverURL = null, string prefsFile = null, bool outdated = false)
    {
        // Both resets come before anything is registered, so nothing from an earlier Start carries
        // into the new game.
        Engine.Reset();
        PhotonCloud.Reset();
        // Only a missing address starts a local server: the old one is stopped first, and the new
        // one's url becomes the address the levels use.
        if (serverURL == null)
        {
            if (server != null) server.Stop();
            serverURL = (server = GameServer.Start(0, outdated)).url;
        }
        // Level 0 copies this address into Connect when it is built, so it must be set before
        // LoadLevel.
        Scenes.serverURL = serverURL;
        if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
        // The pool is set before Load fills the tank dictionary it copies from; both are needed
        // before a networked tank is made.
        PhotonNetwork.PrefabPool = new Prefabs();
        Prefabs.Load();
        // The levels must be registered before LoadLevel(0) asks for level 0; the 0.1 s of frames
        // after it lets level 0's scripts start.
        Scenes.Register();
        Application.LoadLevel(0);
        Engine.Run(0.1f);
    }

    /// <summary>Runs one command line and 0.1 s of frames; returns what it shows.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so "click  A  B" with doubled spaces still gives three words.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string output = "";
        // Any exception in a command, including too few words, becomes one "Error: " line instead
        // of ending the loop.
        try { output = Do(w, line.Trim()); }
        catch (Exception e) { output = "Error: " + e.Message; }
        // Frames run after errors and unknown commands as well, so every non-empty line advances
        // the game by 0.1 s.
        Engine.Run(0.1f);
        return output;
    }

    /// <summary>
    /// w[0] picks the command and the other words are its arguments; line is the trimmed text,
    /// which only "type" reads so it can keep spaces inside the typed text.
    /// </summary>
    static string Do(string[] w, string line)
    {
        switch (w[0])
        {
            // All words after the method name are joined with single spaces into one argument,
            // e.g. "click Menu Open a b" passes "a b"; with no such words the method is called
            // without one.
            case "click": return Click(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
            // The typed text is everything after the object's name and one space, so "type Email a
            // b" sets "a  b" with its double space; with no text the field is emptied.
            case "type": Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? line.Substring(line.IndexOf(w[1]) + w[1].Length + 1) : ""; break;
            // Any word but "on" turns the toggle off.
            case "toggle": Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; break;
            // The name must match a KeyCode member; Enum.Parse throws otherwise, which shows as an
            // error line.
            case "key": Engine.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
            case "tap": Engine.Press(new Vector3(F(w[1]), F(w[2]))); break;
            case "drag": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), F(w[5])); break;
            case "axis": Engine.SetAxis("Horizontal", F(w[1])); Engine.SetAxis("Vertical", F(w[2])); break;
            case "wait": Engine.Run(F(w[1])); break;
            case "show": return Show(Find(w[1]));
            case "join": Join(w[1], w.Length > 2 ? w[2] : null); break;
            case "shoot": Shoot(w[1], int.Parse(w[2])); break;
            case "rpc": PhotonCloud.Rpc(w[1], w[2], w.Length > 3 ? new object[] { int.Parse(w[3]) } : new object[0]); break;
            // First throws when no other player has that name; the property value is always parsed
            // as an int.
            case "props": PhotonNetwork.otherPlayers.First(p => p.name == w[1]).SetCustomProperties(new Hashtable { { w[2], int.Parse(w[3]) } }); break;
            // Syntax: facebook id [friends] [invitees], both comma lists; a missing list gives an
            // empty array.
            case "facebook": FacebookAccount.Id = w[1]; FacebookAccount.FriendIds = Ids(w, 2); FacebookAccount.InviteeIds = Ids(w, 3); break;
            case "leave": PhotonCloud.Leave(w[1]); break;
            case "quit": Application.Quit(); break;
            default: return "Unknown command: " + w[0];
        }
        return "";
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any system locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The comma list of ids at that place of the command, or none.</summary>
    static string[] Ids(string[] w, int i) { return w.Length > i ? w[i].Split(',') : new string[0]; }

    /// <summary>An object by name: an active one first, else a hidden one.</summary>
    public static GameObject Find(string name)
    {
        // Collect walks each root depth-first, parents before children, so when names repeat the
        // first match in that order wins, an active one before any hidden one.
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject root in Engine.Roots) Collect(root, all);
        GameObject found = all.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? all.FirstOrDefault(g => g.name == name);
        if (found == null) throw new ArgumentException("No object " + name);
        return found;
    }

    static void Collect(GameObject go, List<GameObject> all)
    {
        all.Add(go);
        foreach (Transform child in go.transform) Collect(child.gameObject, all);
    }

    /// <summary>Calls a button's method on the object, its argument converted to the parameter's type.</summary>
    static string Click(GameObject go, string method, string arg)
    {
        // Components are tried in order; the first whose public methods include one with this name
        // and 0 parameters (no argument) or 1 (with one) decides the call.
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // SendMessage reaches every component on the object that has a method of this name,
            // not only the one found above.
            if (arg == null) { go.SendMessage(method); return ""; }
            Type t = m.GetParameters()[0].ParameterType;
            // A GameObject parameter takes the object named by the argument, a string takes it as
            // is, and any other type is converted: "3" for an int gives 3, "1.5" for a float gives
            // 1.5.
            object value = t == typeof(GameObject) ? Find(arg) : t == typeof(string) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
            go.SendMessage(method, value);
            return "";
        }
        // Reached when no component has a matching method.
        return "No method " + method + " on " + go.name;
    }

    static string Show(GameObject go)
    {
        StringBuilder s = new StringBuilder(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position);
        List<GameObject> all = new List<GameObject>();
        Collect(go, all);
        foreach (GameObject g in all)
        {
            Text text = g.GetComponent<Text>();
            InputField field = g.GetComponent<InputField>();
            // Text shows only on active objects, but input fields show even when hidden; a field
            // counts as marked when its normal colour's green channel is below 1.
            if (text != null && g.activeInHierarchy) s.Append("\n  " + g.name + ": " + text.text);
            if (field != null) s.Append("\n  " + g.name + ": " + field.text + (field.colors.normalColor.g < 1 ? " (marked)" : ""));
            // Everything below is reported for active objects only.
            if (!g.activeInHierarchy) continue;
            Slider slider = g.GetComponent<Slider>();
            RectTransform rect = g.transform as RectTransform;
            Image image = g.GetComponent<Image>();
            Renderer renderer = g.GetComponent<Renderer>();
            AudioSource audio = g.GetComponent<AudioSource>();
            if (slider != null) s.Append("\n  " + g.name + ": value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            if (rect != null) s.Append("\n  " + g.name + ": anchorMax " + rect.anchorMax);
            if (image != null) s.Append("\n  " + g.name + ": colour " + image.color);
            if (renderer != null) s.Append("\n  " + g.name + ": colour " + renderer.material.color);
            if (audio != null) s.Append("\n  " + g.name + ": " + (audio.isPlaying ? "playing" : "not playing") + (audio.mute ? ", muted" : "") + ", sounds played " + audio.oneShots);
        }
        return s.ToString();
    }

    /// <summary>A finger down at one point, moved to another, held, then lifted.</summary>
    static void Drag(Vector2 from, Vector2 to, float seconds)
    {
        // Began is stepped once at the start point, then Moved on the first held step and
        // Stationary on the rest; Ended is set without a step, so it takes effect in the frames
        // that follow, such as Run's 0.1 s. With 0 seconds there is no Moved phase.
        Engine.SetTouches(new Touch { fingerId = 1, position = from, phase = TouchPhase.Began });
        Engine.Step();
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            Engine.SetTouches(new Touch { fingerId = 1, position = to, phase = t == 0 ? TouchPhase.Moved : TouchPhase.Stationary });
            Engine.Step();
        }
        Engine.SetTouches(new Touch { fingerId = 1, position = to, phase = TouchPhase.Ended });
    }

    /// <summary>Another client connects; with a room (mine by default) it joins it, and in my room its tank is made at a spawn point away from mine, named after it.</summary>
    static void Join(string player, string roomName)
    {
        // With no room named, my current room is used; with neither, the player only connects.
        if (roomName == null && PhotonNetwork.inRoom) roomName = PhotonNetwork.room.name;
        if (roomName == null) { PhotonCloud.Connect(player); return; }
        Room mine = PhotonNetwork.room;
        int red = 0, blue = 0;
        // Teams are counted only in my room: 2 red (team 0) to 1 blue gives the newcomer team 1; 1
        // to 1 gives team 0.
        if (mine != null && mine.name == roomName)
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
                if ((int)p.customProperties["team"] == 0) red++; else blue++;
        int map;
        // The map is the room name's part before the first '-': "3-abc" gives 3, a non-number
        // gives 0.
        Hashtable room = new Hashtable { { "map", int.TryParse(roomName.Split('-')[0], out map) ? map : 0 }, { "type", 0 }, { "gameTime", 5 } };
        // insideUnitSphere lies in [-1,1] on each axis, so adding one and halving gives a colour
        // in [0,1].
        Vector3 color = (UnityEngine.Random.insideUnitSphere + Vector3.one) / 2;
        Hashtable props = new Hashtable { { "kills", 0 }, { "deaths", 0 }, { "level", 1 }, { "powerCard", -1 }, { "team", red > blue ? 1 : 0 }, { "Color", color } };
        PhotonCloud.Join(player, roomName, room, props);
        // A tank is made only when the joined room is mine and the loaded level is 2 or above, the
        // arenas.
        if (mine == null || mine.name != roomName || Application.loadedLevel < 2) return;
        GameObject myTank = Connect.connectOBJ.myTank;
        Transform[] free = GameObject.Find("SpawnPoints").transform.Cast<Transform>()
            .Where(t => myTank == null || (t.position - myTank.transform.position).magnitude > 2).ToArray();
        Transform point = free[UnityEngine.Random.Range(0, free.Length)];
        // The tank is named after the player, so Find and show can reach it by that name.
        PhotonCloud.MakeTank(player, "Tank0", point.position, point.rotation).name = player;
    }

    /// <summary>The player's tank fires at my tank: the shot type, then the turret's rotation, through the stream.</summary>
    static void Shoot(string player, int type)
    {
        GameObject mine = Connect.connectOBJ.myTank;
        PhotonView its = PhotonCloud.ViewOf(player);
        // d points from its tank to mine; if either tank is missing, Vector3.right is used.
        Vector3 d = mine != null && its != null ? mine.transform.position - its.transform.position : Vector3.right;
        // LookRotation puts the turret's +Z along (d.z,0,-d.x), which leaves its local +X along
        // -d, so the barrel on -X points at my tank; e.g. d=(1,0,0) looks along (0,0,-1).
        PhotonCloud.Receive(player, type, Quaternion.LookRotation(new Vector3(d.z, 0, -d.x)));
    }
}
