/*
 * Tracks a ship's fuel level in anti-cheat obscured ints. Initialize chooses one of three paths:
 * refill and stop, a regenerating coroutine in the main menu, or a draining coroutine elsewhere,
 * and it then restores the last saved level. Every change goes through the CurrentFuel setter,
 * which clamps the value, updates the fraction and raises the depletion or full flags. The level
 * is written to prefs under a per-item key when the component is destroyed.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AircraftFuelBehaviour : MonoBehaviour
{
    [Header("Maximum fuel of aicraft")] public ObscuredInt FuelMax = 100;

    [Header("Spend tweaks")] 
    public ObscuredInt SpendTime = 5;
    public ObscuredInt SpendValuePerTime = 1;
    
    [Header("Regen tweaks")]
    public ObscuredInt RegenTime = 1;
    public ObscuredInt RegenValuePreTime = 2;
    
    [SerializeField] private ObscuredInt _currentFuel;

    private Ship _currentShip;
    
    private float _procent = 0;

    private bool _fuelDepleted;
    private bool _fuelFullRegenerated;

    private bool _isInitialized = false;

    public ObscuredInt CurrentFuel
    {
        get => _currentFuel;
        set
        {
            // Clamping keeps fuel within 0..FuelMax, so regen past the top or spending below zero
            // just sticks at that bound.
            _currentFuel = Mathf.Clamp(value, 0, FuelMax);

            // Fraction of the tank: with FuelMax 100 and fuel 40, 1/100*40 gives 0.4.
            _procent = 1.0f / (int)FuelMax * (int) _currentFuel;
            
            OnFuelChanged(_currentFuel);
        }
    }

    
    // -- Fuel settings --
    public const float FUEL_MINIMUM = 0.5f;
    public const FuelSaveType SaveType = FuelSaveType.ONDESTROY;
    public const string FUEL_SAVE_VALUE = "FUEL";
    // -------------------

    public void Initialize(Ship ship)
    {
        _isInitialized = true;
        
        _currentShip = ship;
        
        MissionBase currentMission = FindObjectOfType<MissionBase>();

        // A mission that doesn't use fuel gets a full tank, and no coroutine starts and no saved
        // value is loaded.
        if (currentMission != null && !currentMission._missionUseFuel)
        {
            Refuel();
            return;
        }

        if (Utilities.IsMainMenu())
        {
            StartCoroutine(RegenRoute());
        }
        else
        {
            StartCoroutine(SpendRoute());
        }

        // Loading runs after the coroutine starts, but the coroutine's first change waits a full
        // interval, so the saved level is in place first.
        LoadLastFuelValue();

        if (!(bool) FuelSettings._useFuel)
        {
            Refuel();
        }
    }

    private void LoadLastFuelValue()
    {
        if (_currentShip == null)
        {
            return;
        }

        // The key is FUEL followed by the ship's item id, so each ship keeps its own level; the
        // ship must carry a BB_Item component.
        string key = FUEL_SAVE_VALUE + _currentShip.GetComponent<BB_Item>().itemId;
        
        if (PlayerPrefsExtended.HasKey(key))
        {
            CurrentFuel = PlayerPrefsExtended.GetInt(key);
        }
        else 
        {
            Refuel();
        }
    }

    private void SaveFuelValue()
    {
        if (_currentShip == null)
        {
            return;
        }
        
        string key = FUEL_SAVE_VALUE + _currentShip.GetComponent<BB_Item>().itemId;

        PlayerPrefsExtended.SetInt(key, CurrentFuel);
    } 

    private IEnumerator RegenRoute()
    {
        if (!(bool) FuelSettings._useFuel)
        {
            yield return null;
        }

        while (true)
        {
            yield return new WaitForSeconds(RegenTime);
            // Adds RegenValuePreTime every RegenTime seconds for as long as the object lives; the
            // setter caps the result at FuelMax.
            CurrentFuel += RegenValuePreTime;
        }
    }
    
    private IEnumerator SpendRoute()
    {
        if (!(bool) FuelSettings._useFuel)
        {
            // With fuel disabled, the spend loop never starts.
            yield break;
        }
        else
        {
            while (true)
            {
                yield return new WaitForSeconds(SpendTime);
                CurrentFuel -= SpendValuePerTime;
            }
        }
    }

    public void Refuel()
    {
        CurrentFuel = FuelMax;
    }

    private void OnFuelChanged(int newFuel)
    {
        // The flags latch, so each drop to zero triggers depletion handling once, and rising above
        // zero re-arms it.
        if (newFuel <= 0)
            OnFuelDepleted();
        else if (_fuelDepleted)
            _fuelDepleted = false;
        if (newFuel >= FuelMax)
            OnFuelFullRegenerated();
        else
            _fuelFullRegenerated = false;
    }

    private void OnFuelFullRegenerated()
    {
        if (_fuelFullRegenerated)
            return;
        _fuelFullRegenerated = true;
    }

    private void OnFuelDepleted()
    {
        if (_fuelDepleted)
            return;
        _fuelDepleted = true;
        
        Debug.LogError("Fuel depleted");
        
        // In a battle, running dry makes the player leave the game if a LeaveBattleBehaviour
        // exists.
        if (!Utilities.IsMainMenu())
        {
            LeaveBattleBehaviour leaveBehaviour = FindObjectOfType<LeaveBattleBehaviour>();

            if (leaveBehaviour != null)
            {
                leaveBehaviour.LeaveGame();
            }
        }
    }

    public bool IsFuelDepleted()
    {
        // Checking the value as well covers fuel that starts at zero before the setter has ever
        // run.
        return _fuelDepleted || CurrentFuel == 0;
    }

    public bool IsFuelFullRegenerated()
    {
        return _fuelFullRegenerated || CurrentFuel == FuelMax;
    }

    public float GetFuelProcent()
    {
        return _procent;
    }
    

    private void OnDestroy()
    {
        SaveFuelValue();
    }


    /// <summary>
    /// Check if aircraft have min/max fuel 
    /// </summary>
    /// <returns>True if have more or equals to max fuel</returns>
    public bool IsReadyForLaunch()
    {
        // Only a full tank counts as ready.
        return IsFuelFullRegenerated();
    }

    public bool IsInitialized()
    {
        return _isInitialized;
    }
}
