/*
 * Hides the special-weapon part of each fired missile and shows it again after 90% of the ability
 * delay, but only if the vehicle still has ability charges. Fired parts are used in turn through a
 * wrapping index, and a respawn cancels pending reloads and shows every part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipSpecialWeapon : MonoBehaviour
{
    [Header("Disabled on fire")]
    public List<GameObject> SpecialWeaponFireParts;

    Ship _ship;
    int _currentMissile = 0;
    float _abilityReloadTime = 1f; //Время до следующего запуска 

    public void Initialize(Ship ship)
    {
        _ship = ship;

        if(_ship.Vehicle != null)
        {
            _abilityReloadTime = _ship.Vehicle._shipAbilityDelay;
        }
    }

    public void OnSpecialWeaponFire(int count)
    {
        StartCoroutine(FireProcess(_currentMissile));

        _currentMissile++;

        // Example: with 3 parts, successive shots use parts 0, 1, 2, 0. The count argument is not
        // read.
        if (_currentMissile >= SpecialWeaponFireParts.Count)
            _currentMissile = 0;
    }

    IEnumerator FireProcess(int missile)
    {
        StateMissiles(missile, false);

        // With a 2-second ability delay the part reappears after 1.8 seconds; the 1-second default
        // gives 0.9.
        yield return new WaitForSeconds(_abilityReloadTime*0.9f);

        var haveMissiles = true;
        if (_ship.Vehicle != null && _ship.Vehicle.GetShipAbilityCnt() <= 0)
            haveMissiles = false;

        StateMissiles(missile, haveMissiles);
    }

    void StateMissiles(int missile, bool state)
    {
        if (SpecialWeaponFireParts == null || SpecialWeaponFireParts.Count == 0)
            return;

        // The clamp keeps the index inside the list, so an index beyond the list maps to the last
        // part.
        var id = Mathf.Clamp(missile, 0, Mathf.Clamp(SpecialWeaponFireParts.Count - 1, 0, int.MaxValue));
        var part = SpecialWeaponFireParts[id];

        if (part != null)
            part.gameObject.SetActive(state);
    }

    public void OnRespawn()
    {
        StopAllCoroutines();
        ResetAll();
    }

    void ResetAll()
    {
        if (SpecialWeaponFireParts == null || SpecialWeaponFireParts.Count == 0)
            return;

        for (var i = 0; i < SpecialWeaponFireParts.Count; i++ )
            StateMissiles(i, true);
    }
}
