/// <summary>
/// Statistic field kinds: STANDART is zero, KD one.
/// </summary>
public enum StatisticFieldType
{
    STANDART,
    KD
}
