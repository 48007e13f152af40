using UnityEngine;

/// <summary>
/// Message types for dialog system controller
/// </summary>
public class MessageTypes
{
    /// <summary>
    /// Constants are compiled into calling code, so changing a value needs callers rebuilt.
    /// </summary>
    public const ushort JoinRooom = 1001;
    public const ushort LeaveRooom = 1002;
    public const ushort RoomMessage = 1003;
    public const ushort NotJoinedToRoom = 1004;
}
