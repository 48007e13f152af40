/*
 * Fires weapons in the Battle scene and checks damage, shot lifetimes, missile warnings, team
 * immunity, cluster release and pylon reloads. Player and Enemy are looked up on each use, Target
 * builds a plain damageable box and Shot builds a bullet aimed along a direction. Input is
 * simulated with Input.SetKey: Mouse0 fires the gun and Mouse1 launches the secondary missile.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponsTests : World
{
    /// <summary>
    /// The player's craft is reached through GameMode, the enemy by its scene object name.
    /// </summary>
    VehShip Player => GameMode.instance.GlobalPlayer.Vehicle;
    static VehShip Enemy => GameObject.Find("EnemyCraft").GetComponent<VehShip>();


    /// <summary>
    /// The target has only a box collider and FireableObjects, with health and maximum health both
    /// 1000, so a hit shows up as health lost below 1000.
    /// </summary>
    static FireableObjects Target(Vector3 at, float size = 10f)
    {
        var go = new GameObject("Target");
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
        var f = go.AddComponent<FireableObjects>();
        f._health = f._healthMax = 1000f;
        return f;
    }

    /// <summary>
    /// Places a bullet at from, turned by LookRotation to face direction, with the given speed and
    /// time to live.
    /// </summary>
    static WeapBullet Shot(VehShip shooter, Vector3 from, Vector3 direction, float speed = 100f, float life = 3f)
    {
        var go = new GameObject("Shot");
        go.transform.position = from;
        go.transform.rotation = Quaternion.LookRotation(direction);
        var bullet = go.AddComponent<WeapBullet>();
        bullet._bulletSpeed = speed;
        bullet._timeToLive = life;
        return bullet;
    }

    [Fact]
    public void TheGunHitsWithinItsBoundsAndItsImpactDestroysItself()
    {
        Battle();
        var target = Target(new Vector3(0, 0, 60));
        // One frame of the fire button and 0.5 s of flight must cost the target between 10 and 26
        // health; the impact effect exists then and is gone 1 s later.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Run(0.5f);
        Assert.InRange(target.GetHealth(), 974f, 990f);
        Assert.NotNull(GameObject.Find("Impact(Clone)"));
        Engine.Run(1f);
        Assert.Null(GameObject.Find("Impact(Clone)"));
    }

    [Fact]
    public void AShotThatReachesNothingIsDestroyedAtItsLifeTime()
    {
        Battle();
        // A shot with a 1 s life fired upward is still alive at 0.9 s and gone by 1.1 s, tested
        // with Unity's == against null for destroyed objects.
        var bullet = Shot(Player, new Vector3(0, 50, 0), Vector3.up, 100f, 1f);
        bullet.SetProjectileInfo(Player, null, null, 10f, 20f, "gun", false);
        Engine.Run(0.9f);
        Assert.True(bullet != null);
        Engine.Run(0.2f);
        Assert.True(bullet == null);
    }

    [Fact]
    public void AnAIShotDamagesThePlayerDirectly()
    {
        Battle();
        // Fired along −z from the enemy at 200 units/s with damage 30 to 30, so the player loses
        // exactly 30.
        var bullet = Shot(Enemy, Enemy.transform.position, -Vector3.forward, 200f);
        bullet.SetProjectileInfo(Enemy, null, null, 30f, 30f, "ai gun", false);
        Engine.Run(1f);
        Assert.Equal(Player._fireable.GetHealthMax() - 30f, Player._fireable.GetHealth());
    }

    /// <summary>The craft flies level along the direction, as the scene's craft would.</summary>
    static void Fly(VehShip craft, Vector3 at, float heading)
    {
        craft.transform.position = at;
        // Only position and the yaw in _orient are set; pitch and roll are left at 0.
        craft._orient = new Vector3(0, heading, 0);
    }

    void FireMissile()
    {
        // One step runs before the press, then Mouse1 is held for 0.04 s.
        Engine.Step();
        Input.SetKey(KeyCode.Mouse1, true);
        Engine.Run(0.04f);
        Input.SetKey(KeyCode.Mouse1, false);
    }

    [Fact]
    public void AnAIM9CatchesACrossingCraftAndWarnsIt()
    {
        Battle();
        // The enemy crosses 250 ahead heading 90° while the wingman sits 2000 away; launch warns
        // the enemy at once, and within 4 s it loses more than 80 health but survives.
        Fly(Enemy, new Vector3(0, 0, 250), 90f);
        Fly(GameObject.Find("WingmanCraft").GetComponent<VehShip>(), new Vector3(-2000, 0, 0), 0f);
        FireMissile();
        Assert.True(Enemy._alertDetector.HasAlert);
        Engine.Run(4f);
        Assert.InRange(Enemy._fireable.GetHealth(), 1f, Enemy._fireable.GetHealthMax() - 80f);
    }

    [Fact]
    public void AnAIM9BlastSparesTheShooterAndHisTeam()
    {
        // Team deathmatch puts the wingman on the player's side. With the enemy 25 ahead and the
        // wingman close beside it, the blast takes more than 80 from the enemy while the wingman
        // and the shooter keep full health.
        Battle(GameTypeMode.TEAM_DM);
        var wingman = GameObject.Find("WingmanCraft").GetComponent<VehShip>();
        Assert.Equal(Player.Pilot._Team, wingman.Pilot._Team);
        Assert.NotEqual(Player.Pilot._Team, Enemy.Pilot._Team);
        Fly(Enemy, new Vector3(0, 0, 25), 0f);
        Fly(wingman, new Vector3(6, 0, 30), 0f);
        FireMissile();
        Engine.Run(2f);
        Assert.True(Enemy._fireable.GetHealth() < Enemy._fireable.GetHealthMax() - 80f);
        Assert.Equal(wingman._fireable.GetHealthMax(), wingman._fireable.GetHealth());
        Assert.Equal(Player._fireable.GetHealthMax(), Player._fireable.GetHealth());
    }

    [Fact]
    public void AnR73ReleasesItsClusterWithItsShareOfDamageAndShowsItsTVCameraWhileItFlies()
    {
        Battle(missile: "R73");
        // The TV screen stays hidden until the R73 flies, then shows with an active TV camera
        // carrying a SkyRenderer. After 0.8 s four cluster bullets exist, each with a quarter of
        // the launcher's minimum and maximum damage; one more step hides the screen.
        var screen = Object.FindObjectOfType<UiPlayerTVMissileController>()._tvScreen;
        Assert.False(screen.activeSelf);
        Target(new Vector3(0, 0, 80));
        FireMissile();
        Assert.True(screen.activeSelf);
        var camera = Object.FindObjectOfType<UiPlayerTVMissileController>().CurrentCamera;
        Assert.True(camera._tvCamera.gameObject.activeSelf);
        Assert.NotNull(camera._tvCamera.GetComponent<SkyRenderer>());
        Engine.Run(0.8f);
        var spewers = Object.FindObjectsOfType<WeapBullet>().Where(b => b.name == "R73Cluster(Clone)").ToList();
        Assert.Equal(4, spewers.Count);
        var launcher = Player.SecondaryWeapons[0];
        Assert.All(spewers, b => Assert.Equal(new[] { launcher._damageMin / 4, launcher._damageMax / 4 }, b._bulletDamage));
        Engine.Step();
        Assert.False(screen.activeSelf);
    }

    [Fact]
    public void APylonMissileHidesOnLaunchAndReturnsAfterItsDefinitionsReloadTime()
    {
        Battle(missile: "R73");
        // Two missiles start on the pylons. Launch leaves one and hides its mesh, which is still
        // hidden at 5.5 s and back by 6.5 s with two on the pylons again.
        var launcher = Player.SecondaryWeapons[0];
        var mesh = launcher._pilons[0].Mesh.gameObject;
        Assert.Equal(2, launcher.ProjectilesOnPilons);
        FireMissile();
        Assert.Equal(1, launcher.ProjectilesOnPilons);
        Assert.False(mesh.activeSelf);
        Engine.Run(5.5f);
        Assert.False(mesh.activeSelf);
        Engine.Run(1f);
        Assert.True(mesh.activeSelf);
        Assert.Equal(2, launcher.ProjectilesOnPilons);
    }
}
