using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's rank from experience, over the rank table in Resources/Ranks, and the older
/// version's profile queries over the current player data. One instance lives across scenes.
/// </summary>
public class BB_PlayerInfo : MonoBehaviour
{
    public static BB_PlayerInfo instance;

    public List<BB_Rank> _ranks = new List<BB_Rank>();

    public bool _needToresetProfile;

    private readonly Dictionary<int, Sprite> _rankIcons = new Dictionary<int, Sprite>();

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (_ranks == null || _ranks.Count == 0)
        {
            var table = Resources.Load<TextAsset>("Ranks");
            if (table != null)
                JsonUtility.FromJsonOverwrite(table.text, this);
        }
        _ranks.Sort((a, b) => a.rank.CompareTo(b.rank));
    }

    /// <summary>
    /// The highest rank whose threshold the experience reaches; the first rank below every threshold.
    /// </summary>
    public int RecalculateLevel(int expirience)
    {
        int level = _ranks.Count > 0 ? _ranks[0].rank : 0;
        foreach (var rank in _ranks)
        {
            if (expirience >= rank.rank_expiriences)
                level = rank.rank;
        }
        return level;
    }

    private BB_Rank GetRank(int level)
    {
        if (_ranks.Count == 0)
            return null;
        return _ranks.Find(x => x.rank == level) ?? (level < _ranks[0].rank ? _ranks[0] : _ranks[_ranks.Count - 1]);
    }

    public int GetRankExpiriences(int level)
    {
        var rank = GetRank(level);
        return rank != null ? rank.rank_expiriences : 0;
    }

    public int GetRankExpirincesNeed(int level)
    {
        return GetRankExpiriences(level);
    }

    /// <summary>
    /// The highest rank of the table.
    /// </summary>
    public int GetRankExpiriencesMax()
    {
        return _ranks.Count > 0 ? _ranks[_ranks.Count - 1].rank : 0;
    }

    public string GetRankDesc(int level)
    {
        var rank = GetRank(level);
        return rank != null ? rank.rank_desc : string.Empty;
    }

    public Sprite GetRankIconSprite(int level)
    {
        Sprite icon;
        if (!_rankIcons.TryGetValue(level, out icon))
        {
            var texture = new Texture2D(1, 1) { name = "rank_" + level };
            icon = Sprite.Create(texture, new Rect(0, 0, 1, 1), Vector2.zero, 100f);
            _rankIcons[level] = icon;
        }
        return icon;
    }

    private CurrencyBehaviour Currency
    {
        get { return FindObjectOfType<CurrencyBehaviour>(); }
    }

    public string GetName()
    {
        var playerName = FindObjectOfType<PlayerName>();
        return playerName != null ? playerName.Name : PhotonNetwork.playerName;
    }

    /// <summary>
    /// 0 the soft currency, 1 the hard one.
    /// </summary>
    public int GetMoney(int currencyIndex)
    {
        return Currency.GetCurency(currencyIndex == 0 ? CurrencyType.SOFT : CurrencyType.HARD).Value;
    }

    public int GetLevel()
    {
        return RecalculateLevel(Currency.GetCurency(CurrencyType.EXPIRIENCE).Value);
    }

    public int GetKills()
    {
        return PlayerPrefs.GetInt(StatisticTracker.PREFIX + "Kills");
    }

    /// <summary>
    /// True while the premium account's finish time is ahead of now.
    /// </summary>
    public bool GetVIPStatus()
    {
        return PlayerPrefsExtended.GetLong("PremiumFinishTime") > DateTime.Now.Ticks;
    }

    /// <summary>
    /// 0 when the item is not in the inventory, else its level.
    /// </summary>
    public int FindBuyedItem(string itemId)
    {
        var item = BB_LodoutData.instance != null ? BB_LodoutData.instance.inventory.GetPlayerItem(itemId) : null;
        return item != null ? (int)item.level : 0;
    }

    public int GetConsumables(int index)
    {
        var vehicle = GameMode.instance != null && GameMode.instance.GlobalPlayer != null ? GameMode.instance.GlobalPlayer.Vehicle : null;
        var consumables = vehicle != null ? vehicle.GetComponentsInChildren<BB_Consumable_Base>() : new BB_Consumable_Base[0];
        return index < consumables.Length ? consumables[index]._count : 0;
    }

    public GameObject GetGlobalPlayer()
    {
        return GameMode.instance != null && GameMode.instance.GlobalPlayer != null ? GameMode.instance.GlobalPlayer.gameObject : null;
    }
}
