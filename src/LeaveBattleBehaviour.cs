using UnityEngine;
using UnityEngine.SceneManagement;

public class LeaveBattleBehaviour : MonoBehaviour
{
    /// <summary>
    /// Ends the battle and goes back to the hangar.
    /// </summary>
    public void LeaveGame()
    {
        AnalyticsHelpers.TrackQuitFromBattle("leave");
        SceneManager.LoadScene(Utilities.HANGAR_SCENE);
    }
}
