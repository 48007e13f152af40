/*
 * Keeps one persistent instance holding a cheat flag, stored in ObscuredPrefs under "b63" and read
 * back in Awake. Start, unless the flag is already set, checks the loadout against the inventory
 * and, when every item is found, recalculates the player level from experience. It then starts
 * both detectors, whose callbacks set the static flags.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class AntiCheat : MonoBehaviour
{
    public static AntiCheat instance = null;

    public static bool _cheatDetected = false;
    public static bool _speedHackDetected = false;

    public static bool CheatDetected { get
        {
            return _cheatDetected;
        }
        set
        {
            _cheatDetected = value;
            // Every assignment, even of the same value, rewrites the stored pref.
            ObscuredPrefs.SetBool("b63", _cheatDetected);
        }
    }

    void Awake()
    {
        // A second copy destroys itself and returns before DontDestroyOnLoad and the pref read, so
        // only the first keeps running across scenes.
        if (instance == null)
            instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        _cheatDetected = ObscuredPrefs.GetBool("b63", _cheatDetected);
    }

    private void OnLevelWasLoaded()
    {
        if (CheatDetected)
        {
            OnCheatDetection();
            return;
        }
    }

    private void Start()
    {
        if (CheatDetected)
            return;

        BlackBirdPlayerInventory _inventory = FindObjectOfType<BlackBirdPlayerInventory>();
        BB_LodoutData _hangarData = FindObjectOfType<BB_LodoutData>();

        bool allow = true;
        // allow stays true only if each loadout item's BB_Item.itemId matches some inventory _id;
        // the first miss ends the loop, and an empty Items list leaves it true.
        foreach (GameObject _loadoutItem in _hangarData.Items)
        {
            //Checking items in inventory
            bool findedInInventory = false;
            foreach (InventoryItem _inventoryItem in _inventory._playerInventoryItems)
            {
                if (_inventoryItem._id == _loadoutItem.GetComponent<BB_Item>().itemId)
                {
                    findedInInventory = true;
                    break;
                }
            }

            if (!findedInInventory)
            {
                allow = false;
                break;
            }
        }

        if (allow)
        {
            Currency playerExp = null;
            CurrencyBehaviour currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
            if (currencyBehaviour != null)
                playerExp = currencyBehaviour.GetCurency(CurrencyType.EXPIRIENCE);
            else
                throw new NullReferenceException("Cant start currency tracking");

            int currentLoadoutLevel = BB_PlayerInfo.instance.RecalculateLevel((int)playerExp.Value);
        }
        else
        {
            Debug.Log("<color=blue>No cheats</color>");
        }

        // Only the obscured-value callback goes through CheatDetected and so persists; the
        // speed-hack callback sets just the static field.
        SpeedHackDetector.StartDetection(OnSpeedHackDetected);
        ObscuredCheatingDetector.StartDetection(OnCheatDetection);
    }

    void OnCheatDetection()
    {
        CheatDetected = true;
    }

    void OnSpeedHackDetected()
    {
        _speedHackDetected = true;
    }
}
