/*
 * Shows the speed, armor and firepower of the aircraft, weapons and camouflage being previewed on
 * three sliders, and colors each slider by comparing it with the equipped loadout. Change events
 * from the customizer singleton, the scene's vehicle and the item selector all lead into one
 * handler per item class. Each handler finds the definition for the item's id at the player's
 * level. It always stores that definition in the "selected" structs, and stores it in the
 * "current" structs only when the id is in the last-equip list. It then recomputes the sliders
 * that this item class affects, where camouflage values act as percentage bonuses on the base
 * totals.
 */
using UnityEngine;
using UnityEngine.UI;

using ModernWarplanes.Definitions;

public class MainMenuUiAircraftCharacteristics : MonoBehaviour
{
    [SerializeField] Text _shipNameText;
    [SerializeField] Image _shipIcon; 

    [SerializeField] UiSlider SpeedSlider;
    [SerializeField] UiSlider ArmorSlider;
    [SerializeField] UiSlider FirepowerSlider;

    private VehShip _selectedShip;
    /// <summary>
    /// Found in the scene on first access and then cached; while none exists, every access searches
    /// again. The next two properties work the same way.
    /// </summary>
    private VehShip selectedShip
    {
        get
        {
            if (_selectedShip == null)
            {
                _selectedShip = FindObjectOfType<VehShip>();
            }

            return _selectedShip;
        }
    }

    private BB_LastEquipBehaviour _lastEquip;
    private BB_LastEquipBehaviour lastEquip
    {
        get
        {
            if (_lastEquip == null)
            {
                _lastEquip = FindObjectOfType<BB_LastEquipBehaviour>();
            }

            return _lastEquip;
        }
    }

    private MainMenuUiItemSelector _itemSelector;
    private MainMenuUiItemSelector itemSelector
    {
        get
        {
            if (_itemSelector == null)
            {
                _itemSelector = FindObjectOfType<MainMenuUiItemSelector>();
            }

            return _itemSelector;
        }
    }

    /// <summary>
    /// The current structs hold the equipped values and the selected structs hold the previewed
    /// ones. All start at zero, so before an equipped item is reported any positive selected value
    /// counts as an increase.
    /// </summary>
    PlaneData _currentPlaneData = new PlaneData();
    PlaneData _selectedPlaneData = new PlaneData();

    WeaponData _currentPrimaryData = new WeaponData();
    WeaponData _selectedPrimaryData = new WeaponData();

    WeaponData _currentSecondaryData = new WeaponData();
    WeaponData _selectedSecondaryData = new WeaponData();

    MaterialData _currentMaterialData = new MaterialData();
    MaterialData _selectedMaterialData = new MaterialData();

    public struct PlaneData
    {
        public float armor;
        public float damage;
        public float speed;
    }

    public struct WeaponData
    {
        public float damage;
    }

    /// <summary>
    /// Each field is a percentage bonus, so a value of 20 scales the base stat by 1.2, and 0 leaves
    /// it unchanged.
    /// </summary>
    public struct MaterialData
    {
        public float armorMultiplier;
        public float damageMultiplier;
        public float speedMultiplier;
    }

    private void Awake()
    {
        // Runs only when the definitions and limits[1] are loaded; otherwise the sliders keep
        // their serialized maxima.
        if (DefinitionsContainer.instance?.data?.limits[1] != null)
        {
            SpeedSlider._slider.maxValue = DefinitionsContainer.instance.data.limits[1].speed;
            ArmorSlider._slider.maxValue = DefinitionsContainer.instance.data.limits[1].hp;
            float rocketBonus = 150f;
            // The firepower maximum is the missile limit plus the cannon limit plus a fixed 150,
            // to match the summed damage shown in UpdateDamageSlider.
            FirepowerSlider._slider.maxValue = DefinitionsContainer.instance.data.limits[1].missileDmg + DefinitionsContainer.instance.data.limits[1].cannonDmg + rocketBonus;
        }
    }

