using UnityEngine;

/// <summary>
/// Unity stores enum fields by number, so renumbering changes saved _currentState values; NONE = 0
/// is the default of an unset field.
/// </summary>
public enum LegionState
{
    NONE = 0,
    MAIN_MENU = 1,
    INGAME = 3,
    ENEMY_KILLED = 5, 
    ENEMY_FOUND = 7,
    ENEMY_DEEP_WATER = 9,       //Enemy go so deep under water
    ENEMY_FIRST_BATTLE = 11,         //This is enemy and player first battle
    PLAYER_FIRST_DEEPWATER = 13,
    INGAME_MENU = 15,
    RELOAD_DENIED = 17, //Try to attack enemy after magazine has ended
    NOT_ENOUGH_HEALTH = 19, //Low health
    ENEMY_HAS_NO_HP = 21,
    PLAYER_HAS_NO_HP = 23,
    PLAYER_KILLED = 25,
    PLAYER_ATTACK_LIGHT = 27,

}
