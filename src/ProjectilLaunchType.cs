/// <summary>
/// Projectile launch styles: DEFAULT is zero, DROPDOWN one.
/// </summary>
public enum ProjectilLaunchType
{
    DEFAULT,
    DROPDOWN
}
