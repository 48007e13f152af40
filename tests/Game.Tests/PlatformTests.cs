/*
 * Exercises the game's platform services from the preloader onward: sign-in and cloud saves, the
 * prompt when device and cloud progress differ, Google Play connect and disconnect, prefs
 * serialisation, push notifications, anti-cheat, analytics events and ads. Start loads the
 * Preloader scene and runs 0.3 s, and BattleAndBack plays one battle and leaves it, after which
 * progress with experience is written to the cloud file. Cloud saves are read straight from a file
 * under Folder as MessagePack-serialised PlayerPrefsData, whose keys are encrypted by
 * ObscuredPrefs. Tests that imitate other devices set DEVICE_ID, PLAYERPREFS_DIR and
 * SAVEDGAMES_DIR and clear them in finally.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using DraviBex.PlayerPrefsUtils;
using DraviBex.UI;
using GameAnalyticsSDK;
using GooglePlayGames.BasicApi.SavedGame;
using MessagePack;
using UnityEngine;
using Notifications;
using Xunit;

public class PlatformTests : World
{
    void Start() { Load("Preloader"); Engine.Run(0.3f); }

    /// <summary>
    /// Adds experience through the scene's CurrencyBehaviour, the same path in-game gains take.
    /// </summary>
    void Experience(int value) => Object.FindObjectOfType<CurrencyBehaviour>().AddCurrency(CurrencyType.EXPIRIENCE, value);

    void BattleAndBack()
    {
        // Enters a battle from the main menu and leaves it, running 0.2 s after each so both scene
        // changes complete.
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.2f);
        Object.FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
        Engine.Run(0.2f);
    }

    /// <summary>
    /// True once the autosave file exists in the test's Folder; tests use it as the sign that a
    /// cloud upload happened.
    /// </summary>
    bool CloudSaveExists => System.IO.File.Exists(System.IO.Path.Combine(Folder, "savedgame-ModernWarplanesAutosave.bin"));

    [Fact]
    public void SignInNamesThePlayerAndLeavingABattleSavesToTheCloud()
    {
        Start();
        // The signed-in local user's name is applied to PlayerName.
        Assert.Equal("LocalPlayer", Object.FindObjectOfType<PlayerName>().Name);
        BattleAndBack();
        // With no experience yet, leaving a battle writes no cloud save; after 120 experience the
        // next battle does.
        Assert.False(CloudSaveExists);
        Experience(120);
        BattleAndBack();
        Assert.True(CloudSaveExists);
    }

    [Fact]
    public void MoreExperienceInTheCloudAsksWhichToKeepAndCloudRestartsWithIt()
    {
        Start();
        Experience(120);
        BattleAndBack();
        // Wiping local prefs and restarting leaves the device at 0 experience against 120 in the
        // cloud, which raises the message box.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Restart();
        Start();
        var box = GenericMessageBoxScreen.Current;
        Assert.NotNull(box);
        Assert.Contains("0 experience on this device and 120 in the cloud", box._description.text);
        Assert.True(box._buttonB.activeSelf);
        // Button B picks the cloud and button A on the follow-up box confirms; the game then
        // requests a quit, and once prefs are reloaded from disk the local experience is 120.
        box.OnButtonB();
        GenericMessageBoxScreen.Current.OnButtonA();
        Assert.True(Application.quitRequested);
        PlayerPrefs.Reload();
        Assert.Equal(120, ObscuredPrefs.GetInt("Currency.EXPIRIENCE"));
    }

    [Fact]
    public void ChoosingTheDeviceUploadsEvenWithNoExperience()
    {
        Start();
        Experience(120);
        BattleAndBack();
        PlayerPrefs.DeleteAll();
        Restart();
        Start();
        // Button A keeps the device, whose prefs hold no experience; the upload overwrites the
        // cloud file, so its encrypted experience key is absent.
        GenericMessageBoxScreen.Current.OnButtonA();
        var cloud = MessagePackSerializer.Deserialize<PlayerPrefsData>(System.IO.File.ReadAllBytes(System.IO.Path.Combine(Folder, "savedgame-ModernWarplanesAutosave.bin")));
        Assert.False(cloud.Strings.ContainsKey(ObscuredPrefs.EncryptKey("Currency.EXPIRIENCE")));
    }

    /// <summary>
    /// Looks up the experience key in its encrypted form and decrypts the value with the plain key
    /// name; a save without the key counts as 0.
    /// </summary>
    static int CloudExp(string folder)
    {
        var data = MessagePackSerializer.Deserialize<PlayerPrefsData>(System.IO.File.ReadAllBytes(System.IO.Path.Combine(folder, "savedgame-ModernWarplanesAutosave.bin")));
        return data.Strings.TryGetValue(ObscuredPrefs.EncryptKey("Currency.EXPIRIENCE"), out var exp) ? ObscuredPrefs.DecryptIntValue("Currency.EXPIRIENCE", exp) : 0;
    }

    /// <summary>Quits and starts again as another device, with that device's prefs.</summary>
    void Device(string id, string prefs)
    {
        // Restarts before switching the environment, then reloads PlayerPrefs so the next Start
        // reads the other device's folder.
        Restart();
        System.Environment.SetEnvironmentVariable("DEVICE_ID", id);
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);
        PlayerPrefs.Reload();
    }

    [Fact]
    public void ASaveChangedOnAnotherDeviceRaisesAConflictThatKeepsTheMoreExperience()
    {
        // The cloud lives in its own folder beside Folder and is shared by both simulated devices,
        // while the tablet keeps its prefs in a separate folder; both folders are deleted in
        // finally.
        string cloud = Folder + "-cloud", other = Folder + "-other";
        System.Environment.SetEnvironmentVariable("SAVEDGAMES_DIR", cloud);
        System.Environment.SetEnvironmentVariable("DEVICE_ID", "phone");
        try
        {
            Start();
            Experience(300);
            BattleAndBack();
            // The tablet starts with no experience, so the prompt appears; keeping the device
            // uploads 0 to the cloud.
            Device("tablet", other);
            Start();
            GenericMessageBoxScreen.Current.OnButtonA();
            Assert.Equal(0, CloudExp(cloud));
            // Back on the phone, which still holds 300 locally, the next start is expected to put
            // 300 back into the cloud, so the larger experience wins.
            Device("phone", Folder);
            Start();
            Assert.Equal(300, CloudExp(cloud));
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("SAVEDGAMES_DIR", null);
            System.Environment.SetEnvironmentVariable("DEVICE_ID", null);
            foreach (var dir in new[] { cloud, other }) if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void DisconnectSignsOutAndStopsAutoConnectUntilConnect()
    {
        Start();
        // Disconnect signs out and stores GooglePlayDisabled; Connect signs in again within 0.1 s
        // and clears the flag.
        GooglePlayLogin.Instance.OnDisconnectButtonTrigered();
        Assert.False(Social.localUser.authenticated);
        Assert.True(PlayerPrefsExtended.GetBool("GooglePlayDisabled"));
        GooglePlayLogin.Instance.OnConnectButtonTrigered();
        Engine.Run(0.1f);
        Assert.True(Social.localUser.authenticated);
        Assert.False(PlayerPrefsExtended.GetBool("GooglePlayDisabled"));
    }

    [Fact]
    public void PrefsGoToBytesAndBackUnchanged()
    {
        // Covers int, string and float values, including a key with a slash, with a full DeleteAll
        // between export and import.
        PlayerPrefs.SetInt("an int", 7);
        PlayerPrefs.SetString("a/string", "text");
        PlayerPrefs.SetFloat("a float", 1.5f);
        var bytes = PlayerPrefsLoader.PrefsToBytes();
        PlayerPrefs.DeleteAll();
        PlayerPrefsLoader.BytesToPrefs(bytes);
        Assert.Equal(7, PlayerPrefs.GetInt("an int"));
        Assert.Equal("text", PlayerPrefs.GetString("a/string"));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("a float"));
    }

    [Fact]
    public void TheDayAfterNotificationIsScheduledOncePerId()
    {
        // Scheduled is static and may hold entries from earlier tests, so it is cleared first. Two
        // launches must leave a single entry, push_24_hours, due about a day ahead: 86400 s within
        // ±10.
        NotificationService.Scheduled.Clear();
        Start();
        Restart();
        Start();
        var push = Assert.Single(NotificationService.Scheduled.Values);
        Assert.Equal("push_24_hours", push.Id);
        Assert.Equal("Your planes are waiting!", push.Title);
        Assert.InRange(push.FireTime - DraviBex.Utils.DateTimeUtils.TotalSeconds(System.DateTime.Now), 86390, 86410);
    }

    [Fact]
    public void ADetectedCheatIsRememberedAcrossARestartAndTheSpeedHackDetectorIsHeard()
    {
        Start();
        // Invokes the detector callbacks directly, as if the detectors had fired. The
        // obscured-values detection is expected to be stored, so after a restart with the static
        // flag cleared by hand, CheatDetected is true again.
        SpeedHackDetector.Callback();
        Assert.True(AntiCheat._speedHackDetected);
        ObscuredCheatingDetector.Callback();
        Restart();
        AntiCheat._cheatDetected = false;
        Start();
        Assert.True(AntiCheat.CheatDetected);
    }

    [Fact]
    public void SixSpeedHackStrikesLoadTheCheaterScene()
    {
        Start();
        var hack = Object.FindObjectOfType<AntiSpeedHack>();
        // Reaches the private _oldTick field by reflection and sets it 10000 behind
        // Environment.TickCount before each check; the first five strikes stay in MainMenu and the
        // sixth loads the cheater scene.
        var oldTick = typeof(AntiSpeedHack).GetField("_oldTick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int strike = 1; strike <= 6; strike++)
        {
            oldTick.SetValue(hack, (long)System.Environment.TickCount - 10000);
            hack.SpeedHack();
            Engine.Step();
            Assert.Equal(strike == 6 ? "cheater" : "MainMenu", Engine.ActiveScene);
        }
        // Quitting is expected to send a Session_Status analytics event.
        Application.Quit();
        Assert.Contains(GameAnalytics.Events, e => e.Contains("Session_Status"));
    }

    [Fact]
    public void EventsReachTheAnalyticsService()
    {
        // Clears the static event list so only events from this run are checked.
        GameAnalytics.Events.Clear();
        Start();
        BattleAndBack();
        Object.FindObjectOfType<MainMenuUiTransfer>().OnAcceptGoingToBank(CurrencyType.HARD);
        Assert.Contains(GameAnalytics.Events, e => e.Contains("Buy_for_hard_click"));
        Assert.Contains(GameAnalytics.Events, e => e.StartsWith("design LoadLevel"));
        Assert.Contains(GameAnalytics.Events, e => e.Contains("leave"));
        Assert.Contains(GameAnalytics.Events, e => e.Contains("Gameplay:BattleStart"));
        // Builds a bare button with a child Text; clicking its AnalyticsButton sends a design
        // event named after the label text.
        var button = new GameObject("Shop").AddComponent<UnityEngine.UI.Button>();
        var label = new GameObject("Label");
        label.transform.SetParent(button.transform);
        label.AddComponent<UnityEngine.UI.Text>().text = "Open shop";
        button.gameObject.AddComponent<AnalyticsButton>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
        Assert.Contains(GameAnalytics.Events, e => e == "design ClickButton:Name=Open shop");
    }

    [Fact]
    public void LegacyAdsShowThroughAReadyProviderExceptOnDisabledLevels()
    {
        Start();
        // Shows are counted relative to the starting total.
        int shown = UnityEngine.Advertisements.Advertisement.Shown;
        AdsBehaviour.Instance.ShowAds(true);
        Assert.Equal(shown + 1, UnityEngine.Advertisements.Advertisement.Shown);
        var ads = AdsBehaviour.Instance;
        // With Randomize and an extra camping inserted at the front, ten calls still give ten
        // shows; once in a battle a call shows nothing and the count stays at 11.
        ads._adsCampingShowBehaviour = AdsBehaviour.AdsCampingShowBehaviour.Randomize;
        ads.Campings.Insert(0, ads.gameObject.AddComponent<AdsCamping>());
        for (int i = 0; i < 10; i++) ads.ShowAds(true);
        Assert.Equal(shown + 11, UnityEngine.Advertisements.Advertisement.Shown);
        Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.2f);
        AdsBehaviour.Instance.ShowAds(true);
        Assert.Equal(shown + 11, UnityEngine.Advertisements.Advertisement.Shown);
    }
}
