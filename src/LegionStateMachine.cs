/*
 * Keeps one scene-surviving object that sets its state to MAIN_MENU or INGAME on start and after
 * each level load. It also holds a list of messages, each tagged with the state in which
 * HasMessageOnCurrentState will return it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LegionStateMachine : MonoBehaviour
{
    private LegionState CurrentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            _currentState = value;
            // OnStateChanged runs on every assignment, even of the same state.
            OnStateChanged(_currentState);
        }
    }

    [SerializeField]
    private LegionState _currentState;

    private List<LegionStateMessage> _stateMessages = new List<LegionStateMessage>();

    private void Awake()
    {
        // Any instance that finds another in the scene destroys itself, so one loaded with a later
        // scene gives way to the kept one.
        LegionStateMachine[] stateMachines = FindObjectsOfType<LegionStateMachine>();
        if (stateMachines.Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnStateChanged(LegionState newState)
    {
    }

    // Use this for initialization
    void Start ()
    {
        SetupCurrentState();
    }

    private void OnLevelWasLoaded(int level)
    {
        SetupCurrentState();
    }

    /// <summary>
    /// Calculate scene state and send event
    /// </summary>
    private void SetupCurrentState()
    {
        CurrentState = Utilities.IsMainMenu() ? LegionState.MAIN_MENU : LegionState.INGAME;
    }

    /// <summary>
    /// Check message for state
    /// </summary>
    public LegionStateMessage HasMessageOnCurrentState(LegionStateMessageType message)
    {
        foreach (var m in _stateMessages)
        {
            if (m._messageType != message) continue;
            // The first message in add order whose type and state both match is returned.
            if (m._requaredState != GetCurrentState()) continue;
            {
                return m;
            }
        }
        return null;
    }

    /// <summary>
    /// Return current state
    /// </summary>
    public LegionState GetCurrentState()
    {
        return CurrentState;
    }

    /// <summary>
    /// Add state message
    /// </summary>
    public void AddStateMessage(LegionStateMessageType messageType, LegionState state = LegionState.NONE)
    {
        // NONE stands for the current state, so no stored message ever has NONE; duplicates are
        // added as separate entries.
        if (state == LegionState.NONE)
            state = GetCurrentState();

        _stateMessages.Add(new LegionStateMessage(messageType, state));
    }

    public void DestroyMessage(LegionStateMessage message)
    {
        if (message == null)
            throw new NullReferenceException("Message for destroying is null");

        // Remove compares by reference and drops only the first occurrence; a message not in the
        // list is ignored.
        _stateMessages.Remove(message);
    }
}
