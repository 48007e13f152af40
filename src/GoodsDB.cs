/*
 * Scene component holding the list of goods entries; it registers itself as the static Instance on
 * Awake so other code can look entries up by item id. Each entry has a name, id and description
 * plus one per-platform info object, each created empty by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoodsDB : MonoBehaviour
{
    public static GoodsDB Instance { get; set; }
    public List<GoodsDBItemInfo> items = new List<GoodsDBItemInfo>();

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Linear search that returns null when no entry matches and the first entry when ids repeat.
    /// </summary>
    public GoodsDBItemInfo GetByItemId(string itemId)
    {
        return items.FirstOrDefault(t => t.itemId == itemId);
    }
}

[Serializable]
public class GoodsDBItemInfoBase
{
    public string name = string.Empty;
    public string itemId = string.Empty;
    public string description = string.Empty;
}

[Serializable]
public class GoodsDBItemInfo : GoodsDBItemInfoBase
{
    public FBGoodsDBItemInfo fbItemInfo = new FBGoodsDBItemInfo();
    public MMGoodsDBItemInfo mmItemInfo = new MMGoodsDBItemInfo();
    public MobileGoodsDBItemInfo mobileItemInfo = new MobileGoodsDBItemInfo();
    public ODKGoodsDBItemInfo odkItemInfo = new ODKGoodsDBItemInfo();
    public OfflineGoodsDBItemInfo offlineItemInfo = new OfflineGoodsDBItemInfo();
    public VKGoodsDBItemInfo vkItemInfo = new VKGoodsDBItemInfo();
}
