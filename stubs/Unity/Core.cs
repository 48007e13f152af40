// Stand-in for the Unity engine's services the game's scripts call: Time (simulated, advanced by
// Engine.Step), Debug (printed to standard output), Input (set by the start program or a test),
// Application, Screen, PlayerPrefs (kept in a file), attributes, and the plain stand-ins for
// rendering, audio and animation, which keep the state the code sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float _time, _delta = 0.02f;
        internal static bool inFixed;
        public static float time => _time;
        public static float deltaTime => inFixed ? fixedDeltaTime : _delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Each frame's delta is dt times timeScale with no upper limit, so a long step is not cut
        /// down to a maximum delta as Unity does with maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt) { _delta = dt * timeScale; _time += _delta; inFixed = true; }
        internal static void Reset() { _time = 0; _delta = 0.02f; fixedDeltaTime = 0.02f; timeScale = 1; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the start program prints them, tests may collect them.</summary>
        public static Action<LogType, string> Sink = (type, text) => Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
        public static bool isDebugBuild => true;
        public static void Log(object message) => Sink(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Sink(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Sink(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception ex) => Sink(LogType.Exception, ex.ToString());
    }

    public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }
    public enum SystemLanguage { English = 10, Russian = 30, German = 15, French = 14, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// These are fixed values: whatever machine runs the game, it reads as a focused,
        /// non-mobile Linux player outside the editor.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static bool isMobilePlatform => false;
        public static string loadedLevelName => Engine.ActiveScene;
        public static bool quitRequested { get; private set; }
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        /// <summary>
        /// Quit does not end the process here. It only sets quitRequested and broadcasts, and the
        /// program keeps running.
        /// </summary>
        public static void Quit() { quitRequested = true; Engine.BroadcastQuit(); }
        /// <summary>
        /// OpenURL and ExternalCall only write a log line, so nothing is opened or called.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void ExternalCall(string functionName, params object[] args) => Debug.Log("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
        internal static void ResetQuit() => quitRequested = false;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here, while in Unity they are read-only and change through
        /// Screen.SetResolution.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; }
    }

    /// <summary>PlayerPrefs kept in a file (PLAYERPREFS_DIR or the working folder), written by Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        public static string Folder => Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
        static string FilePath => Path.Combine(Folder, "playerprefs.txt");
        static Dictionary<string, object> Values => values ??= Load();

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return d;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]), v = Uri.UnescapeDataString(parts[2]);
                d[key] = parts[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : parts[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
            return d;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
                Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
        /// <summary>Forgets what is in memory, so the next read comes from the file (a restart).</summary>
        public static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        /// <summary>The keys of one kind ("Integer", "String", "Float"), as the Android key-listing plug-in reports them.</summary>
        public static IEnumerable<string> KeysOfKind(string kind) =>
            Values.Where(p => kind == "Integer" ? p.Value is int : kind == "Float" ? p.Value is float : p.Value is string).Select(p => p.Key).ToList();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    public class RPC : Attribute { }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // ---- plain stand-ins for rendering, audio and animation: they keep what the code sets ----
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Texture : Object { public virtual int width { get; set; } = 1; public virtual int height { get; set; } = 1; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture { width = width, height = height };
        /// <summary>
        /// GetTemporary always makes a new texture and ReleaseTemporary does nothing, where Unity
        /// reuses released textures from a pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Only the texture and its name are kept; rect, pivot and pixelsPerUnit are ignored,
        /// though Unity's Sprite.Create uses them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, name = texture?.name };
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
        public void SetTexture(string n, Texture v) => props[n] = v;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
    }
    public class Mesh : Object { public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one); }
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); }
    public class Renderer : Component
    {
        Material[] _materials = { new Material(Shader.Find("Standard")) };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// The getter hands out the shared material itself, where Unity's renderer.material gives
        /// the renderer its own copy on first use.
        /// </summary>
        public Material material { get => _materials.Length > 0 ? _materials[0] : null; set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; } }
        public Material[] materials { get => _materials; set => _materials = value ?? new Material[0]; }
        /// <summary>
        /// The bounds come from the transform's position and lossy scale, not from the mesh as in
        /// Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        public float fieldOfView { get; set; } = 60;
        public float farClipPlane { get; set; } = 1000;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; } = -1;
    }
    public class Light : Behaviour { public float intensity { get; set; } = 1; public Color color { get; set; } = Color.white; }
    public class AudioClip : Object { }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { }
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string currentState { get; private set; }
        public void Play(string stateName) => currentState = stateName;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && (bool)v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        /// <summary>
        /// A trigger is stored as true and nothing resets it, unlike Unity, where a transition
        /// consumes the trigger.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = true;
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle { public GUIStyleState normal { get; set; } = new GUIStyleState(); public TextAnchor alignment { get; set; } public int fontSize { get; set; } }
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            // An unknown layer name is added to the list and gets the next index, where Unity's
            // NameToLayer gives -1. As a result GetMask gives each unknown name a bit of its own.
            if (i < 0) { names.Add(layerName); i = names.Count - 1; }
            return i;
        }
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | (1 << NameToLayer(n)));
    }

    public class WWW
    {
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
    }
}

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// The id comes from the DEVICE_ID environment variable or, without it, from the machine
        /// name, so runs on one machine share the id unless DEVICE_ID differs.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("DEVICE_ID") ?? Environment.MachineName;
    }
}
