using System;

[Serializable]
public class PremiumShopItem
{
    public string Name;

    /// <summary>
    /// How much the item gives: currency, or minutes of premium account.
    /// </summary>
    public int Count;
}

[Serializable]
public class PremiumPackagesItem
{
    public string Name;
}
