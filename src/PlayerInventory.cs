using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Builds the inventory from always-owned ids plus saved ids and writes it back to player prefs.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    // игроку доступны все танки
    public const bool ALL_ITEMS_OPENED = false;

    // names for save in player prefs
    public const string INVENTORY_ITEM = "Inventory.ItemId.";
    public const string INVENTORY_ITEM_COUNT = "Inventory.Item.Count.";
    public const string INVENTORY_ITEM_LEVEL = "Inventory.Item.Level.";

    public const bool DEBUG = false;

    [Header("Only for reading player items (AUTOMATIC WRITE ONLY)")]
    public Dictionary<string, InventoryItem>
        _inventoryItemsReferenceDictionary =
            new Dictionary<string, InventoryItem>();

    [Header("Always have items by player (WRITE ID ONLY)")]
    public List<ObscuredString>
        _alwaysHaveItems =
            new List<ObscuredString>();

    [Space(5)]
    [Header("All saved items in SD (DEBUG ONLY)")]
    public List<ObscuredString>
        _savedInventoryItems =
            new List<ObscuredString>();

    [Header("All Player items")]
    public List<InventoryItem> _playerInventoryItems = new List<InventoryItem>();

    #region Initialization

    /// <summary>
    /// Unity callback, load all references and player items
    /// </summary>
    protected void Awake()
    {
        // Order matters: references must be loaded before checking saves, and saves before loading
        // items.
        LoadInventoryReference();
        LocalPlayerItemsSaves();
        LoadPlayerInventoryItems();
    }

    /// <summary>
    /// Auto load all inventory references
    /// </summary>
    protected virtual void LoadInventoryReference() {
        if (_inventoryItemsReferenceDictionary == null) {
            _inventoryItemsReferenceDictionary = new Dictionary<string, InventoryItem>();
        }
        // Clears the reference map; subclasses override this to fill it, and with it empty no
        // saved items are found.
        _inventoryItemsReferenceDictionary.Clear();
    }

    public bool HasReferences() {
        if (_inventoryItemsReferenceDictionary.Count == 0) {
            return false;
        }
        return true;
    }

    public bool HasSavedItemById(InventoryItem item) {
        // Presence of the id key marks an item as saved.
        return PlayerPrefsExtended.HasKey(INVENTORY_ITEM + item._id);
    }

    void SaveItem(InventoryItem item) {
        // The id key marks the item as saved; the count goes under the count key too, where
        // loading reads it.
        PlayerPrefsExtended.SetInt(INVENTORY_ITEM + item._id, item.GetItemCount());
        PlayerPrefsExtended.SetInt(INVENTORY_ITEM_COUNT + item._id, item.GetItemCount());
        PlayerPrefsExtended.SetInt(INVENTORY_ITEM_LEVEL + item._id, item.level);
    }

    void DeleteItem(InventoryItem item) {
        PlayerPrefsExtended.DeleteKey(INVENTORY_ITEM + item._id);
    }

    /// <summary>
    /// Checking - Is player haves saved items by reference
    /// </summary>
    protected virtual void LocalPlayerItemsSaves() {

        if (!HasReferences()) {
            return;
        }

        foreach (var reference in _inventoryItemsReferenceDictionary) {

            string itemId = reference.Key;

            if (string.IsNullOrEmpty(itemId)) {
                continue;
            }

            if (HasSavedItemById(reference.Value)) {

                // Ids are appended without a duplicate check; AddItem collapses repeats.
                if (_savedInventoryItems == null) {
                    _savedInventoryItems = new List<ObscuredString>();
                }

                _savedInventoryItems.Add(itemId);
            }
        }
    }

    /// <summary>
    /// Loading all item sbased on _savedInventoryItems list
    /// </summary>
    protected virtual void LoadPlayerInventoryItems() {

        List<ObscuredString> needLoadItemsId = new List<ObscuredString>();
        // Always-owned ids come first, so a saved copy replaces one only with a higher level.
        needLoadItemsId.AddRange(_alwaysHaveItems);
        needLoadItemsId.AddRange(_savedInventoryItems);

        foreach (ObscuredString savedInventoryItem in needLoadItemsId) {

            int count = PlayerPrefsExtended.GetInt(INVENTORY_ITEM_COUNT + (string)savedInventoryItem);
            // Clamp with max equal to count lifts 0 or negative counts to 1 and leaves larger
            // ones, e.g. 0 -> 1, 5 -> 5.
            int countFix = Mathf.Clamp(count, 1, count);

            int level = PlayerPrefsExtended.GetInt(INVENTORY_ITEM_LEVEL + (string)savedInventoryItem);

            AddItem(savedInventoryItem, countFix, level);
        }
    }

    /// <summary>
    /// Add item to current player inventory
    /// </summary>
    /// <param name="item">Id</param>
    /// <param name="count">Count of item</param>
    void AddItem(ObscuredString item, int count, int level = 1) {
        // Levels below 1 are raised to 1, so the default level 0 of AddPlayerItem stores as level
        // 1.
        var inventoryItem = new InventoryItem(item, count, Mathf.Clamp(level, 1, int.MaxValue));

        // Duplicates keep one entry per id; the count of an existing item is never added to.
        InventoryItem playerItem = _playerInventoryItems.Find(x => (ObscuredString)x._id == item);

        if (playerItem == null) {
            _playerInventoryItems.Add(inventoryItem);
        } else if (playerItem.level < inventoryItem.level) {
            // если имелся уже вещь, то смотрим тот же самый или новый уровень
            // если меньше, то загружаем новый
            _playerInventoryItems[_playerInventoryItems.IndexOf(playerItem)] = inventoryItem;
        }
    }

    #endregion

    /// <summary>
    /// Current player inventory items
    /// </summary>
    public List<InventoryItem> GetAllPlayerItems() {
        return _playerInventoryItems;
    }

    public void SaveAllPlayerItems() {

        foreach (var inventoryItem in GetAllPlayerItems()) {
            SaveItem(inventoryItem);
        }
    }

    /// <summary>
    /// Saving rewrites every item, not only the one added.
    /// </summary>
    public void AddPlayerItem(string id, int count, int level = 0, bool save = true) {
        AddItem(id, count, level);

        if (save) {
            SaveAllPlayerItems();
        }
    }
    /// <summary>
    /// Is player have required item from shop alias
    /// </summary>
    /// <param name="id">Item from shop</param>
    public bool HaveItem(string id)
    {
        foreach (InventoryItem item in _playerInventoryItems)
        {
            if(item._id == id){
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns player inventory item
    /// </summary>
    /// <param name="id">Player</param>
    public InventoryItem GetPlayerItem(string id) {
        return _playerInventoryItems.Find(x => x._id == id);
    }

    public void DeleteAllSaves() {

        if (_playerInventoryItems != null) {

            foreach (var item in _playerInventoryItems) {
                DeleteItem(item);
            }

            _playerInventoryItems.Clear();
        }

        // Wipes all player prefs, including keys outside the inventory such as the player name.
        PlayerPrefs.DeleteAll();
    }

}
