/*
 * Drives the timed upgrade flow through UpgradesController and its dialog components on the
 * MainMenu scene: buying the next level, paying in the right currency, falling back to the bank,
 * max-level items, finishing offline or by timer, forcing with hard currency, ad speed-ups with a
 * daily cap and the compare dialog while another item upgrades. Hangar loads the scene, runs 0.5 s
 * and adds the requested balances; BuyF16 opens the F16 dialog, checks its bonus sliders and
 * presses buy. Upgrade state lives on the controller singleton and in PlayerPrefs, which some
 * tests read directly to rewind or inspect a saved upgrade.
 */
using System.Linq;
using ModernWarplanes.Upgrades;
using UnityEngine;
using Xunit;

public class UpgradesTests : World
{
    CurrencyBehaviour Currency => Object.FindObjectOfType<CurrencyBehaviour>();
    /// <summary>
    /// These read the current singletons on every access, so they stay valid after Restart and a
    /// new load.
    /// </summary>
    static UpgradesController Upgrades => UpgradesController.instance;
    static UpgradesDialogController Dialog => Upgrades.GetComponent<UpgradesDialogController>();
    static int Level(string id) => BB_LodoutData.instance.inventory.GetPlayerItem(id).level;

    /// <summary>
    /// The balances are added after the 0.5 s start-up run.
    /// </summary>
    void Hangar(int soft = 0, int hard = 0)
    {
        Load("MainMenu");
        Engine.Run(0.5f);
        Currency.AddCurrency(CurrencyType.SOFT, soft);
        Currency.AddCurrency(CurrencyType.HARD, hard);
    }

    void BuyF16()
    {
        Upgrades.OnUpgradePressed("F16");
        Assert.True(Dialog.isDialogOpen);
        // The dialog must list an Armor slider with bonus 50 and no slider with an empty name.
        Assert.Contains(Object.FindObjectsOfType<BonusSlider>(), b => b.name.text == "Armor" && b.bonusValue == 50f);
        Assert.DoesNotContain(Object.FindObjectsOfType<BonusSlider>(), b => b.name.text == "");
        Dialog.OnBuyPressed();
    }

