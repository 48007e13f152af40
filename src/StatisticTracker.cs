/*
 * Keeps battle statistics as PlayerPrefs ints under keys prefixed "Statistic."; a missing key
 * reads as zero.
 */
using UnityEngine;

public class StatisticLabel
{
    public string _name;
    public float _value;
}

/// <summary>
/// The player's battle statistics, kept in prefs.
/// </summary>
public class StatisticTracker : MonoBehaviour
{
    public const string PREFIX = "Statistic.";

    public StatisticLabel GetLabel(string name)
    {
        return new StatisticLabel { _name = name, _value = PlayerPrefs.GetInt(PREFIX + name) };
    }

    public static void Add(string name, int value)
    {
        // Read, add, write: a stored 3 plus 2 saves 5; a negative value subtracts.
        PlayerPrefs.SetInt(PREFIX + name, PlayerPrefs.GetInt(PREFIX + name) + value);
    }
}
