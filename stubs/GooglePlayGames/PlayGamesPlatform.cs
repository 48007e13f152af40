// Stand-in for the Google Play Games plug-in (a sign-in service): sign-in of a local user whose
// name is a setting (GPGS_USER, default "LocalPlayer"; GPGS_OFFLINE=1 makes sign-in fail), and
// saved games that really store and return their bytes, kept in files (SAVEDGAMES_DIR, default
// the PlayerPrefs folder) so that a second run finds the first run's save, with the conflict of a
// save changed by another device (DEVICE_ID names this one).
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        /// <summary>
        /// The name comes from GPGS_USER or a fixed default here, whereas the plug-in returns the
        /// signed-in Google player's name.
        /// </summary>
        public string userName => authenticated ? Environment.GetEnvironmentVariable("GPGS_USER") ?? "LocalPlayer" : "";
        public void Authenticate(Action<bool, string> callback)
        {
            // Sign-in succeeds unless GPGS_OFFLINE is 1, with no account or network involved,
            // unlike the plug-in, which signs in through Google Play services.
            authenticated = Environment.GetEnvironmentVariable("GPGS_OFFLINE") != "1";
            callback(authenticated, authenticated ? "" : "Sign-in failed: no network");
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesClientConfiguration configuration;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        public ILocalUser localUser => user;
        public ISavedGameClient SavedGame => configuration.savedGames ? new FileSavedGameClient() : null;

        public static void InitializeInstance(PlayGamesClientConfiguration config) => configuration = config;
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
        public void SignOut() => user.authenticated = false;
    }

    /// <summary>
    /// The saved games in files: the cloud's copy, and beside it the copy this device last read or
    /// wrote. When the cloud's copy changed since then (another device saved), opening raises the
    /// conflict with both and the game's pick becomes the saved game.
    /// </summary>
    class FileSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata { public string Filename { get; set; } public bool IsOpen { get; set; } public string Description { get; set; } }
        class Resolver : IConflictResolver { public ISavedGameMetadata Chosen; public void ChooseMetadata(ISavedGameMetadata chosen) => Chosen = chosen; }

        static string PathOf(string name) =>
            Path.Combine(Environment.GetEnvironmentVariable("SAVEDGAMES_DIR") ?? PlayerPrefs.Folder, "savedgame-" + name + ".bin");
        static string DeviceCopyOf(string name) => PathOf(name + "." + SystemInfo.deviceUniqueIdentifier);

        static void Write(string name, byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
            File.WriteAllBytes(PathOf(name), data);
            File.WriteAllBytes(DeviceCopyOf(name), data);
        }

        /// <summary>
        /// The DataSource and prefetch arguments are ignored in this stub; in the plug-in they
        /// choose between cached and network reads and decide whether conflict data is fetched.
        /// </summary>
        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!PlayGamesPlatform.Instance.localUser.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            var cloud = new Metadata { Filename = filename, IsOpen = true };
            string path = PathOf(filename), copy = DeviceCopyOf(filename);
            if (File.Exists(path) && File.Exists(copy) && !File.ReadAllBytes(path).AsSpan().SequenceEqual(File.ReadAllBytes(copy)))
            {
                var device = new Metadata { Filename = filename, IsOpen = true };
                var resolver = new Resolver();
                conflictCallback(resolver, cloud, File.ReadAllBytes(path), device, File.ReadAllBytes(copy));
                Write(filename, File.ReadAllBytes(resolver.Chosen == device ? copy : path));
            }
            completedCallback(SavedGameRequestStatus.Success, cloud);
        }

        /// <summary>
        /// Neither sign-in nor an open metadata is checked here, unlike the plug-in, which answers
        /// BadInputError for metadata that is not open.
        /// </summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var path = PathOf(metadata.Filename);
            var data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            if (data.Length > 0) Write(metadata.Filename, data);
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        /// <summary>
        /// The metadata update is ignored, and neither sign-in nor open metadata is checked; the
        /// plug-in applies the update to the cloud save's metadata.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Write(metadata.Filename, updatedBinaryData);
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
    public struct PlayGamesClientConfiguration
    {
        internal bool savedGames;
        public class Builder
        {
            bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { savedGames = savedGames };
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public interface ISavedGameMetadata { string Filename { get; } bool IsOpen { get; } }
    public interface IConflictResolver { void ChooseMetadata(ISavedGameMetadata chosenMetadata); }
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public struct Builder
        {
            string description;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description };
        }
    }
    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