    [Fact]
    public void BuyingSpendsTheNextLevelsCostAndStartsTheTimer()
    {
        Hangar(soft: 600);
        BuyF16();
        // F16's next level costs 500 soft, so 600 − 500 leaves 100. After 2 s the timer has
        // 590–599 s left, shown as 00:09:5x on both the timer and the buy button.
        Assert.Equal(100, (int)Currency.GetCurency(CurrencyType.SOFT).Value);
        Assert.Equal(UpgradesController.State.Upgrading, Upgrades.state);
        Engine.Run(2f);
        Assert.InRange(Upgrades.upgradingTime.TotalSeconds, 590, 599);
        var timer = GameObject.Find("UpgradesTimer").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text);
        Assert.Contains(timer, t => t.Contains("00:09:5"));
        var button = GameObject.Find("BuyUpgradeButton").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text);
        Assert.Contains(button, t => t.StartsWith("00:09:5"));
    }

    [Fact]
    public void ALevelWithAHardCostIsPaidInHardCurrency()
    {
        Hangar(soft: 600, hard: 20);
        // At level 2 the next level is paid in hard currency: all 20 gold are spent and the 600
        // soft stay untouched.
        BB_LodoutData.instance.inventory.GetPlayerItem("F16").SetLevel(2);
        BuyF16();
        Assert.Equal(0, (int)Currency.GetCurency(CurrencyType.HARD).Value);
        Assert.Equal(600, (int)Currency.GetCurency(CurrencyType.SOFT).Value);
    }

    [Fact]
    public void WithoutTheMoneyNothingIsSpentAndTheBankOpensOnThatCurrency()
    {
        Hangar(soft: 100);
        // 100 soft is short of 500, so nothing is spent and no upgrade starts; after 0.1 s the
        // menu switches to PremiumMenu with the second tab active.
        BuyF16();
        Assert.Equal(100, (int)Currency.GetCurency(CurrencyType.SOFT).Value);
        Assert.NotEqual(UpgradesController.State.Upgrading, Upgrades.state);
        Engine.Run(0.1f);
        Assert.Equal(MainMenuUiState.UserInterfaceState.PremiumMenu, Object.FindObjectOfType<MainMenuUiState>().CurrentState);
        Assert.True(Object.FindObjectOfType<TabPanel>()._tabs[1].activeSelf);
    }

    [Fact]
    public void AMaxLevelItemOpensNothingEvenWhileAnotherUpgrades()
    {
        Hangar(soft: 600);
        // At level 2 pressing upgrade on M61 opens no upgrade dialog, and while F16 upgrades it
        // opens no compare dialog either.
        BB_LodoutData.instance.inventory.GetPlayerItem("M61").SetLevel(2);
        Upgrades.OnUpgradePressed("M61");
        Assert.False(Dialog.isDialogOpen);
        BuyF16();
        Dialog.OnHidePressed();
        Upgrades.OnUpgradePressed("M61");
        Assert.False(Upgrades.GetComponent<UpgradesCompareDialogController>().isDialogOpen);
    }

    [Fact]
    public void AnUpgradeFinishedWhileAwayCompletesOnLoadOnce()
    {
        Hangar(soft: 600);
        BuyF16();
        // Finds the saved upgrade as the single string pref whose JSON holds upgradeStartTime,
        // then moves its start back 3600 s so it finished while the game was closed.
        var key = PlayerPrefs.KeysOfKind("String").Single(k => PlayerPrefs.GetString(k).Contains("upgradeStartTime"));
        var saved = JsonUtility.FromJson<UpgradesController.UpgradeFullData>(PlayerPrefs.GetString(key));
        saved.upgradeStartTime -= 3600;
        PlayerPrefs.SetString(key, JsonUtility.ToJson(saved));
        Restart();
        Hangar();
        // Loading completes it to level 2 and deletes the pref; a second restart still shows level
        // 2, so the completion is not applied twice.
        Assert.Equal(2, Level("F16"));
        Assert.False(PlayerPrefs.HasKey(key));
        Restart();
        Hangar();
        Assert.Equal(2, Level("F16"));
    }

    [Fact]
    public void TheTimerRunningOutRaisesTheLevelAndShowsTheFinishedDialog()
    {
        Hangar(soft: 600);
        bool finished = false;
        // Subscribed before buying so the finish event is caught. 602 s in 1 s steps outlasts the
        // timer; the characteristics panel then shows a bar at 450 and the finished dialog appears
        // within 3 s more.
        Upgrades.onUpgradeFinished += () => finished = true;
        BuyF16();
        Dialog.OnHidePressed();
        Engine.Run(602f, 1f);
        Assert.True(finished);
        Assert.Equal(2, Level("F16"));
        var bars = Object.FindObjectOfType<MainMenuUiAircraftCharacteristics>().GetComponentsInChildren<UiSlider>();
        Assert.Contains(bars, s => s.Value == 450);
        Engine.Run(3f, 0.5f);
        Assert.NotNull(Object.FindObjectOfType<UpgradeFinishedDialog>());
    }

    [Fact]
    public void ForcingChargesTheMinutesLeftInHardCurrency()
    {
        Hangar(soft: 600, hard: 5);
        BuyF16();
        Engine.Run(1f);
        // After 1 s forceCost is 1 and forcing spends it, 5 − 1 = 4, finishing the upgrade at
        // once.
        Assert.Equal(1, Upgrades.forceCost);
        Dialog.OnSpeedupPressed();
        Assert.Equal(4, (int)Currency.GetCurency(CurrencyType.HARD).Value);
        Assert.Equal(2, Level("F16"));
    }

    [Fact]
    public void AdsShortenTheUpgradeUpToTheDailyCapThenTheCooldownShows()
    {
        Hangar(soft: 600);
        BuyF16();
        // Each ad is checked twice: 0.5 s in, less than 60 s has come off, so the cut waits for
        // the ad to end; 1.5 s later more than 100 s is gone. A fourth press within the day shows
        // the cooldown message instead.
        for (int ad = 0; ad < 3; ad++)
        {
            var before = Upgrades.upgradingTime.TotalSeconds;
            Dialog.OnSpeedupByAdsPressed();
            Engine.Run(0.5f);
            Assert.True(Upgrades.upgradingTime.TotalSeconds > before - 60, "not before the ad ends");
            Engine.Run(1.5f);
            Assert.True(Upgrades.upgradingTime.TotalSeconds < before - 100);
        }
        Dialog.OnSpeedupByAdsPressed();
        var box = Object.FindObjectOfType<MainMenuUiMessageBox>();
        Assert.StartsWith("The next ad is available in 23h 59m", box._message.text);
        box.Close();
        Assert.False(box._message.gameObject.activeInHierarchy);

        // Running just over a day in 600 s steps lifts the cap, so one more ad plays and the
        // counter pref, the single integer key naming ads, reads 1.
        Engine.Run(86410f, 600f);
        Dialog.OnSpeedupByAdsPressed();
        Engine.Run(2f);
        Assert.Equal(1, PlayerPrefsExtended.GetInt(PlayerPrefs.KeysOfKind("Integer").Single(k => k.ToLower().Contains("ads"))));
    }

    [Fact]
    public void WhileOneItemUpgradesAnotherIsBoughtAndForcedFromTheCompareDialog()
    {
        Hangar(soft: 600, hard: 5);
        BuyF16();
        // With F16 upgrading, pressing M61 opens the compare dialog listing both. Buying there
        // takes M61 straight to level 2, leaving 2 of the 5 hard, while F16 stays at level 1 and
        // keeps upgrading.
        Upgrades.OnUpgradePressed("M61");
        var compare = Upgrades.GetComponent<UpgradesCompareDialogController>();
        Assert.True(compare.isDialogOpen);
        var names = Object.FindObjectOfType<UpgradesCompareDialogView>().GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToList();
        Assert.Contains("F16", names);
        Assert.Contains("M61", names);
        compare.OnBuyPressed();
        Assert.Equal(2, (int)Currency.GetCurency(CurrencyType.HARD).Value);
        Assert.Equal(2, Level("M61"));
        Assert.Equal(1, Level("F16"));
        Assert.Equal(UpgradesController.State.Upgrading, Upgrades.state);
    }
}
