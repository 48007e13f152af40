// Stand-in for the Unity engine's player loop: the object registry, the component messages
// (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, triggers),
// coroutines, Invoke, Instantiate, Destroy and scene loading by registered builders.
// The start program and the tests drive it frame by frame with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static List<MonoBehaviour> deferred;
        static (string name, LoadSceneMode mode)? pendingLoad;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static string ActiveScene { get; private set; } = "";
        public static int FrameCount { get; private set; }

        /// <summary>Empties the world: every object, scene, input and time value (tests start here).</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); prefabs.Clear(); pendingDestroy.Clear(); builders.Clear(); sceneOrder.Clear(); touching.Clear(); ignored.Clear();
            deferred = null; pendingLoad = null; ActiveScene = ""; FrameCount = 0;
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Application.ResetQuit();
        }

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
        public static int SceneIndex(string name) => sceneOrder.IndexOf(name);

        /// <summary>Builds objects as a scene file would: every Awake and OnEnable runs after the builder has set the fields.</summary>
        public static void Build(Action builder)
        {
            var outer = deferred;
            deferred = new List<MonoBehaviour>();
            try { builder(); }
            finally
            {
                var list = deferred;
                deferred = outer;
                foreach (var mb in list) Wake(mb);
            }
        }

        internal static void Register(GameObject go) { go._scene = ActiveScene; objects.Add(go); }
        /// <summary>Every object, active or not, prefabs included (Resources.FindObjectsOfTypeAll).</summary>
        internal static IEnumerable<GameObject> AllObjects() => objects.Concat(prefabs).Where(o => !o._destroyed).ToList();

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o._destroyed && o._scene != null).ToList();

        /// <summary>As Unity's serializer does: a serialized list, array or serializable class is never null.</summary>
        internal static void InitSerialized(object target, int depth = 0)
        {
            for (var t = target.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Nesting stops after seven levels of serializable classes: the objects made
                    // at the seventh level keep null fields, where Unity's serializer goes to a
                    // depth of ten.
                    if (!Serialized(f) || f.GetValue(target) != null || depth > 6) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                             && ft.GetCustomAttribute<SerializableAttribute>() != null && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                        InitSerialized(value, depth + 1);
                    }
                }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour) InitSerialized(c);
            if (!(c is MonoBehaviour mb)) return;
            if (deferred != null) deferred.Add(mb); else Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._awoken || mb.gameObject._scene == null || !mb.gameObject.activeInHierarchy) return;
            mb._awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb._destroyed) Call(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true).ToArray())
            {
                if (!c.gameObject.activeInHierarchy && active) continue;
                if (active)
                {
                    if (!c._awoken) { if (deferred != null) deferred.Add(c); else Wake(c); }
                    else if (c.enabled) Call(c, "OnEnable");
                }
                else if (c._awoken && c.enabled)
                {
                    foreach (var co in c._coroutines) co.done = true;
                    Call(c, "OnDisable");
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            return methods[key] = m;
        }

        /// <summary>Calls a message by name, as the engine does; returns whether the component has it.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object[] args = null, bool noArg = true)
        {
            var m = FindMethod(mb.GetType(), name, noArg ? 0 : args.Length) ?? (noArg ? null : FindMethod(mb.GetType(), name, 0));
            if (m == null) return false;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator e && name != "Awake" ) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        static bool Live(MonoBehaviour mb) => !mb._destroyed && mb.gameObject != null && mb.gameObject._scene != null && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => !o._destroyed && o._scene != null && o.activeInHierarchy)
                   .SelectMany(o => o._components.OfType<MonoBehaviour>()).ToList();

        /// <summary>One frame of the player loop, dt seconds long.</summary>
        public static void Step(float dt = 0.02f)
        {
            FrameCount++;
            Time.Advance(dt);
            foreach (var mb in Behaviours()) if (Live(mb) && mb._awoken && !mb._started) { mb._started = true; Call(mb, "Start"); }
            // FixedUpdate runs once per frame whatever dt is, and deltaTime reads fixedDeltaTime
            // inside it. Unity instead runs FixedUpdate as many times as fixed steps fit in the
            // elapsed time, which can be zero or several times a frame.
            foreach (var mb in Behaviours()) if (Live(mb) && mb._started) Call(mb, "FixedUpdate");
            Physics.CheckTriggers(touching);
            Time.inFixed = false;
            foreach (var mb in Behaviours()) if (Live(mb) && mb._started) Call(mb, "Update");
            foreach (var mb in Behaviours()) if (Live(mb)) RunInvokes(mb);
            foreach (var mb in Behaviours()) if (Live(mb)) RunCoroutines(mb);
            foreach (var mb in Behaviours()) if (Live(mb) && mb._started) Call(mb, "LateUpdate");
            Render();
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += dt) Step(dt);
        }

        /// <summary>The main camera's image effects, each given a temporary render texture.</summary>
        static void Render()
        {
            var camera = Camera.main;
            if (camera == null) return;
            var source = RenderTexture.GetTemporary(Screen.width, Screen.height, 0);
            // Only the main camera's image effects run, once a frame. Other cameras' OnRenderImage
            // never runs, unlike Unity, where every rendering camera calls its own.
            foreach (var mb in camera.GetComponents<MonoBehaviour>()) if (Live(mb) && mb._started) Call(mb, "OnRenderImage", new object[] { source, null }, false);
            RenderTexture.ReleaseTemporary(source);
        }

        static void EndOfFrame()
        {
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToList()) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
            if (pendingLoad is var (name, mode)) { pendingLoad = null; LoadNow(name, mode); }
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            for (int i = 0; i < mb._invokes.Count; i++)
            {
                var inv = mb._invokes[i];
                if (inv.at > Time.time + 1e-5f) continue;
                if (inv.repeat >= 0) mb._invokes[i] = (inv.name, inv.at + Math.Max(inv.repeat, 0.0001f), inv.repeat);
                else mb._invokes.RemoveAt(i--);
                Call(mb, inv.name);
                if (!Live(mb)) return;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = mb, methodName = name, root = routine };
            co.stack.Push(routine);
            mb._coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void RunCoroutines(MonoBehaviour mb)
        {
            foreach (var co in mb._coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitUntil > Time.time + 1e-5f) continue;
                // A coroutine started during Update that yields null is resumed again in this same
                // frame's pass, where Unity resumes it in the next frame.
                Advance(co);
            }
            mb._coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null; co.waitUntil = 0;
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case Coroutine c: co.waitFor = c; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    // Anything else yielded, null included, resumes at the next coroutine pass
                    // after Update. Unity's WaitForEndOfFrame and WaitForFixedUpdate get no timing
                    // of their own here.
                    default: return;
                }
            }
            co.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float at) => pendingDestroy.Add((obj, at));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject root)
            {
                // As in Unity, every OnDestroy of the subtree runs before any of it reads as destroyed.
                var tree = root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                foreach (var go in tree)
                {
                    bool live = go._scene != null && go.activeInHierarchy;
                    foreach (var c in go._components.ToArray()) if (c is MonoBehaviour mb) Kill(mb, live);
                }
                foreach (var go in tree)
                {
                    go._destroyed = true;
                    foreach (var c in go._components) c._destroyed = true;
                    objects.Remove(go);
                }
                root.transform.parent?._children.Remove(root.transform);
            }
            else if (obj is Component comp && !(obj is Transform))
            {
                if (comp is MonoBehaviour mb) Kill(mb, comp.gameObject._scene != null && comp.gameObject.activeInHierarchy);
                comp._destroyed = true;
                comp.gameObject._components.Remove(comp);
            }
            else obj._destroyed = true;
        }

        static void Kill(MonoBehaviour mb, bool live)
        {
            foreach (var co in mb._coroutines) co.done = true;
            mb._invokes.Clear();
            if (live && mb._awoken && mb.enabled) Call(mb, "OnDisable");
            if (mb._awoken) Call(mb, "OnDestroy");
        }

        // ---- scenes ----
        internal static void RequestLoad(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered"); return; }
            pendingLoad = (name, mode);
        }

        /// <summary>Loads a scene at once (the start program's first scene, tests).</summary>
        public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(name, out var builder)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            string old = ActiveScene;
            if (mode == LoadSceneMode.Single)
                foreach (var go in objects.Where(o => o._scene != DontDestroyScene && o._scene != null && o.transform.parent == null).ToList()) DestroyNow(go);
            string keep = ActiveScene;
            ActiveScene = name;
            Build(builder);
            if (mode == LoadSceneMode.Additive) { ActiveScene = keep; return; }
            SceneManager.RaiseActiveSceneChanged(old, name);
            // The number passed to OnLevelWasLoaded is the scene's place in registration order,
            // counted from 0, where Unity passes the scene's build index.
            foreach (var mb in Behaviours()) if (Live(mb)) Call(mb, "OnLevelWasLoaded", new object[] { SceneIndex(name) }, false);
        }

        internal static void Unload(string name)
        {
            foreach (var go in objects.Where(o => o._scene == name && o.transform.parent == null).ToList()) DestroyNow(go);
        }

        /// <summary>A prefab: an object kept out of the scene (no messages, not found), only cloned.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? (obj as Component).gameObject;
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject._scene = null; objects.Remove(t.gameObject); prefabs.Add(t.gameObject); }
            return obj;
        }

        internal static void BroadcastQuit()
        {
            // Unlike Unity, quitting destroys nothing: after OnApplicationQuit no OnDisable or
            // OnDestroy runs, and every object stays.
            foreach (var mb in Behaviours()) if (Live(mb)) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>The app going to the background and back (OnApplicationPause).</summary>
        public static void Pause(bool paused) => BroadcastAll("OnApplicationPause", paused);

        internal static void BroadcastAll(string message, object arg)
        {
            foreach (var mb in Behaviours()) if (Live(mb)) Call(mb, message, new[] { arg }, false);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(srcGo, parent, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            });
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, _activeSelf = src._activeSelf };
            Register(go);
            map[src] = go; map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in src._components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform._children) CloneTree(child.gameObject, go.transform, map);
            foreach (var c in go._components) ComponentAdded(c);
            return go;
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return o != null && map.TryGetValue(o, out var m) ? m : value;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                case object nested when nested.GetType().IsClass && !(nested is string) && nested.GetType().GetCustomAttribute<SerializableAttribute>() != null
                                        && !(nested is Delegate) && nested.GetType().GetConstructor(Type.EmptyTypes) != null:
                    // A nested serializable object is copied with the clone, its references remapped to the copy.
                    var clone = Activator.CreateInstance(nested.GetType());
                    CopyFields(nested, clone, map);
                    return clone;
                default: return value;
            }
        }
    }
}
