/// <summary>
/// Message box kinds; Message, the only member, is zero.
/// </summary>
public enum MainMenuUiMessageBoxType
{
    Message
}
