/*
 * Drives the main menu's player panel. Awake finds the scene objects it works with and keeps the
 * experience currency from CurrencyBehaviour. Each frame, Update reads that experience, turns it
 * into a level through BB_PlayerInfo, and writes the name, level, rank badge, rank title,
 * experience text and progress slider. The public handlers switch MainMenuUiState to the play or
 * premium state, or pass the call on to the main panel or the gold-from-ads panel. GetLevel and
 * Update read _currency, so they rely on Awake having set it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiPlayerPanelBehaviour : MainMenuUiPanelBase
{
    private BB_Customizer _customizer;
 
    private PlayerName _playerName;
    private CurrencyBehaviour _currencyBehaviour;
    private Currency _currency;
    private MainMenuUiMainPanelBehaviour _mainMenuUiMainPanelBehaviour;
    private MainMenuUIGetGoldFromAdsPanel _mainMenuUiGetGoldFromAdsPanel;

    #region public
 
    /// <summary>
    /// Играть
    /// </summary>
    public Button PlayButton;
 
 
    /// <summary>
    /// Текст имени игрока
    /// </summary>
    public Text _playerNameText;
    /// <summary>
    /// Текст количества опыта от игрока
    /// </summary>
    public Text _levelExpirienceText;
    /// <summary>
    /// Текст названия звания
    /// </summary>
    public Text _rankText;
    /// <summary>
    /// Текст левел 
    /// </summary>
    public Text _playerLevelText;

    /// <summary>
    /// Текст монет
    /// </summary>
    public Text _playerMoney;
    /// <summary>
    /// Текст голды
    /// </summary>
    public Text _playerGold;
    /// <summary>
    /// Иконка рейтинка
    /// </summary>
    public Image _playerRankImage;
    /// <summary>
    /// Слайдер опыта
    /// </summary>
    public Slider _playerExpirienceSlider;
 
    #endregion 
    #region  private\protected
    /// <summary>
    /// Looked up again on every read, so the badge follows the current level.
    /// </summary>
    private Sprite RankSprite
    {
        get
        {
            var info = BB_PlayerInfo.instance;
            // The clamp keeps the level passed for the rank icon at 1 or more.
            return info.GetRankIconSprite(Mathf.Clamp(GetLevel(), 1, int.MaxValue));
        }
    }

    private MainMenuUiState _uiStateBehaviour;
    
    #endregion
    #region  unity

    private void Awake()
    {
        _playerName = FindObjectOfType<PlayerName>();
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
        _customizer = FindObjectOfType<BB_Customizer>();
        _mainMenuUiMainPanelBehaviour = FindObjectOfType<MainMenuUiMainPanelBehaviour>();
        _mainMenuUiGetGoldFromAdsPanel = FindObjectOfType<MainMenuUIGetGoldFromAdsPanel>();

        if (_currencyBehaviour != null)
        {
            // The experience currency is cached once here and read again on every frame.
            _currency = _currencyBehaviour.GetCurency(CurrencyType.EXPIRIENCE);
        }
    }

 
    int GetLevel()
    {
        // The experience value is cut to an int before the level is worked out from it.
        return BB_PlayerInfo.instance.RecalculateLevel((int)_currency.Value);
    }

    // Update is called once per frame
    void Update()
    {
        var info = BB_PlayerInfo.instance;
        // No player info means nothing to show, so the whole frame's refresh is skipped.
        if (info == null)
        {
            return;
        }
        var expirience = _currency.Value;

        var level = GetLevel();

        _playerNameText.text = _playerName.Name;
        _playerLevelText.text = level.ToString();
        _playerRankImage.sprite = RankSprite;
        // Shows the current experience against the amount that GetRankExpirincesNeed gives for the
        // next level.
        _levelExpirienceText.text = (expirience) + " / " + info.GetRankExpirincesNeed(level + 1).ToString();
        _rankText.text = I2.Loc.ScriptLocalization.Get(info.GetRankDesc(level));
        // Slider fill is the progress between this level's value and the next one, with the next
        // level clamped to the maximum; e.g. values 100 and 250 with experience 175 give 1/150 ×
        // 75 = 0.5.
        _playerExpirienceSlider.value = 1f / (info.GetRankExpiriences(Mathf.Clamp(level + 1, level, info.GetRankExpiriencesMax())) - info.GetRankExpiriences(level)) * ((int) expirience - info.GetRankExpiriences(level));
        
    }

    #endregion
    #region public
    public void PlayGame()
    {
        // If the inventory check fails, the menu stays where it is.
        if (!_customizer.CheckPlayerInventory())
        {
            return;
        }
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PlayGame, is_viwable: true);
    }

    public void GotoPremiumMenu()
    {
        // The source is stored before the analytics event and the state change.
        AnalyticsHelpers.LastTransferToPremiumShop = "From_menu_click";
        Analytic.PremiumShopClick("From_menu_click", AnalyticsHelpers.SessionNumber.ToString());
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PremiumMenu, is_viwable: true);
    }


    public void OpenPlayerStatistic()
    {
        _mainMenuUiMainPanelBehaviour.OpenPlayerStatistics();
    }

    public void GetGoldFromAdsPanel()
    {
        _mainMenuUiGetGoldFromAdsPanel.GetGoldFreeTest();
    }

    #endregion
   
}
