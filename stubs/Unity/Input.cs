// Stand-in for the Unity engine's Input and Physics. Input holds what the start program or a
// test sets; Physics answers ray, line and overlap queries against Sphere and Box colliders
// (boxes as world-aligned boxes) and sends OnTriggerEnter/Exit when colliders start and stop touching.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps key, axis, mouse and touch state that callers set, and answers Physics queries by
    /// going over the enabled colliders in the layer mask on every call. SetKey records a key in
    /// the pressed-down or released set only when its held state changes. EndFrame clears those two
    /// sets and Reset clears everything. CheckTriggers compares the touching pairs it finds with
    /// the set it is given, messages both colliders of each pair that started or stopped touching,
    /// and then replaces that set with the current pairs.
    /// </summary>
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2, Joystick1Button0 = 350 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static readonly bool[] mouse = new bool[3];
        public static string[] joystickNames = new string[0];

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) mouse[key - KeyCode.Mouse0] = pressed;
            // A key reports as pressed down, or as released, until EndFrame clears those sets,
            // whereas Unity reports GetKeyDown as true for one frame only.
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) => mouse[button] = pressed;
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { axes.Clear(); held.Clear(); down.Clear(); up.Clear(); touches.Clear(); Array.Clear(mouse); mousePosition = Centre; joystickNames = new string[0]; }

        /// <summary>
        /// An axis that was never set reads 0 here, where Unity throws an ArgumentException for an
        /// axis not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Takes KeyCode enum names with case ignored and gives false for an unknown name, while
        /// Unity takes its own key names such as "left shift" and throws an ArgumentException for
        /// an unknown one.
        /// </summary>
        public static bool GetKeyDown(string name) => Enum.TryParse<KeyCode>(name, true, out var k) && GetKeyDown(k);
        public static bool GetMouseButton(int button) => mouse[button];
        static Vector3 Centre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static Vector3 mousePosition { get; set; } = Centre;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static string[] GetJoystickNames() => joystickNames;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 Center => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, LocalCenter);
        internal virtual Vector3 LocalCenter => Vector3.zero;
        public Bounds bounds => new Bounds(Center, Extents * 2);
        /// <summary>Distance along the ray to where it enters this collider, or -1.</summary>
        internal virtual float Hit(Vector3 o, Vector3 d, out Vector3 normal)
        {
            var min = Center - Extents; var max = Center + Extents;
            normal = Vector3.zero;
            if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z) return -1;
            float tmin = 0, tmax = float.MaxValue; int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            if (axis >= 0) normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            else normal = -d;
            return tmin;
        }
        internal virtual bool Overlaps(Vector3 p, float r)
        {
            var c = Center; var e = Extents;
            var q = new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
            return (q - p).sqrMagnitude <= r * r;
        }
        internal bool Touches(Collider other) => other is SphereCollider s ? Overlaps(s.Center, s.Radius) :
            this is SphereCollider me ? other.Overlaps(me.Center, me.Radius) : BoxesTouch(other);
        bool BoxesTouch(Collider o)
        {
            Vector3 a = Center, b = o.Center, ea = Extents, eb = o.Extents;
            return Math.Abs(a.x - b.x) <= ea.x + eb.x && Math.Abs(a.y - b.y) <= ea.y + eb.y && Math.Abs(a.z - b.z) <= ea.z + eb.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 Extents => Vector3.Scale(size, transform.lossyScale) * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal float Radius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override Vector3 Extents => Vector3.one * Radius;
        internal override float Hit(Vector3 o, Vector3 d, out Vector3 normal)
        {
            var m = o - Center; float b = Vector3.Dot(m, d), c = m.sqrMagnitude - Radius * Radius;
            normal = Vector3.zero;
            if (c <= 0 || b > 0) return -1; // as in Unity, a ray from inside a collider does not hit it
            float disc = b * b - c;
            if (disc < 0) return -1;
            float t = Math.Max(0, -b - (float)Math.Sqrt(disc));
            normal = (o + d * t - Center).normalized;
            return t;
        }
        internal override bool Overlaps(Vector3 p, float r) => (p - Center).sqrMagnitude <= (r + Radius) * (r + Radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>
        /// useGravity starts false here, while Unity turns it on for a new Rigidbody.
        /// </summary>
        public bool useGravity { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static IEnumerable<Collider> Colliders(int layerMask) => Object.FindObjectsOfType<Collider>()
            .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (a == null || b == null) return;
            if (ignore) { Engine.ignored.Add((a, b)); Engine.ignored.Add((b, a)); }
            else { Engine.ignored.Remove((a, b)); Engine.ignored.Remove((b, a)); }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance; bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                // Trigger colliders never block these rays, while Unity hits them by default
                // because Physics.queriesHitTriggers starts true.
                if (c.isTrigger) continue;
                float t = c.Hit(origin, d, out var n);
                if (t >= 0 && t <= best) { best = t; found = true; hitInfo = new RaycastHit { collider = c, normal = n, point = origin + d * t, distance = t }; }
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.MaxValue, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, ~0);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();

        internal static void CheckTriggers(HashSet<(Collider, Collider)> touching)
        {
            var all = Colliders(~0).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs are tested even when neither collider has a Rigidbody, whereas Unity
                    // sends trigger events only when one of the two has one.
                    if (!(a.isTrigger || b.isTrigger) || a.transform.root == b.transform.root || Engine.ignored.Contains((a, b))) continue;
                    if (a.Touches(b)) now.Add((a, b));
                }
            // No OnTriggerStay is sent, unlike Unity, which sends it repeatedly while a pair stays
            // in contact.
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) { Send(p.Item1, "OnTriggerEnter", p.Item2); Send(p.Item2, "OnTriggerEnter", p.Item1); }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) { if (p.Item1 && p.Item2) { Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1); } }
            touching.Clear(); touching.UnionWith(now);
        }
        static void Send(Collider to, string message, Collider other)
        {
            if (!to) return;
            // Only active and enabled behaviours on the collider's own object get the message,
            // whereas Unity also sends trigger messages to disabled behaviours and to the object
            // that holds the attached Rigidbody.
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, message, new object[] { other }, false);
        }
    }
}
