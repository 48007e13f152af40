/*
 * Tracks the item chosen in a shop list and handles unlocking it. Selecting an item looks up
 * whether the inventory already owns it, reads its CurrencyOffer, and updates the price button,
 * which hides the buy button for owned items. Both static events are then raised. Unlocking pays
 * through CurrencyBehaviour, adds the item to the inventory, and rebuilds the scroll view. It then
 * refreshes the selection so the button reflects ownership, saves the equipment, and raises
 * onItemUnlocked with the item's class and id. Selected items need both a BB_Item and a
 * CurrencyOffer component.
 */
using System;
using UnityEngine;

public class MainMenuUiItemSelector : MonoBehaviour
{
    public static event Action OfferChanged;

    public bool HaveSelectedItem = true;

    public MainMenuUiShopPriceButton _unlockButton;

    private BlackBirdPlayerInventory _inventory;
    private MainMenuUiScrollViewBehaviour _scrollViewBehaviour;

    private GameObject _selectedItem;
    private CurrencyOffer _offer;

    public static event Action<GameObject> onSelectedItemChanged;

    /// <summary>
    /// first param is item class, second param is item id in database
    /// </summary>
    public event Action<ItemClass, string> onItemUnlocked;

    public GameObject SelectedItem
    {
        get { return _selectedItem; }
        private set 
        {
            _selectedItem = value;
            OnSelectedItemChanged(_selectedItem); 
            if(onSelectedItemChanged == null)
                return;
            onSelectedItemChanged(_selectedItem);
        }
    }

    public CurrencyOffer Offer
    {
        get { return _offer; }
        set
        {
            // The comparison only guards the assignment; OfferChanged is raised on every set, even
            // when the offer is unchanged.
            if (_offer != value)
            {
                _offer = value;
            }

            if (OfferChanged == null)
                return;
            OfferChanged();
        }
    }

    void Awake()
    {
        _inventory = FindObjectOfType<BlackBirdPlayerInventory>();
        _scrollViewBehaviour = GetComponent<MainMenuUiScrollViewBehaviour>();
    }

    private string GetItemId(GameObject item)
    {
        return item.GetComponent<BB_Item>().itemId;
    }

    private void OnSelectedItemChanged(GameObject item)
    {
        HaveSelectedItem = _inventory.HaveItem(GetItemId(item));
        var costBehaviour = item.GetComponent<CurrencyOffer>();
        Offer = costBehaviour;
        // A null Offer makes this step throw, because the cost is read straight from it.
        ShowUnlockPrice();
    }

    private void ShowUnlockPrice()
    {
        _unlockButton._curencyType = Offer.Cost.Type;
        _unlockButton._costText.text = Offer.Cost.Cost.ToString();
        _unlockButton._buyButton.gameObject.SetActive(!HaveSelectedItem);
    }

    /// <summary>
    /// The unlock button: pays the selected item's offer and unlocks it; without the money nothing
    /// is spent and the bank of the offer's currency opens.
    /// </summary>
    public void OnUnlockPressed()
    {
        if (SelectedItem == null)
            throw new NullReferenceException("No selected item for unlock");
        var cost = Offer.Cost;
        var currency = FindObjectOfType<CurrencyBehaviour>();
        if (!currency.HaveMoneyForCost(cost.Type, cost.Cost))
        {
            _unlockButton.Hightlight();
            FindObjectOfType<MainMenuUiTransfer>().OnAcceptGoingToBank(cost.Type);
            return;
        }
        currency.SpendCurrency(cost.Type, cost.Cost, GetItemId(SelectedItem), "Unlock");
        UnlockSelectItem();
    }

    public void SelectItem(GameObject item)
    {
        SelectedItem = item;
    }

    public void UnlockSelectItem()
    {
        if (SelectedItem == null)
            throw new NullReferenceException("No selected item for unlock");

        if (_inventory != null)
        {
            // The item is added before the selection is refreshed below, so HaveItem then returns
            // true and the buy button is hidden.
            _inventory.AddPlayerItem(GetItemId(SelectedItem), 1, 0, true);
        }
        else
        {
            throw new NullReferenceException("No inventory");
        }

        if (_scrollViewBehaviour != null)
        {
            _scrollViewBehaviour.GenerateScrollView();
        }
        // Calling this directly, rather than through the setter, refreshes the state without
        // raising onSelectedItemChanged again.
        OnSelectedItemChanged(SelectedItem);

        if (BB_Customizer.instance != null)
            BB_Customizer.instance.SaveLastEquip();

        OnItemUnlocked(SelectedItem);
    }

    public void OnItemSelected()
    {
        if (BB_Customizer.instance != null)
            BB_Customizer.instance.ChangeToBestEquipment();

        if(_scrollViewBehaviour != null)
        {
            // The slider menu is looked up on the same object as the scroll view.
            _scrollViewBehaviour.GetComponent<MainMenuUiAircraftSliderMenu>().SelectFromUsingCategory();
        }
    }
    private void OnItemUnlocked(GameObject selectedItem)
    {
        // This uses Unity's bool conversion on the object, so a destroyed item also gives null
        // here.
        BB_Item item = SelectedItem ? SelectedItem.GetComponent<BB_Item>() : null;
        if (item != null && onItemUnlocked != null)
        {
            onItemUnlocked(item._itemClass, item.itemId);
        }
    }
}
