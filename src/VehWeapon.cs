/*
 * Fires one weapon of a craft: while Trigger is set, it spawns its bullet prefab every _fireRate
 * seconds at the next fire point, turned to the craft's heading. Each bullet receives the shooter,
 * the target search, the damage bounds and the guidance flag. Start first loads damage from the
 * definitions at the player's item level, plus reload time and ammo for missiles. It then starts
 * each pilon with that reload time, and a WeaponPilon updates the pilons every frame. VehShip
 * writes Trigger from its fire controls and reads the damage bounds and the range.
 */
using UnityEngine;
using ModernWarplanes.Definitions;

/// <summary>
/// A gun or launcher on a craft: while triggered it fires its bullet prefab from its fire points
/// at its rate, at the target the craft has locked.
/// </summary>
public class VehWeapon : MonoBehaviour
{
    public VehShip Vehicle;
    public GameObject _bullet;
    public Transform[] FirePoints = new Transform[0];
    /// <summary>
    /// Seconds between shots, not shots per second: 0.2 allows five shots a second.
    /// </summary>
    public float _fireRate = 0.2f;
    public float _fireRange = 300f;
    public float _damageMin = 10f;
    public float _damageMax = 20f;
    public bool _guidance;
    /// <summary>
    /// Missile definitions overwrite it; it sets ProjectilesOnPilons only when the weapon has no
    /// pilons.
    /// </summary>
    public int _ammo = 2;
    public int ProjectilesOnPilons;
    public float _reloadTime = 5f;
    public WeapoonPilonProjectile[] _pilons = new WeapoonPilonProjectile[0];
    public GameObject _weaponMesh;
    public string DispnayName;
    public Sprite Icon;

    public bool Trigger { get; set; }

    private float _nextShot;
    private int _nextPoint;
    private WeaponPilon _pilonController;

    void Awake()
    {
        if (Vehicle == null) Vehicle = GetComponentInParent<VehShip>();
        _pilonController = new WeaponPilon { Weapon = this };
    }

    /// <summary>
    /// The pilons are loaded once the definitions have given the reload time and ammo.
    /// </summary>
    void Start()
    {
        // This runs before the pilons start, so a missile's reload time from the definitions is
        // the one the pilons receive.
        LoadDamage();
        // With pilons the load is one projectile per pilon; without them it is the ammo count.
        ProjectilesOnPilons = _pilons.Length > 0 ? _pilons.Length : _ammo;
        foreach (var pilon in _pilons) pilon.Start(_pilonController, _reloadTime);
    }

    /// <summary>
    /// Damage bounds from the definitions at the player's level of this weapon.
    /// </summary>
    public void LoadDamage()
    {
        var item = GetComponent<BB_Item>();
        if (item == null || DefinitionsContainer.instance == null) return;
        var inventoryItem = BB_LodoutData.instance != null && BB_LodoutData.instance.inventory != null ? BB_LodoutData.instance.inventory.GetPlayerItem(item.itemId) : null;
        // A weapon the inventory doesn't hold is looked up at level 1.
        int level = inventoryItem != null ? (int)inventoryItem.level : 1;
        var data = DefinitionsContainer.instance.data;
        var cannon = data.cannonsData.Find(x => x.id == item.itemId && x.level == level);
        var missile = data.misslesData.Find(x => x.id == item.itemId && x.level == level);
        if (cannon != null) { _damageMin = cannon.dmg0; _damageMax = cannon.dmg1; }
        // Cannon and missile entries are both searched; if both match, the missile values win
        // because they are applied last.
        if (missile != null) { _damageMin = missile.dmg0; _damageMax = missile.dmg1; _reloadTime = missile.reloadTime; _ammo = (int)missile.ammo; }
    }

    void Update()
    {
        // The pilons update every frame, firing or not, so their reloads continue while the
        // trigger is released.
        _pilonController.Update();
        if (!Trigger || _bullet == null || Time.time < _nextShot) return;
        // A weapon with pilons holds fire when its load is empty; a weapon without pilons has no
        // ammo limit here.
        if (_pilons.Length > 0 && ProjectilesOnPilons <= 0) return;
        // A shot at 10.0 with a rate of 0.2 allows the next one at 10.2.
        _nextShot = Time.time + _fireRate;
        Fire();
    }

    private void Fire()
    {
        // Fire points are used in turn, so three points give shots from 0, 1, 2, 0 and so on; with
        // no points, shots leave from the weapon itself.
        Transform point = FirePoints.Length > 0 ? FirePoints[_nextPoint++ % FirePoints.Length] : transform;
        // When the craft is known, bullets leave along the craft's heading rather than the fire
        // point's own orientation.
        var rotation = Vehicle != null ? Vehicle.transform.rotation : point.rotation;
        var shot = Instantiate(_bullet, point.position, rotation);
        var bullet = shot.GetComponent<WeapBullet>();
        var item = GetComponent<BB_Item>();
        if (bullet != null)
            bullet.SetProjectileInfo(Vehicle, this, Vehicle != null ? Vehicle.Targetibles : null, _damageMin, _damageMax, item != null ? item.GetItemName() : name, _guidance);
        // Only the first pilon not yet launched is marked.
        foreach (var pilon in _pilons)
        {
            if (!pilon.IsLaunched)
            {
                pilon.IsLaunched = true;
                break;
            }
        }
        // Only weapons with pilons report their shot to the ship.
        if (Vehicle != null && Vehicle._ship != null && _pilons.Length > 0)
            Vehicle._ship.OnSpecialWeaponFired();
    }

    public void HideWeaponMesh()
    {
        if (_weaponMesh != null)
            _weaponMesh.SetActive(false);
    }
}
