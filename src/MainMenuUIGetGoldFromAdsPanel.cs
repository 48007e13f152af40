/*
 * Grants _goldReward hard currency once a rewarded video is watched to its end.
 */
using UnityEngine;

public class MainMenuUIGetGoldFromAdsPanel : MonoBehaviour
{
    public int _goldReward = 5;

    /// <summary>
    /// A rewarded ad, then the gold reward.
    /// </summary>
    public void GetGoldFreeTest()
    {
        // Nothing is granted when the ad is not ready or not finished.
        UnityAdsController.Instance.ShowAd(UnityAdsController.Placements.RewardedVideo, () =>
        {
            var currency = FindObjectOfType<CurrencyBehaviour>();
            // Without a CurrencyBehaviour in the scene the reward is skipped.
            if (currency != null)
                currency.AddCurrency(CurrencyType.HARD, _goldReward);
        });
    }
}
