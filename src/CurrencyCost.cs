/*
 * A serializable price: a currency type and an amount held as ObscuredInt.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class CurrencyCost
{
    public CurrencyType Type;

    public ObscuredInt Cost;
}
