/*
 * Checks that player data kept in PlayerPrefs and ObscuredPrefs survives restarts and old-save
 * migration: typed prefs, currency spending, rank thresholds, inventory counts and levels, the
 * equipped ship, the generated player name and premium timing. Most tests load MainMenu, change
 * data through the game's singletons, then Restart and load again to read it back.
 * PremiumShopDataTests checks the shop data singleton and its first-payment bonus flag.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PlayerDataTests : World
{
    [Fact]
    public void PrefsLastAcrossARestart()
    {
        // Long and bool values, which plain PlayerPrefs has no type for, must come back after a
        // restart; a key never set reports absent.
        PlayerPrefsExtended.SetLong("Key.Long", 1234567890123L);
        PlayerPrefsExtended.SetBool("Key.Bool", true);
        Restart();
        Assert.Equal(1234567890123L, PlayerPrefsExtended.GetLong("Key.Long"));
        Assert.True(PlayerPrefsExtended.GetBool("Key.Bool"));
        Assert.False(PlayerPrefsExtended.HasKey("Key.Missing"));
    }

    [Fact]
    public void SpendingMoreThanOneHasSpendsNothing()
    {
        Load("MainMenu");
        var currency = Object.FindObjectOfType<CurrencyBehaviour>();
        currency.AddCurrency(CurrencyType.SOFT, 50);
        // Spending 60 of 50 fails as a whole: the in-memory balance and the stored Currency.SOFT
        // pref both stay at 50.
        Assert.False(currency.HaveMoneyForCost(CurrencyType.SOFT, 60));
        currency.SpendCurrency(CurrencyType.SOFT, 60, "F16", "PLANE");
        Assert.Equal(50, (int)currency.GetCurency(CurrencyType.SOFT).Value);
        Assert.Equal(50, ObscuredPrefs.GetInt("Currency.SOFT"));
    }

    [Fact]
    public void RankIsTheHighestThresholdReached()
    {
        Load("MainMenu");
        var info = BB_PlayerInfo.instance;
        // 49 experience is rank 1 and 50 is rank 2, while a huge amount stops at rank 8; rank 2's
        // description localises to Cadet.
        Assert.Equal(1, info.RecalculateLevel(49));
        Assert.Equal(2, info.RecalculateLevel(50));
        Assert.Equal(8, info.RecalculateLevel(1000000));
        Assert.Equal("Cadet", I2.Loc.ScriptLocalization.Get(info.GetRankDesc(2)));
    }

    [Fact]
    public void AnOldSavesExperienceKeepsItsShareOfTheOldRankUnderTheNewRanks()
    {
        // An old save's 20 experience is expected to read back as 100 after load and one step, the
        // migration moving it onto the new rank scale.
        ObscuredPrefs.SetInt("Currency.EXPIRIENCE", 20);
        Load("MainMenu");
        Engine.Step();
        Assert.Equal(100, (int)Object.FindObjectOfType<CurrencyBehaviour>().GetCurency(CurrencyType.EXPIRIENCE).Value);
    }

    [Fact]
    public void InventoryCountAndLevelSurviveARestart()
    {
        Load("MainMenu");
        // AddPlayerItem("SU27", 3, 2) reads back after a restart as count 3 and level 2, and an
        // unknown id returns null.
        BB_LodoutData.instance.inventory.AddPlayerItem("SU27", 3, 2);
        Restart();
        Load("MainMenu");
        var item = BB_LodoutData.instance.inventory.GetPlayerItem("SU27");
        Assert.Equal(3, (int)item.GetItemCount());
        Assert.Equal(2, (int)item.level);
        Assert.Null(BB_LodoutData.instance.inventory.GetPlayerItem("NoSuchItem"));
    }

    [Fact]
    public void AnAlwaysOwnedItemKeepsItsLevelAcrossRestarts()
    {
        // Two rounds set F16 to level 2 and then 3, each saved and restarted, so the later level
        // replaces the earlier one.
        for (int level = 2; level <= 3; level++)
        {
            Load("MainMenu");
            BB_LodoutData.instance.inventory.GetPlayerItem("F16").SetLevel(level);
            BB_LodoutData.instance.inventory.SaveAllPlayerItems();
            Restart();
        }
        Load("MainMenu");
        Assert.Equal(3, (int)BB_LodoutData.instance.inventory.GetPlayerItem("F16").level);
    }

    [Fact]
    public void LastEquipmentIsRestored()
    {
        Load("MainMenu");
        // Equip and SaveLastEquip record SU27, which loading MainMenu puts back as the loadout's
        // ship.
        BB_LodoutData.instance.inventory.AddPlayerItem("SU27", 1);
        BB_Customizer.instance.Equip("SU27");
        BB_Customizer.instance.SaveLastEquip();
        Restart();
        Load("MainMenu");
        Assert.Equal("SU27", BB_LodoutData.instance.ship.GetComponent<BB_Item>().itemId);
    }

    [Fact]
    public void PlayerNameIsMadeOnceAndKept()
    {
        Load("MainMenu");
        // A generated name starting with Player is kept across a restart and also handed to
        // PhotonNetwork.
        string first = Object.FindObjectOfType<PlayerName>().Name;
        Assert.StartsWith("Player", first);
        Restart();
        Load("MainMenu");
        Assert.Equal(first, Object.FindObjectOfType<PlayerName>().Name);
        Assert.Equal(first, PhotonNetwork.playerName);
    }

    [Fact]
    public void OldSaveKeepsItsRankAndGetsPremiumFinishTime()
    {
        // Builds an old save with 20 experience and a premium_week purchase timestamp. Loading is
        // expected to migrate it to SAVE_VERSION 2 with experience 100 at rank 2 and a
        // PremiumFinishTime seven days after the timestamp.
        ObscuredPrefs.SetInt("Currency.EXPIRIENCE", 20);
        PlayerPrefsExtended.SetString("PremiumId", "premium_week");
        PlayerPrefsExtended.SetLong("PremiumTimestamp", new System.DateTime(2026, 1, 1).Ticks);
        Load("MainMenu");
        var exp = Object.FindObjectOfType<CurrencyBehaviour>().GetCurency(CurrencyType.EXPIRIENCE).Value;
        Assert.Equal(2, BB_PlayerInfo.instance.RecalculateLevel(exp));
        Assert.Equal(100, (int)exp);
        Assert.Equal(2, PlayerPrefsExtended.GetInt("SAVE_VERSION"));
        Assert.Equal(new System.DateTime(2026, 1, 8).Ticks, PlayerPrefsExtended.GetLong("PremiumFinishTime"));
    }
}

public class PremiumShopDataTests : World
{
    [Fact]
    public void ShopDataLoadsAndTheFirstPaymentBonusEndsOnceMarked()
    {
        // Shop data is read without loading a scene: gold_big rewards 600 and an unknown name
        // yields null. The payment bonus stays offered until MarkPaymentReward is called.
        var shop = PremiumShopData.instance;
        Assert.Equal(600, shop.GetRewardByName("gold_big").Count);
        Assert.Equal("beginner_pack", shop.GetPackageByName("beginner_pack").Name);
        Assert.Null(shop.GetRewardByName("no_such_pack"));
        Assert.True(PremiumShopData.HasPaymentBonus);
        PremiumShopData.MarkPaymentReward();
        Assert.False(PremiumShopData.HasPaymentBonus);
    }
}
