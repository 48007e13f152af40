/*
 * Keeps the player's currency amounts, loading each type from prefs on first request and writing
 * it back on every change. Every read and write goes through GetCurency, so the cached object and
 * the saved value stay in step.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's currencies, each kept through ObscuredPrefs under "Currency." + type.
/// </summary>
public class CurrencyBehaviour : MonoBehaviour
{
    private const string CURRENCY_PREFIX = "Currency.";

    private readonly Dictionary<CurrencyType, Currency> _currencies = new Dictionary<CurrencyType, Currency>();

    /// <summary>
    /// The first call per type reads the saved value and caches the object; later calls return that
    /// same object, so changes made through it persist.
    /// </summary>
    public Currency GetCurency(CurrencyType type)
    {
        Currency currency;
        if (!_currencies.TryGetValue(type, out currency))
        {
            currency = new Currency { Type = type, Value = ObscuredPrefs.GetInt(CURRENCY_PREFIX + type) };
            _currencies[type] = currency;
        }
        return currency;
    }

    public void AddCurrency(CurrencyType type, int value)
    {
        // No range check: a negative value lowers the amount, and the result is saved at once.
        var currency = GetCurency(type);
        currency.Value = currency.Value + value;
        Save(currency);
    }

    public bool HaveMoneyForCost(CurrencyType type, int cost)
    {
        // Equal counts as enough: an amount of 100 covers a cost of 100.
        return GetCurency(type).Value >= cost;
    }

    /// <summary>
    /// Spends nothing when the cost is more than the player has.
    /// </summary>
    public void SpendCurrency(CurrencyType type, int cost, string itemId, string itemType)
    {
        if (!HaveMoneyForCost(type, cost))
        {
            Debug.LogWarning("Not enough " + type + " for " + itemId);
            return;
        }
        // With 250 held and a cost of 100, the amount becomes 150 and is saved.
        var currency = GetCurency(type);
        currency.Value = currency.Value - cost;
        Save(currency);
        Debug.Log("Spent " + cost + " " + type + " on " + itemType + " " + itemId);
    }

    private void Save(Currency currency)
    {
        // The key is the prefix plus the enum name, such as "Currency.HARD".
        ObscuredPrefs.SetInt(CURRENCY_PREFIX + currency.Type, currency.Value);
        PlayerPrefs.Save();
    }
}
