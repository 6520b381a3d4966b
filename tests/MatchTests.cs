using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    static GameObject[] Named(string name) { return Engine.Roots.Where(g => g.name == name).ToArray(); }
    static HealthSystem MyHealth { get { return Hub.myTank.GetComponent<HealthSystem>(); } }

    [Fact]
    public void TheTankDrivesWithTheKeysAndTheTouchJoystickAndTheCameraFollows()
    {
        ToRealMatch();
        Vector3 start = Hub.myTank.transform.position;
        Run("axis 0 1", "wait 0.4", "axis 0 0");
        Assert.InRange(Hub.myTank.transform.position.z - start.z, 2, 3.5f);
        Assert.Equal(start.x, Hub.myTank.transform.position.x, 1);
        Run("drag 300 200 200 200 0.4");
        Assert.InRange(start.x - Hub.myTank.transform.position.x, 1.5f, 3);
        Assert.Empty(Named("Shot(Clone)"));
        Run("wait 3");
        Assert.Equal(Hub.myTank.transform.position.x / 55f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void EachWeaponFiresItsShotsThroughTheStreamAndTheButtonFallsBackWhenEmpty()
    {
        ToRealMatch();
        ChangeWeapon weapon = Host.Find("WeaponType").GetComponent<ChangeWeapon>();
        Vector3 aim = Hub.myTank.transform.position + new Vector3(Hub.myTank.transform.position.x < 0 ? 6 : -6, 0, 0);
        string[] made = { "Shot(Clone)", "Shot(Clone)", "Shot(Clone)", "Shot(Clone)", "Mine(Clone)", "Shot(Clone)", "Laser(Clone)" };
        for (int type = 0; type < 7; type++)
        {
            if (type > 0) Run("click WeaponType change");
            Assert.Equal(type, weapon.nowType);
            GameObject[] before = Engine.Roots.ToArray();
            Run(TapAt(aim));
            Assert.Equal(type == 2 ? 3 : 1, Engine.Roots.Except(before).Count(g => g.name == made[type]));
            Assert.Contains(PhotonCloud.sent, s => s.viewID == Hub.myTank.GetComponent<PhotonView>().viewID && (int)s.values[0] == type);
            Run(type == 4 ? "wait 1.5" : "wait 0.4"); // my mine arms and goes off under me
        }
        Assert.Equal(new[] { 0, 9, 4, 2, 2, 2, 2 }, Hub.weapons);
        Run(TapAt(aim), "wait 0.4", TapAt(aim));
        Assert.Equal(0, weapon.nowType);
        Assert.Equal("∞", Text("WeaponCount"));
    }

    [Fact]
    public void ShotsBounceOffWallsAndHitsTakeLifeWithTheBarAndTheFlash()
    {
        ToRealMatch();
        Vector3 wall = Hub.myTank.transform.position + new Vector3(Hub.myTank.transform.position.x < 0 ? -4 : 4, 0, Hub.myTank.transform.position.z > 0 ? -4 : 4);
        Run(TapAt(wall), "wait 0.5", "wait 0.5", "click WeaponType change");
        Assert.Empty(Named("Shot(Clone)"));
        Run(TapAt(wall), "wait 0.6");
        Transform bounced = Named("Shot(Clone)").Single().transform;
        float x = bounced.position.x;
        Run("wait 0.2");
        Assert.True(System.Math.Abs(bounced.position.x) < System.Math.Abs(x));
        Run("shoot Bob 0");
        for (int i = 0; i < 40 && MyHealth.health == 100; i++) Run("wait 0.1");
        Assert.Equal(80, MyHealth.health);
        Assert.Equal(0.8f, Hub.lifeRect.anchorMax.x);
        Assert.True(Host.Find("DamageUI").GetComponent<Image>().color.a > 0.3f);
    }
}
