/*
 * Upgrades saved player data step by step, using the "SAVE_VERSION" number kept in
 * PlayerPrefsExtended. Each step must succeed before its version is written and saved, so a failed
 * step is retried on the next call. V1 restores experience lost to a new level table. V2 turns a
 * stored premium purchase time into a finish time.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Linq;
using UnityEngine;

public static class SaveConverter
{
    public static void TryConvertSaveData()
    {
        try
        {
            int saveVersion = PlayerPrefsExtended.GetInt("SAVE_VERSION");

            // saveVersion is read once, so an old save of 0 runs V1 and then V2 in one call,
            // ending at version 2.
            if (saveVersion < 1)
            {
                if (!ConvertToV1())
                {
                    Debug.LogError("Failed to convert to V1");
                    return;
                }

                // Saving right after each step keeps a later failure from redoing this step.
                PlayerPrefsExtended.SetInt("SAVE_VERSION", 1);
                PlayerPrefs.Save();
            }

            if (saveVersion < 2)
            {
                if (!ConvertToV2())
                {
                    Debug.LogError("Failed to convert to V2");
                    return;
                }

                PlayerPrefsExtended.SetInt("SAVE_VERSION", 2);
                PlayerPrefs.Save();
            }
        }
        catch (Exception)
        {
            Debug.LogError("Failed to convert state");
        }
    }

    private static bool ConvertToV1()
    {
        // Finds the highest old threshold the experience reaches, and how far it sits toward the
        // next one. For example, 7 experience gives rank 1 (threshold 5), next 10, interVal 0.4.
        // At the top threshold, interVal is 1.
        int[] _exps = {0, 5, 10, 30, 50, 100, 200, 400, 800, 1500, 3000, 6000, 12000, 20000, 30000, 45000, 80000, 110000, 250000, 500000, 750000, 1000000, 1500000, 2000000, 3000000};

        CurrencyBehaviour currencyBehaviour = GameObject.FindObjectOfType<CurrencyBehaviour>();

        if (currencyBehaviour == null)
        {
            Debug.LogError("Failed to find currency behaviour");
            return false;
        }

        ObscuredInt exps = currencyBehaviour.GetCurency(CurrencyType.EXPIRIENCE).Value;

        float interVal = 0.5f;
        int rank = 0;

        for (int i = _exps.Length - 1; i >= 0; i--)
        {
            if (exps >= _exps[i])
            {
                rank = i;

                int nextRank = Mathf.Clamp(i + 1, i, _exps.Length - 1);

                if (i != nextRank)
                {
                    interVal = Mathf.InverseLerp(_exps[i], _exps[nextRank], exps);
                }
                else
                {
                    interVal = 1f;
                }

                break;
            }
        }


        if (BB_PlayerInfo.instance == null)
        {
            Debug.LogError("PlayerInfo instance is null");
            return false;
        }

        int newRank = BB_PlayerInfo.instance.RecalculateLevel(exps);

        // Only when the new level table ranks the player lower is experience topped up, to the
        // same fraction between that rank's new thresholds. It is never reduced.
        if (newRank < rank)
        {
            int curExps = BB_PlayerInfo.instance.GetRankExpiriences(rank);
            int nextrankExps = BB_PlayerInfo.instance.GetRankExpiriences(rank + 1);

            int restoreExps = (int) Mathf.Lerp(curExps, nextrankExps, interVal);

            if (restoreExps > exps)
            {
                currencyBehaviour.AddCurrency(CurrencyType.EXPIRIENCE, restoreExps - exps);
            }
        }

        return true;
    }

    private static bool ConvertToV2()
    {
        string premiumId = PlayerPrefsExtended.GetString("PremiumId");

        // No matching premium pack counts as success, so the version still advances.
        PremiumShopItem item = PremiumShopData.instance.premiumShop.FirstOrDefault(x => x.Name == premiumId);

        if (item == null)
        {
            Debug.Log("[Convert to V2] Havent active premium packs");
            return true;
        }

        long time = PlayerPrefsExtended.GetLong("PremiumTimestamp");

        // The stored value is read as DateTime ticks; an item Count of 1440 minutes puts the
        // finish 24 hours after purchase.
        DateTime purchaseTime = new DateTime(time);

        Debug.Log("[Convert to V2] cache item duration: " + TimeSpan.FromMinutes(item.Count) + " purchased time: " + purchaseTime);

        // Compute finish time
        DateTime finishTime = purchaseTime.AddMinutes(TimeSpan.FromMinutes(item.Count).TotalMinutes);

        Debug.Log("[Convert to V2] premium finish time: " + finishTime);

        PlayerPrefsExtended.SetLong("PremiumFinishTime", finishTime.Ticks);

        return true;
    }
}
