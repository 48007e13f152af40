using UnityEngine;

/// <summary>
/// The older store's list: one entry selected at a time.
/// </summary>
public class LoadOutMarketplace : MonoBehaviour
{
    public static LoadOutMarketplace instance;

    public GameObject Selected { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public void DeselectAll()
    {
        Selected = null;
    }

    public void SetSelected(GameObject item)
    {
        Selected = item;
    }
}
