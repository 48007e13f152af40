/*
 * Drives the main menu scene through the World test harness and checks its legacy screens:
 * registration marks, the profile panel, VIP purchase, gold packs and conversion, upgrades, store
 * items, the leaderboard, server rooms and settings. Most tests load the scene with Hangar and let
 * the engine run a fraction of a second so start-up code completes. They then act on a screen
 * found with FindObjectOfType and assert on its public fields. Tests that switch device use
 * Restart and the DEVICE_ID environment variable, and clear that variable in finally so later
 * tests start without it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LegacyTests : World
{
    /// <summary>
    /// Looked up on every access rather than cached, so it still resolves after Restart or a scene
    /// load replaces the objects.
    /// </summary>
    CurrencyBehaviour Currency => Object.FindObjectOfType<CurrencyBehaviour>();
    /// <summary>
    /// Returns the first active component of type T in the loaded scene, or null when there is
    /// none; tests reuse it for each UI screen.
    /// </summary>
    static T Screen<T>() where T : Component => Object.FindObjectOfType<T>();

    /// <summary>
    /// Runs 0.2 s of simulated time after loading so the screens' start-up code has finished before
    /// a test reads them.
    /// </summary>
    void Hangar() { Load("MainMenu"); Engine.Run(0.2f); }

    /// <summary>
    /// Types the nick into the registration input and submits it, then runs 0.1 s so the marks and
    /// profile state reflect the answer.
    /// </summary>
    void Register(string nick)
    {
        var registration = Screen<UIRegistration>();
        registration.Input.GetComponent<InputField>().text = nick;
        registration.Registration();
        Engine.Run(0.1f);
    }

    [Fact]
    public void RegistrationSetsAFreeNickAndRefusesATakenOne()
    {
        // The first launch as this-device followed by a restart as other-device gives two separate
        // profiles, so a nick registered by one can later be checked for uniqueness by the other.
        System.Environment.SetEnvironmentVariable("DEVICE_ID", "this-device");
        Hangar();
        Restart();
        System.Environment.SetEnvironmentVariable("DEVICE_ID", "other-device");
        Hangar();
        var marks = Screen<UIRegistration>();
        // A fresh registration screen shows none of its four error marks.
        Assert.DoesNotContain(new[] { marks.FailIdenty, marks.FailNoName, marks.FailLen, marks.FailWords }, m => m.activeSelf);
        // An empty nick raises FailNoName but not FailIdenty; the next two cases expect FailLen
        // for a one-letter nick and FailWords for a nick containing a space.
        Register("");
        Assert.False(Screen<UIRegistration>().FailIdenty.activeSelf);
        Assert.True(marks.FailNoName.activeSelf);
        Register("X");
        Assert.True(marks.FailLen.activeSelf);
        Register("Top Gun");
        Assert.True(marks.FailWords.activeSelf);
        // None of the refused nicks registers the profile.
        Assert.False(PhpVersionTest.I.profile_isRegistred);
        // Registered from other-device; the lower-case repeat below from this-device is expected
        // to be refused as taken, so the check ignores case.
        Register("Maverick");
        Restart();
        System.Environment.SetEnvironmentVariable("DEVICE_ID", "this-device");
        // The finally clears DEVICE_ID so later tests do not inherit this device.
        try
        {
            Hangar();
            Register("maverick");
            Assert.True(Screen<UIRegistration>().FailIdenty.activeSelf);
            Assert.False(PhpVersionTest.I.profile_isRegistred);
            Register("Goose");
            Assert.False(Screen<UIRegistration>().FailIdenty.activeSelf);
            Assert.True(PhpVersionTest.I.profile_isRegistred);
            // After a successful registration the PlayerName component carries the accepted nick.
            Assert.Equal("Goose", Object.FindObjectOfType<PlayerName>().Name);
        }
        finally { System.Environment.SetEnvironmentVariable("DEVICE_ID", null); }
    }

    [Fact]
    public void TheProfileShowsThePlayerAndChangeNameStartsOver()
    {
        Hangar();
        // 250 soft and 700 experience are expected to show as money 250, level 5 and status Wolf
        // once the statistic panel is opened and one step has run.
        Currency.AddCurrency(CurrencyType.SOFT, 250);
        Currency.AddCurrency(CurrencyType.EXPIRIENCE, 700);
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().OpenPlayerStatistic();
        Engine.Step();
        var profile = Screen<UIProfile>();
        Assert.Equal("250", profile.Money.text);
        Assert.Equal("5", profile.Level.text);
        Assert.Equal("Wolf", profile.Status.text);
        // ChangeName is expected to clear the stored nick, sending the player back to
        // registration.
        profile.ChangeName();
        Engine.Run(0.2f);
        Assert.Equal("", PhpVersionTest.I.Nick);
    }

    [Fact]
    public void VIPIsBoughtWithEnoughGoldAndRefusedWithout()
    {
        Hangar();
        var vip = Screen<UI_PremiumAccountMng>();
        // Toggling the object off and on re-enables the panel; the test relies on this to refresh
        // which button is shown for the current balance.
        vip.gameObject.SetActive(false);
        vip.gameObject.SetActive(true);
        Assert.True(vip.PremiumNoMoney.gameObject.activeSelf);
        Assert.False(vip.PremiumButton.gameObject.activeSelf);
        // 150 gold with SetPremium(0) leaves the player not VIP, and after the refresh the buy
        // button replaces the no-money notice.
        Currency.AddCurrency(CurrencyType.HARD, 150);
        PhpVersionTest.I.SetPremium(0);
        Assert.False(BB_PlayerInfo.instance.GetVIPStatus());
        vip.gameObject.SetActive(false);
        vip.gameObject.SetActive(true);
        Assert.True(vip.PremiumButton.gameObject.activeSelf);
        // Buying grants VIP and takes 100 gold: 150 − 100 leaves the 50 that GetMoney(1) reports,
        // so index 1 is the hard balance.
        vip.GetPremiumAccount();
        Assert.True(BB_PlayerInfo.instance.GetVIPStatus());
        Assert.Equal(50, BB_PlayerInfo.instance.GetMoney(1));
        vip.gameObject.SetActive(false);
        vip.gameObject.SetActive(true);
        Assert.True(vip.PremiumAccountLabel.gameObject.activeSelf);
    }

    [Fact]
    public void GoldPacksAreUnpaidHereAndGoldConvertsToMoneyWhenThere()
    {
        Hangar();
        // Without a paid answer from the payment service the pack delivers nothing, so gold stays
        // at 0.
        GameObject.Find("GoldPack").GetComponent<UIConvertorLabel>().BuyGolds();
        Assert.Equal(0, BB_PlayerInfo.instance.GetMoney(1));
        var convert = GameObject.Find("GoldToMoney").GetComponent<UIConvertorLabel>();
        // Converting with no gold changes nothing; with 15 gold one conversion is expected to take
        // 10 gold and give 1000 money, leaving 15 − 10 = 5.
        convert.BuyGolds();
        Assert.Equal(0, BB_PlayerInfo.instance.GetMoney(0));
        Currency.AddCurrency(CurrencyType.HARD, 15);
        convert.BuyGolds();
        Assert.Equal(5, BB_PlayerInfo.instance.GetMoney(1));
        Assert.Equal(1000, BB_PlayerInfo.instance.GetMoney(0));
    }

    [Fact]
    public void APaidPackDeliversItsGold()
    {
        // Makes the test payment service answer purchases as paid; the finally switches it back so
        // other tests see unpaid purchases again.
        Payments.PaymentService.AnswerPaidForTest(true);
        try
        {
            Hangar();
            var pack = GameObject.Find("GoldPack").GetComponent<UIConvertorLabel>();
            Assert.Equal("7", pack._converToLabel.text);
            pack.BuyGolds();
            // Buying the pack is expected to raise gold from zero to 75.
            Assert.Equal(75, (int)Currency.GetCurency(CurrencyType.HARD).Value);
        }
        finally { Payments.PaymentService.AnswerPaidForTest(false); }
    }

    [Fact]
    public void TheUpgradesPanelShowsTheNextLevelAndBuysIt()
    {
        Hangar();
        var panel = Screen<UIUpgrades>();
        // F16 starts at level 1 and its next level is priced at 500 money plus 5 gold: after
        // adding 600 and 5 and upgrading, 100 money and 0 gold remain and F16 is at level 2.
        panel.SetUpgradeTo("F16");
        Assert.Equal(1, panel._upgradeLevel);
        Assert.Equal("Armor", panel.StatParametrs[0].StatName.text);
        Assert.Equal("500", panel.StatPrice.StatPriceMoney[1].text);
        Assert.True(panel.NoMoney.gameObject.activeSelf);
        Assert.Equal("5", panel.NoMoneyCount.text);
        Currency.AddCurrency(CurrencyType.SOFT, 600);
        Currency.AddCurrency(CurrencyType.HARD, 5);
        // Called again so the panel rechecks affordability against the new balance before the
        // button is read.
        panel.SetUpgradeTo("F16");
        Assert.True(panel.UpgradeButton.activeSelf);
        panel.Upgrade();
        Assert.Equal(2, BB_PlayerInfo.instance.FindBuyedItem("F16"));
        Assert.Equal(100, BB_PlayerInfo.instance.GetMoney(0));
        Assert.Equal(0, BB_PlayerInfo.instance.GetMoney(1));
    }

    [Fact]
    public void StoreEntriesShowNamePriceOwnedMarkAndOneSelection()
    {
        Hangar();
        var item = Screen<UIStoreItem>();
        // The scene's first store item is F16, owned and not selected.
        Assert.False(item.SelectorRect.activeSelf);
        Assert.Equal("F16", item.Item_NamwLabel.text);
        Assert.True(item.GetBuyedStatus());
        // A copy of the entry loaded with SU27 shows an item not owned; selecting both in turn
        // leaves only the second one marked, so selection is exclusive.
        var other = Object.Instantiate(item.gameObject).GetComponent<UIStoreItem>();
        other.LoadItemReference(BB_LodoutData.instance.GetItemById("SU27").GetComponent<BB_Item>());
        Assert.False(other.GetBuyedStatus());
        item.SelectMe("true");
        other.SelectMe("true");
        Assert.False(item.SelectorRect.activeSelf);
        Assert.True(other.SelectorRect.activeSelf);
    }

    [Fact]
    public void TheLeaderboardListsTheBackendsLeadersAndMarksThePlayersPlace()
    {
        // Redirects log output into a string so the test can check what OpenVK writes; the
        // original sink is restored in finally.
        string log = "";
        var sink = Debug.Sink;
        Debug.Sink = (type, text) => log += text + "\n";
        try
        {
            System.Environment.SetEnvironmentVariable("DEVICE_ID", "ace");
            // Gives the first profile 40 kills before it registers as Ace, so the board lists Ace
            // above Me, who registers with none.
            StatisticTracker.Add("Kills", 40);
            Hangar();
            Register("Ace");
            Restart();
            System.Environment.SetEnvironmentVariable("DEVICE_ID", "me");
            Hangar();
            Register("Me");
            Restart();
            // A third start on the same device shows the board as Me: rows read Ace then Me, the
            // place reads 2 and only Me's row carries the mark.
            Hangar();
            var board = Screen<UILeaderboard>();
            var rows = board.LeadersList.Select(r => r.GetComponent<UILeaderboardPlayer>()).ToList();
            Assert.Equal(new[] { "Ace", "Me" }, rows.Select(r => r.Name.text));
            Assert.Equal("2", board.UIPlace.text);
            Assert.False(rows[0].Me.activeSelf);
            Assert.True(rows[1].Me.activeSelf);
            // Opening the first row's profile is checked through the log, which must contain that
            // row's uid.
            rows[0].OpenVK();
            Assert.Contains("vk.com/id" + rows[0].uid, log);
        }
        finally
        {
            Debug.Sink = sink;
            // Resets DatabaseMode to OFFLINE so later tests do not run in whatever mode this test
            // left.
            GlobalSettings.DatabaseMode = DatabaseMode.OFFLINE;
            System.Environment.SetEnvironmentVariable("DEVICE_ID", null);
        }
    }

    [Fact]
    public void AServerRoomShowsItsStateAndJoinsTheMatch()
    {
        Hangar();
        var room = Screen<UIServerRoom>();
        // The default room, named Arctic, starts with its full, noobs and pro marks hidden.
        Assert.Equal("Arctic", room._serverName.text);
        Assert.DoesNotContain(new Component[] { room._full, room._noobs, room._pro }, m => m.gameObject.activeSelf);
        // A room with 10 of 10 players is expected to show the full mark and TDM as its mode text.
        room.SetServerProperty("Room 1", Scenes.Battle, 10, 10, "0", "2");
        Assert.Equal("TDM", room._serverProps.text);
        Assert.True(room._full.gameObject.activeSelf);
        // 3 of 10 players is rendered as 3/10, and joining loads the Battle scene within 0.1 s.
        room.SetServerProperty("Room 2", Scenes.Battle, 3, 10, "1", "1");
        Assert.Equal("3/10", room._serverPlayer.text);
        room.JointToServer();
        Engine.Run(0.1f);
        Assert.Equal(Scenes.Battle, Engine.ActiveScene);
    }

    [Fact]
    public void TheSettingsSaveButtonKeepsTheEffectsChoice()
    {
        Hangar();
        var settings = Screen<UIGameSettings>();
        Assert.True(settings.FxCheckBox.GetComponent<Toggle>().isOn);
        // The click turns effects off; Save is activated before its click handler is driven, and
        // afterwards BB_Settings reports effects off and the button is hidden again.
        settings.FxCheckBox.GetComponent<Toggle>().OnPointerClick(null);
        settings.ActivateSaveButton(true);
        settings.Save.GetComponent<ButtonDriver>().OnClick();
        Assert.False(BB_Settings.instance.GetFxState());
        Assert.False(settings.Save.gameObject.activeSelf);
    }
}
