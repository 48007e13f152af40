/// <summary>
/// The member names are part of the saved keys ("Currency." + type), so they must not change.
/// </summary>
public enum CurrencyType
{
    SOFT,
    HARD,
    EXPIRIENCE
}
