using UnityEngine;

public class UiPlayerTVMissileController : MonoBehaviour
{
    public GameObject _tvScreen;

    public WeapBulletTVCamera CurrentCamera { get; private set; }

    public void SetCurrentCamera(WeapBulletTVCamera camera)
    {
        CurrentCamera = camera;
        if (_tvScreen != null)
            _tvScreen.SetActive(camera != null);
    }
}
