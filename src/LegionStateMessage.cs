/*
 * Pairs a message type with the state in which LegionStateMachine returns it; equality is by
 * reference.
 */
using UnityEngine;

public class LegionStateMessage
{
    public LegionStateMessageType _messageType;
    public LegionState _requaredState;

    public LegionStateMessage(LegionStateMessageType type, LegionState state)
    {
        _messageType = type;
        _requaredState = state;
    }
}
