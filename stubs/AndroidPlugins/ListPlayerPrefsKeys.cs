// Stand-in for the Android plug-in ru.torvatia.listplayerprefskeys.ListPlayerPrefsKeys: GetKeys(kind)
// lists the PlayerPrefs keys of one kind ("Integer", "String", "Float"), URL-escaped as the plug-in does.
using System.Linq;
using UnityEngine;

namespace AndroidPlugins
{
    public static class ListPlayerPrefsKeys
    {
        public const string ClassName = "ru.torvatia.listplayerprefskeys.ListPlayerPrefsKeys";
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() => AndroidJavaObject.Classes[ClassName] = (method, args) =>
            method == "GetKeys" ? PlayerPrefs.KeysOfKind((string)args[0]).Select(System.Uri.EscapeDataString).ToArray() : null;
    }
}
