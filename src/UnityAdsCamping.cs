using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's ad provider: ready while the ads service has an ad, and shows it through that service.
/// </summary>
public class UnityAdsCamping : AdsCamping
{
    public string _videoPlacement = "video";
    public string _rewardedPlacement = "rewardedVideo";

    public override void ShowAds(bool nonSkipable)
    {
        Advertisement.Show(nonSkipable ? _rewardedPlacement : _videoPlacement, new ShowOptions
        {
            resultCallback = result => Debug.Log("Ad finished: " + result)
        });
    }

    public override bool IsReady()
    {
        return Advertisement.IsReady(_rewardedPlacement);
    }
}