    void OnEnable()
    {
        // BB_Customizer.instance is dereferenced without a check, so it must exist before this
        // component is enabled. OnDisable removes exactly these handlers.
        BB_Customizer.instance.onPlaneChanged += OnPlaneChanged;
        BB_Customizer.instance.onPrimaryChanged += OnPrimaryChanged;
        BB_Customizer.instance.onSecondaryChanged += OnSecondaryChanged;
        BB_Customizer.instance.onMaterialChanged += OnMaterialChanged;

        // The ship and the selector are subscribed only if they are found when the component is
        // enabled.
        if (selectedShip != null)
        {
            selectedShip.onItemChanged += OnItemChanged;
        }

        if (itemSelector != null)
        {
            itemSelector.onItemUnlocked += OnItemChanged;
        }
    }

    void OnDisable()
    {
        BB_Customizer.instance.onPlaneChanged -= OnPlaneChanged;
        BB_Customizer.instance.onPrimaryChanged -= OnPrimaryChanged;
        BB_Customizer.instance.onSecondaryChanged -= OnSecondaryChanged;
        BB_Customizer.instance.onMaterialChanged -= OnMaterialChanged;

        if (selectedShip != null)
        {
            selectedShip.onItemChanged -= OnItemChanged;
        }

        if (itemSelector != null)
        {
            itemSelector.onItemUnlocked -= OnItemChanged;
        }
    }

    /// <summary>
    /// Sends vehicle and unlock events to the same handlers that the customizer events use; item
    /// classes not listed here are ignored.
    /// </summary>
    void OnItemChanged(ItemClass itemClass, string id)
    {
        if (itemClass == ItemClass.PLANE)
        {
            OnPlaneChanged(id);
        }
        else if (itemClass == ItemClass.PRIMARYWEAPON)
        {
            OnPrimaryChanged(id);
        }
        else if (itemClass == ItemClass.SECONDARYWEAPON)
        {
            OnSecondaryChanged(id);
        }
        else if (itemClass == ItemClass.COLOR)
        {
            OnMaterialChanged(id);
        }
    }



    void OnPlaneChanged(string id)
    {
        int level = GetItemLvl(id);

        // Matches on both the id and the player's level, so upgraded items show their upgraded
        // stats. When nothing matches, no field or slider changes.
        PlaneInfo plane = DefinitionsContainer.instance?.data?.planesData?.Find(x => x.id == id && x.level == level);
        bool hasEquippedPlane = lastEquip._lastEquip.Find(x => x._value == id) != null;

        if (plane != null)
        {
            // Only an item in the last-equip list moves the baseline, so a previewed item that is
            // not equipped is compared against the equipped one.
            if (hasEquippedPlane)
            {
                _currentPlaneData.armor = plane.hp;
                _currentPlaneData.damage = plane.showingDamage;
                _currentPlaneData.speed = plane.metricsSpeedMax;
            }

            _selectedPlaneData.armor = plane.hp;
            _selectedPlaneData.damage = plane.showingDamage;
            _selectedPlaneData.speed = plane.metricsSpeedMax;

            UpdateArmorSlider();
            UpdateDamageSlider();
            UpdateSpeedSlider();
        }
    }

    /// <summary>
    /// Cannons feed only into firepower, so only the damage slider is recomputed.
    /// </summary>
    void OnPrimaryChanged(string id)
    {
        int level = GetItemLvl(id);

        CannonInfo cannon = DefinitionsContainer.instance?.data?.cannonsData?.Find(x => x.id == id && x.level == level);
        bool hasEquippedCannon = lastEquip._lastEquip.Find(x => x._value == id) != null;

        if (cannon != null)
        {
            if (hasEquippedCannon)
            {
                _currentPrimaryData.damage = cannon.showingDmg;
            }

            _selectedPrimaryData.damage = cannon.showingDmg;

            UpdateDamageSlider();
        }
    }

    void OnSecondaryChanged(string id)
    {
        int level = GetItemLvl(id);

        MissleInfo missle = DefinitionsContainer.instance?.data?.misslesData?.Find(x => x.id == id && x.level == level);
        bool hasEquippedMissle = lastEquip._lastEquip.Find(x => x._value == id) != null;

        if (missle != null)
        {
            if (hasEquippedMissle)
            {
                _currentSecondaryData.damage = missle.showingDmg;
            }

            _selectedSecondaryData.damage = missle.showingDmg;

            UpdateDamageSlider();
        }
    }

