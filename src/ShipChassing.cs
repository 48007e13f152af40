/*
 * Drives a ship's landing gear. Setting the Chassing flag sets an animator bool, plays an up or
 * down sound and shows or hides the listed gear renderers. Opening shows the renderers at once,
 * while closing hides them through a delayed coroutine that any later state change or re-enable
 * cancels. SetStateFast changes the state without sound and jumps the animator to its idle state.
 * In the main menu, the gear is forced open on every frame that it is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipChassing : MonoBehaviour
{
    public const string CHASSING_ANIM_NAME = "Chassing";
    [Header("Height of landing position")]
    public Vector3 AircraftLandingGearHeight =  new Vector3(0, 0.1f, 0);
    public Vector3 AircraftLandingGearOrientation = Vector3.zero;
    [Header("Animations")]
    public Animator AnimController;
    [Header("Use it for optimisation")]
    public List<MeshRenderer> ChassingRendersList;
    [Header("Audio Clips")]
    public AudioClip ChassingUpAudio;
    public AudioClip ChassingDownAudio;

    private Ship _ship;
    private bool _chassing;

    /// <summary>
    /// The setter has no equality check, so setting the same value again replays the animation and
    /// sound.
    /// </summary>
    public bool Chassing
    {
        get { return _chassing; }
        set {
            _chassing = value;
            OnChassingStateChanged(_chassing);
        }
    }

    public void Initialize(Ship ship)
    {
        _ship = ship;
    }
    
	void Start ()
    {
        StateChassingRenders(Chassing);
    }

    void Update()
    {
        if (Utilities.IsMainMenu() && !Chassing)
        {
            SetStateFast(true);
        }
    }

    void OnEnable()
    {
        // Cancels a hide that was still pending when the object was last disabled.
        StopAllCoroutines();
    }

    public void ResetFast()
    {
        StateChassingRenders(false);
    }

    public void OpenChassing()
    {
        if (Chassing)
            return;

        Chassing = true;
    }

    public void OpenFast()
    {
        SetStateFast(true);
    }

    void OnChassingStateChanged(bool newState)
    {
        StopAllCoroutines();

        if (AnimController != null)
        {
            AnimController.SetBool(CHASSING_ANIM_NAME, newState);
        }

        // The up clip plays when the value is true (opening) and the down clip when it is false
        // (closing).
        var clip = newState ? ChassingUpAudio : ChassingDownAudio;

        if (clip != null)
        {
            BB_AudioSys.instance.Play(clip, transform, 1.0F, 1, true, false);
        }

        // Opening shows the gear at once; closing hides it after a 3-second wait, so the retract
        // animation plays with the gear visible.
        if(newState)
            StateChassingRenders(Chassing);
        else
            StartCoroutine(WaitingEndOfAnimation());
    }

    IEnumerator WaitingEndOfAnimation()
    {
        yield return new WaitForSeconds(3f);

        StateChassingRenders(false);
    }

    public void SetStateFast(bool state)
    {
        // A pending hide from an earlier close would otherwise turn the gear off afterwards.
        StopAllCoroutines();
        // Writes the field directly, bypassing the setter, so no sound plays and no delayed hide
        // starts.
        _chassing = state;

        if (AnimController != null)
        {
            AnimController.SetBool(CHASSING_ANIM_NAME, _chassing);
        }

        if (AnimController != null)
        {
            // Jumps straight to the ChassingUpIdle state instead of blending into it.
            AnimController.Play("ChassingUpIdle");
        }

        StateChassingRenders(state);
    }

    void StateChassingRenders(bool state = false)
    {
        if (ChassingRendersList == null)
            return;

        if (ChassingRendersList.Count == 0)
            return;

        foreach (var m in ChassingRendersList)
        {
            if (m != null)
                m.gameObject.SetActive(state);
        }
    }
}
