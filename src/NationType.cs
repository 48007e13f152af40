/// <summary>
/// Has no members; only casts and the default zero apply.
/// </summary>
public enum NationType
{
}
