/// <summary>
/// Item kinds numbered in order, SHIP 0 through COLOR 4.
/// </summary>
public enum ItemType
{
    SHIP,
    PRIMARYGUN,
    SECONDARYGUN,
    ABILITY,
    COLOR
}
