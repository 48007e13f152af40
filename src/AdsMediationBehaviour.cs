/*
 * Gathers UnityAdsPartnership components from the active direct children at Awake, appending them
 * to any list set in the inspector. CanStartAds then reports whether at least one entry is
 * non-null, initialized, ready and active.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsMediationBehaviour : MonoBehaviour {
    [Header("All Ads parnerships")]
    public List<UnityAdsPartnership> _adsPartnerships;

    void Awake() {
        if(_adsPartnerships == null){
            _adsPartnerships = new List<UnityAdsPartnership>();
        }

        foreach(Transform child in transform){
            if(child.gameObject.activeSelf){
                // A child without the component adds null here, which CanStartAds skips.
                _adsPartnerships.Add(child.GetComponent<UnityAdsPartnership>());
            }
        }
    }
    

    public bool CanStartAds(){
        foreach(UnityAdsPartnership parnership in _adsPartnerships){
            if(parnership == null){ continue; }
            if(!parnership.IsInitialized()){ continue; }
            if(!parnership.IsReady()){ continue; }
            if(!parnership.isActiveAndEnabled){ continue; }

            return true;
        }

        return false;
    }
}
