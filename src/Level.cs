/*
 * A battle level; MainMenuUiState loads its _levelName as a scene.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public string _levelName;
    public GameTypeMode[] _gameModes = new GameTypeMode[0];
    public bool _isEnabled = true;
}
