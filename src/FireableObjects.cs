using UnityEngine;

/// <summary>
/// Health of anything that can be hit.
/// </summary>
public class FireableObjects : MonoBehaviour
{
    public class DamageOptions
    {
        public float dmg;
        public string weaponName;
    }

    public float _healthMax = 350f;
    public float _health = -1f;
    public bool _canHit = true;

    void Start()
    {
        var ship = GetComponentInChildren<Ship>();
        if (ship != null)
            _healthMax = ship.prop_hpMax;
        if (_health < 0f)
            _health = _healthMax;
    }

    public float GetHealth() { return _health < 0f ? _healthMax : _health; }

    public float GetHealthMax() { return _healthMax; }

    public float GetHealthProc(bool clamp)
    {
        float proc = GetHealth() / _healthMax;
        return clamp ? Mathf.Clamp01(proc) : proc;
    }

    public bool GetCanHit() { return _canHit && GetHealth() > 0f; }

    public void Repair(int hp)
    {
        _health = Mathf.Min(GetHealth() + hp, _healthMax);
    }

    public void AddDamage(DamageOptions options)
    {
        if (!GetCanHit()) return;
        _health = Mathf.Max(GetHealth() - options.dmg, 0f);
    }
}
