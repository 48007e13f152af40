/*
 * Shows a rank-lock badge when the player's level is below the level stored in a cost. For
 * example, a current level of 5 against a cost of 8 shows the badge with a red glow, while a level
 * of 8 or higher hides it.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class MainMenuUiShopRequiredLevel
{
    public GameObject _root;
    public Image _rankIco;

    public Image _glow;
    public Text _level;

    public void Hide()
    {
        _root.gameObject.SetActive(false);
    }

    public void Setup(int currentLevel, CurrencyCost cost)
    {
	    ObscuredInt levelCost = cost.Cost;

        var isDisable = currentLevel < levelCost;

        _root.gameObject.SetActive(isDisable);

        string legacyLevel = levelCost.ToString();
        // When the shown level is already this value, the glow and icon are not updated again.
        if (legacyLevel == _level.text)
            return;

        _level.text = legacyLevel;

        _glow.color = isDisable ? Color.red : Color.white;
        // The rank passed is at least 1, so a cost of 0 uses the icon for rank 1.
        _rankIco.sprite = BB_PlayerInfo.instance.GetRankIconSprite(Mathf.Clamp(levelCost, 1, int.MaxValue));
    }
}
