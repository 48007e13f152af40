using UnityEngine;
using UnityEngine.UI;


/// <summary>
///  Класс для простого элемента прокручивающего меню где все Items похожи 
/// </summary>
public class MainMenuUiScrollViewItem : MonoBehaviour 
{
    #region public
    /// <summary>
    /// Фон итема по которому можно понять является он выбранным или нет.
    /// </summary>
    public Image _background;
    /// <summary>
    /// Иконка шмотки в ScrollView.
    /// </summary>
    public Image _icon;
    /// <summary>
    /// Иконка блокировки шмотки в ScrollView.
    /// </summary>
    public Image _lock;
    /// <summary>
    /// Иконка того что шмотку можно использовать.
    /// </summary>
    public Image _used;
    /// <summary>
    /// Текст шмотки в скроллвью.
    /// </summary>
    public Text _text;

    [SerializeField]
    protected Text _level;
    /// <summary>
    /// Цвет выбранного итема, если он **не** является используемым.
    /// </summary>
    public Color _selectedColor = Color.white;
    /// <summary>
    /// Цвет обычного итема
    /// </summary>
    public Color _defaultColor = Color.white;
    #endregion
    #region protected\private
    /// <summary>
    /// Blocked state only changes the icon alpha and the lock visibility, and selection is still
    /// allowed.
    /// </summary>
    private bool isBlocked;
    public bool IsBlocked
    {
        get
        {
            return isBlocked;
        }
        set
        {
            isBlocked = value;
            UpdateImages();
        }
    }
    private bool isUsed;
    /// <summary>
    /// The used marker is handled separately from the selection colour, and _used must be assigned.
    /// </summary>
    public bool IsUsed
    {
        get
        {
            return isUsed;
        }
        set
        {
            isUsed = value;
            UpdateUsedStatus();
        }
    }
    private bool _isSelected;
    /// <summary>
    /// Only the background colour changes with this flag.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            UpdateImages();
        }
    }

    /// <summary>
    /// для выделения использует цвет
    /// для блокировки использует альфу текстуры
    /// </summary>
    void UpdateImages()
    {
       
        // _background is required here, while the icon and lock images may be missing.
        _background.color = _isSelected ? _selectedColor : _defaultColor;
        
        if (_icon != null)
        {
            // Keeps the icon's RGB and sets alpha to 0.3 while blocked or 1 otherwise.
            _icon.color = new Color(_icon.color.r, _icon.color.g, _icon.color.b, IsBlocked ? 0.3f : 1);
        }
        if (_lock != null)
        {
            _lock.gameObject.SetActive(IsBlocked);
        }
    }

    void UpdateUsedStatus()
    {
        _used.gameObject.SetActive(IsUsed);
    }
    protected virtual void Awake()
    {
        // The background colour from the scene overwrites the inspector default, so deselecting
        // restores the authored look.
        _defaultColor = _background.color;
    }
    #endregion
}
