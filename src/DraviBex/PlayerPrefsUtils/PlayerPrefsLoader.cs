/*
 * Converts the app's PlayerPrefs to and from MessagePack bytes. PlayerPrefs cannot enumerate its
 * keys, so a static Android Java class lists them by type; each key is URL-unescaped and read back
 * through PlayerPrefs into one of three typed dictionaries. Restoring writes every entry with the
 * matching setter and then saves once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Xml.Serialization;
using MessagePack;

namespace DraviBex.PlayerPrefsUtils
{
    /// <summary>
    /// The Key numbers set each member's position in the serialized array, so renumbering them
    /// stops existing bytes from reading back correctly.
    /// </summary>
    [MessagePackObject]
    public class PlayerPrefsData
    {
        [Key(0)]
        public int Version = 1;
        [Key(1)]
        public Dictionary<string, int> Ints = new Dictionary<string, int>();
        [Key(2)]
        public Dictionary<string, string> Strings = new Dictionary<string, string>();
        [Key(3)]
        public Dictionary<string, float> Floats = new Dictionary<string, float>();
    }

    public static class PlayerPrefsLoader
    {
        public static byte[] PrefsToBytes()
        {
            PlayerPrefsData prefsData = PrefsToData();
            return MessagePackSerializer.Serialize(prefsData);
        }

        public static void BytesToPrefs(byte[] prefsDataSerialized)
        {
            PlayerPrefsData prefsData = MessagePackSerializer.Deserialize<PlayerPrefsData>(prefsDataSerialized);
            DataToPrefs(prefsData);
        }

        /// <summary>
        /// Dictionary.Add throws if two listed keys unescape to the same string. Values are read
        /// through PlayerPrefs using the unescaped key.
        /// </summary>
        public static PlayerPrefsData PrefsToData()
        {
            using AndroidJavaClass javaClass = new AndroidJavaClass("ru.torvatia.listplayerprefskeys.ListPlayerPrefsKeys");
            PlayerPrefsData prefsData = new PlayerPrefsData();
            string[] intKeys = javaClass.CallStatic<string[]>("GetKeys", "Integer");
            foreach (var key in intKeys)
            {
                string unescapedKey = WWW.UnEscapeURL(key);
                prefsData.Ints.Add(unescapedKey, PlayerPrefs.GetInt(unescapedKey));
            }

            string[] stringKeys = javaClass.CallStatic<string[]>("GetKeys", "String");
            foreach (var key in stringKeys)
            {
                var unescapedKey = WWW.UnEscapeURL(key);
                prefsData.Strings.Add(unescapedKey, PlayerPrefs.GetString(unescapedKey));
            }

            string[] floatKeys = javaClass.CallStatic<string[]>("GetKeys", "Float");
            foreach (var key in floatKeys)
            {
                var unescapedKey = WWW.UnEscapeURL(key);
                prefsData.Floats.Add(unescapedKey, PlayerPrefs.GetFloat(unescapedKey));
            }

            return prefsData;
        }

        /// <summary>
        /// Only sets keys; any local key absent from prefsData keeps its current value.
        /// </summary>
        public static void DataToPrefs(PlayerPrefsData prefsData)
        {
            foreach (var pair in prefsData.Ints)
            {
                PlayerPrefs.SetInt(pair.Key, pair.Value);
            }

            foreach (var pair in prefsData.Strings)
            {
                PlayerPrefs.SetString(pair.Key, pair.Value);
            }

            foreach (var pair in prefsData.Floats)
            {
                PlayerPrefs.SetFloat(pair.Key, pair.Value);
            }

            PlayerPrefs.Save();
        }
    }
}
