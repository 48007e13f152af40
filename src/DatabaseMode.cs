/// <summary>
/// Two modes, OFFLINE and PHP; OFFLINE, as the first member, is the default value 0.
/// </summary>
public enum DatabaseMode
{
    OFFLINE,
    PHP
}
