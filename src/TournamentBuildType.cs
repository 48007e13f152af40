/// <summary>
/// Build kinds; the static Type below starts as NORMAL.
/// </summary>
public enum TournamentBuildTypeEnum
{
    NORMAL,
    TOURNAMENT
}

public static class TournamentBuildType
{
    public static TournamentBuildTypeEnum Type = TournamentBuildTypeEnum.NORMAL;
}
