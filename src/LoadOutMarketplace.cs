using UnityEngine;

/// <summary>
/// The older store's list: one entry selected at a time.
/// </summary>
public class LoadOutMarketplace : MonoBehaviour
{
    public static LoadOutMarketplace instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// No entry stays selected: every entry's selection frame goes off.
    /// </summary>
    public void DeselectAll()
    {
        foreach (var item in FindObjectsOfType<UIStoreItem>())
            item.SelectorRect.SetActive(false);
    }

    public void SetSelected(GameObject item)
    {
    }
}
