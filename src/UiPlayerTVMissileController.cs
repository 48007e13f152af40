using UnityEngine;

public class UiPlayerTVMissileController : MonoBehaviour
{
    public GameObject _tvScreen;

    public WeapBulletTVCamera CurrentCamera { get; private set; }

    public void SetCurrentCamera(WeapBulletTVCamera camera)
    {
        CurrentCamera = camera;
    }

    /// <summary>
    /// The screen shows while the current TV missile flies: hidden before one and once it is gone.
    /// </summary>
    void LateUpdate()
    {
        _tvScreen.SetActive(CurrentCamera != null);
    }
}
