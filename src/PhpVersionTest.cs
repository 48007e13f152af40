using System.Linq;
using UnityEngine;
using ProfileBackend;

/// <summary>
/// The older version's profile backend client: nicks, money and the premium account.
/// </summary>
public class PhpVersionTest : MonoBehaviour
{
    public static PhpVersionTest I;

    public bool profile_loaded;
    public bool profile_isRegistred;
    public string FindResponce = string.Empty;

    public string Nick { get; private set; }
    public ProfileBackendServer.Profile Profile { get; private set; }

    private ProfileBackendServer _server;

    void Awake()
    {
        I = this;
        GlobalSettings.DatabaseMode = DatabaseMode.PHP;
        _server = ProfileBackendServer.Connect();
        PushMoney();
        GetProfile();
    }

    private string Uid
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    /// <summary>
    /// FindResponce is "" while waiting, then "founded" when the nick is taken, else "free".
    /// </summary>
    public void FindPlayer(string name)
    {
        FindResponce = string.Empty;
        FindResponce = _server.NickTaken(name, Uid) ? "founded" : "free";
    }

    public void SetNick(string name)
    {
        Nick = name;
        _server.SetNick(Uid, name);
        profile_isRegistred = !string.IsNullOrEmpty(name);
        if (profile_isRegistred)
        {
            var playerName = FindObjectOfType<PlayerName>();
            if (playerName != null)
                playerName.SetName(name);
        }
    }

    public void GetProfile()
    {
        Profile = _server.GetProfile(Uid);
        Nick = Profile.nick;
        profile_isRegistred = !string.IsNullOrEmpty(Nick);
        profile_loaded = true;
        Kostyl.profile_from_json.uid = Uid;
        Kostyl.leads_from_json = _server.Leaders(100).Select(x => new LeadsFromServer
        {
            user_id = x.uid, nick = x.nick, frags = x.frags.ToString(), fleet = string.Empty,
            status_vip = x.premiumFinish > System.DateTime.Now.Ticks ? "1" : "0"
        }).ToArray();
        var currency = FindObjectOfType<CurrencyBehaviour>();
        if (currency != null)
        {
            Sync(currency, CurrencyType.SOFT, Profile.money);
            Sync(currency, CurrencyType.HARD, Profile.gold);
        }
        if (BB_RequestOperator.instance != null)
            BB_RequestOperator.instance.EndOperator();
    }

    private static void Sync(CurrencyBehaviour currency, CurrencyType type, int value)
    {
        int delta = value - currency.GetCurency(type).Value;
        if (delta != 0)
            currency.AddCurrency(type, delta);
    }

    private void PushMoney()
    {
        var currency = FindObjectOfType<CurrencyBehaviour>();
        if (currency != null)
            _server.SetMoney(Uid, currency.GetCurency(CurrencyType.SOFT).Value, currency.GetCurency(CurrencyType.HARD).Value,
                BB_PlayerInfo.instance != null ? BB_PlayerInfo.instance.GetKills() : 0);
    }

    /// <summary>
    /// Buys the premium account for the price in gold, refused when the gold is short.
    /// </summary>
    public void SetPremium(int price)
    {
        PushMoney();
        if (_server.BuyPremium(Uid, price, System.DateTime.Now.AddDays(30).Ticks))
            PlayerPrefsExtended.SetLong("PremiumFinishTime", _server.GetProfile(Uid).premiumFinish);
        GetProfile();
    }

    /// <summary>
    /// Adds to money and from to gold (a negative from spends gold), refused when the gold is short.
    /// </summary>
    public void ConvertMoney(int to, int from)
    {
        PushMoney();
        _server.Convert(Uid, to, from);
        GetProfile();
    }
}
