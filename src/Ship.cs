/*
 * Links a ship model to the vehicle that flies it and to its optional main-gun, special-weapon and
 * landing-gear helpers. Start resolves the nation, finds the animator and passes this ship to each
 * helper. FixedUpdate then reads the vehicle's speed and control values every physics step to tilt
 * the rotating engines and feed the animator. While enabled, the ship listens to the upgrade
 * controller: each finished upgrade reloads hit points and speeds from the definitions data for
 * the current ship and material levels, and onParameteresChanged reports the change.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ModernWarplanes.Definitions;
using ModernWarplanes.Upgrades;
using UnityEngine;

[Serializable]
public class ShipPilos
{
    public Transform Pilon;
}

public class Ship : MonoBehaviour
{
    [NonSerialized]
    public VehShip Vehicle;

    [Header("Main Gun place overrider Group (Link if needed)")]
    public ShipMainGun MainGun;
    [Header("Special Weapon Controller (Link if needed)")]
    public ShipSpecialWeapon SpecialWeapon;
    [Header("Chassing Group (Link if needed)")]
    public ShipChassing Chassing;

    public List<ShipPilos> PilonsPoints;

    [Header("Text")]
    public string _shipDisplayName;
    [Header("Nation")]
    public NationType _shipNation;
    private Nation _nation;
    [Header("Ship icon")]
    public Sprite _shipIcon;

    public GameObject ShipRoot;
    public GameObject RotableEngines;
    public GameObject AnimationRoot;
    public GameObject Chunk;
    public GameObject PushSfx;
    public Distruction_Aircraft DistructionModel;
    public Transform[] PushPoint;
    public Transform[] Trais;

    public float prop_hpRegen;
    public bool prop_UseFastback;

    public GameObject _shipAbility;
    public AudioClip[] _SpecSwitchSound;
    public int _shipAbilityUseCnt;
    public float _shipAbilityDelayClose;
    public float _shipAbilityDelayMax;

    public Action<ItemClass, string> onParameteresChanged;

    private BB_Item _item;
    private Bounds? _bounds;
    private Animator shipAnimControl;

    public bool SpecialWeaponCamera = true;

    [Header("Ship Generation")]
    public int Generation = 1;

    [Header("Ship Properties")]
    public float prop_firepower = 0.5f;
    public float prop_forwardMax = 20f;
    public float prop_forsageMax = 40f;
    public float prop_forwardMin = 1f;
    public float prop_forwardMed = 1f;
    public float prop_angleZMax = 20f;
    public float prop_angleZSmooth = 30f;
    public float prop_orientSMax = 20f;
    public float prop_rlStrailMax = 5f;
    public float prop_rlStrailSmooth = 30f;
    public float prop_hpMax = 350f;

    [Header("Metrics")]
    public float _shipMetricsSpeedMax = 2410f;

    public ObscuredBool Allowed = true;

    /// <summary>
    /// Computed once from the mesh of ShipRoot's child named Body. The mesh's local size is scaled
    /// by Body's local scale, and its center is shifted by Body's and ShipRoot's local positions.
    /// The value stays null while Body, its MeshFilter or its mesh is missing, so the lookup is
    /// retried on later reads.
    /// </summary>
    public Bounds? Bounds
    {
        get
        {
            if (!_bounds.HasValue)
            {
                var body = ShipRoot.transform.Find("Body");
                var meshFilter = body?.GetComponent<MeshFilter>();
                var mesh = meshFilter?.mesh;
                _bounds = mesh?.bounds;

                if (_bounds.HasValue)
                {
                    // Example: a mesh size of (2, 1, 4) with Body scale (0.5, 0.5, 0.5) gives a
                    // size of (1, 0.5, 2).
                    var size = new Vector3(
                        _bounds.Value.size.x * body.localScale.x,
                        _bounds.Value.size.y * body.localScale.y,
                        _bounds.Value.size.z * body.localScale.z);
                    _bounds = new Bounds(_bounds.Value.center + body.localPosition + ShipRoot.transform.localPosition, size);
                }
            }

            return _bounds;
        }
    }

    /// <summary>
    /// Set by either LoadSettings overload; it stays 0 until one of them runs.
    /// </summary>
    public int level { get; private set; }

    void Awake()
    {
        // Fetched here, before OnEnable subscribes LoadSettings, which logs an error and stops if
        // this object has no BB_Item.
        _item = GetComponent<BB_Item>();
    }

    /// <summary>
    /// Runs after Awake, so Vehicle may already be set through SetVehicle. If it is not,
    /// ShipMainGun.Initialize skips the fire-position override and ShipSpecialWeapon keeps its
    /// 1-second reload time.
    /// </summary>
    void Start()
    {
        LoadNation();
        InitialAnimControl();
        InitializeChassing();
        InitializeMainGun();
        InitializeSpecialWeapon();
    }

    void OnEnable()
    {
        // Each finished upgrade reruns the parameterless LoadSettings; the matching removal in
        // OnDisable stops disabled or destroyed ships from being called.
        UpgradesController.instance.onUpgradeFinished += LoadSettings;
    }

    void OnDisable()
    {
        UpgradesController.instance.onUpgradeFinished -= LoadSettings;
    }

    /// <summary>
    /// Reads the levels of the ship and of the loadout material from the player's inventory, using
    /// 1 for each when there is no inventory item, and passes them to the overload below.
    /// </summary>
    public void LoadSettings()
    {
        // A ship bound to a vehicle that is not the global player keeps its current values; a ship
        // with no vehicle yet still loads.
        if (Vehicle != null && !Vehicle._isGlobalPlayer)
            return;

        if (_item == null)
        {
            DevLog.LogError("Cant load settings, _item is null");
            return;
        }

        var shipInventoryItem = BB_LodoutData.instance.inventory.GetPlayerItem(_item.itemId);
        level = shipInventoryItem != null ? (int)shipInventoryItem.level : 1;

        var materialObject = BB_LodoutData.instance.shipMaterial;
        var materialItem = materialObject?.GetComponent<BB_Item>();
        // Stays 1 when no material is equipped; the material id is then passed as null, which the
        // overload treats as no camouflage.
        var materialLevel = 1;

        if (materialItem == null)
        {
            DevLog.LogWarning("materialItem is null");
        }
        else
        {
            var materialInventoryItem = BB_LodoutData.instance.inventory.GetPlayerItem(materialItem.itemId);
            materialLevel = materialInventoryItem != null ? (int)materialInventoryItem.level : 1;
        }

        LoadSettings(_item.itemId, level, materialItem?.itemId, materialLevel);
    }

    public void LoadSettings(string shipId, int shipLevel, string materialId, int materialLevel)
    {
        level = shipLevel;

        // Needs an exact match on both id and level. Without one, only level has changed, and no
        // listener is told.
        var planeInfo = DefinitionsContainer.instance.data.planesData.Find(x => x.id == shipId && x.level == shipLevel);

        if (planeInfo == null)
        {
            DevLog.LogError("Cant load settings because plane info is null, id: " + shipId + " level: " + shipLevel);
            return;
        }

        // Factors of 1 keep the base plane values when no camouflage entry matches.
        var armorFactor = 1f;
        var speedFactor = 1f;
        CamouflageInfo materialInfo = null;

        if (!string.IsNullOrEmpty(materialId))
        {
            materialInfo = DefinitionsContainer.instance?.data?.camouflageData?.Find(x => x.id == materialId && x.level == materialLevel);
        }

        if (materialInfo == null)
        {
            DevLog.LogWarning("Cant load settings because materialInfo is null, id: " + materialId + " level: " + materialLevel);
        }
        else
        {
            // Percent bonuses: armor 25 gives (100 + 25) / 100 = 1.25, so a plane hp of 400
            // becomes a prop_hpMax of 500. Speed -10 gives 0.9.
            armorFactor = (100f + materialInfo.armor) / 100f;
            speedFactor = (100f + materialInfo.speed) / 100f;
        }

        // Hit points and metric top speed are rounded to whole numbers, while the two movement
        // speeds keep their fractions.
        prop_hpMax = Mathf.RoundToInt(planeInfo.hp * armorFactor);
        prop_forwardMax = planeInfo.speed * speedFactor;
        prop_forsageMax = planeInfo.forsageSpeed * speedFactor;
        _shipMetricsSpeedMax = Mathf.RoundToInt(planeInfo.metricsSpeedMax * speedFactor);

        onParameteresChanged?.Invoke(ItemClass.SHIP, shipId);
    }

    void LoadNation()
    {
        var nationBehaviour = FindObjectOfType<BB_NationBehaviour>();
        if (nationBehaviour != null)
            _nation = nationBehaviour.GetNation(_shipNation);
    }

    public Nation GetShipNation()
    {
        return _nation;
    }

    /// <summary>
    /// Reapplies the main gun's hide behaviour to the newly equipped primary weapons.
    /// </summary>
    public void OnShipWeaponPrimaryChanged()
    {
        if (MainGun != null)
            MainGun.SetupBehaviour();
    }

    public void OnShipWeaponSecondaryChanged()
    {
    }

    public void OnSpecialWeaponFired(int count = 1)
    {
        if (SpecialWeapon != null)
            SpecialWeapon.OnSpecialWeaponFire(count);
    }

    public void OnVehicleRespawn()
    {
        if (SpecialWeapon != null)
            SpecialWeapon.OnRespawn();
    }

    void FixedUpdate()
    {
        if (Vehicle == null)
            return;

        if (RotableEngines != null)
            RotableEngines.transform.localRotation = Quaternion.Euler(-90f * (1f - Vehicle._forsageSpeed), 0f, 0f);

        UpdateAnimations();
    }

    public void Free()
    {
        Destroy(transform.gameObject);
    }

    public void SetVehicle(VehShip v)
    {
        Vehicle = v;
    }

    public GameObject GetShipRoot()
    {
        return ShipRoot;
    }

    public bool GetFastback()
    {
        return prop_UseFastback;
    }

    public void UsePushPoint()
    {
        if (PushSfx == null)
            return;

        // Spawns one copy of PushSfx at each push point and parents it to this ship so it moves
        // with the ship.
        for (int i = 0; i < PushPoint.Length; i++)
        {
            var push = Instantiate(PushSfx, PushPoint[i].transform.position, PushPoint[i].transform.rotation);
            push.transform.parent = transform;
        }
    }

    /// <summary>
    /// Trails are destroyed, not deactivated, so this component cannot turn them back on.
    /// </summary>
    public void DisableTrails()
    {
        if (Trais.Length > 0)
        {
            for (int i = 0; i < Trais.Length; i++)
                Destroy(Trais[i].gameObject);
        }
    }

    public void DisablePushPoint()
    {
        if (PushPoint.Length > 0)
        {
            // Null entries are skipped; the points themselves are destroyed, not hidden.
            for (int i = 0; i < PushPoint.Length; i++)
            {
                var point = PushPoint[i];
                if (point != null)
                    Destroy(point.gameObject);
            }
        }
    }

    public void UseDistructionModel_SetDamage(float dmg, bool explode = false)
    {
        if (DistructionModel != null)
            DistructionModel.SetDistruction(dmg, explode);
    }

    void InitialAnimControl()
    {
        // The Animator is taken from AnimationRoot, but only when ShipRoot also has an Animator.
        // Otherwise shipAnimControl stays null, and UpdateAnimations and ActivateSpecialWeapon
        // skip animation.
        if (ShipRoot.GetComponent<Animator>() != null && AnimationRoot != null)
            shipAnimControl = AnimationRoot.GetComponent<Animator>();
    }

    void UpdateAnimations()
    {
        if (shipAnimControl == null)
            return;

        // Example: forward 0.5 with forsage 0 gives (-1 + 0.5) * 2 = -1; forward 1 with forsage
        // 0.5 gives 1. The result is clamped to the range -1 to 2.
        var speed = Mathf.Clamp((-1f + Vehicle._forwardSpeed + Vehicle._forsageSpeed) * 2f, -1f, 2f);
        shipAnimControl.SetFloat("Speed", speed);
        shipAnimControl.SetFloat("OrientY", Vehicle._controlOrientY);
        shipAnimControl.SetFloat("OrientX", Vehicle._controlOrientX);
    }

    public void ActivateSpecialWeapon(bool status)
    {
        if (shipAnimControl != null)
        {
            shipAnimControl.SetBool("WpnEnable", status);
            // The animated object's local scale is forced back to one whenever the weapon state is
            // set.
            shipAnimControl.transform.localScale = Vector3.one;
        }
        else
        {
            Debug.LogError("No anim control!");
        }
    }

    public void PresentAnimations()
    {
        // Requires InitialAnimControl to have found an animator.
        shipAnimControl.SetBool("WpnEnable", true);
    }

    public GameObject GetShipAbility()
    {
        return _shipAbility;
    }

    void InitializeMainGun()
    {
        if (MainGun == null)
            return;

        // Initialize must come first, because SetupBehaviour reads the ship link it stores to
        // reach the vehicle's primary weapons.
        MainGun.Initialize(this);
        MainGun.SetupBehaviour();
    }

    void InitializeSpecialWeapon()
    {
        if (SpecialWeapon != null)
            SpecialWeapon.Initialize(this);
    }

    void InitializeChassing()
    {
        if (Chassing != null)
            Chassing.Initialize(this);
    }

    public void LandingGear(bool state = true)
    {
        if (Chassing != null)
            Chassing.Chassing = state;
    }

    public bool GetLandingGearStatus()
    {
        if (Chassing == null)
            return false;

        return Chassing.Chassing;
    }

    public BB_Item GetBbItem()
    {
        return _item;
    }
}
