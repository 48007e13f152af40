/*
 * Holds the premium shop catalogue as an asset loaded lazily from Resources, and offers lookups by
 * name over it. Seven item lists are merged into one cached list for reward lookups, and the
 * package list is searched separately. A PlayerPrefsExtended key records whether the first-payment
 * bonus has been used.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PremiumShopData", menuName = "Settings/PremiumShopData")]
public class PremiumShopData : ScriptableObject
{
    #region inspector

    public const int FIRST_PAYMENT_BONUS = 3;

    [SerializeField]
    public List<PremiumShopItem> goldShop;

    [SerializeField]
    public List<PremiumShopItem> silverShop;

    [SerializeField]
    public List<PremiumShopItem> premiumShop;

    [SerializeField]
    [Space]
    public List<PremiumShopItem> planes;

    [SerializeField]
    public List<PremiumShopItem> weapons;

    [SerializeField]
    public List<PremiumShopItem> materials;

    [SerializeField]
    public List<PremiumShopItem> other;

    [Header("Begginer Packages and etc")]
    public List<PremiumPackagesItem> _packagesList;

    #endregion inspector

    #region INSTANCE

    private static PremiumShopData _instance;

    /// <summary>
    /// Retries the Resources load on each access while the asset is missing, logging an error and
    /// returning null each time.
    /// </summary>
    public static PremiumShopData instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<PremiumShopData>(_path);
            }

            if (_instance == null)
            {
                Debug.LogError("Can't load UOW_PremiumShop resource");
            }

            return _instance;
        }
    }

    #endregion INSTANCE

    private List<PremiumShopItem> _allItems;
    public List<PremiumShopItem> allItems
    {
        get
        {
            // An empty cache is rebuilt as well, so a catalogue whose lists are all empty is
            // re-merged on every access.
            if (_allItems == null || _allItems.Count == 0)
            {
                BuildAllItems();
            }
            return _allItems;
        }
    }

    private const string _path = "PremiumShopData";


    /// <summary>
    /// True until MarkPaymentReward has stored the "PBONUS" key; only the key's presence is
    /// checked, not its value.
    /// </summary>
    public static bool HasPaymentBonus
    {
        get
        {
            bool value = PlayerPrefsExtended.HasKey("PBONUS");
            return(!value);
        }
    }


    public static void MarkPaymentReward()
    {
        PlayerPrefsExtended.SetBool("PBONUS", true);
    }



    /// <summary>
    /// Returns the first match in merge order (gold, silver, premium, planes, weapons, materials,
    /// other), or null.
    /// </summary>
    public PremiumShopItem GetRewardByName(string name)
    {
        foreach (PremiumShopItem item in allItems)
        {
            if (item.Name == name) return item;
        }
        return null;
    }


    /// <summary>
    /// Only _packagesList is searched; shop items are not packages here.
    /// </summary>
    public PremiumPackagesItem GetPackageByName(string rewardName)
    {
        foreach (PremiumPackagesItem item in _packagesList)
        {
            if (item.Name == rewardName) return item;
        }
        return null;
    }


    private void BuildAllItems()
    {
        _allItems = new List<PremiumShopItem>();
        _allItems.AddRange(goldShop);
        _allItems.AddRange(silverShop);
        _allItems.AddRange(premiumShop);
        _allItems.AddRange(planes);
        _allItems.AddRange(weapons);
        _allItems.AddRange(materials);
        _allItems.AddRange(other);
    }
}
