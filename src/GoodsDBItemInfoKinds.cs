/*
 * Serializable price records, one class per platform: four hold an int price, mobile a product id,
 * offline a gold amount.
 */
using System;

[Serializable]
public class VKGoodsDBItemInfo
{
    public int price;
}

[Serializable]
public class FBGoodsDBItemInfo
{
    public int price;
}

[Serializable]
public class MMGoodsDBItemInfo
{
    public int price;
}

[Serializable]
public class ODKGoodsDBItemInfo
{
    public int price;
}

[Serializable]
public class MobileGoodsDBItemInfo
{
    public string productId;
}

[Serializable]
public class OfflineGoodsDBItemInfo
{
    public int gold;
}
