// Stand-in for UnityEngine.SceneManagement, UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.SocialPlatforms and the Android bridge: scenes load by running the builder the start
// program registered under their name.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, Scene> activeSceneChanged;
        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) { Engine.Unload(sceneName); return new AsyncOperation(); }
        internal static void RaiseActiveSceneChanged(string from, string to) => activeSceneChanged?.Invoke(new Scene(from), new Scene(to));
        internal static void Reset() => activeSceneChanged = null;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
        string userName { get; }
    }
}

namespace UnityEngine
{
    /// <summary>The platform's social service: whoever the sign-in plug-in activates.</summary>
    public static class Social
    {
        /// <summary>
        /// Gives null while no platform has been set as Active; in Unity, Social.Active falls back
        /// to the platform's default social service, so localUser returns a user there.
        /// </summary>
        public static SocialPlatforms.ILocalUser localUser => Active?.localUser;
        public static ISocialPlatform Active { get; set; }
    }
    public interface ISocialPlatform { SocialPlatforms.ILocalUser localUser { get; } }

    /// <summary>The Android bridge: static calls go to a class registered under the Java class name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly Dictionary<string, Func<string, object[], object>> Classes = new Dictionary<string, Func<string, object[], object>>();
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            // A class that is not registered throws a plain Exception in this stub, while Unity's
            // Android bridge raises an AndroidJavaException carrying the Java
            // ClassNotFoundException.
            if (!Classes.TryGetValue(className, out var cls)) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return (ReturnType)cls(methodName, args);
        }
        /// <summary>No Java reference is held here, so there is nothing to release.</summary>
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
