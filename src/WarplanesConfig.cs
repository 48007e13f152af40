using System;

/// <summary>
/// The game's settings; the chat server is this machine unless CHAT_SERVER names another.
/// </summary>
public class WarplanesConfig
{
    public string ChatServerUri = Environment.GetEnvironmentVariable("CHAT_SERVER") ?? "127.0.0.1";
}
