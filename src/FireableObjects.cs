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
    /// <summary>
    /// Set on objects that a direct hit only steers guided missiles to; they take half the area damage.
    /// </summary>
    public bool _canHit;

    public float GetHealth() { return _health < 0f ? _healthMax : _health; }

    public float GetHealthMax() { return _healthMax; }

    public float GetHealthProc(bool clamp)
    {
        float proc = GetHealth() / _healthMax;
        return clamp ? Mathf.Clamp01(proc) : proc;
    }

    public bool GetCanHit() { return _canHit; }

    public void Repair(int hp)
    {
        _health = Mathf.Min(GetHealth() + hp, _healthMax);
    }

    public void AddDamage(DamageOptions options)
    {
        if (GetHealth() <= 0f) return;
        _health = Mathf.Max(GetHealth() - options.dmg, 0f);
    }
}
