/*
 * Kinds of messages held by LegionStateMachine, numbered implicitly from zero.
 */
using UnityEngine;

public enum LegionStateMessageType
{
    REMOVE_MESSAGES,
    ON_ENEMY_ENTER_WATER,
    ON_ENEMY_PLAYER_FIRST_BATTLE,
    ON_WEAPON_DENIED
}
