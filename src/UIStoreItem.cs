/*
 * A store list entry that shows one BB_Item: LoadItemReference fills the name and price labels and
 * sets the bought marker from the player's purchase record. SelectMe shows or hides the highlight.
 * When selecting, it first asks LoadOutMarketplace to deselect all entries and then to mark this
 * object as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreItem : MonoBehaviour
{
	public GameObject SelectorRect, BuyedStatus;
    public BB_Item ItemReference;

    public Text Item_NamwLabel;
    public Text Item_CostLabel;
    public MeshRenderer Item_Icon;
    public bool _buyedStatus;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SelectMe( string status)
    {
        // The status arrives as text, so it must read "True" or "False" in any letter case; any
        // other string makes Convert.ToBoolean throw before anything changes.
        bool _status = System.Convert.ToBoolean(status);  
        if (_status)
        {
            LoadOutMarketplace.instance.DeselectAll();
            LoadOutMarketplace.instance.SetSelected(this.gameObject);
        }
        // Passing false only hides this entry's highlight and does not call the marketplace.
        SelectorRect.active = _status; 
    }

    public void SetItemName(string name)
    {
        Item_NamwLabel.text = name;
    }
    public void SetItemCost(int cost)
    {
        Item_CostLabel.text = cost.ToString();
    }

    public void LoadItemReference(BB_Item item)
    {
        ItemReference = item;
        SetItemName(ItemReference._name);
        SetItemCost(ItemReference._price);
        // Any count above zero from FindBuyedItem marks the item as bought; zero or a negative
        // count shows it as not bought.
        SetBuyedStatus(BB_PlayerInfo.instance.FindBuyedItem(item.itemId) > 0 ? true : false);
    }

    public BB_Item GetItemReference()
    {
        return ItemReference;
    }

    public void SetBuyedStatus(bool status)
    {
        _buyedStatus = status;
        BuyedStatus.active = status;
    }

    public bool GetBuyedStatus()
    {
        return _buyedStatus;
    }
}
