/// <summary>
/// Name instructions; GenerateRandomName is the only member, value zero.
/// </summary>
public enum PlayerNameInstructions
{
    GenerateRandomName
}
