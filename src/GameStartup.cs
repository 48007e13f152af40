using UnityDI;
using UnityEngine;

/// <summary>
/// The game's start-up, once a run, in the hangar scene where the player data lives: registers the
/// config with the container, converts old saves and starts the cloud save.
/// </summary>
public class GameStartup : MonoBehaviour
{
    private static GameStartup _instance;

    void Awake()
    {
        if (_instance != null)
            return;
        _instance = this;
        DontDestroyOnLoad(gameObject);
        if (ContainerHolder.Container.Resolve<WarplanesConfig>() == null)
            ContainerHolder.Container.RegisterInstance(new WarplanesConfig());
    }

    void Start()
    {
        if (_instance != this)
            return;
        SaveConverter.TryConvertSaveData();
        if (GooglePlayLogin.Instance != null)
            GooglePlayLogin.Instance.Init();
    }
}
