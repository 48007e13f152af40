/*
 * Mirrors the vehicle's primary-fire input on the ship model every frame; each change sets an
 * animator bool and plays an up or down sound. Initialize links the ship and, when a vehicle is
 * attached, gives the vehicle the FirePoints as its primary weapon's firing positions.
 * SetupBehaviour then hides the primary weapon meshes unless KEEP_WEAPON is chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipMainGun : MonoBehaviour
{
    public const string FIRE_ANIM_NAME = "IsFiringGun";

    [Header("Animations")]
    public Animator AnimController;

    [Header("Fire Point")]
    public List<Transform> FirePoints = new List<Transform>();

    [Header("Audio Clips for Animations")]
    public AudioClip UpAudio;
    public AudioClip DownAudio;

    public ShipGunBehaviour HideBehaviour = ShipGunBehaviour.HIDE_WEAPON;

    private Ship _ship;
    private bool _fire;

    public bool Fire
    {
        get { return _fire; }
        set
        {
            // Equal values return early, so sound and animation play only on a real change, not on
            // every Update.
            if (_fire == value)
                return;

            _fire = value;
            OnStateChanged(_fire);
        }
    }

    public void Initialize(Ship ship)
    {
        _ship = ship;

        if (_ship.Vehicle == null)
            return;

        if (FirePoints.Count == 0)
        {
            Debug.LogError("Fire poin is null");
        }

        _ship.Vehicle.OverridePrimaryWeaponFirePosition(FirePoints);
    }

    void OnStateChanged(bool newState)
    {
        if (AnimController != null)
            AnimController.SetBool(FIRE_ANIM_NAME, newState);

        var clip = newState ? UpAudio : DownAudio;

        if (clip != null)
        {
            BB_AudioSys.instance.Play(clip, transform, 1.0F, 1, true, false);
        }
    }

    void Update()
    {
        // Nothing runs until Initialize has linked a ship.
        if (_ship == null)
            return;

        if (_ship.Vehicle != null)
            Fire = _ship.Vehicle._controlFirePrimary;
    }

    public void SetupBehaviour()
    {
        switch(HideBehaviour)
        {
            case ShipGunBehaviour.KEEP_WEAPON:
                break;
            case ShipGunBehaviour.HIDE_WEAPON:
                // Before Initialize, or without a vehicle, nothing is hidden; Ship reruns this
                // when the primary weapon changes.
                if (_ship != null && _ship.Vehicle != null)
                {
                    foreach (var weapon in _ship.Vehicle.GetPrimaryWeapons())
                    {
                        if (weapon != null)
                            weapon.HideWeaponMesh();
                    }
                }
                break;
        }
    }
}
