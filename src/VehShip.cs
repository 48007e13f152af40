/*
 * Moves and steers a craft each frame from the control fields its pilot writes, sets its weapon
 * triggers, and routes incoming damage to death handling. Awake and Start find the sibling
 * components and attach this craft to its Ship. They also subscribe to stat changes and seed
 * health from the ship's stats. Update then turns the control values into rotation, cruise and
 * afterburner shares, position and weapon triggers. Damage arrives through NetworkDamageHim,
 * NetworkDamage or DamageMe, and all three end in ApplyDamage, which calls Die once health reaches
 * zero. Die sets the dead flag that stops Update and further damage, counts kills and deaths, and
 * starts the kill camera for the local player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The craft: flies by the control fields its pilot writes, fires its weapons, takes damage and dies.
/// </summary>
public class VehShip : MonoBehaviour
{
    public Player Pilot;
    public Ship _ship;
    public FireableObjects _fireable;
    public AircraftAlertDetector _alertDetector;
    public VehicelTargetibles Targetibles;
    public BB_Consumable_Base _consumable;
    public GameObject EffectImpact;
    public Collider _vehicleSearchCollider;

    /// <summary>
    /// These start as empty arrays rather than null, so the weapon loops in Update, Die and
    /// FirePower never meet a null array.
    /// </summary>
    public VehWeapon[] PrimaryWeapons = new VehWeapon[0];
    public VehWeapon[] SecondaryWeapons = new VehWeapon[0];

    /// <summary>
    /// Raised from OnParametersChanged with the item class and id that the ship reported.
    /// </summary>
    public Action<ItemClass, string> onItemChanged;

    /// <summary>
    /// Marks the craft flown on this machine: it selects the Photon player name, counts kills and
    /// deaths, and drives the kill camera.
    /// </summary>
    public bool _isGlobalPlayer;
    public bool _isNetPlayer;
    public bool _isAI;
    public bool _Optimize;
    public bool CenterFlying;

    // Controls written by the pilot each frame.
    public float _controlOrientX;
    public float _controlOrientY;
    public int _controlMoveForward;
    public int _controlMoveRLStraif;
    public int _controlRollStates;
    public bool _controlFirePrimary;
    public bool _controlFireSecodary;
    public bool _controlAbilityUse;
    public int _controlConsumableUse;
    public int _controlCameraView;

    /// <summary>
    /// Share of the cruise speed (0..1) and of the afterburner (0..1).
    /// </summary>
    public float _forwardSpeed;
    public float _forsageSpeed;
    public Vector3 _orient;

    /// <summary>
    /// Degrees per second of pitch and yaw at full stick; Update scales it by the orient controls
    /// and the frame time.
    /// </summary>
    public float _turnRate = 90f;
    public float _acceleration = 1f;
    public float _shipAbilityDelay = 5f;

    public bool IsObserver { get; set; }

    /// <summary>
    /// Set by Vehicle_Control_Forsage; only whether it is above zero matters, as any positive stage
    /// drives the afterburner share toward 1.
    /// </summary>
    private int _forsageStage;
    private bool _isDead;
    private bool _specialActive;
    private bool _chatBlocked;

    void Awake()
    {
        if (_ship == null) _ship = GetComponentInChildren<Ship>();
        if (_fireable == null) _fireable = GetComponent<FireableObjects>();
        if (_alertDetector == null) _alertDetector = GetComponent<AircraftAlertDetector>();
        if (Targetibles == null) Targetibles = GetComponent<VehicelTargetibles>();
        if (_consumable == null) _consumable = GetComponentInChildren<BB_Consumable_Base>();
        if (_ship != null) _ship.SetVehicle(this);
        // The stored angles start from the spawn rotation, so the first Update keeps the placed
        // heading instead of snapping to zero.
        _orient = transform.eulerAngles;
        _forwardSpeed = 1f;
    }

    void Start()
    {
        if (_ship != null)
        {
            // The handler is attached before LoadSettings, so any change event that the load
            // raises already reaches it.
            _ship.onParameteresChanged += OnParametersChanged;
            _ship.LoadSettings();
        }
        if (_fireable != null && _ship != null)
            _fireable._health = _fireable._healthMax = _ship.prop_hpMax;
        var fuel = GetComponent<AircraftFuelBehaviour>();
        if (fuel != null && _ship != null)
            fuel.Initialize(_ship);
        // The kill camera waits while the player flies; his death starts it.
        var observer = FindObjectOfType<ObserverKillCameraBehaviour>();
        if (_isGlobalPlayer && observer != null)
            observer.StopObserve();
    }

    void Update()
    {
        // A dead craft and the main menu freeze movement and leave the weapon triggers as they
        // were, which is why Die releases them itself.
        if (_isDead || Utilities.IsMainMenu())
            return;
        float dt = Time.deltaTime;
        // Pitch is read as a signed angle, as Euler angles come in from 0 to 360.
        _orient.x = Mathf.Clamp(Mathf.DeltaAngle(0f, _orient.x) + _controlOrientY * _turnRate * dt, -80f, 80f);
        _orient.y += _controlOrientX * _turnRate * dt;
        // Roll leans against the yaw input, toward prop_angleZMax degrees at full stick, moving at
        // most prop_angleZSmooth degrees per second; with no input it levels back to 0.
        _orient.z = Mathf.MoveTowards(_orient.z, -_controlOrientX * _ship.prop_angleZMax, _ship.prop_angleZSmooth * dt);
        transform.rotation = Quaternion.Euler(_orient.x, _orient.y, _orient.z);

        // With a positive _controlMoveForward the cruise share sinks toward 0.5, and otherwise it
        // climbs back to 1, by at most _acceleration per second. At 1 per second and dt 0.02 that
        // is 0.02 a frame, so going from 1 to 0.5 takes half a second.
        _forwardSpeed = Mathf.MoveTowards(_forwardSpeed, _controlMoveForward > 0 ? 0.5f : 1f, _acceleration * dt);
        // The afterburner share moves the same way, toward 1 while _forsageStage is positive and
        // toward 0 otherwise.
        _forsageSpeed = Mathf.MoveTowards(_forsageSpeed, _forsageStage > 0 ? 1f : 0f, _acceleration * dt);

        float strafe = _controlMoveRLStraif * _ship.prop_rlStrailMax;
        // The craft moves along its nose at GetRealSpeed units per second, and strafing adds
        // prop_rlStrailMax per unit of _controlMoveRLStraif along its right side; the position is
        // set directly, without physics.
        transform.position = transform.position + GetRealVelocity() * dt + transform.right * strafe * dt;

        // The triggers are rewritten every frame, so a weapon fires exactly while its fire control
        // stays true.
        foreach (var weapon in PrimaryWeapons) if (weapon != null) weapon.Trigger = _controlFirePrimary;
        foreach (var weapon in SecondaryWeapons) if (weapon != null) weapon.Trigger = _controlFireSecodary;

        // Use is called on every frame the control stays positive, not once per press.
        if (_controlConsumableUse > 0 && _consumable != null)
            _consumable.Use(this);
    }

    /// <summary>
    /// The ship's stats changed (loaded, or an upgrade finished): the health cap follows, and the
    /// screens hear which item changed.
    /// </summary>
    private void OnParametersChanged(ItemClass itemClass, string itemId)
    {
        // Only the cap follows stat changes; current health keeps its value.
        if (_fireable != null && _ship != null)
            _fireable._healthMax = _ship.prop_hpMax;
        if (onItemChanged != null)
            onItemChanged(itemClass, itemId);
    }

    public float GetRealSpeed()
    {
        if (_isDead) return 0f;
        // Cruise gives up to prop_forwardMax, and the afterburner adds the gap up to
        // prop_forsageMax. With 100 and 160, a cruise share of 1 and an afterburner share of 0.5,
        // the speed is 100 + 60 * 0.5 = 130.
        return _ship.prop_forwardMax * _forwardSpeed + (_ship.prop_forsageMax - _ship.prop_forwardMax) * _forsageSpeed;
    }

    public Vector3 GetRealVelocity()
    {
        return transform.forward * GetRealSpeed();
    }

    public void Vehicle_Control_Forsage(int stage)
    {
        _forsageStage = stage;
    }

    public bool AnyTargetLocked()
    {
        return Targetibles != null && Targetibles.Target != null;
    }

    public bool InFireRange()
    {
        if (!AnyTargetLocked()) return false;
        // Only the first primary weapon's range counts; with no such weapon the range is 0, so
        // only a target at the very same point would pass.
        float range = PrimaryWeapons.Length > 0 && PrimaryWeapons[0] != null ? PrimaryWeapons[0]._fireRange : 0f;
        return Vector3.Distance(transform.position, Targetibles.Target.transform.position) <= range;
    }

    public VehWeapon[] GetPrimaryWeapons() { return PrimaryWeapons; }

    public VehWeapon[] GetSecondaryWeapons() { return SecondaryWeapons; }

    public void OverridePrimaryWeaponFirePosition(List<Transform> firePoints)
    {
        foreach (var weapon in PrimaryWeapons)
            if (weapon != null) weapon.FirePoints = firePoints.ToArray();
    }

    public bool IsAIPlayer() { return _isAI; }

    public bool GetLanding() { return Utilities.IsMainMenu(); }

    public bool Vehicle_GetDeathStatus() { return _isDead; }

    public int GetShipAbilityCnt() { return _ship != null ? _ship._shipAbilityUseCnt : 0; }

    public bool GetSpecialStatus() { return _specialActive; }

    public void Vehicle_ToogleSpecial_MP(bool state)
    {
        _specialActive = state;
        if (_ship != null) _ship.ActivateSpecialWeapon(state);
    }

    public float Vehicle_GetPrimaryFirePower(int count, bool max) { return FirePower(PrimaryWeapons, count, max); }

    public float Vehicle_GetSecondaryFirePower(int count, bool max) { return FirePower(SecondaryWeapons, count, max); }

    private static float FirePower(VehWeapon[] weapons, int count, bool max)
    {
        // Null slots are skipped, and each weapon adds its min or max damage times count, so
        // minimums of 10 and 15 with count 3 give 75.
        return weapons.Where(w => w != null).Sum(w => (max ? w._damageMax : w._damageMin) * count);
    }

    public void SetChatBlock(bool state) { _chatBlocked = state; }

    public void HitHighlight(GameObject target, float damage) { }

    /// <summary>
    /// Damage from this craft to the target, through the target's network view when it has one.
    /// </summary>
    public void NetworkDamageHim(GameObject target, float damage, string weaponName)
    {
        // With a Photon view the RPC goes to every client, this one included, and carries this
        // craft's GameObject name as the attacker. Without a view the damage is applied to the
        // target directly and credited to this craft.
        var view = target.GetPhotonView();
        if (view != null)
            view.RPC("NetworkDamage", PhotonTargets.All, damage, weaponName, gameObject.name);
        else
            target.GetComponent<VehShip>().ApplyDamage(damage, weaponName, this);
    }

    /// <summary>
    /// The RPC a network view delivers: the damage and who dealt it.
    /// </summary>
    [RPC]
    public void NetworkDamage(float damage, string weaponName, string attacker)
    {
        // The shooter is found by GameObject name among all crafts, and the first match wins; for
        // the local player that name may differ from PilotName. With no match the shooter is null
        // and the kill is credited to no one.
        var shooter = FindObjectsOfType<VehShip>().FirstOrDefault(x => x.gameObject.name == attacker);
        ApplyDamage(damage, weaponName, shooter);
    }

    /// <summary>
    /// Damage from an AI shooter: data holds the damage first and the weapon name fourth.
    /// </summary>
    public void DamageMe(object[] data, string attacker, object info)
    {
        float damage = Convert.ToSingle(data[0]);
        // The weapon name is taken only when there are at least four entries; a fourth entry that
        // is not a string gives null. The shooter is null, so kills made this way credit no one.
        string weaponName = data.Length > 3 ? data[3] as string : string.Empty;
        ApplyDamage(damage, weaponName, null);
    }

    private void ApplyDamage(float damage, string weaponName, VehShip shooter)
    {
        // A dead craft ignores further damage, so Die runs only once; without the health
        // component, damage has no effect.
        if (_isDead || _fireable == null) return;
        _fireable.AddDamage(new FireableObjects.DamageOptions { dmg = damage, weaponName = weaponName });
        Debug.LogFormat("{0} hit by {1}: -{2:0}, health {3:0}", PilotName, weaponName, damage, _fireable.GetHealth());
        // Zero or below counts as death, so a hit that leaves exactly 0 health kills.
        if (_fireable.GetHealth() <= 0f)
            Die(shooter, weaponName, damage);
    }

    private void Die(VehShip killer, string weaponName, float damage)
    {
        // This is set first, so ApplyDamage, Update and GetRealSpeed treat the craft as dead from
        // here on.
        _isDead = true;
        _controlFirePrimary = false;
        _controlFireSecodary = false;
        // Update no longer runs for a dead craft, so the triggers are released here; otherwise the
        // weapons would keep the last fire state.
        foreach (var weapon in PrimaryWeapons.Concat(SecondaryWeapons)) if (weapon != null) weapon.Trigger = false;
        if (Pilot != null) Pilot.OnDeath();
        if (_ship != null) _ship.UseDistructionModel_SetDamage(damage, true);
        // With no known killer, the kill board and the log get an empty name.
        string killerName = killer != null ? killer.PilotName : string.Empty;
        var killBox = FindObjectOfType<UIKillBox>();
        if (killBox != null) killBox.AddKillerToBoard(killerName, PilotName, weaponName);
        // A kill counts in this machine's statistics only when the local player destroyed another
        // craft; destroying itself is not counted.
        if (killer != null && killer._isGlobalPlayer && killer != this)
        {
            AnalyticsHelpers.Kills++;
            StatisticTracker.Add("Kills", 1);
        }
        // The local player's death is counted, marks this craft as observing, and starts the kill
        // camera that Start stopped.
        if (_isGlobalPlayer)
        {
            AnalyticsHelpers.Deaths++;
            StatisticTracker.Add("Deaths", 1);
            IsObserver = true;
            var observer = FindObjectOfType<ObserverKillCameraBehaviour>();
            if (observer != null)
                observer.StartObserve();
        }
        Debug.Log(PilotName + " was destroyed by " + killerName + " (" + weaponName + ")");
    }

    public string PilotName
    {
        // The local player shows under the Photon player name, and other crafts under their
        // GameObject name.
        get { return _isGlobalPlayer ? PhotonNetwork.playerName : gameObject.name; }
    }
}
