using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every shop item of the game and the equipped loadout; one instance lives across scenes.
/// </summary>
public class BB_LodoutData : MonoBehaviour
{
    public static BB_LodoutData instance;

    public List<GameObject> Items = new List<GameObject>();

    public PlayerInventory inventory;

    public GameObject ship;
    public GameObject primaryWeapon;
    public GameObject secondaryWeapon;
    public GameObject ability;
    public GameObject shipMaterial;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (inventory == null)
            inventory = GetComponent<PlayerInventory>();
    }

    /// <summary>
    /// True when the item sits in one of the loadout's slots.
    /// </summary>
    public bool IsEquipped(GameObject item)
    {
        return item == ship || item == primaryWeapon || item == secondaryWeapon || item == shipMaterial;
    }

    public GameObject GetItemById(string id)
    {
        return Items.Find(x => x != null && x.GetComponent<BB_Item>() != null && x.GetComponent<BB_Item>().itemId == id);
    }
}
