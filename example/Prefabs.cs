// The host's part of the engine: the prefabs the scripts copy, and the pool that makes networked tanks.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pool handed to PhotonNetwork: networked instantiation copies only from the tank dictionary,
/// and destroying is a plain Object.Destroy.
/// </summary>
class Prefabs : IPunPrefabPool
{
    /// <summary>
    /// Filled only by Load; the scenes read them when they build their levels.
    /// </summary>
    public static GameObject roboTank, friendItem, topItem, logItem;
    /// <summary>
    /// Static, so it outlives a restart; each Load overwrites the same four keys.
    /// </summary>
    static readonly Dictionary<string, GameObject> tanks = new Dictionary<string, GameObject>();
    static GameObject sFire, shot, mine, laser, sexplosion, bexplosion;

    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        // The id must be Tank0 to Tank3; any other id throws KeyNotFoundException from the
        // dictionary.
        return Object.Instantiate(tanks[prefabId], position, rotation);
    }

    public void Destroy(GameObject gameObject)
    {
        Object.Destroy(gameObject);
    }

    /// <summary>Builds every prefab once, as assets: never updated or found, only copied.</summary>
    public static void Load()
    {
        // The order matters: explosions and shot fire are built first because Shot, Mine, Tank and
        // Robot copy those references into their scripts, and the projectiles come before the
        // tanks that hold them.
        Engine.Build(() =>
        {
            sexplosion = Effect("SmallExplosion");
            bexplosion = Effect("BigExplosion");
            sFire = Effect("ShotFire");
            shot = Shot();
            mine = Mine();
            laser = Laser();
            // Tank0 to Tank3 get speeds 5, 6, 7 and 8.
            for (int i = 0; i < 4; i++) tanks["Tank" + i] = Tank("Tank" + i, 5 + i);
            roboTank = Robot();
            friendItem = FriendItem();
            topItem = ListItem("TopItem", 2);
            logItem = ListItem("LogItem", 5);
            // Every object built here is marked, the tanks through the dictionary.
            foreach (GameObject go in new[] { sexplosion, bexplosion, sFire, shot, mine, laser, roboTank, friendItem, topItem, logItem }) Engine.MarkAsset(go);
            foreach (GameObject go in tanks.Values) Engine.MarkAsset(go);
        });
    }

    static GameObject Effect(string name)
    {
        GameObject go = Make.Obj(name);
        Make.Sound(go);
        // Each effect removes itself, with AutoDestroy's after set to 1.
        go.AddComponent<AutoDestroy>().after = 1;
        return go;
    }

    // ROOT MOVED BY ITS BODY: 0 BODY (MOTION, COLLIDER), 1 PARTICLES, 2 THE BIG SHOT'S LOOK
    static GameObject Shot()
    {
        GameObject root = Make.Obj("Shot");
        GameObject body = Make.Renderer("ShotBody", root.transform, Color.white).gameObject;
        // The tag, collider, motion and sound are on the child body, not the root.
        body.tag = "Shot";
        Make.Box(body, new Vector3(0.4f, 0.4f, 0.4f));
        body.AddComponent<Rigidbody>();
        Make.Sound(body);
        ShotMotion motion = body.AddComponent<ShotMotion>();
        motion.numOfRef = 0;
        motion.Capsule = body;
        motion.Particals = Make.Comp<ParticleSystem>("Particals", root.transform).gameObject;
        Make.Obj("BigShot", root.transform, false);
        motion.sexplosion = sexplosion;
        motion.bexplosion = bexplosion;
        return root;
    }

    static GameObject Mine()
    {
        GameObject root = Make.Renderer("Mine", null, Color.white).gameObject;
        root.tag = "Shot";
        // The box Make.Box returns is turned off right away.
        Make.Box(root, new Vector3(1, 1, 1), true).enabled = false;
        root.AddComponent<Rigidbody>();
        ShotMotion motion = root.AddComponent<ShotMotion>();
        // ptype is 1 here and 2 for the laser; the plain shot keeps the component's default, along
        // with its damage.
        motion.ptype = 1;
        motion.numOfRef = 0;
        motion.damage = 50;
        motion.Capsule = root;
        motion.sexplosion = sexplosion;
        motion.bexplosion = bexplosion;
        return root;
    }

    // COLLIDERS IN A LINE AHEAD OF THE FIRE POSITION
    static GameObject Laser()
    {
        GameObject root = Make.Obj("Laser");
        root.AddComponent<LineRenderer>();
        root.AddComponent<Rigidbody>();
        for (int i = 0; i < 10; i++)
        {
            GameObject part = Make.Obj("LaserPart", root.transform);
            // Parts at z 1, 3, …, 19, each 2 deep, so the boxes cover z 0 to 20 ahead without
            // gaps.
            part.transform.localPosition = new Vector3(0, 0, 1 + 2 * i);
            Make.Box(part, new Vector3(2, 1, 2), true);
        }
        ShotMotion motion = root.AddComponent<ShotMotion>();
        motion.ptype = 2;
        motion.numOfRef = 0;
        motion.damage = 35;
        return root;
    }

    static GameObject Tank(string name, float speed)
    {
        GameObject root = Body(name);
        PhotonView view = root.GetComponent<PhotonView>();
        Controller controller = root.AddComponent<Controller>();
        controller.speed = speed;
        FireController fire = root.AddComponent<FireController>();
        TankSerializer serializer = root.AddComponent<TankSerializer>();
        // Adding the serializer to the view's observed components lets the view send and receive
        // its state.
        view.ObservedComponents.Add(serializer);
        root.AddComponent<HealthSystem>().bexplosion = bexplosion;

        serializer.body = Make.Renderer("Body", root.transform, Color.white);
        serializer.turret = Make.Renderer("Turret", root.transform, Color.white);
        serializer.teamColor = Make.Renderer("TeamColor", root.transform, Color.white, false);
        serializer.redColor = new Material { color = Color.red };
        serializer.blueColor = new Material { color = new Color(0, 0, 1) };
        serializer.particals = Particles(root.transform).transform;
        // The fire controller shares the serializer's turret, so both turn the same object.
        fire.turret = serializer.turret.transform;
        fire.firePosition = FirePosition(fire.turret);
        fire.sFire = sFire;
        fire.shot = shot;
        fire.mine = mine;
        fire.laser = laser;
        return root;
    }

    /// <summary>
    /// Built on the same body as a player tank, but with robot scripts in place of the controller
    /// and serializer, and firing only plain shots.
    /// </summary>
    static GameObject Robot()
    {
        GameObject root = Body("RoboTank");
        HealthSystem health = root.AddComponent<HealthSystem>();
        health.isRobo = true;
        health.bexplosion = bexplosion;
        RoboTankMove move = root.AddComponent<RoboTankMove>();
        RoboTankFire fire = root.AddComponent<RoboTankFire>();
        move.body = Make.Renderer("Body", root.transform, Color.white);
        move.turret = Make.Renderer("Turret", root.transform, Color.white);
        move.teamColor = Make.Obj("TeamColor", root.transform, false);
        move.particals = Particles(root.transform);
        fire.turret = move.turret.transform;
        fire.firePosition = FirePosition(fire.turret);
        fire.sFire = sFire;
        fire.shot = shot;
        return root;
    }

    // A TANK'S BODY: TAGGED "Player" ON LAYER 8, WITH ITS BOX, BODY, FIRE ANIMATION AND VIEW
    static GameObject Body(string name)
    {
        GameObject root = Make.Obj(name);
        root.tag = "Player";
        root.layer = 8;
        // The same 2 x 1 x 1.4 box the training dummies use.
        Make.Box(root, new Vector3(2, 1, 1.4f));
        root.AddComponent<Rigidbody>();
        root.AddComponent<Animation>();
        root.AddComponent<PhotonView>();
        return root;
    }

    static GameObject Particles(Transform parent)
    {
        GameObject go = Make.Obj("Particals", parent, false);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Light>();
        return go;
    }

    // THE BARREL POINTS ALONG THE TURRET'S -X
    static Transform FirePosition(Transform turret)
    {
        Transform point = Make.Obj("FirePosition", turret).transform;
        // The point sits 1.6 along the turret's -X; turning it -90° about Y makes its forward (+Z)
        // point along -X too.
        point.localPosition = new Vector3(-1.6f, 0.3f, 0);
        point.localRotation = Quaternion.Euler(0, -90, 0);
        return point;
    }

    // 0 NAME, 1 STATUS, 2 JOIN, 3 LEVEL BOX WITH ITS TEXT
    static GameObject FriendItem()
    {
        GameObject item = Make.Obj("FriendItem", null, true, true);
        item.AddComponent<Button>();
        item.AddComponent<FriendBtn>();
        Make.Text("Name", item.transform);
        Make.Text("Status", item.transform);
        Make.Obj("Join", item.transform);
        Make.Text("Level", Make.Obj("LevelBox", item.transform).transform);
        return item;
    }

    // A LIST ROW: TOP PLAYERS (NAME, LEVEL BOX) OR THE SCOREBOARD (COLOUR, NAME, K/D, LEVEL BOX, POWER CARD)
    static GameObject ListItem(string name, int parts)
    {
        GameObject item = Make.Obj(name, null, true, true);
        item.AddComponent<Image>();
        // Only a count of 5 adds the colour, K/D and power card parts; any other count gives name
        // and level box only, as TopItem's 2 does.
        if (parts == 5) Make.Comp<Image>("Color", item.transform);
        Make.Text("Name", item.transform);
        if (parts == 5) Make.Text("KD", item.transform);
        Make.Text("Level", Make.Obj("LevelBox", item.transform).transform);
        if (parts == 5) Make.Comp<Image>("PowerCard", item.transform);
        return item;
    }
}
