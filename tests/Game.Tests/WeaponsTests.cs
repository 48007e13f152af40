using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponsTests : World
{
    VehShip Player => GameMode.instance.GlobalPlayer.Vehicle;
    static VehShip Enemy => GameObject.Find("EnemyCraft").GetComponent<VehShip>();


    static FireableObjects Target(Vector3 at, float size = 10f)
    {
        var go = new GameObject("Target");
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
        var f = go.AddComponent<FireableObjects>();
        f._health = f._healthMax = 1000f;
        return f;
    }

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
    public void AShotDamagesWithinItsBoundsSpawnsItsImpactAndIsDestroyed()
    {
        Battle();
        var target = Target(new Vector3(0, 0, 60));
        var bullet = Shot(Player, Player.transform.position, Vector3.forward);
        bullet._BulletEndEffect = Engine.Prefab(new GameObject("Impact"));
        bullet.SetProjectileInfo(Player, null, null, 10f, 20f, "gun", false);
        Engine.Run(1f);
        Assert.InRange(target.GetHealth(), 980f, 990f);
        Assert.True(bullet == null);
        Assert.NotNull(GameObject.Find("Impact(Clone)"));
    }

    [Fact]
    public void AShotThatReachesNothingIsDestroyedAtItsLifeTime()
    {
        Battle();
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
        var bullet = Shot(Enemy, Enemy.transform.position, -Vector3.forward, 200f);
        bullet.SetProjectileInfo(Enemy, null, null, 30f, 30f, "ai gun", false);
        Engine.Run(1f);
        Assert.Equal(Player._fireable.GetHealthMax() - 30f, Player._fireable.GetHealth());
    }

    [Fact]
    public void AGuidedMissileWarnsItsTargetTurnsToItAndDetonatesNearIt()
    {
        Battle();
        Engine.Step();
        Assert.Same(Enemy.gameObject, Player.Targetibles.Target);
        var missile = Shot(Player, new Vector3(0, 0, 10), Vector3.right, 80f, 10f);
        missile._bulletGuidance = true;
        missile._bulletGuidanceSpeed = 2f;
        missile._bulletDistanceDetonate = true;
        missile.LaunchType = ProjectilLaunchType.DROPDOWN;
        missile.SetProjectileInfo(Player, null, Player.Targetibles, 100f, 100f, "missile", false);
        Assert.True(Enemy._alertDetector.HasAlert);
        Engine.Run(missile._activateTime + 0.5f);
        Assert.True(Vector3.Dot(missile.transform.forward, (Enemy.transform.position - missile.transform.position).normalized) > 0.2f);
        Engine.Run(4f);
        Assert.Equal(Enemy._fireable.GetHealthMax() - 100f, Enemy._fireable.GetHealth());
    }

    [Fact]
    public void ABlastHurtsOtherTeamsInItsRadiusButNotTeammatesOrThoseBehindCover()
    {
        Battle();
        VehShip Craft(string name, Vector3 at)
        {
            var craft = Scenes.Craft(name, BB_LodoutData.instance.ship, true);
            craft.transform.position = at;
            craft.gameObject.AddComponent<Player>().Vehicle = craft;
            return craft;
        }
        var mate = Craft("Mate", new Vector3(30, 0, 60));
        var mateOwner = new PhotonPlayer(2, "mate");
        mateOwner.customProperties["team"] = 7;
        mate.GetComponent<PhotonView>().ownerId = 2;
        var covered = Craft("Covered", new Vector3(-40, 0, 60));
        var cover = new GameObject("Cover");
        cover.transform.position = new Vector3(-20, 0, 60);
        cover.AddComponent<BoxCollider>().size = new Vector3(2, 30, 30);
        var near = Craft("Near", new Vector3(0, 20, 60));
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 61);
        wall.AddComponent<BoxCollider>().size = new Vector3(6, 6, 2);
        Engine.Step();
        Player.Pilot.Plyer_SetTeam(7);
        var missile = Shot(Player, Player.transform.position, Vector3.forward, 200f);
        missile.RadiusDamageDistance = 50f;
        missile.SetProjectileInfo(Player, null, null, 100f, 100f, "missile", false);
        Engine.Run(1f);
        Assert.InRange(near._fireable.GetHealth(), near._fireable.GetHealthMax() - 61f, near._fireable.GetHealthMax() - 59f);
        Assert.Equal(mate._fireable.GetHealthMax(), mate._fireable.GetHealth());
        Assert.Equal(covered._fireable.GetHealthMax(), covered._fireable.GetHealth());
        Assert.Equal(Player._fireable.GetHealthMax(), Player._fireable.GetHealth());
    }

    [Fact]
    public void AClusterMissileReleasesItsSpewersWithTheirShareOfDamage()
    {
        Battle();
        Target(new Vector3(0, 0, 40));
        var sub = new GameObject("Spewer");
        sub.AddComponent<WeapBullet>()._timeToLive = 5f;
        var missile = Shot(Player, Player.transform.position, Vector3.forward, 100f);
        missile.SpewerBullet = Engine.Prefab(sub);
        missile.SpewerCount = 4;
        missile.SetProjectileInfo(Player, Player.PrimaryWeapons[0], null, 20f, 40f, "cluster", false);
        Engine.Run(0.5f);
        var spewers = Object.FindObjectsOfType<WeapBullet>().Where(b => b.name == "Spewer(Clone)").ToList();
        Assert.Equal(4, spewers.Count);
        Assert.All(spewers, b => Assert.Equal(new[] { 5f, 10f }, b._bulletDamage));
    }

    [Fact]
    public void APylonMissileHidesOnLaunchAndReturnsAfterTheReload()
    {
        Battle();
        var launcher = Player.SecondaryWeapons[0];
        var mesh = launcher._pilons[0].Mesh.gameObject;
        Assert.Equal(2, launcher.ProjectilesOnPilons);
        Player._controlFireSecodary = true;
        launcher.Trigger = true;
        Engine.Step();
        launcher.Trigger = false;
        Player._controlFireSecodary = false;
        Input.SetKey(KeyCode.Mouse1, false);
        Assert.Equal(1, launcher.ProjectilesOnPilons);
        Assert.False(mesh.activeSelf);
        Engine.Run(launcher._reloadTime + 0.5f);
        Assert.True(mesh.activeSelf);
        Assert.Equal(2, launcher.ProjectilesOnPilons);
    }

    [Fact]
    public void APlayersTVMissileTurnsItsCameraOnAndHandsItToTheController()
    {
        Battle();
        var missile = Shot(Player, Player.transform.position, Vector3.up);
        var tv = new GameObject("TV").AddComponent<WeapBulletTVCamera>();
        tv.transform.SetParent(missile.transform);
        tv._tvCamera = new GameObject("TVCamera").AddComponent<Camera>();
        tv._tvCamera.gameObject.SetActive(false);
        missile._tvCamera = tv;
        missile.SetProjectileInfo(Player, null, null, 1f, 1f, "tv", false);
        Assert.True(tv._tvCamera.gameObject.activeSelf);
        Assert.Same(tv, Object.FindObjectOfType<UiPlayerTVMissileController>().CurrentCamera);
        Assert.NotNull(tv._tvCamera.GetComponent<SkyRenderer>());
    }
}
