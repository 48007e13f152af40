using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's wrapper of the ads service.
/// </summary>
public class UnityAdsController
{
    public enum Placements
    {
        RewardedVideo
    }

    public static UnityAdsController Instance = new UnityAdsController();

    /// <summary>
    /// onCompleted runs only when the video was watched to its end.
    /// </summary>
    public void ShowAd(Placements placement, Action onCompleted)
    {
        string placementId = placement == Placements.RewardedVideo ? "rewardedVideo" : "video";
        if (!Advertisement.IsReady(placementId))
        {
            Debug.LogWarning("Ad is not ready: " + placementId);
            return;
        }
        Advertisement.Show(placementId, new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished && onCompleted != null)
                    onCompleted();
            }
        });
    }
}
