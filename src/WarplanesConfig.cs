using System;

/// <summary>
/// The game's settings; the chat server is this machine unless CHAT_SERVER names another, on port
/// 8001 unless CHAT_PORT names another.
/// </summary>
public class WarplanesConfig
{
    public string ChatServerUri = Environment.GetEnvironmentVariable("CHAT_SERVER") ?? "127.0.0.1";

    public int ChatServerPort => int.Parse(Environment.GetEnvironmentVariable("CHAT_PORT") ?? "8001");
}
