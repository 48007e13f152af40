using UnityEngine;

/// <summary>
/// The match connection: kicked or banned, the player leaves the match.
/// </summary>
public class bBPhotonGame : MonoBehaviour
{
    public static bBPhotonGame instance;

    void Awake()
    {
        instance = this;
    }

    public void Kick()
    {
        Debug.Log("You were kicked from the match");
        Leave();
    }

    public void Ban()
    {
        Debug.Log("You were banned from the match");
        Leave();
    }

    private void Leave()
    {
        var leave = FindObjectOfType<LeaveBattleBehaviour>();
        if (leave != null)
            leave.LeaveGame();
    }
}
