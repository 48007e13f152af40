/*
 * Signs the player in to Google Play Games and keeps a PlayerPrefsLoader snapshot in one
 * saved-game slot. Init activates the platform, subscribes to scene changes, and signs in unless
 * an opt-out flag is set in PlayerPrefs. After sign-in, the cloud save is read. If it holds more
 * experience than the device, the player chooses which copy to keep. Uploads start when the active
 * scene becomes Loduot from any scene other than Preloader, and go through only with positive
 * local experience or a forced device choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using MessagePack;
using DraviBex.PlayerPrefsUtils;
using DraviBex.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class GooglePlayLogin : MonoBehaviour
{
    private const string SocialDisabled = "GooglePlayDisabled";

    private const string AutosaveFilename = "ModernWarplanesAutosave";
    /// <summary>
    /// Set when a cloud read callback arrives; SaveDataToCloud only warns when it is still false.
    /// </summary>
    private bool _saveIsAvailable = false;
    /// <summary>
    /// Lets one upload through even at zero experience; it is cleared once that upload starts.
    /// </summary>
    private bool _forcedSave = false;


    public static GooglePlayLogin Instance { get; private set; }

    /// <summary>
    /// Starts as an empty lambda, so invoking it needs no null check.
    /// </summary>
    public Action OnChangeState = () => { };

    void Awake()
    {
        // The most recent Awake becomes Instance. DontDestroyOnLoad keeps the scene-change
        // subscription alive across scene loads.
        Instance = this;
        gameObject.hideFlags = HideFlags.HideInInspector;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneManagerOnActiveSceneChanged;
    }

    public void Init()
    {

        var config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        // The configuration with saved games enabled must be installed before Activate routes
        // Social calls to Play Games.
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();

        SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;

        if (!PlayerPrefsExtended.GetBool(SocialDisabled))
        {
            OnConnectButtonTrigered();
        }
    }

    /// <summary>
    /// Clears the opt-out before trying. OnChangeState fires now and again when authentication
    /// finishes.
    /// </summary>
    public void OnConnectButtonTrigered()
    {
        PlayerPrefsExtended.SetBool(SocialDisabled, false);
        StartCoroutine(WaitForLocalUserAndLogin());
        OnChangeState();
    }

    public void OnDisconnectButtonTrigered()
    {
        PlayGamesPlatform.Instance.SignOut();
        PlayerPrefsExtended.SetBool(SocialDisabled, true);
        OnChangeState();
    }

    public IEnumerator WaitForLocalUserAndLogin()
    {
        // Polls every frame with no timeout, because the success path calls SetName on a
        // PlayerName.
        while (FindObjectOfType<PlayerName>() == null)
        {
            yield return null;
        }

        Social.localUser.Authenticate((bool success, string result) =>
        {
            if (success)
            {
                Debug.Log("ActionConnectionResultReceived: Connected");

                //Load data
                LoadCloudData();

                // Update name
                var playerName = GameObject.FindObjectOfType<PlayerName>();
                playerName.SetName(Social.localUser.userName);
            }
            else
            {
                GenericMessageBoxScreen.Show(new GenericMessageBoxDef { Caption = I2.Loc.ScriptLocalization.Get("WARNING"), Description = I2.Loc.ScriptLocalization.Get("GPSConnectionFailed2"), ButtonAAction = () => { }, ButtonALabel = I2.Loc.ScriptLocalization.Get("OK") }); // Connection failed
                Debug.LogWarningFormat(("GooglePlaySave: Can't login: {0}"), result);
                // A failed sign-in sets the opt-out, so the next Init does not sign in
                // automatically.
                PlayerPrefsExtended.SetBool(SocialDisabled, true);
            }

            OnChangeState();
        });
    }

    private void SceneManagerOnActiveSceneChanged(Scene from, Scene to)
    {
        if (to.name == "Loduot" && from.name != "Preloader")
        {
            SaveDataToCloud();
        }
    }
    #region Load and save

    private void LoadCloudData()
    {
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        // Prefetch is true, so a conflict reaches ConflictCallback with both data blobs already
        // read.
        savedGame.OpenWithManualConflictResolution(AutosaveFilename, DataSource.ReadCacheOrNetwork, true, ConflictCallback, OnCloudDataLoaded);
    }

    /// <summary>
    /// Keeps the copy with more experience, and ties go to original. For example, 1200 against 900
    /// keeps original.
    /// </summary>
    public void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        PlayerPrefsData sourceOfTruth = MessagePackSerializer.Deserialize<PlayerPrefsData>(originalData);
        PlayerPrefsData conflict = MessagePackSerializer.Deserialize<PlayerPrefsData>(unmergedData);

        int originalExp = GetExpFromSave(sourceOfTruth);
        int conflictExp = GetExpFromSave(conflict);

        if (originalExp >= conflictExp)
            resolver.ChooseMetadata(original);
        else
            resolver.ChooseMetadata(unmerged);
    }

    /// <summary>
    /// Experience is stored as an ObscuredPrefs string under the encrypted key. A save without that
    /// key counts as 0.
    /// </summary>
    private int GetExpFromSave(PlayerPrefsData data)
    {
        string encryptedExpKey = ObscuredPrefs.EncryptKey(ExpKey);

        if (!data.Strings.ContainsKey(encryptedExpKey))
            return 0;

        string encryptedString = data.Strings[encryptedExpKey];

        int decryptedInt = ObscuredPrefs.DecryptIntValue(ExpKey, encryptedString);

        return decryptedInt;
    }

    private static string ExpKey
    {
        get { return "Currency." + CurrencyType.EXPIRIENCE; }
    }

    private int GetExpFromLocalPrefs()
    {
        return ObscuredPrefs.GetInt(ExpKey);
    }

    public void OnCloudDataLoaded(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.
            ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
            savedGame.ReadBinaryData(game, OnCloudDataBytesLoaded);
        }
        else
        {
            Debug.LogError(("GooglePlaySave: can't LOAD cloud data: " + status));
        }
    }

    /// <summary>
    /// _saveIsAvailable is set before any check, so null or empty bytes still count as loaded. The
    /// status argument is not consulted.
    /// </summary>
    private void OnCloudDataBytesLoaded(SavedGameRequestStatus savedGameRequestStatus, byte[] bytes)
    {
        _saveIsAvailable = true;

        if (bytes == null)
        {
            Debug.LogWarning(("GooglePlaySave: cloud returned null instead of save bytes"));
            return;
        }
        if (bytes.Length == 0)
        {
            Debug.LogWarning(("GooglePlaySave: cloud returned 0 bytes instead of save"));
            return;
        }

        // load was sucessfull. Now we need to update our local data.
        PlayerPrefsData cloudPrefs = MessagePackSerializer.Deserialize<PlayerPrefsData>(bytes);
        Debug.Log(("GooglePlaySave: Loaded user state: " + MessagePackSerializer.ToJson(bytes)));
        int cloudLevel = GetExpFromSave(cloudPrefs);

        int localLevel = GetExpFromLocalPrefs();

        Debug.LogFormat(("GooglePlaySave: localExp: {0} cloudExp: {1}"), localLevel, cloudLevel);

        // Asks only when the cloud value is strictly higher: device 500 against cloud 800 opens
        // the dialog. Equal or lower values keep the device data and upload nothing here.
        if (cloudLevel > localLevel)
        {
            Debug.LogFormat(("GooglePlaySave: you have {0} exp on your device and {1} exp in cloud. What progress do you want to use?"), localLevel, cloudLevel);
            GenericMessageBoxScreen.Show(
                    new GenericMessageBoxDef
                    {
                        Caption = I2.Loc.ScriptLocalization.Get("SaveConflictCaption"),
                        Description = string.Format(I2.Loc.ScriptLocalization.Get("SaveConflictCloudVsDevice"), localLevel, cloudLevel),
                        ButtonALabel = I2.Loc.ScriptLocalization.Get("SaveConflictChoseDevice"),
                        ButtonAAction = () =>
                        {
                            // Forces the upload even at zero experience, and the device copy then
                            // overwrites the cloud.
                            _forcedSave = true;
                            SaveDataToCloud();
                        },
                        ButtonBLabel = I2.Loc.ScriptLocalization.Get("SaveConflictChoseCloud"),
                        ButtonBAction = () =>
                        {
                            GenericMessageBoxScreen.Show(new GenericMessageBoxDef
                            {
                                Caption = I2.Loc.ScriptLocalization.Get("SaveConflictRestart"),
                                Description = I2.Loc.ScriptLocalization.Get("SaveConflictRestartDescription"),
                                ButtonALabel = I2.Loc.ScriptLocalization.Get("SaveConflictOK"),
                                ButtonAAction = () =>
                                {
                                    Debug.LogFormat(("DEBUG RELOAD APPLICATION! (FOR APPLYING GOOGLE CLOUD SAVE)"));
                                    // Writes the cloud values into PlayerPrefs and then quits;
                                    // keys missing from the cloud copy keep their local values.
                                    PlayerPrefsLoader.DataToPrefs(cloudPrefs);
                                    Application.Quit();
                                },
                            });
                        },
                    });
        }
    }

    public void SaveDataToCloud()
    {
        // Requires a signed-in user. Without a prior load it only logs a warning and carries on.
        if (Social.localUser == null || !Social.localUser.authenticated)
            return;
        if (!_saveIsAvailable)
        {
            Debug.LogWarning(("GooglePlaySave: you have to load game, before overwriting it with something else"));
        }
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        // The slot is reopened with the same conflict rule before its callback writes.
        savedGame.OpenWithManualConflictResolution(AutosaveFilename, DataSource.ReadCacheOrNetwork, true, ConflictCallback, OnCloudDataReadyToSaveToCloud);
    }

    private void OnCloudDataReadyToSaveToCloud(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // The snapshot is taken when the open succeeds, not when the save was requested.
            PlayerPrefsData playerPrefs = PlayerPrefsLoader.PrefsToData();

            int level = GetExpFromSave(playerPrefs);
            // handle reading or writing of saved game.
            if (level > 0 || _forcedSave)
            {
                _forcedSave = false;

                Debug.LogFormat(("GooglePlaySave: saving to cloud progress with {0} exp"), level);
                byte[] savedData = MessagePackSerializer.Serialize(playerPrefs);
                
                SaveGameToCloudNow(game, savedData);
            }
            else
            {
                Debug.LogWarning(("GooglePlaySave: ignoring save - 0 exp"));
            }
        }
        else
        {
            Debug.LogError(("GooglePlaySave: can't SAVE cloud data: " + status));
        }
    }

    /// <summary>
    /// Saves the game to cloud now.
    /// </summary>
    void SaveGameToCloudNow(ISavedGameMetadata game, byte[] savedData)
    {
        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

        // The description embeds the device's local time.
        SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedDescription("Saved game at " + DateTime.Now)
            .Build();

        savedGame.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log(("GooglePlaySave: game was successfully saved to cloud!"));
        }
        else
        {
            Debug.LogError(("GooglePlaySave: can't WRITE cloud data: " + status));
        }
    }
    #endregion
}
