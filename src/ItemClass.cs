/// <summary>
/// Item categories numbered in order, PLANE 0 through SHIP 4.
/// </summary>
public enum ItemClass
{
    PLANE,
    PRIMARYWEAPON,
    SECONDARYWEAPON,
    COLOR,
    SHIP
}
