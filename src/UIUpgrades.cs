/*
 * Fills an upgrade panel for one item chosen by object name, and sends the purchase of that item's
 * next level. SetUpgradeTo first clears the panel through RevertUI. It then searches every loaded
 * GameObject for an inactive one with that name and a BB_Modifications component, and takes its
 * BB_Item. The player's stored level for that item picks the slider and level label to show, and
 * the BB_Modifications arrays fill four stat charts and the price row. Upgrade reads the itemClass
 * and _upgradeLevel that SetUpgradeTo left behind, so it must run after it.
 */
using UnityEngine;
using UnityEngine.UI;
public enum PremiumRewardType
{
    Currency,
    RandomItem,
}

public class UIUpgrades : MonoBehaviour {
    public Image Icon;
    public GameObject UpgradeButton, DonateButton;
    public GameObject[] CurentUpgradeSlider, NoMoneyIco;
    public Text UICurretItemName, UICurretModifyLevel, NoMoney, NoMoneyCount;
    public Text CanUpgrade;
    public UIStatParametrs[] StatParametrs;
    public UIStatPrice StatPrice;
    public Text[] LevelNames;
    /// <summary>
    /// Level the player owns for the current item, 0 when it is not owned; Upgrade uses it as the
    /// index of the next price row.
    /// </summary>
    public int _upgradeLevel;
    /// <summary>
    /// Item found by the last SetUpgradeTo, or null when nothing matched.
    /// </summary>
    public BB_Item itemClass;
	// Use this for initialization
	void Start ()
    {
    

    }
	
