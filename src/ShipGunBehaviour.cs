/// <summary>
/// Gun behaviours: KEEP_WEAPON is zero, so the default, HIDE_WEAPON one.
/// </summary>
public enum ShipGunBehaviour
{
    KEEP_WEAPON,
    HIDE_WEAPON
}
