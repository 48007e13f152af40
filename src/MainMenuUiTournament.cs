/// <summary>
/// Holds default item identifiers for gun, missiles and aircraft as static strings that any code
/// can read or reassign.
/// </summary>
public static class MainMenuUiTournament
{
    public static string DefaultGun = "item_h_gau16";

    public static string DefaultMissiles = "m101dbx";

    public static string DefaultAicraft = "item_f14";

}