    /// <summary>
    /// Установка полей апгрейдов присваивая параметры проставленного в инспекторе предмета.
    /// </summary>
    /// <param name="itemIdx">Поиск предмета по индексу</param>
    public void SetUpgradeTo(string itemIdx)
    {
        //set empty UI
        RevertUI();

        // FindObjectsOfTypeAll also returns inactive objects, which the inactive-only match below
        // depends on.
        foreach (Object ExistGO in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            var go = ExistGO as GameObject;
            // A match needs the exact name, an inactive object and a BB_Modifications component;
            // the first match ends the search, so with duplicate names the first one returned
            // wins.
            if (go.gameObject.name == itemIdx && !go.gameObject.activeInHierarchy && go.gameObject.GetComponent<BB_Modifications>() != null)
            {
                itemClass = go.GetComponent<BB_Item>();
                Debug.Log("FOUNDED: " + go.gameObject.name);
                break;
            }
        }
        
        

        //объект предмета найден
        BB_Modifications itemClass_Mod = itemClass != null ? itemClass.GetComponent<BB_Modifications>() : null;
        // When nothing matched, the panel stays in the empty state RevertUI left.
        if (itemClass != null && itemClass_Mod != null)
        {
            _upgradeLevel = BB_PlayerInfo.instance.FindBuyedItem(itemClass.itemId);
            // Levels 0 and 1 both map to index 0; for example, level 3 lights slider 2 and shows
            // LevelNames[2].
            CurentUpgradeSlider[Mathf.Max(_upgradeLevel - 1, 0)].SetActive(true);
            UICurretItemName.text = itemClass._name;
            UICurretModifyLevel.text = LevelNames[Mathf.Max(_upgradeLevel - 1, 0)].text;

            //установка наименований статов для графиков
            for (int i = 0; i < itemClass_Mod.params_names.Length; i++)
            {
                StatParametrs[i].SetStatName(itemClass_Mod.params_names[i]);
            }

            //установка значений 1 графика
            for (int i = 0; i < itemClass_Mod.params_hp_dmg.Length; i++)
            {
                StatParametrs[0].SetStatParamets(i, itemClass_Mod.params_hp_dmg[i]);
            }
            //установка значений 2 графика
            for (int i = 0; i < itemClass_Mod.params_hp_dmg.Length; i++)
            {
                // This loop and the other chart and price loops take their length from
                // params_hp_dmg, so every other parameter array must be at least that long.
                StatParametrs[1].SetStatParamets(i, itemClass_Mod.params_regen_dmg[i]);
            }
            //установка значений 3 графика
            for (int i = 0; i < itemClass_Mod.params_hp_dmg.Length; i++)
            {
                StatParametrs[2].SetStatParamets(i, itemClass_Mod.params_spd_ammo[i]);
            }
            //установка значений 4 графика
            for (int i = 0; i < itemClass_Mod.params_hp_dmg.Length; i++)
            {
                StatParametrs[3].SetStatParamets(i, itemClass_Mod.params_orient_ops[i]);
            }

            //установка цен ПЛЮС работа с апгрейдом
            for (int i = 0; i < itemClass_Mod.params_hp_dmg.Length; i++)
            {
                // Only the row for the owned level, index _upgradeLevel - 1, is flagged; at level
                // 0 no row is flagged. Price index [0] pairs with GetMoney(0) and index [1] with
                // GetMoney(1) below.
                StatPrice.SetStatParamets(i, itemClass_Mod.params_prices[i][0], itemClass_Mod.params_prices[i][1], (i == _upgradeLevel -1 && _upgradeLevel != 0) ?  true : false);
            }

            // Levels 1 to 4 can still be raised; level 0 and level 5 or higher fall through to the
            // else branch, which hides every upgrade control.
            if (_upgradeLevel < 5 && _upgradeLevel != 0)
            {
                // следующий апгрейд доступен
                int moneyAfterUpgradeScrap = BB_PlayerInfo.instance.GetMoney(0) - itemClass_Mod.params_prices[Mathf.Clamp(_upgradeLevel,0,4)][0];
                int moneyAfterUpgradeSilver = BB_PlayerInfo.instance.GetMoney(1) - itemClass_Mod.params_prices[Mathf.Clamp(_upgradeLevel, 0, 4)][1];
                bool canUpgrade = moneyAfterUpgradeScrap >= 0 && moneyAfterUpgradeSilver >= 0 ? true : false;
                if (canUpgrade)
                {
                    UpgradeButton.SetActive(canUpgrade);
                    CanUpgrade.gameObject.SetActive(canUpgrade);
                }
                else
                {
                    //в случае нехватки денег
                    int silver_scrap = 0;
                    NoMoneyIco[0].SetActive(moneyAfterUpgradeScrap < 0 ? true : false);
                    NoMoneyIco[1].SetActive(moneyAfterUpgradeSilver < 0 ? true : false);
                    if (moneyAfterUpgradeScrap < 0)
                    {
                        silver_scrap = moneyAfterUpgradeScrap;
                    }
                    // When both currencies fall short, the shown count is the silver shortfall,
                    // because it is assigned last; for example, -50 scrap and -20 silver shows 20.
                    if (moneyAfterUpgradeSilver < 0)
                    {
                        silver_scrap = moneyAfterUpgradeSilver;
                    }
                    NoMoneyCount.text = Mathf.Abs(silver_scrap).ToString();
                    NoMoneyCount.gameObject.SetActive(!canUpgrade);
                    NoMoney.gameObject.SetActive(!canUpgrade);
                    DonateButton.SetActive(!canUpgrade);
                }



            }
            else
            {
                // максимальный апгрейд
                UpgradeButton.SetActive(false);
                CanUpgrade.gameObject.SetActive(false);
                NoMoneyIco[0].SetActive(false);
                NoMoneyCount.gameObject.SetActive(false);
                NoMoneyIco[1].SetActive(false);
                NoMoney.gameObject.SetActive(false);
                DonateButton.gameObject.SetActive(false);

            }

        }

        
    }

    void Update()
    {

    }


    /// <summary>
    /// Clears the found item and level and hides every slider and button, so a search with no match
    /// shows nothing from the previous item.
    /// </summary>
    private void RevertUI()
    {
        itemClass = null;
        _upgradeLevel = 0;
        //очистка апгрейдов
        foreach (GameObject prSlider in CurentUpgradeSlider)
        {
            prSlider.SetActive(false);
        }

        //очистка кнопок
        CanUpgrade.gameObject.SetActive(false);
        NoMoney.gameObject.SetActive(false);
        NoMoneyCount.gameObject.SetActive(false);
        NoMoneyIco[0].gameObject.SetActive(false);
        NoMoneyIco[1].gameObject.SetActive(false);
        UpgradeButton.gameObject.SetActive(false);
        DonateButton.gameObject.SetActive(false);


    }

    //перевод элементов чпу в одну кнопку и отправка
    public void Upgrade()
    {
		// Does nothing until SetUpgradeTo has found an item.
		if (itemClass != null) 
		{
			BB_Customizer.instance.SetLastItemDbx (itemClass.itemId);
			// Price row _upgradeLevel is the same next-level row that SetUpgradeTo checked against
			// the player's money.
			BB_Customizer.instance.ItemBuy (itemClass.itemId, 
				itemClass.GetComponent<BB_Modifications> ().params_prices [_upgradeLevel][0],
				itemClass.GetComponent<BB_Modifications> ().params_prices [_upgradeLevel][1],
				1
			);
		}
    }
}
