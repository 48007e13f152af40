/*
 * Additively loads a scene on Awake and shows a localized loading label. The label disappears
 * because the component disables itself on its fourth Update, which also stops OnGUI. The added
 * scene is unloaded when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private string _sceneName = "Arctic_enviroment";

    private int _updateCounter;

    private GUIStyle _textStyle = new GUIStyle();

    private void Awake()
    {
        _textStyle.normal.textColor = Color.green;
        _textStyle.fontSize = 30;
        _textStyle.alignment = TextAnchor.MiddleCenter;
        // Photon message processing is paused around the load call and resumed right after.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
        PhotonNetwork.isMessageQueueRunning = true;
    }

    private void Update()
    {
        _updateCounter++;
        if (_updateCounter > 3)
        {
            enabled = false;
        }
    }

    private void OnDestroy()
    {
        SceneManager.UnloadSceneAsync(_sceneName);
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), I2.Loc.ScriptLocalization.Get("LOADING"), _textStyle);
    }
}
