/*
 * Drives the main menu hangar: panel switching, the loadout check before a battle, ad rewards,
 * unlocking and equipping aircraft, weapons and camouflage, and the statistics panel. Hangar loads
 * MainMenu and runs 0.2 seconds before a test acts, and State and Item find the menu state object
 * and a loadout item by id. Checks read live scene objects after Engine.Step or Engine.Run has let
 * the menu react, and one test restarts the game to see what survives.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HangarTests : World
{
    MainMenuUiState State => Object.FindObjectOfType<MainMenuUiState>();
    static GameObject Item(string id) => BB_LodoutData.instance.GetItemById(id);

    void Hangar() { Load("MainMenu"); Engine.Run(0.2f); }

    [Fact]
    public void ChangingStateShowsOnlyThatPanelAndBackReturnsToTheMenu()
    {
        Hangar();
        var player = GameObject.Find("PlayerPanel");
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().GotoPremiumMenu();
        var premium = Object.FindObjectOfType<MainMenuUiPremiumMenuBehaviour>();
        Assert.False(player.activeSelf);
        Assert.True(premium.gameObject.activeSelf);
        // Escape returns the state to MainMenu, hiding the premium panel and showing the player
        // panel again.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Assert.Equal(MainMenuUiState.UserInterfaceState.MainMenu, State.CurrentState);
        Assert.True(player.activeSelf);
        Assert.False(premium.gameObject.activeSelf);
    }

    [Fact]
    public void PlayGameNeedsAWholeLoadout()
    {
        Hangar();
        // With R73 as the secondary weapon, PlayGame leaves the scene on MainMenu; with AIM9 it
        // reaches the battle scene.
        BB_LodoutData.instance.secondaryWeapon = Item("R73");
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Engine.ActiveScene);
        BB_LodoutData.instance.secondaryWeapon = Item("AIM9");
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Battle, Engine.ActiveScene);
    }

    [Fact]
    public void GoldFromAnAdArrivesWhenTheAdEnds()
    {
        Hangar();
        var hard = Object.FindObjectOfType<CurrencyBehaviour>().GetCurency(CurrencyType.HARD);
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().GetGoldFromAdsPanel();
        // Hard currency is still 0 right after the ad panel opens and becomes 5 once the ad has
        // run for 1.1 seconds.
        Assert.Equal(0, (int)hard.Value);
        Engine.Run(1.1f);
        Assert.Equal(5, (int)hard.Value);
    }

    [Fact]
    public void PickingAnEntryOffersItsItemAndUnlockingPaysTheOfferOrGoesToTheBank()
    {
        Hangar();
        var scroll = Object.FindObjectOfType<MainMenuUiItemScrollView>();
        var selector = scroll.GetComponent<MainMenuUiItemSelector>();
        var entry = scroll._scrollViewItems.Find(x => x.name == "SU27");
        // Selecting the same entry twice leaves it selected rather than toggling it off.
        scroll.SelectScrollViewitem(entry);
        scroll.SelectScrollViewitem(entry);
        Assert.True(entry.IsSelected);
        // SU27 is not owned, so no item counts as selected, and the selector offers SU27's own
        // CurrencyOffer priced at 100.
        Assert.False(selector.HaveSelectedItem);
        Assert.Same(Item("SU27").GetComponent<CurrencyOffer>(), selector.Offer);
        Assert.Equal("100", selector._unlockButton._costText.text);
        // Without enough soft currency, unlocking buys nothing and switches to the premium menu.
        selector.OnUnlockPressed();
        Engine.Run(0.1f);
        Assert.False(BB_LodoutData.instance.inventory.HaveItem("SU27"));
        Assert.Equal(MainMenuUiState.UserInterfaceState.PremiumMenu, State.CurrentState);
        var overlay = Object.FindObjectOfType<MainMenuUiAircraftHidder>()._imageHidder.gameObject;
        Assert.False(overlay.activeSelf);
        // Equipping a locked aircraft shows the hiding overlay after one frame.
        BB_Customizer.instance.Equip("SU27");
        Engine.Step();
        Assert.True(overlay.activeSelf);
        var currency = Object.FindObjectOfType<CurrencyBehaviour>();
        // With 150 soft currency the 100 cost is paid, leaving 50, the unlocked event reports SU27
        // and its inventory key is saved.
        currency.AddCurrency(CurrencyType.SOFT, 150);
        string unlocked = null;
        selector.onItemUnlocked += (c, id) => unlocked = id;
        selector.OnUnlockPressed();
        Assert.Equal("SU27", unlocked);
        Assert.True(selector.HaveSelectedItem);
        Assert.Equal(50, (int)currency.GetCurency(CurrencyType.SOFT).Value);
        Assert.True(PlayerPrefs.HasKey(PlayerInventory.INVENTORY_ITEM + "SU27"));
        Engine.Step();
        // Once SU27 is owned, the overlay is hidden on the next frame.
        Assert.False(overlay.activeSelf);
        selector.OnItemSelected();
        // Exactly one entry remains selected after the selection is confirmed.
        Assert.Single(scroll._scrollViewItems, x => x.IsSelected);
    }

    [Fact]
    public void EquippingRaisesThePreviewEventsAndTheCharacteristicsFollow()
    {
        Hangar();
        BB_LodoutData.instance.inventory.AddPlayerItem("SU27", 1);
        BB_LodoutData.instance.inventory.AddPlayerItem("GSh30", 1);
        string plane = null;
        BB_Customizer.instance.onPlaneChanged += id => plane = id;
        BB_Customizer.instance.Equip("SU27");
        Assert.Equal("SU27", plane);
        var sliders = Object.FindObjectOfType<MainMenuUiAircraftCharacteristics>().GetComponentsInChildren<UiSlider>();
        // SU27 and GSh30 are added to the inventory first so they can be equipped; SU27 brings
        // sliders to 2500 and 500 and a green fill.
        Assert.Contains(sliders, s => s.Value == 2500);
        Assert.Contains(sliders, s => s.Value == 500);
        Assert.Contains(sliders, s => s._fill.color == Color.green);
        BB_LodoutData.instance.inventory.AddPlayerItem("CamoDesert", 1);
        BB_Customizer.instance.Equip("CamoDesert");
        // Equipping CamoDesert brings a slider to 550.
        Assert.Contains(sliders, s => s.Value == 550);
        BB_Customizer.instance.Equip("GSh30");
        Engine.Step();
        var texts = Object.FindObjectOfType<MainMenuUiAircraftCurrentCustomization>().GetComponentsInChildren<Text>().Select(t => t.text).ToList();
        Assert.Contains("SU27", texts);
        Assert.Contains("GSh30", texts);
    }

    [Fact]
    public void AnEquippedOwnedWeaponStaysAfterABattleAndARestart()
    {
        // R73 is equipped and kept through leaving the battle to Loduot and through a full restart
        // back to the hangar.
        Battle(missile: "R73");
        Object.FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
        Engine.Run(0.2f);
        Assert.Equal("Loduot", Engine.ActiveScene);
        Assert.Same(Item("R73"), BB_LodoutData.instance.secondaryWeapon);
        Restart();
        Hangar();
        Assert.Same(Item("R73"), BB_LodoutData.instance.secondaryWeapon);
    }

    [Fact]
    public void ACamouflageEntryPaintsThePreviewAndOnlyAnOwnedOneFlies()
    {
        Hangar();
        var body = BB_Customizer.instance.Vehicle.GetComponentInChildren<MeshRenderer>();
        // The preview starts with the CamoGrey texture.
        Assert.Equal("CamoGrey", body.material.GetTexture("_CamoTex").name);
        var entry = GameObject.Find("CamoDesertEntry").GetComponent<MainMenuUiCamouflageItem>();
        // Clicking the unowned desert entry paints the preview and sets the ship material, but
        // PlayGame stays on MainMenu until CamoDesert is in the inventory.
        entry.OnClick();
        Assert.Same(entry.Camouflage.Texture, body.material.GetTexture("_CamoTex"));
        Assert.Same(Item("CamoDesert"), BB_LodoutData.instance.shipMaterial);
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Engine.ActiveScene);
        BB_LodoutData.instance.inventory.AddPlayerItem("CamoDesert", 1);
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Battle, Engine.ActiveScene);
    }

    [Fact]
    public void TheBankOpensThePremiumMenuOnTheRightTabAndTellsAnalytics()
    {
        Hangar();
        var transfer = Object.FindObjectOfType<MainMenuUiTransfer>();
        // Going to the bank for soft currency opens tab 1 and records Buy_for_soft_click; opening
        // subscriptions shows tab 2.
        transfer.OnAcceptGoingToBank(CurrencyType.SOFT);
        Engine.Run(0.1f);
        Assert.True(Object.FindObjectOfType<TabPanel>()._tabs[1].activeSelf);
        Assert.Equal("Buy_for_soft_click", AnalyticsHelpers.LastTransferToPremiumShop);
        transfer.OpenSubscriptions();
        Engine.Run(0.1f);
        Assert.True(Object.FindObjectOfType<TabPanel>()._tabs[2].activeSelf);
    }

    [Fact]
    public void StatisticsShowKillsAndKillsPerDeath()
    {
        // 5 kills over 3 deaths is 1.67, and the field shows 1 in green, so the ratio is cut to a
        // whole number rather than rounded.
        StatisticTracker.Add("Kills", 5);
        StatisticTracker.Add("Deaths", 3);
        Hangar();
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().OpenPlayerStatistic();
        Assert.Equal("5", GameObject.Find("KillsField").GetComponentInChildren<Text>().text);
        var kd = GameObject.Find("KDField").GetComponentInChildren<Text>();
        Assert.Equal("1", kd.text);
        Assert.Equal(Color.green, kd.color);
        Assert.Null(GameObject.Find("TournamentStatus"));
    }
}
