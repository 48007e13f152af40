/// <summary>
/// Battle modes; FREE_FOR_ALL is 1 and TEAM_DM is 2.
/// </summary>
public enum GameTypeMode
{
    FREE_FOR_ALL = 1,
    TEAM_DM = 2
}
