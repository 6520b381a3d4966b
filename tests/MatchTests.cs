/*
 * Plays matches through host commands and checks driving, weapons, damage, power cards, deaths and
 * respawns, warm-up robots, team play, pausing, the end of a match and the sound settings. Tests
 * enter a match through the GameTest helpers, move time on with "wait" and find objects by name
 * among the scene roots. Bob's tank acts only through "shoot" and "rpc" commands. Health starts at
 * 100 and one plain shot takes 20, which the damage and power card checks build on.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Spawned objects carry the "(Clone)" suffix, so they are looked up by names such as
    /// "Shot(Clone)".
    /// </summary>
    static GameObject[] Named(string name) { return Engine.Roots.Where(g => g.name == name).ToArray(); }
    static HealthSystem MyHealth { get { return Hub.myTank.GetComponent<HealthSystem>(); } }

    [Fact]
    public void TheTankDrivesWithTheKeysAndTheTouchJoystickAndTheCameraFollows()
    {
        ToRealMatch();
        Vector3 start = Hub.myTank.transform.position;
        // Driving forward for 0.4 s must move the tank 2 to 3.5 units along z, with x unchanged to
        // one decimal; the leftward drag then moves it 1.5 to 3 units down x.
        Run("axis 0 1", "wait 0.4", "axis 0 0");
        Assert.InRange(Hub.myTank.transform.position.z - start.z, 2, 3.5f);
        Assert.Equal(start.x, Hub.myTank.transform.position.x, 1);
        Run("drag 300 200 200 200 0.4");
        Assert.InRange(start.x - Hub.myTank.transform.position.x, 1.5f, 3);
        Assert.Empty(Named("Shot(Clone)"));
        Run("wait 3");
        // The camera follows a fifty-fifth of the tank's x: a tank at x = 11 puts the camera near
        // 0.2.
        Assert.Equal(Hub.myTank.transform.position.x / 55f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void EachWeaponFiresItsShotsThroughTheStreamAndTheButtonFallsBackWhenEmpty()
    {
        ToRealMatch();
        ChangeWeapon weapon = Host.Find("WeaponType").GetComponent<ChangeWeapon>();
        // The aim lies 6 units from the tank, toward x = 0.
        Vector3 aim = Hub.myTank.transform.position + new Vector3(Hub.myTank.transform.position.x < 0 ? 6 : -6, 0, 0);
        string[] made = { "Shot(Clone)", "Shot(Clone)", "Shot(Clone)", "Shot(Clone)", "Mine(Clone)", "Shot(Clone)", "Laser(Clone)" };
        for (int type = 0; type < 7; type++)
        {
            if (type > 0) Run("click WeaponType change");
            Assert.Equal(type, weapon.nowType);
            // The snapshot lets Except count only what this tap made: three shots for type 2 and
            // one object for every other type.
            GameObject[] before = Engine.Roots.ToArray();
            Run(TapAt(aim));
            Assert.Equal(type == 2 ? 3 : 1, Engine.Roots.Except(before).Count(g => g.name == made[type]));
            // Each firing must also be sent from my tank's view, with the weapon type as its first
            // value.
            Assert.Contains(PhotonCloud.sent, s => s.viewID == Hub.myTank.GetComponent<PhotonView>().viewID && (int)s.values[0] == type);
            Run(type == 4 ? "wait 1.5" : "wait 0.4"); // my mine arms and goes off under me
        }
        // After one firing of each type, type 0 reads 0, which is shown as ∞, and every other type
        // has one less, e.g. type 1 goes from 10 to 9. Two more taps then empty type 6, and the
        // button falls back to type 0.
        Assert.Equal(new[] { 0, 9, 4, 2, 2, 2, 2 }, Hub.weapons);
        Run(TapAt(aim), "wait 0.4", TapAt(aim));
        Assert.Equal(0, weapon.nowType);
        Assert.Equal("∞", Text("WeaponCount"));
    }

    [Fact]
    public void ShotsBounceOffWallsAndHitsTakeLifeWithTheBarAndTheFlash()
    {
        ToRealMatch();
        // The point lies 4 units farther from x = 0 and 4 units nearer to z = 0; the default shot
        // fired there is gone within a second.
        Vector3 wall = Hub.myTank.transform.position + new Vector3(Hub.myTank.transform.position.x < 0 ? -4 : 4, 0, Hub.myTank.transform.position.z > 0 ? -4 : 4);
        Run(TapAt(wall), "wait 0.5", "wait 0.5", "click WeaponType change");
        Assert.Empty(Named("Shot(Clone)"));
        // 0.6 s after the weapon-1 shot it has bounced, so 0.2 s later it is nearer to x = 0.
        Run(TapAt(wall), "wait 0.6");
        Transform bounced = Named("Shot(Clone)").Single().transform;
        float x = bounced.position.x;
        Run("wait 0.2");
        Assert.True(System.Math.Abs(bounced.position.x) < System.Math.Abs(x));
        // Bob's plain shot takes health from 100 to 80, so the life bar's right anchor sits at 0.8
        // and the damage flash shows.
        Run("shoot Bob 0");
        for (int i = 0; i < 40 && MyHealth.health == 100; i++) Run("wait 0.1");
        Assert.Equal(80, MyHealth.health);
        Assert.Equal(0.8f, Hub.lifeRect.anchorMax.x);
        Assert.True(Host.Find("DamageUI").GetComponent<Image>().color.a > 0.3f);
    }

    [Fact]
    public void PowerCardsSpeedUpTheTankOrItsReload()
    {
        ToMenu();
        Hub.myPowerCard = 0;
        Run("click QuickGame quick", "wait 0.5");
        // Card 0 gives speed 7 with a 0.4 s reload; card 1 gives speed 5 with a 0.3 s reload.
        Assert.Equal(7, Hub.myTank.GetComponent<Controller>().speed);
        Assert.Equal(0.4f, Hub.myTank.GetComponent<FireController>().reloadTime);
        Run("click ExitPanel exitBattle", "wait 0.5");
        Hub.myPowerCard = 1;
        Run("click QuickGame quick", "wait 0.5");
        Assert.Equal(5, Hub.myTank.GetComponent<Controller>().speed);
        Assert.Equal(0.3f, Hub.myTank.GetComponent<FireController>().reloadTime, 3);
    }

    [Fact]
    public void PowerCardsHealOnHitsAndKillsAddDamageAndDelayDeath()
    {
        ToRealMatch();
        // Card 4 heals 5 on a hit (100 − 20 + 5 = 85). Card 5 restores full health on a kill.
        // Bob's card 3 adds 5 to each of his hits. Card 2 keeps a tank at 0 health in the scene
        // for more than 4 s.
        Hub.myPowerCard = 4;
        HitBy("Bob", 1);
        Assert.Equal(85, MyHealth.health);
        Hub.myPowerCard = 5;
        Run("rpc Bob showBExplosion " + PhotonNetwork.player.ID);
        Assert.Equal(100, MyHealth.health);
        Hub.myPowerCard = -1;
        PhotonNetwork.otherPlayers[0].customProperties["powerCard"] = 3;
        Vector3 me = Hub.myTank.transform.position;
        // Bob is set 4 units from me on the side toward the origin, near enough for both parts of
        // the laser to hit.
        Host.Find("Bob").transform.position = me - me.normalized * 4;
        Run("shoot Bob 6", "wait 0.5");
        Assert.Equal(20, MyHealth.health); // a laser's two parts hit, 35 + 5 each
        Hub.myPowerCard = 2;
        HitBy("Bob", 1);
        Assert.Equal(0, MyHealth.health);
        Run("wait 4");
        Assert.True(Hub.myTank);
        Run("wait 1.2");
        Assert.False(Hub.myTank);
    }

    /// <summary>The player's tank fires the given number of shots at mine, and they land.</summary>
    static void HitBy(string player, int shots)
    {
        // Waits up to 4 s (40 × 0.1) for all shots to be gone, then requires only that health
        // changed at all.
        HealthSystem mine = MyHealth;
        float health = mine.health;
        for (int i = 0; i < shots; i++) Run("shoot " + player + " 0");
        for (int i = 0; i < 40 && Named("Shot(Clone)").Length > 0; i++) Run("wait 0.1");
        Assert.NotEqual(health, mine.health);
    }

    [Fact]
    public void AKilledTankShowsItsKillerAndRespawnsAfterThreeSecondsAndDangerZonesKill()
    {
        ToRealMatch();
        HitBy("Bob", 5);
        Run("wait 0.2");
        Assert.Equal("Killed by Bob", Text("LogMessage"));
        Assert.True(Active("RespawnBar"));
        Assert.Equal("Deaths: 1", Text("deaths"));
        // The tank is gone 2.2 s after dying and is back by 3.2 s with full health, a full bar and
        // the log hidden.
        Run("wait 2");
        Assert.False(Hub.myTank);
        Run("wait 1");
        Assert.Equal(100, MyHealth.health);
        Assert.Equal(1, Hub.lifeRect.anchorMax.x);
        Assert.False(Active("LogPanel"));
        Run("wait 0.3");
        Hub.myPowerCard = 4; // no power card outlives the danger zone
        // The danger zone at z = 9 kills me, and the kill is credited to myself.
        DriveTo(new Vector3(0, 0, 9));
        Assert.Equal("Killed by Ann", Text("LogMessage"));
        Assert.Equal("Deaths: 2", Text("deaths"));
    }

    [Fact]
    public void WarmUpRobotsRoamTurnShootDieAsMyKillsAndAreReplaced()
    {
        ToMatch();
        // Alone in the match there are three robots, and each one moves within a second.
        GameObject[] robots = Named("RoboTank(Clone)");
        Assert.Equal(3, robots.Length);
        Vector3[] at = robots.Select(r => r.transform.position).ToArray();
        Run("wait 1");
        Assert.All(robots, r => Assert.NotEqual(at[System.Array.IndexOf(robots, r)], r.transform.position));
        Hub.MakeNewRobo();
        GameObject robot = Named("RoboTank(Clone)").Except(robots).Single();
        robot.transform.position = new Vector3(17, 0, 0); // 3 units off the wall it faces
        Run("wait 1");
        Assert.Equal(0, robot.transform.right.x, 1); // one quarter turn, then along the wall
        // The extra robot is destroyed once its turn is checked, which leaves the first three.
        Object.Destroy(robot);
        bool turned = false, shot = false;
        // Waits up to 10 s for any robot turned from its start rotation and for any shot with no
        // owner, since robot shots have none.
        for (int i = 0; i < 100 && !(turned && shot); i++, Run("wait 0.1"))
        {
            turned |= Named("RoboTank(Clone)").Any(r => r.transform.rotation.y != 0);
            shot |= Named("Shot(Clone)").Any(s => s.GetComponentInChildren<ShotMotion>().owner == null);
        }
        Assert.True(turned && shot);
        // Six clicks take the weapon from type 0 to type 6.
        for (int type = 1; type < 7; type++) Run("click WeaponType change");
        for (int i = 0; i < 100 && Text("youkill") == "Kills: 0"; i++)
        {
            // Taps the nearest robot while my tank exists and the robot is within 18 units, and
            // otherwise waits, until a kill or 100 rounds. A killed robot is replaced, so three
            // remain.
            GameObject target = Hub.myTank ? Named("RoboTank(Clone)").OrderBy(r => (r.transform.position - Hub.myTank.transform.position).magnitude).First() : null;
            Run(target && (target.transform.position - Hub.myTank.transform.position).magnitude < 18 ? TapAt(target) : "wait 0.1", "wait 0.3");
        }
        Assert.NotEqual("Kills: 0", Text("youkill"));
        Assert.Equal(3, Named("RoboTank(Clone)").Length);
    }

    [Fact]
    public void ASecondPlayerStartsTheRealMatchWithTimerRankAndScoresReset()
    {
        ToMatch();
        // A warm-up death comes first, so Bob's join can be seen to reset the deaths to 0 and
        // remove the robots.
        DriveTo(new Vector3(0, 0, 9));
        Assert.NotEqual("Deaths: 0", Text("deaths"));
        Run("join Bob", "wait 1.2");
        Assert.True(Hub.realStart);
        Assert.Empty(Named("RoboTank(Clone)"));
        Assert.Equal("Deaths: 0", Text("deaths"));
        string time = Text("Timer");
        Assert.Matches("04:5[89]", time);
        Assert.Equal("1ST", Text("Order"));
        // One kill puts Bob ahead, so my rank drops to 2ND.
        PhotonNetwork.otherPlayers[0].customProperties["kills"] = 1;
        Run("wait 1");
        Assert.Equal("2ND", Text("Order"));
        Assert.NotEqual(time, Text("Timer"));
    }

    [Fact]
    public void InATeamMatchTeamScoresAddUpAndTeammatesDoNotHurtEachOther()
    {
        ToMenu();
        Run("click QuickGame quickTeam", "wait 0.5", "join Bob", "wait 0.5");
        // Dan joins the room on team 0. His 2 kills show as the red score, and his shot leaves my
        // 100 health intact, while Bob's shot takes 20.
        JoinAs("Dan", PhotonNetwork.room.name, 0, 1, 0);
        PhotonCloud.MakeTank("Dan", "Tank0", new Vector3(0, 0, -10), Quaternion.identity);
        PhotonNetwork.otherPlayers.First(p => p.name == "Dan").customProperties["kills"] = 2;
        Run("wait 1");
        Assert.True(Active("BlueTeamBox"));
        Assert.Equal("2", Text("RedTeam"));
        Assert.Equal("0", Text("BlueTeam"));
        Run("shoot Dan 0", "wait 3");
        Assert.Equal(100, MyHealth.health);
        HitBy("Bob", 1);
        Assert.Equal(80, MyHealth.health);
        Vector3 me = Hub.myTank.transform.position, from = me - me.normalized * 3;
        Object.Instantiate(Hub.roboTank.GetComponent<RoboTankFire>().shot, from, Quaternion.LookRotation(me - from)); // a robot's last shot
        Run("wait 1");
        Assert.Equal(60, MyHealth.health);
    }

    [Fact]
    public void TheBackKeyPausesWithTheScoreboardAndExitSavesCoinsAndItemsThenShowsTheMenu()
    {
        ToRealMatch();
        // One weapon-1 shot before pausing uses one of its 10 shots, so the count saved on exit
        // reads 9 after logging in again.
        Run("click WeaponType change", TapAt(Vector3.zero), "key Escape");
        Assert.True(Active("PausePanel"));
        Assert.False(Joystick.joystickEnabled);
        Run("click PausePanel showLog", "wait 0.5");
        Assert.False(Active("PausePanel"));
        // The log panel's first six children are skipped; each later row holds a player name in
        // its second child.
        Assert.Equal(new[] { "Ann", "Bob" }, Host.Find("LogPanel").transform.Cast<Transform>().Skip(6).Select(t => t.GetChild(1).GetComponent<Text>().text).OrderBy(n => n));
        Run("click LogPanel hideLogPanel", "key Escape", "click PausePanel showExitPanel", "click ExitPanel exitBattle", "wait 0.3");
        Assert.Equal(1, Application.loadedLevel);
        Host.Start(Hub.serverURL);
        PlayerPrefs.SetInt("training", 1);
        Run("type Email ann@example.com", "type Password pw", "click LoginPanel login", "wait 0.2");
        Assert.Equal(9, Hub.weapons[1]);
    }

    [Fact]
    public void TheMatchEndsWithResultsCoinsScoreALevelUpToShareAndTheMenu()
    {
        ToMenu();
        FacebookAccount.Id = "100";
        Run("click Menu togglePanel 3", "click IFBBtn click", "wait 0.2");
        Hub.sxc += 90;
        // Ann joins Bob's team room 2-1 on map 2 and kills him once; 300 s of waiting then ends
        // the match.
        JoinAs("Bob", "2-1", 2, 1, 0);
        Hub.connectToRoom("2-1");
        Run("wait 1");
        PhotonCloud.MakeTank("Bob", "Tank0", new Vector3(0, 0, -10), Quaternion.identity);
        Run("rpc Bob showBExplosion " + PhotonNetwork.player.ID, "wait 300");
        Assert.Equal("Match Ended", Text("LogMessage"));
        Assert.Equal("VICTORY!", Text("TeamResult"));
        // The 15 coins earned plus the 200 at start give the 215 shown in the menu.
        Assert.Equal("You have earned <color=yellow>15</color> coins!", Text("LevelUpCoins"));
        Assert.Equal("2", Text("LevelUpLevel"));
        Assert.True(Active("ShareBtn"));
        Run("click LevelUpPopup share", "wait 9");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Coins: 215", Text("CoinsText"));
        Host.Start(Hub.serverURL);
        PlayerPrefs.SetInt("training", 1);
        Run("type Email ann@example.com", "type Password pw", "click LoginPanel login", "wait 0.2");
        Assert.Equal(1988 + 110, Hub.sxc);
    }

    [Fact]
    public void AnotherPlayersTankWearsItsColourAndTeamAndItsReportedDeathIsMyKill()
    {
        ToRealMatch();
        TankSerializer bob = Host.Find("Bob").GetComponent<TankSerializer>();
        // A remote tank takes its body colour from the owner's "Color" Vector3; here it wears a
        // blue team marker and has no Rigidbody.
        Vector3 color = (Vector3)bob.photonView.owner.customProperties["Color"];
        Assert.Equal(new Color(color.x, color.y, color.z), bob.body.material.color);
        Assert.Equal(new Color(0, 0, 1), bob.teamColor.material.color);
        Assert.False(bob.GetComponent<Rigidbody>());
        // Bob's death naming my player ID counts as my kill, both in the text and in my "kills"
        // property.
        Run("rpc Bob showBExplosion " + PhotonNetwork.player.ID);
        Assert.Equal("Kills: 1", Text("youkill"));
        Assert.Equal(1, (int)PhotonNetwork.player.customProperties["kills"]);
    }

    [Fact]
    public void SoundMusicAndVibrationFollowTheSettings()
    {
        // Console output is captured to see whether a "vibrate" call is written with the settings
        // off and then on.
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        ToMenu();
        Run("toggle MusicToggle off", "toggle SoundToggle off", "toggle VibrateToggle off", "click SettingsPanel Save");
        PlayAndGetHit(true);
        Assert.DoesNotContain("vibrate", log.ToString());
        Run("click ExitPanel exitBattle", "leave Bob", "wait 0.5", "toggle MusicToggle on", "toggle SoundToggle on", "toggle VibrateToggle on", "click SettingsPanel Save");
        PlayAndGetHit(false);
        System.Console.SetOut(console);
        Assert.Contains("vibrate(100)", log.ToString());
    }

    /// <summary>
    /// Plays one quick game with Bob, fires a shot at the origin and takes one hit. The firing
    /// sound and the music are muted, and the music is stopped, exactly when muted is true.
    /// </summary>
    static void PlayAndGetHit(bool muted)
    {
        Run("click QuickGame quick", "wait 0.5", "join Bob", "wait 0.2");
        Run(TapAt(Vector3.zero));
        Assert.Equal(muted, Named("ShotFire(Clone)").Single().GetComponent<AudioSource>().mute);
        Assert.Equal(muted, Host.Find("Music").GetComponent<AudioSource>().mute);
        Assert.Equal(!muted, Host.Find("Music").GetComponent<AudioSource>().isPlaying);
        HitBy("Bob", 1);
    }
}
