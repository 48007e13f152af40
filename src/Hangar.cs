using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The older hangar: joins the match it is sent, loading its battle scene.
/// </summary>
public class Hangar : MonoBehaviour
{
    public static Hangar instance;

    public string _battleScene;

    void Awake()
    {
        instance = this;
    }

    public void JoinToMatch(string roomName)
    {
        Debug.Log("Joining match " + roomName);
        SceneManager.LoadScene(_battleScene);
    }
}