    /// <summary>
    /// Camouflage scales all three stats, so all three sliders are refreshed.
    /// </summary>
    void OnMaterialChanged(string id)
    {
        int level = GetItemLvl(id);

        CamouflageInfo material = DefinitionsContainer.instance?.data?.camouflageData?.Find(x => x.id == id && x.level == level);
        bool hasEquippedMaterial = lastEquip._lastEquip.Find(x => x._value == id) != null;

        if (material != null)
        {
            if (hasEquippedMaterial)
            {
                _currentMaterialData.armorMultiplier = material.armor;
                _currentMaterialData.damageMultiplier = material.damage;
                _currentMaterialData.speedMultiplier = material.speed;
            }

            _selectedMaterialData.armorMultiplier = material.armor;
            _selectedMaterialData.damageMultiplier = material.damage;
            _selectedMaterialData.speedMultiplier = material.speed;

            UpdateArmorSlider();
            UpdateDamageSlider();
            UpdateSpeedSlider();
        }
    }

    int GetItemLvl(string id)
    {
        // Falls back to level 1 when the inventory is missing or the player does not own the item.
        int level = 1;

        InventoryItem player = BB_LodoutData.instance?.inventory?.GetPlayerItem(id);
        if (player != null)
        {
            level = (int)player.level;
        }

        return level;
    }

    void UpdateArmorSlider()
    {
        // For example, a plane with 500 hp and an armor bonus of 20 gives 120 / 100 = 1.2, so the
        // slider shows 600.
        float armor = 100 + _selectedMaterialData.armorMultiplier;
        float result = armor / 100;

        ArmorSlider.Value = Mathf.Round(_selectedPlaneData.armor * result);

        // Green wins whenever either the base or the bonus rose, even if the other one fell; the
        // negative color applies only when neither rose.
        if (_selectedPlaneData.armor > _currentPlaneData.armor || _selectedMaterialData.armorMultiplier > _currentMaterialData.armorMultiplier)
        {
            ArmorSlider.UsePositiveColor();
        }
        else if (_selectedPlaneData.armor < _currentPlaneData.armor || _selectedMaterialData.armorMultiplier < _currentMaterialData.armorMultiplier)
        {
            ArmorSlider.UseNegativeColor();
        }
        else
        {
            ArmorSlider.UseDefaultColor();
        }
    }

    void UpdateDamageSlider()
    {
        float dmg = 100 + _selectedMaterialData.damageMultiplier;
        float result = dmg / 100;

        // Firepower is cannon plus missile plus plane damage. The comparison uses these raw sums,
        // before the camouflage bonus is applied.
        float selectedDmg = _selectedPrimaryData.damage + _selectedSecondaryData.damage + _selectedPlaneData.damage;
        float currentdmg = _currentPrimaryData.damage + _currentSecondaryData.damage + _currentPlaneData.damage;

        // For example, 40 + 60 + 0 with a damage bonus of 10 gives 100 × 1.1 = 110.
        FirepowerSlider.Value = Mathf.Round(selectedDmg * result);

        if (selectedDmg > currentdmg || _selectedMaterialData.damageMultiplier > _currentMaterialData.damageMultiplier)
        {
            FirepowerSlider.UsePositiveColor();
        }
        else if (selectedDmg < currentdmg || _selectedMaterialData.damageMultiplier < _currentMaterialData.damageMultiplier)
        {
            FirepowerSlider.UseNegativeColor();
        }
        else
        {
            FirepowerSlider.UseDefaultColor();
        }
    }

    void UpdateSpeedSlider()
    {
        float speed = 100 + _selectedMaterialData.speedMultiplier;
        float result = speed / 100;

        // Uses the same bonus scaling and color rules as armor, applied to the plane's top speed.
        SpeedSlider.Value = Mathf.Round(_selectedPlaneData.speed * result);

        if (_selectedPlaneData.speed > _currentPlaneData.speed || _selectedMaterialData.speedMultiplier > _currentMaterialData.speedMultiplier)
        {
            SpeedSlider.UsePositiveColor();
        }
        else if (_selectedPlaneData.speed < _currentPlaneData.speed || _selectedMaterialData.speedMultiplier < _currentMaterialData.speedMultiplier)
        {
            SpeedSlider.UseNegativeColor();
        }
        else
        {
            SpeedSlider.UseDefaultColor();
        }
    }
}
