/*
 * Pairs a currency type with its amount, held as an ObscuredInt.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class Currency
{
    public CurrencyType Type;

    public ObscuredInt Value;
}
