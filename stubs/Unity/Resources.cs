// Stand-in for the Unity engine's Resources and JsonUtility. Resources.Load reads the game's
// Resources folder copied beside the program: a .txt as a TextAsset, a ScriptableObject or a
// component's data from a .json read through JsonUtility, a Sprite or Texture as a blank placeholder.
// JsonUtility follows Unity's rules: public and [SerializeField] fields, [NonSerialized] skipped,
// enums as numbers, nested [Serializable] classes, lists and arrays; an Object field is written
// as its name and read back as a blank placeholder of its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var hit)) return hit;
            string file = Path.Combine(Folder, path);
            Object result = null;
            if (type == typeof(TextAsset) && File.Exists(file + ".txt")) result = new TextAsset(File.ReadAllText(file + ".txt"));
            else if ((type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type)) && File.Exists(file + ".png")) result = Placeholder(type, Path.GetFileName(path));
            else if (File.Exists(file + ".json"))
            {
                string json = File.ReadAllText(file + ".json");
                if (typeof(Component).IsAssignableFrom(type))
                {
                    var go = Engine.Prefab(new GameObject(Path.GetFileName(path)));
                    var c = go.AddComponent(type);
                    JsonUtility.FromJsonOverwrite(json, c);
                    result = c;
                }
                else
                {
                    result = (Object)Activator.CreateInstance(type, true);
                    JsonUtility.FromJsonOverwrite(json, result);
                }
                result.name = Path.GetFileName(path);
            }
            if (result != null) cache[(path, type)] = result;
            return result;
        }

        internal static Object Placeholder(Type type, string name)
        {
            // Unity loads the real image; this stub returns a blank 1×1 texture or sprite that is
            // named after the file.
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero, 100);
            var o = type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// Unity also returns loaded assets such as textures and materials; this stub returns only
        /// game objects and their components.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = Engine.AllObjects().SelectMany(go => type.IsAssignableFrom(typeof(GameObject)) ? new Object[] { go } : go._components.Where(type.IsInstanceOfType).ToArray()).ToList();
            var result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj).ToJsonString();
        /// <summary>
        /// Unity indents the output when prettyPrint is true; this stub ignores the flag and always
        /// writes compact JSON.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => ToJson(obj);
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // Unity throws when T derives from MonoBehaviour or ScriptableObject; this stub
            // creates the instance and fills it.
            object target = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, target);
            return (T)target;
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            if (JsonNode.Parse(json) is JsonObject o) Fill(o, target);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(x => x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).Where(Engine.Serialized);
        }

        static JsonNode Write(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case int or long or short or byte or uint or ulong: return JsonValue.Create(Convert.ToInt64(v));
                case Object o: return JsonValue.Create(o ? o.name : "");
                case IList list:
                    var arr = new JsonArray();
                    foreach (var item in list) arr.Add(Write(item));
                    return arr;
                default:
                    var obj = new JsonObject();
                    foreach (var f in Fields(v.GetType())) obj[f.Name] = Write(f.GetValue(v));
                    return obj;
            }
        }

        static void Fill(JsonObject o, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (o.TryGetPropertyValue(f.Name, out var node))
                    f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
        }

        static object Read(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node.ToString();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type)) { var n = node.ToString(); return n == "" ? null : Resources.Placeholder(type, n); }
            if (type.IsArray)
            {
                var items = node.AsArray().Select(x => Read(x, type.GetElementType(), null)).ToArray();
                var arr = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in node.AsArray()) list.Add(Read(x, type.GetGenericArguments()[0], null));
                return list;
            }
            var target = existing ?? Activator.CreateInstance(type, true);
            if (node is JsonObject jo) Fill(jo, target);
            return target;
        }
    }
}
