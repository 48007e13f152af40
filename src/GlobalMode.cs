/// <summary>
/// Declares no members, so only zero and casts fill it.
/// </summary>
public enum GlobalMode
{
}
