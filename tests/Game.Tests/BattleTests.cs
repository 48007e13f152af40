using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : World
{
    VehShip Player => GameMode.instance.GlobalPlayer.Vehicle;
    static VehShip Craft(string name) => GameObject.Find(name).GetComponent<VehShip>();


    [Fact]
    public void InputTurnsAndSpeedsTheCraftAndTheBattleIsJoined()
    {
        Battle();
        Assert.Same(Player, Object.FindObjectOfType<InputHandler>().Vehicle);
        // The mouse at the right edge and mid height steers right, so after half a second the yaw
        // must lie between 10 and 90 degrees.
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f);
        Engine.Run(0.5f);
        Assert.InRange(Player.transform.eulerAngles.y, 10f, 90f);
        // Cruise speed is read before the throttle goes up, so the last assertion can compare it
        // with the 40 reached at full throttle.
        float cruise = Player.GetRealSpeed();
        Input.SetAxis("Vertical", 1f);
        Engine.Run(1.5f);
        // Holding Vertical at 1 for 1.5 seconds drives the afterburner value to its full 1 and the
        // real speed to 40, well above the cruise figure under 25.
        Assert.Equal(1f, Player._forsageSpeed);
        Assert.Equal(40f, Player.GetRealSpeed());
        Assert.True(cruise < 25f);
    }

    [Fact]
    public void AGamepadFliesTheCraftThroughTheJoystick()
    {
        // Joystick names are set before Battle, so the gamepad is already listed when the scene
        // starts.
        Input.joystickNames = new[] { "pad" };
        Battle();
        var heading = Player.transform.rotation;
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.5f);
        // A full Horizontal axis must turn the craft more than 5 degrees away from its starting
        // heading within half a second.
        Assert.True(Quaternion.Angle(heading, Player.transform.rotation) > 5f);
        Input.SetAxis("Fire3", 1f);
        Engine.Step();
        Engine.Step();
        Assert.True(Player.GetSpecialStatus());
    }

    [Fact]
    public void TeamsAreBalancedAtBattleStartAndCarriedByEachOwner()
    {
        Battle(GameTypeMode.TEAM_DM);
        var pilots = Object.FindObjectsOfType<Player>();
        // Three pilots split two on team 1 and one on team 2; sorting makes the order
        // FindObjectsOfType returns them in irrelevant.
        Assert.Equal(new[] { 1, 1, 2 }, pilots.Select(p => p._Team).OrderBy(t => t).ToArray());
        Assert.All(pilots, p => Assert.Equal(p._Team, p.GetComponent<PhotonView>().owner.customProperties["team"]));
    }

    [Fact]
    public void ShipStatsComeFromTheDefinitionsAndFollowAFinishedUpgrade()
    {
        Battle();
        // The F16 definition gives 400 health and 20 forward speed before any upgrade.
        Assert.Equal(400f, Player._ship.prop_hpMax);
        Assert.Equal(20f, Player._ship.prop_forwardMax);
        // Raising the F16 to level 2 and signalling a finished upgrade lifts the health maximum to
        // 450 on both the ship and its fireable part, while the enemy craft stays at 350.
        BB_LodoutData.instance.inventory.GetPlayerItem("F16").SetLevel(2);
        ModernWarplanes.Upgrades.UpgradesController.instance.onUpgradeFinished();
        Assert.Equal(450f, Player._ship.prop_hpMax);
        Assert.Equal(450f, Player._fireable.GetHealthMax());
        Assert.Equal(350f, Craft("EnemyCraft")._ship.prop_hpMax);
    }

    [Fact]
    public void TheGearIsDownInTheHangarAndUpInFlight()
    {
        Load("MainMenu");
        Engine.Run(0.2f);
        Assert.True(BB_Customizer.instance.Vehicle._ship.GetLandingGearStatus());
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.5f);
        Assert.False(Player._ship.GetLandingGearStatus());
    }

    [Fact]
    public void FiringSetsTheGunAnimator()
    {
        Battle();
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(0.2f);
        Assert.True(Player._ship.MainGun.AnimController.GetBool(ShipMainGun.FIRE_ANIM_NAME));
    }

    [Fact]
    public void FuelIsSpentInBattleWhenOnAndAnEmptyTankEndsTheBattle()
    {
        // The fuel switch is static, so the finally block turns it off again for the tests that
        // follow.
        FuelSettings._useFuel = true;
        try
        {
            Battle();
            var fuel = Player.GetComponent<AircraftFuelBehaviour>();
            int full = fuel.CurrentFuel;
            Engine.Run(11f, 0.5f);
            Assert.True(fuel.CurrentFuel < full);
            // With the tank emptied, the battle must end within a second and the Loduot scene
            // become active.
            fuel.CurrentFuel = 0;
            Engine.Run(1f, 0.1f);
            Assert.Equal("Loduot", Engine.ActiveScene);
        }
        finally { FuelSettings._useFuel = false; }
    }

    [Fact]
    public void FuelOffKeepsTheTankFull()
    {
        Battle();
        var fuel = Player.GetComponent<AircraftFuelBehaviour>();
        Engine.Run(11f, 0.5f);
        // Both sides are cast to int, so any fraction in FuelMax is dropped before the comparison.
        Assert.Equal((int)fuel.FuelMax, (int)fuel.CurrentFuel);
    }

    [Fact]
    public void ACraftDiesAtExactlyZeroAndItsPilotStopsFiring()
    {
        Battle();
        var enemy = Craft("EnemyCraft");
        enemy._controlFirePrimary = true;
        // The enemy has 350 health: 349 damage leaves 1 and it lives, then 1 more brings it to
        // exactly 0 and kills it.
        Player.NetworkDamageHim(enemy.gameObject, 349f, "test");
        Assert.False(enemy.Vehicle_GetDeathStatus());
        Player.NetworkDamageHim(enemy.gameObject, 1f, "test");
        Assert.True(enemy.Vehicle_GetDeathStatus());
        // Death shows the wreck, clears the enemy's primary-fire flag and adds a single row to the
        // kill feed.
        Assert.True(enemy._ship.DistructionModel._wreck.activeSelf);
        Assert.False(enemy._controlFirePrimary);
        Assert.Single(Object.FindObjectOfType<UIKillBox>().KillerList);
    }

    [Fact]
    public void RammingWhatIsAheadHurtsThePlayersCraftAndTurnsItAway()
    {
        Battle();
        var rock = new GameObject("Rock");
        // A sphere of radius 30 centred at (15, 10, 60) blocks the flight path; ramming it must
        // cost health and leave the craft heading toward negative x.
        rock.transform.position = new Vector3(15, 10, 60);
        rock.AddComponent<SphereCollider>().radius = 30f;
        Input.SetAxis("Vertical", 1f);
        Engine.Run(2f);
        Assert.True(Player._fireable.GetHealth() < Player._fireable.GetHealthMax());
        Assert.True(Player.transform.forward.x < -0.1f);
    }

    [Fact]
    public void RepairRestoresUpToMaxAndOnlyWhenHurt()
    {
        Battle();
        var repair = Player.GetComponent<Cons_Repair>();
        // Alpha1 asks for a repair; at full health none is used and the count stays 1.
        Input.SetKey(KeyCode.Alpha1, true);
        Engine.Step();
        Assert.Equal(1, repair._count);
        // With health at 350 and the key still held, the next frame restores health to the 400
        // maximum, not beyond, and uses up the single repair.
        Player._fireable._health = 350f;
        Engine.Step();
        Assert.Equal(400f, Player._fireable.GetHealth());
        Assert.Equal(0, repair._count);
    }

    [Fact]
    public void AfterDeathTheCameraFollowsAnotherCraftAndMovesToTheNext()
    {
        Battle();
        var observer = Object.FindObjectOfType<ObserverKillCameraBehaviour>();
        Assert.False(observer.GetComponent<Camera>().enabled);
        Assert.Null(observer._currentPlayerTarger);
        // 1000 damage from the enemy exceeds the player's 400 health, so the player dies and the
        // observer camera switches on.
        Craft("EnemyCraft").NetworkDamageHim(Player.gameObject, 1000f, "test");
        Engine.Run(0.1f);
        Assert.True(observer.GetComponent<Camera>().enabled);
        var first = observer._currentPlayerTarger;
        Assert.NotNull(first);
        // The first target is another craft, not the global player, and NextPlayerTarget must move
        // to a different one.
        Assert.False(first._isGlobalPlayer);
        observer.NextPlayerTarget();
        Assert.NotSame(first, observer._currentPlayerTarger);
    }

    [Fact]
    public void KillingYourselfIsADeathButNoKill()
    {
        Battle();
        // Damage the player deals to its own craft adds one to the Deaths statistic and nothing to
        // Kills.
        Player.NetworkDamageHim(Player.gameObject, 1000f, "ram");
        Assert.Equal(1, PlayerPrefs.GetInt(StatisticTracker.PREFIX + "Deaths"));
        Assert.Equal(0, PlayerPrefs.GetInt(StatisticTracker.PREFIX + "Kills"));
    }

    [Fact]
    public void TheFuelLeftIsSavedWhenTheCraftIsDestroyed()
    {
        Battle();
        // Leaving the battle destroys the craft, and the fuel left is stored under the
        // FUEL_SAVE_VALUE prefix plus the aircraft id, here F16.
        Player.GetComponent<AircraftFuelBehaviour>().CurrentFuel = 42;
        Object.FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
        Engine.Run(0.1f);
        Assert.Equal(42, PlayerPrefsExtended.GetInt(AircraftFuelBehaviour.FUEL_SAVE_VALUE + "F16"));
    }
}
