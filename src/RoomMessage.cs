using UnityEngine;
/// <summary>
/// Return from room
/// </summary>
public class RoomMessage
{
    /// <summary>
    /// Plain data holder; no text encoding is applied to message here.
    /// </summary>
    public string roomName;
    public byte[] message;
    public System.DateTime receiveMessageTime;
}
