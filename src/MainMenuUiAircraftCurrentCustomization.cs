/*
 * Every frame, copies the customizer's vehicle and its ship, then fills in the ship name and icon
 * and the first primary and secondary weapon names and icons. It also shows the hider overlay when
 * the ship's item has a hidden effect and the player does not own it. Scene references are looked
 * up once in Awake.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiAircraftCurrentCustomization : MonoBehaviour
{
    MainMenuUiAircraftHidder _aircraftHidder;
    BB_Customizer _customizer;

    public Text _shipNameText;
    public Text _shipCurrentPrimaryWeaponNameText;
    public Text _shipCurrentPrimarySecondaryNameText;
    public Image _shipIcon;
    public Image _shipCurrentPrimaryWeaponIcon;
    public Image _shipCurrentSecondaryWeaponIcon;
   
    public VehShip Vehicle;

    BlackBirdPlayerInventory _inventory;

    private Ship _selectedShip;
    public Ship SelectedShip
    {
        get
        {
            return _selectedShip;
        }
        set
        {
            _selectedShip = value;
        }
    }


    void Awake()
    {
        // Looked up once in Awake. If none is found, Update never sets Vehicle or SelectedShip
        // from it.
        _customizer = FindObjectOfType<BB_Customizer>();
        _aircraftHidder = FindObjectOfType<MainMenuUiAircraftHidder>();
        _inventory = FindObjectOfType<BlackBirdPlayerInventory>();
    }

    void Update()
    {

        if (_customizer != null)
        {
            // Refreshed every frame, so a vehicle swap in the customizer shows up on the next
            // frame without any event.
            SelectedShip = _customizer.Vehicle._ship;
            Vehicle = _customizer.Vehicle;
        }

        UpdateInfo();
    }

    void UpdateInfo()
    {
        // Nothing is drawn until both the vehicle and the ship are known.
        if (Vehicle == null || SelectedShip == null)
        {
            return;
        }

        _shipIcon.sprite = _selectedShip._shipIcon;
        _shipNameText.text = _selectedShip._shipDisplayName;

        VehWeapon currentPrimary = null;
        // Only the first weapon of each group is shown; with no primary weapon the previous text
        // and icon stay in place, with no secondary they are cleared.
        if (Vehicle.PrimaryWeapons.Length > 0)
        {
            VehWeapon primary = Vehicle.GetPrimaryWeapons().First();
            if (primary != null)
            {
                currentPrimary = primary.GetComponent<VehWeapon>();

            }
        }


        if (currentPrimary != null)
        {
            _shipCurrentPrimaryWeaponNameText.text = currentPrimary.DispnayName;
            _shipCurrentPrimaryWeaponIcon.sprite = currentPrimary.Icon;
        }

        VehWeapon currentSecondary = null;
        if (Vehicle.SecondaryWeapons.Length > 0)
        {
            currentSecondary = Vehicle.GetSecondaryWeapons().First().GetComponent<VehWeapon>();
        }


        if (currentSecondary != null)
        {
            _shipCurrentPrimarySecondaryNameText.text = currentSecondary.DispnayName;
            _shipCurrentSecondaryWeaponIcon.sprite = currentSecondary.Icon;
        }
        else
        {
            _shipCurrentPrimarySecondaryNameText.text = string.Empty;
            _shipCurrentSecondaryWeaponIcon.sprite = null;
        }

        // When the ship has no item, the hider keeps whatever state it last had.
        BB_Item bBitem = Vehicle._ship.GetBbItem();
        if (bBitem != null)
        {
            // The overlay is shown only when the item has a hidden effect and the inventory lacks
            // its id.
            _aircraftHidder.EnableHidder(bBitem._hiddenEffect && !_inventory.HaveItem(bBitem.itemId));
        }
    }

    public void OnCustomizationOpen()
    {
        Debug.LogError("Upgrades");
    }
}
