/*
 * Extends the player inventory so that, after the base loads its reference table, every item
 * object listed by the scene's BB_LodoutData gets an InventoryItem entry keyed by its itemId.
 * Objects without a BB_Item component are skipped, and an id already in the table keeps its first
 * entry. Saving and player item loading defer to the base class.
 */
using System;
using UnityEngine;

public class BlackBirdInventoryItem
{
    
}

public class BlackBirdPlayerInventory : PlayerInventory
{

    private BB_LodoutData _lodoutData;
    protected override void LoadInventoryReference()
    {
        base.LoadInventoryReference();

        _lodoutData = FindObjectOfType<BB_LodoutData>();
        if (_lodoutData == null)
        {
            // Reference loading stops with an exception when the scene has no BB_LodoutData.
            throw new NullReferenceException("Lodout data is null for loading items reference");
        }
        
        foreach (var itemGameObject in _lodoutData.Items)
        {
            
            var item = itemGameObject.GetComponent<BB_Item>();
            if (item == null)
            {
                continue;
            }

            if (_inventoryItemsReferenceDictionary.ContainsKey(item.itemId))
            {
                continue;
            }
            
            var inv = new InventoryItem(item.itemId, 0, 0);
            _inventoryItemsReferenceDictionary.Add(inv._id,inv);
        }
    }

    protected override void LocalPlayerItemsSaves()
    {
        base.LocalPlayerItemsSaves();
    }

    protected override void LoadPlayerInventoryItems()
    {
        base.LoadPlayerInventoryItems();
        
        if (HasReferences() == false)
        {
            return;
        }

    }


    /// <summary>
    /// Lets the save wipe be run from the component's context menu in the Unity editor.
    /// </summary>
    [ContextMenu("Clear Player Inventory")]
    public void DeleteAll()
    {
        DeleteAllSaves();
    }
}
