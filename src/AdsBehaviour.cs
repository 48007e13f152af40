using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Singleton that picks an ad "camping" to show and skips levels listed in DisabledForLevels.
/// </summary>
public class AdsBehaviour : MonoBehaviour {
    public enum AdsCampingShowBehaviour { NextCampingAfreDisabledPrevious, Randomize }

    public static AdsBehaviour Instance;
    public AdsCampingShowBehaviour _adsCampingShowBehaviour;

    [HideInInspector]
    public List<AdsCamping> Campings;

    [Header("Level name for disable Ads")] public List<CodeStage.AntiCheat.ObscuredTypes.ObscuredString> DisabledForLevels;

    void Awake () {
		// The first instance to wake wins and survives scene loads; later copies destroy
		// themselves so only one ever handles ads.
		if (Instance != null) {
            Destroy(gameObject);
            return;
		}

        Instance = this;

        DontDestroyOnLoad(gameObject);
        LoadAdsCampings();
    }


    void LoadAdsCampings () {
        // Campings assigned in the scene are kept; components on this object are only collected
        // when the list is empty.
        if (Campings.Count == 0) {
            Campings = GetComponents<AdsCamping>().ToList();
        }
    }

    /// <summary>
    /// Any campings is ready?
    /// </summary>
    public bool AnyCampingIsReady() {
        return GetReadyCamping() != null;
    }
    
    /// <summary>
    /// Camping is ready to show
    /// </summary>
    public bool CampingIsReady(AdsCamping camping) {
        if (camping == null) {
            Debug.Log("Camping isn ready, beacuse it is null");
            return false;
        }

        if (!camping.IsReady())
        {
            Debug.Log("Camping isn ready, some problems in SDK");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Is disabled ads for current level?
    /// </summary>
    bool IsDisabled() {
        foreach (CodeStage.AntiCheat.ObscuredTypes.ObscuredString disabledLevelName in DisabledForLevels) {
            // Compares against the active scene name, so the entries must match scene names
            // exactly.
            if ( disabledLevelName == Application.loadedLevelName) {
                Debug.Log("Disabled for this level");
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Show ads. If camping type if randomize, camping will be random
    /// </summary>
    /// <param name="nonSkipable">Show internal or rewarded ads</param>
    /// <param name="force">Ignore Is Disabled</param>
    [ContextMenu("Show Ads")]
    public void ShowAds(bool nonSkipable = false, bool force = false)
    {
        if (!force && IsDisabled()) {
			return;
        }

        Debug.Log("Show Ads Calling");

        switch (_adsCampingShowBehaviour)
        {
            case AdsCampingShowBehaviour.Randomize:
                // The pick is among the ready campings only; with none ready nothing is shown.
                var readyCampings = Campings.Where(CampingIsReady).ToList();
                if (readyCampings.Count > 0) {
                    readyCampings[Random.Range(0, readyCampings.Count)].ShowAds(nonSkipable);
                }
                break;
            default:
                // Takes the first ready camping in list order, so list order sets priority.
                var camping = GetReadyCamping();
                if (camping != null) {
                    camping.ShowAds(nonSkipable);
                }

                break;
        }
    }

    public AdsCamping GetReadyCamping() {
        foreach (AdsCamping camping in Campings) {
            if (CampingIsReady(camping)) {
                return camping;
			}
		}

        return null;
    }

    /// <summary>
    /// Show ads by mediation id
    /// </summary>
    public void ShowAds(int campindId, bool nonSkipable) {

        // No bounds check; an index outside Campings throws.
        var camping = Campings[campindId];

        if (!CampingIsReady(camping))
        {
            return;
        }

        Campings[campindId].ShowAds(nonSkipable);
    }
}
