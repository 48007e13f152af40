using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed values over PlayerPrefs; long and bool are kept as strings and ints so that every value
/// stays visible to PlayerPrefs.Save, DeleteAll and the key listing of the cloud save.
/// </summary>
public static class PlayerPrefsExtended
{
    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

    public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }

    public static string GetString(string key) { return PlayerPrefs.GetString(key); }

    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

    public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }

    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

    public static long GetLong(string key)
    {
        long value;
        return long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

    public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) != 0; }

    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
}
