using UnityEngine;
using Xunit;

public class RulesTests : World
{
    [Theory]
    [InlineData("you idiot", true)]
    [InlineData("i d i o t", true)]
    [InlineData("so stupidly", true)]
    [InlineData("airhead", true)]
    [InlineData("dumbest", true)]
    [InlineData("morons", true)]
    [InlineData("id1iot", true)]
    [InlineData("noooooob", true)]
    [InlineData("hello pilots", false)]
    public void CensureCatchesListedWords(string text, bool listed)
    {
        Assert.Equal(listed, Censure.IsMatches(text));
    }

    [Fact]
    public void APylonGivesOneProjectileOnLaunchAndTakesItBackOnReload()
    {
        var weapon = new GameObject("Launcher").AddComponent<VehWeapon>();
        weapon._ammo = 2;
        weapon.ProjectilesOnPilons = 2;
        var pilon = new WeaponPilon { Weapon = weapon };
        var projectile = new WeapoonPilonProjectile { Mesh = new GameObject("Mesh").transform };
        projectile.Start(pilon, 1f);
        for (int shot = 0; shot < 3; shot++)
        {
            projectile.IsLaunched = true;
            Assert.Equal(1, weapon.ProjectilesOnPilons);
            Assert.False(projectile.Mesh.gameObject.activeSelf);
            Engine.Run(1.2f);
            projectile.Update();
            Assert.False(projectile.IsLaunched);
            Assert.Equal(2, weapon.ProjectilesOnPilons);
        }
    }
}
