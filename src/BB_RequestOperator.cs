using UnityEngine;

/// <summary>
/// The busy overlay shown while the backend answers.
/// </summary>
public class BB_RequestOperator : MonoBehaviour
{
    public static BB_RequestOperator instance;

    public GameObject _overlay;

    void Awake()
    {
        instance = this;
    }

    public void StartOperator()
    {
        if (_overlay != null)
            _overlay.SetActive(true);
    }

    public void EndOperator()
    {
        if (_overlay != null)
            _overlay.SetActive(false);
    }
}
