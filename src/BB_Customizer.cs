using System;
using System.Linq;
using ModernWarplanes.Upgrades;
using UnityEngine;

/// <summary>
/// The hangar's preview of the loadout: equips items into BB_LodoutData and tells the screens.
/// </summary>
public class BB_Customizer : MonoBehaviour
{
    public static BB_Customizer instance;

    public VehShip Vehicle;

    public Action<string> onPlaneChanged;
    public Action<string> onPrimaryChanged;
    public Action<string> onSecondaryChanged;
    public Action<string> onMaterialChanged;

    private string _lastItemDbx;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ChangeToBestEquipment();
        UpgradesController.instance.onItemParamsChanged += OnItemParamsChanged;
    }

    void OnDestroy()
    {
        if (UpgradesController.instance != null)
            UpgradesController.instance.onItemParamsChanged -= OnItemParamsChanged;
    }

    /// <summary>
    /// An equipped item that was upgraded is equipped again, so the screens read its new level.
    /// </summary>
    private void OnItemParamsChanged(string itemId)
    {
        var item = Loadout.GetItemById(itemId);
        if (item != null && Loadout.IsEquipped(item))
            Equip(itemId);
    }

    private static BB_LodoutData Loadout
    {
        get { return BB_LodoutData.instance; }
    }

    private static bool Owned(GameObject item)
    {
        var bbItem = item != null ? item.GetComponent<BB_Item>() : null;
        return bbItem != null && Loadout.inventory.HaveItem(bbItem.itemId);
    }

    /// <summary>
    /// Puts the item into its slot, raises that slot's event and saves the owned equipment.
    /// </summary>
    public void Equip(string itemId)
    {
        Put(itemId);
        SaveLastEquip();
    }

    private void Put(string itemId)
    {
        var item = Loadout.GetItemById(itemId);
        var bbItem = item != null ? item.GetComponent<BB_Item>() : null;
        if (bbItem == null)
        {
            Debug.LogWarning("No item with id " + itemId);
            return;
        }
        Preview(bbItem);
        switch (bbItem._itemClass)
        {
            case ItemClass.PLANE:
            case ItemClass.SHIP:
                Loadout.ship = item;
                if (onPlaneChanged != null) onPlaneChanged(itemId);
                break;
            case ItemClass.PRIMARYWEAPON:
                Loadout.primaryWeapon = item;
                if (onPrimaryChanged != null) onPrimaryChanged(itemId);
                break;
            case ItemClass.SECONDARYWEAPON:
                Loadout.secondaryWeapon = item;
                if (onSecondaryChanged != null) onSecondaryChanged(itemId);
                break;
            case ItemClass.COLOR:
                Loadout.shipMaterial = item;
                if (onMaterialChanged != null) onMaterialChanged(itemId);
                break;
        }
    }

    /// <summary>
    /// The previewed craft takes the item: its body for a plane, its first gun or launcher for a weapon,
    /// its paint for a camouflage.
    /// </summary>
    private void Preview(BB_Item item)
    {
        if (Vehicle == null || Vehicle._ship == null)
            return;
        VehWeapon weapon = null;
        switch (item._itemClass)
        {
            case ItemClass.PLANE:
            case ItemClass.SHIP:
                if (Vehicle._ship.GetBbItem() != null)
                {
                    Vehicle._ship.GetBbItem().itemId = item.itemId;
                    Vehicle._ship.GetBbItem()._hiddenEffect = item._hiddenEffect;
                }
                Vehicle._ship._shipDisplayName = item.GetDisplayName();
                Vehicle._ship._shipIcon = item.GetIcon();
                return;
            case ItemClass.PRIMARYWEAPON:
                weapon = Vehicle.PrimaryWeapons.FirstOrDefault();
                break;
            case ItemClass.SECONDARYWEAPON:
                weapon = Vehicle.SecondaryWeapons.FirstOrDefault();
                break;
            case ItemClass.COLOR:
                // The camouflage's texture is named after its item.
                var entry = FindObjectsOfType<MainMenuUiCamouflageItem>().FirstOrDefault(x => x.Camouflage != null && x.Camouflage.Texture.name == item.itemId);
                var camo = Vehicle.GetComponentInChildren<ShipCamo>();
                if (entry != null && camo != null)
                    camo.Camouflage = entry.Camouflage;
                return;
        }
        if (weapon == null)
            return;
        var weaponItem = weapon.GetComponent<BB_Item>();
        if (weaponItem != null)
            weaponItem.itemId = item.itemId;
        weapon.DispnayName = item.GetDisplayName();
        weapon.Icon = item.GetIcon();
    }

    /// <summary>
    /// Each slot takes the saved last equipment while the player owns it, else keeps its item while
    /// owned, else takes the owned item of its class with the highest level; then all are saved.
    /// </summary>
    public void ChangeToBestEquipment()
    {
        if (Loadout == null)
            return;
        var lastEquip = FindObjectOfType<BB_LastEquipBehaviour>();
        EquipBest(Loadout.ship, ItemClass.PLANE, lastEquip, ItemType.SHIP);
        EquipBest(Loadout.primaryWeapon, ItemClass.PRIMARYWEAPON, lastEquip, ItemType.PRIMARYGUN);
        EquipBest(Loadout.secondaryWeapon, ItemClass.SECONDARYWEAPON, lastEquip, ItemType.SECONDARYGUN);
        EquipBest(Loadout.shipMaterial, ItemClass.COLOR, lastEquip, ItemType.COLOR);
        SaveLastEquip();
    }

    private void EquipBest(GameObject current, ItemClass itemClass, BB_LastEquipBehaviour lastEquip, ItemType slot)
    {
        string id = null;
        if (lastEquip != null)
        {
            var saved = lastEquip.GetLastEquip().Find(x => x.Type == slot);
            if (saved != null && Owned(Loadout.GetItemById(saved._value)))
                id = saved._value;
        }
        if (id == null && Owned(current))
            id = current.GetComponent<BB_Item>().itemId;
        if (id == null)
        {
            var best = Loadout.Items
                .Select(x => x != null ? x.GetComponent<BB_Item>() : null)
                .Where(x => x != null && x._itemClass == itemClass && Loadout.inventory.HaveItem(x.itemId))
                .OrderByDescending(x => (int)Loadout.inventory.GetPlayerItem(x.itemId).level)
                .FirstOrDefault();
            if (best == null)
                return;
            id = best.itemId;
        }
        Put(id);
    }

    /// <summary>
    /// True when every equipped slot (plane, both weapons, camouflage) is owned.
    /// </summary>
    public bool CheckPlayerInventory()
    {
        return Loadout != null && Owned(Loadout.ship) && Owned(Loadout.primaryWeapon) && Owned(Loadout.secondaryWeapon) && Owned(Loadout.shipMaterial);
    }

    public void SaveLastEquip()
    {
        var lastEquip = FindObjectOfType<BB_LastEquipBehaviour>();
        if (lastEquip != null)
            lastEquip.SaveAll();
    }

    public void SetLastItemDbx(string itemId)
    {
        _lastItemDbx = itemId;
    }

    /// <summary>
    /// Buys the item, or its next level when owned, spending both prices; refused when either is short.
    /// </summary>
    public void ItemBuy(string itemId, int priceMoney, int priceGold, int count)
    {
        var currency = FindObjectOfType<CurrencyBehaviour>();
        if (currency == null || !currency.HaveMoneyForCost(CurrencyType.SOFT, priceMoney) || !currency.HaveMoneyForCost(CurrencyType.HARD, priceGold))
        {
            Debug.LogWarning("Not enough money for " + itemId);
            return;
        }
        currency.SpendCurrency(CurrencyType.SOFT, priceMoney, itemId, "Item");
        currency.SpendCurrency(CurrencyType.HARD, priceGold, itemId, "Item");
        var owned = Loadout.inventory.GetPlayerItem(itemId);
        if (owned != null)
        {
            owned.SetLevel(owned.level + 1);
            Loadout.inventory.SaveAllPlayerItems();
        }
        else
        {
            Loadout.inventory.AddPlayerItem(itemId, count, 1);
        }
        PlayerPrefs.Save();
        _lastItemDbx = itemId;
    }
}
