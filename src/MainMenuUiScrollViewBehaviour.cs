using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
///  Класс для прокручивающего меню в котором все Items похожи 
/// </summary>
public class MainMenuUiScrollViewBehaviour : MonoBehaviour
{

    #region public

    public ScrollRect scrollRect;
    public RectTransform _ContentTransform;
    public RectTransform _scrollView;
    public GameObject _scrollViewItem;
    public List<MainMenuUiScrollViewItem> _scrollViewItems = new List<MainMenuUiScrollViewItem>();
    [Header("Нельзя выделять тоже самое?")]
    public bool SkipDublicatedSelections = true;

    #endregion
    #region protected\private
    /// <summary>
    /// Only the property setter raises OnScrollViewChangeItem, so assigning the field directly
    /// skips the selection visuals.
    /// </summary>
    protected MainMenuUiScrollViewItem _selectedWeaponShopScrollItem;
    public MainMenuUiScrollViewItem SelectedWeaponShopScrollItem
    {
        get { return _selectedWeaponShopScrollItem; }
        set
        {
            // With SkipDublicatedSelections on, picking the current item again changes nothing,
            // so it keeps its selected look.
            if (SkipDublicatedSelections && _selectedWeaponShopScrollItem == value)
            {
                return;
            }
            // Deselection runs first so at most one item carries the selected look.
            DeselectScrollViewItems();
            _selectedWeaponShopScrollItem = value;
            OnScrollViewChangeItem(_selectedWeaponShopScrollItem);
        }
    }
    protected virtual void Awake()
    {
        if (_scrollViewItem == null)
        {
            // With no template assigned, the first child of _scrollView is used. This throws if
            // _scrollView has no children.
            _scrollViewItem = _scrollView.transform.GetChild(0).gameObject;
        }
        if (_scrollViewItem != null)
        {
            // The template stays hidden so it never appears as a real entry.
            _scrollViewItem.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Вызывает при выборе объекта в скролвью.
    /// Переопределять в дочернем рекомендованно.
    /// </summary>
    /// <param name="selectedItem"></param>
    protected virtual void OnScrollViewChangeItem(MainMenuUiScrollViewItem selectedItem)
    {
        // A null selection only clears the current item and does not mark anything.
        if (selectedItem == null)
        {
            return;
        }
        selectedItem.IsSelected = true;
    }
    /// <summary>
    /// Заполнение ScrollView товаром, магазина оружия.
    /// </summary>
    public virtual void GenerateScrollView()
    {
        // Subclasses should call the base first so old items are removed before new ones are
        // added.
        DestroyScrollViewItems();
    }

    /// <summary>
    /// Выбор первого Scrollview итема если итем не выбранн
    /// </summary>
    public void SelectFirstScrollViewIteIfEmpty()
    {
        if (SelectedWeaponShopScrollItem != null)
        {
            return;
        }

        if (_scrollViewItems.Count == 0)
        {
            return;
        }
        // The first item in the list is selected, which follows insertion order.
        SelectScrollViewitem(_scrollViewItems.First());

    }
   
    /// <summary>
    /// Выбор объекта в ScrollView.
    /// </summary>
    /// <param name="item"></param>
    public void SelectScrollViewitem(MainMenuUiScrollViewItem item)
    {
        SelectedWeaponShopScrollItem = item;
    }
    /// <summary>
    /// Удаление всех Item Из ScrollView
    /// </summary>
    protected void DestroyScrollViewItems()
    {
        // Null entries are skipped because items may already be destroyed.
        foreach (var item in _scrollViewItems)
        {
            if (item == null)
            {
                continue;
            }
            Destroy(item.gameObject);
        }
        // The list is emptied even though Destroy finishes at the end of the frame.
        _scrollViewItems.Clear();
    }
    /// <summary>
    /// Снятие выделения со всех объектов в ScrollView.
    /// </summary>
    protected virtual void DeselectScrollViewItems()
    {
        foreach (var item in _scrollViewItems)
        {
            // A null entry in the list would throw here.
            item.IsSelected = false;
        }
    }
    /// <summary>
    /// Выделение используемого оружия в ScrollView.
    /// </summary>
    protected virtual void SelectMarkUsedItem()
    {

    }
    #endregion
}
