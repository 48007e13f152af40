/// <summary>
/// Projectile flight styles: DEFAULT is zero, VERTICALLY one.
/// </summary>
public enum ProjectileFlyBehaviour
{
    DEFAULT,
    VERTICALLY
}
