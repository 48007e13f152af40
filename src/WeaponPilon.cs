/// <summary>
/// Drives the pilon projectiles of one weapon.
/// </summary>
public class WeaponPilon
{
    public VehWeapon Weapon;

    public void Update()
    {
        if (Weapon == null) return;
        foreach (var pilon in Weapon._pilons)
            pilon.Update();
    }
}
