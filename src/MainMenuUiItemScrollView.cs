using UnityEngine;

/// <summary>
/// The hangar's item list: one entry per shop item, locked while not owned, marked while equipped.
/// </summary>
public class MainMenuUiItemScrollView : MainMenuUiScrollViewBehaviour
{
    void Start()
    {
        GenerateScrollView();
    }

    public override void GenerateScrollView()
    {
        base.GenerateScrollView();
        var loadout = BB_LodoutData.instance;
        if (loadout == null)
            return;
        foreach (var itemObject in loadout.Items)
        {
            var item = itemObject.GetComponent<BB_Item>();
            var entry = Instantiate(_scrollViewItem, _ContentTransform);
            entry.name = item.itemId;
            entry.SetActive(true);
            var view = entry.GetComponent<MainMenuUiScrollViewItem>();
            view._text.text = item.GetDisplayName();
            view.IsBlocked = !loadout.inventory.HaveItem(item.itemId);
            view.IsUsed = loadout.IsEquipped(itemObject);
            _scrollViewItems.Add(view);
        }
        SelectMarkUsedItem();
    }

    /// <summary>
    /// Highlights the used entry without picking it, so the item selector keeps its item.
    /// </summary>
    protected override void SelectMarkUsedItem()
    {
        var used = _scrollViewItems.Find(x => x.IsUsed);
        if (used == null)
            return;
        DeselectScrollViewItems();
        _selectedWeaponShopScrollItem = used;
        used.IsSelected = true;
    }

    /// <summary>
    /// A picked entry hands its item (named by the entry) to the item selector.
    /// </summary>
    protected override void OnScrollViewChangeItem(MainMenuUiScrollViewItem selectedItem)
    {
        base.OnScrollViewChangeItem(selectedItem);
        if (selectedItem != null)
            GetComponent<MainMenuUiItemSelector>().SelectItem(BB_LodoutData.instance.GetItemById(selectedItem.name));
    }
}
