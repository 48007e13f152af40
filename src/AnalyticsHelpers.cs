/*
 * Turns game, menu and purchase events into named analytics events made of string key/value pairs.
 * Analytic builds one dictionary per event and hands it to whatever is subscribed to SentEvent.
 * AnalyticsHelpers keeps static match, menu and session state that other code updates, and stores
 * session, battle and first-purchase counters in PlayerPrefs. On pause and on quit it reports
 * session status, and it also reports an abandoned match if MatchStartTimeStamp is non-zero.
 * Purchases are sent both through Analytic and as a GameAnalytics business event that carries the
 * store receipt.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Each public method builds a new dictionary and raises SentEvent with a fixed event name. Nothing
/// is sent or queued here, so delivery depends entirely on the subscribers.
/// </summary>
public static class Analytic
{
    /// <summary>
    /// These are values that callers pass into the methods below, for example as abandonType or
    /// source, rather than parameter keys.
    /// </summary>
    public static class Additional
    {
        public static class Abandon
        {
            /// <summary>
            /// AnalyticsHelpers passes MINIMIZED from OnApplicationPause and CLOSE_GAME from
            /// OnApplicationQuit.
            /// </summary>
            public const string ABANDON_TYPE_CLOSE_GAME = "Close_game";
            public const string ABANDON_TYPE_QUIT_TO_MENU = "Quit_to_menu";
            public const string ABANDON_TYPE_MINIMIZED = "Minimized";
        }

        public static class CurrencyGainType
        {
            public const string GAIN_FROM_PURCHASE = "Purchase";
            public const string GAIN_FROM_REWARD = "Reward";
            public const string GAIN_FROM_ADS = "Ads";
            public const string GAIN_FROM_PROMO = "Promo";
            public const string GAIN_FROM_DAILY = "Daily";
            public const string GAIN_FROM_LOAD = "Loading";
        }

        public static class PremiumShopTransfer
        {
            public const string TRANSFER_SOFT = "Buy_for_soft_click";
            public const string TRANSFER_HARD = "Buy_for_hard_click";
            public const string TRANSFER_MENU = "From_menu_click";
        }

        public static class PurchaseType
        {
            public const string PURCHASE_PACKAGE = "Package";
            public const string PURCHASE_OFFER = "Special_offer";
        }
    }

    /// <summary>
    /// This class is private, so only Analytic's own methods can choose an event name.
    /// </summary>
    private static class Events
    {
        public const string BATTLE_START = "Battle_Start";
        public const string IN_MATCH_KILL = "In_match_kill";
        public const string MATCH_ABANDONED = "Match_abandoned";
        public const string SESSION_STATUS = "Session_Status";
        public const string CURRENCY_GAIN = "Currency_Gain";
        public const string CURRENCY_SPENT = "Currency_Spent";
        public const string IN_APP_PURCHASE = "In_App_Purchase";
        public const string FIRST_IN_APP_PURCHASE = "First_In_App_Purchase";
        public const string PREMIUM_SHOP_CLICK = "Premium_shop_click";
        public const string SHOP_ITEM_CLICK = "Shop_item_click";
        public const string SCREEN_VISITED = "Screen_visited";
        public const string TIME_TO_LOAD_MENU = "Time_to_load_menu";
        public const string DISCONNECT = "Disconnect";
    }

    /// <summary>
    /// These are the dictionary keys that subscribers receive, sent exactly as written here.
    /// </summary>
    private static class Params
    {
        public const string PLANE_TYPE = "Plane_type";
        public const string WEAPON_TYPE = "Weapon_type";
        public const string GAME_MODE = "Game_mode";
        public const string SESSION_NUMBER = "Session_number";
        public const string PRIMARY_WEAPON_TYPE = "Primary_Weapon_type";
        public const string SECONDARY_WEAPON_TYPE = "Secondary_Weapon_type";
        public const string KILLER_PLANE_TYPE = "Killer_Plane_type";
        public const string KILLER_WEAPON_TYPE = "Killer_Weapon_type";
        public const string DISTANCE_TO_TARGET = "Distance_to_target";
        public const string VICTIM_SHIP_TYPE = "Victim_ship_type";
        public const string PLAYER_LVL = "Player_lvl";
        public const string PLAYERS_IN_MATCH = "Players_in_match";
        public const string MATCH_TIME = "Match_time";
        public const string ABANDON_TYPE = "abandon_type";
        public const string KILLS = "Kills";
        public const string DEATHS = "Deaths";
        public const string SESSION_LENGTH = "Session_length";
        public const string LAST_MENU = "Last_menu";
        public const string SILVER_BALANCE = "Silver_balance";
        public const string GOLD_BALANCE = "Gold_balance";
        public const string MATCHES_PER_SESSION = "Matches_per_session";
        public const string MATCHES_TOTAL = "Matches_total";
        public const string RECENT_WINRATE = "Recent_winrate";
        public const string CURRENCY_TYPE = "Currency_type";
        public const string AMOUNT = "Amount";
        public const string ITEM_ID = "Item_id";
        public const string PRODUCT_ID = "Product_id";
        public const string PRODUCT_FAMILY = "Product_family";
        public const string PURCHASE_CART = "Purchase_cart";
        public const string PURCHASE_VALUE = "Purchase_value";
        public const string SCREEN_ID = "Screen_id";
        public const string SPENT_TIME = "SpentTime";
        public const string SOURCE = "Source";
    }

    public static event Action<string, Dictionary<string, string>> SentEvent;
    public static event Action<string, string, int, double, string, string> SentPayment;

    public static void BattleStart(string planeType, string gameMode, string sessionNumber, string primaryWeaponType, string secondaryWeaponType)
    {
        // A collection initializer calls Add, so a key repeated in one initializer would throw
        // ArgumentException. Null values are allowed because only keys are checked.
        var parameters = new Dictionary<string, string>
        {
            {Params.PLANE_TYPE, planeType},
            {Params.GAME_MODE, gameMode},
            {Params.SESSION_NUMBER, sessionNumber},
            {Params.PRIMARY_WEAPON_TYPE, primaryWeaponType},
            {Params.SECONDARY_WEAPON_TYPE, secondaryWeaponType}
        };

        // An event with no handlers is null, and invoking it would throw. In that case the
        // dictionary built above is simply discarded.
        if(SentEvent == null) return;
        SentEvent(Events.BATTLE_START, parameters);
    }

    public static void InMatchKill(string killerPlaneType, string killerWeaponType, string gameMode, string distanceToTarget,
        string victimShipType, string playerLvl, string playersInMatch)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.KILLER_PLANE_TYPE, killerPlaneType},
            {Params.KILLER_WEAPON_TYPE, killerWeaponType},
            {Params.GAME_MODE, gameMode},
            {Params.DISTANCE_TO_TARGET, distanceToTarget},
            {Params.VICTIM_SHIP_TYPE, victimShipType},
            {Params.PLAYER_LVL, playerLvl},
            {Params.PLAYERS_IN_MATCH, playersInMatch },
        };

        if(SentEvent == null) return;
        SentEvent(Events.IN_MATCH_KILL, parameters);
    }

    //matchTime, abandonType, kills, deaths, gameMode, playersInMatch, planeType, primaryWeaponType, secondaryWeaponType
    public static void MatchAbandoned(string matchTime, string abandonType, string kills, string deaths, string gameMode,
        string playersInMatch, string planeType, string primaryWeaponType, string secondaryWeaponType)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.MATCH_TIME, matchTime},
            {Params.ABANDON_TYPE, abandonType},
            {Params.KILLS, kills},
            {Params.DEATHS, deaths},
            {Params.GAME_MODE, gameMode},
            {Params.PLAYERS_IN_MATCH, playersInMatch},
            {Params.PLANE_TYPE, planeType},
            {Params.PRIMARY_WEAPON_TYPE, primaryWeaponType},
            {Params.SECONDARY_WEAPON_TYPE, secondaryWeaponType}
        };

        if (SentEvent == null) return;
        SentEvent(Events.MATCH_ABANDONED, parameters);
    }
    //sessionLength, lastMenu, silverBalance, goldBalance, matchesPerSession, matchesTotal, sessionNumber
    public static void SessionStatus(string sessionLength, string lastMenu, string silverBalance, string goldBalance,
        string matchesPerSession, string matchesTotal, string sessionNumber)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.SESSION_LENGTH, sessionLength},
            {Params.LAST_MENU, lastMenu},
            {Params.SILVER_BALANCE, silverBalance},
            {Params.GOLD_BALANCE, goldBalance},
            {Params.MATCHES_PER_SESSION, matchesPerSession},
            {Params.MATCHES_TOTAL, matchesTotal},
            {Params.SESSION_NUMBER, sessionNumber}
        };

        if (SentEvent == null) return;
        SentEvent(Events.SESSION_STATUS, parameters);
    }

    public static void CurrencyGain(string currencyType, string source, string amount)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.CURRENCY_TYPE, currencyType},
            {Params.SOURCE, source},
            {Params.AMOUNT, amount}
        };

        if (SentEvent == null) return;
        SentEvent(Events.CURRENCY_GAIN, parameters);
    }

    public static void CurrencySpent(string currencyType, string source, string itemId, string amount, string sessionNumber)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.CURRENCY_TYPE, currencyType},
            {Params.SOURCE, source},
            {Params.ITEM_ID, itemId},
            {Params.AMOUNT, amount},
            {Params.SESSION_NUMBER, sessionNumber}
        };

        if (SentEvent == null) return;
        SentEvent(Events.CURRENCY_SPENT, parameters);
    }

    public static void InAppPurchase(string productId, string productFamily, string purchaseCart, string sessionNumber)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.PRODUCT_ID, productId},
            {Params.PRODUCT_FAMILY, productFamily},
            {Params.PURCHASE_CART, purchaseCart},
            {Params.SESSION_NUMBER, sessionNumber}
        };

        if (SentEvent == null) return;
        SentEvent(Events.IN_APP_PURCHASE, parameters);
    }
    //productId, purchaseValue, productFamily, purchaseCart, sessionNumber, silverBalance, goldBalance
    public static void FirstInAppPurchase(string productId, string purchaseValue, string productFamily, string purchaseCart,
        string sessionNumber, string silverBalance, string goldBalance)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.PRODUCT_ID, productId},
            {Params.PURCHASE_VALUE, purchaseValue},
            {Params.PRODUCT_FAMILY, productFamily},
            {Params.PURCHASE_CART, purchaseCart},
            {Params.SESSION_NUMBER, sessionNumber},
            {Params.SILVER_BALANCE, silverBalance},
            {Params.GOLD_BALANCE, goldBalance}
        };

        if (SentEvent == null) return;
        SentEvent(Events.FIRST_IN_APP_PURCHASE, parameters);
    }
    //source, sessionNumber
    public static void PremiumShopClick(string source, string sessionNumber)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.SOURCE, source },
            {Params.SESSION_NUMBER, sessionNumber}
        };

        if (SentEvent == null) return;
        SentEvent(Events.PREMIUM_SHOP_CLICK, parameters);
    }

    public static void ShopItemClick(string itemId, string source, string sessionNumber)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.ITEM_ID, itemId},
            {Params.SOURCE, source },
            {Params.SESSION_NUMBER, sessionNumber}
        };

        if (SentEvent == null) return;
        SentEvent(Events.SHOP_ITEM_CLICK, parameters);
    }

    public static void ScreenVisited(string screenId, string spentTime, string sessionNumber)
    {
        var parameters = new Dictionary<string, string>
        {
            {Params.SCREEN_ID, screenId},
            {Params.SPENT_TIME, spentTime },
            {Params.SESSION_NUMBER, sessionNumber}
        };

        if (SentEvent == null) return;
        SentEvent(Events.SCREEN_VISITED, parameters);
    }

    public static void TimeToLoadMenu(string spentTime)
    {
        var parameters = new Dictionary<string, string>
        {
           {Params.SPENT_TIME, spentTime}
        };

        if (SentEvent == null) return;
        SentEvent(Events.TIME_TO_LOAD_MENU, parameters);
    }

    public static void Disconnect(string source)
    {
        var parameters = new Dictionary<string, string>
        {
             {Params.SOURCE, source}
        };

        if (SentEvent == null) return;
        SentEvent(Events.DISCONNECT, parameters);
    }
}

/// <summary>
/// Most state here is static, so other code reads and writes Kills, Deaths and MatchStartTimeStamp
/// directly. The scene instance only supplies Start and the application pause and quit callbacks.
/// </summary>
public class AnalyticsHelpers : MonoBehaviour
{
	//current game mode
	public static GameTypeMode CurrentGameMode;
	//start timestamp
	public static float MatchStartTimeStamp = 0;
	//kills counter
	public static int Kills = 0;
	/// <summary>
	/// Deaths is reset to 0 together with Kills each time TrackQuitFromBattle reports a match.
	/// </summary>
	public static int Deaths = 0;
	//last track menu item(like Vehicle/Modules/SecondaryWeaponry)
	public static string LastTransferToPremiumShop;
    //sessions count name for playersPrefs
    private const string SESSION_NUMBER_NAME = "sessions_count";
    /// <summary>
    /// This holds the stored count as it was read before Start incremented it. A device's first run
    /// therefore reports session 0, and the next run reports 1.
    /// </summary>
    public static int SessionNumber = 0;
    //total battles name for player prefs
    private const string BATTLES_TOTAL_NAME = "battles_total";
    //total battles counter
    private static int _battlesTotal = 0;
    //per session battles counter
    private static int _battlesPerSession = 0;

    //was first purchase name for player prefs
    private const string WAS_FIRST_PURCHASE_NAME = "was_first_purchase";

	//tracked parameters:
	private static MainMenuUiState.UserInterfaceState _menuOpened;
	/// <summary>
	/// _menuLeft holds the screen that was open before the last ChangeMenu call, and it is the one
	/// that gets reported.
	/// </summary>
	private static MainMenuUiState.UserInterfaceState _menuLeft;
	/// <summary>
	/// Set from Time.time in Start. It is the base for both the menu load time and the session
	/// length.
	/// </summary>
	private static float _gameStartedTimeStamp;
	/// <summary>
	/// This stays 0 until the first ChangeMenu call, so the first report measures time from the
	/// start of the game clock.
	/// </summary>
	private static float _menuOpenedTimeStamp;
	/// <summary>
	/// Static and never reset, so the menu load time is sent at most once per process.
	/// </summary>
	private static bool _isLoadingTracked;


	/// <summary>
	/// The order matters: the stored count is read first and then count + 1 is written, so
	/// SessionNumber keeps the number of the current session.
	/// </summary>
	void Start ()
	{
		_gameStartedTimeStamp = Time.time;
        SessionNumber = PlayerPrefs.GetInt(SESSION_NUMBER_NAME, 0);
        _battlesTotal = PlayerPrefs.GetInt(BATTLES_TOTAL_NAME, 0);
        PlayerPrefs.SetInt(SESSION_NUMBER_NAME, SessionNumber + 1);
        // A userPurchaseGroup of 0 maps to "ExperimentGroupA" and any other value maps to
        // "ExperimentGroupB". BillingManager.instance must already exist when Start runs.
        GameAnalytics.SetCustomDimension01(BillingManager.instance.userPurchaseGroup == 0 ? "ExperimentGroupA" : "ExperimentGroupB");
    }

    /// <summary>
    /// Only the total is written to PlayerPrefs. The per-session counter lives in memory, so it
    /// starts again at 0 in each process.
    /// </summary>
    public static void AddBattle()
    {
        _battlesPerSession++;
        _battlesTotal++;
        PlayerPrefs.SetInt(BATTLES_TOTAL_NAME, _battlesTotal);
    }

	/// <summary>
	/// Match time is measured in seconds of Time.time; a match started at 100 and left at 250
	/// reports "150". Setting MatchStartTimeStamp back to 0 afterwards marks that no match is in
	/// progress, which is what the pause and quit handlers check.
	/// </summary>
	public static void TrackQuitFromBattle(string abandonType)
	{
        var playerData = GetPlayerData();
        var allPlayersInMatch = CalculateAllPlayersOrAi();
		// The tuple order is plane, primary, secondary, which matches the order of the last three
		// parameters.
		Analytic.MatchAbandoned((Time.time - MatchStartTimeStamp).ToString(), abandonType, Kills.ToString(), Deaths.ToString(),
            CurrentGameMode.ToString(), allPlayersInMatch.ToString(), playerData.Item1, playerData.Item2, playerData.Item3);
		MatchStartTimeStamp = 0;
		Kills = 0;
        Deaths = 0;
	}
    //track screen change
	public static void ChangeMenu(MainMenuUiState.UserInterfaceState menu, float timeStamp)
	{
		_menuLeft = _menuOpened;
		_menuOpened = menu;
		Analytic.ScreenVisited(_menuLeft.ToString(), (timeStamp - _menuOpenedTimeStamp).ToString(), SessionNumber.ToString());
		_menuOpenedTimeStamp = timeStamp;

		// The load time is sent only for the first Loading to MainMenu transition. If Start ran at
		// 0.3 and this call passes 8.3, "8" is sent.
		if (_isLoadingTracked || _menuLeft != MainMenuUiState.UserInterfaceState.Loading ||
		    _menuOpened != MainMenuUiState.UserInterfaceState.MainMenu) return;

		_isLoadingTracked = true;
		Analytic.TimeToLoadMenu((timeStamp - _gameStartedTimeStamp).ToString());
	}
    //get all players\AI
    public static int CalculateAllPlayersOrAi()
    {
        // Counts the active scene objects that carry each component and returns their sum. This
        // call searches the whole scene each time it runs.
        int players = FindObjectsOfType<VehShip>().Length;
        int ai = FindObjectsOfType<BoatAritifitialInteligence>().Length;

        return ai + players;
    }
    //return equip planeName, primaryWeaponName, secondaryWeaponName
    public static Tuple<string, string, string> GetPlayerData()
    {
        // Requires BB_LodoutData.instance and its ship, primary and secondary objects to be set,
        // and each of them to carry a BB_Item.
        var loadoutData = BB_LodoutData.instance;
        var planeName = loadoutData.ship.GetComponent<BB_Item>().itemId;
        var secondaryWeaponName = loadoutData.secondaryWeapon.GetComponent<BB_Item>().itemId;
        var primaryWeaponName = loadoutData.primaryWeapon.GetComponent<BB_Item>().itemId;
        return new Tuple<string, string, string>(planeName, primaryWeaponName, secondaryWeaponName);
    }

    /// <summary>
    /// The purchase cart is the name of the screen currently open. The in-app event is raised
    /// before any receipt handling.
    /// </summary>
    public static void Purchased(string itemId, string group, int cost, string currencyCode, Product product)
    {
        Analytic.InAppPurchase(itemId, group, _menuOpened.ToString(), SessionNumber.ToString());
        var receiptData = GetReceiptData(product.receipt);
        // The localized price is turned into minor units with rounding; for example, 4.99 becomes
        // 499. Rounding keeps a value such as 498.9999 from truncating to 498.
        var priceDecimal = Convert.ToDouble(product.metadata.localizedPrice);
        var price = (int)Math.Round(priceDecimal * 100);

        // GetReceiptData returns null when the payload lacks json or signature. Indexing that null
        // throws, and the catch swallows it so logging and the first-purchase check still run.
        try
        {
            GameAnalytics.NewBusinessEventGooglePlay(currencyCode, price, group, itemId, _menuOpened.ToString(),
                (string)receiptData["json"], (string)receiptData["signature"]);
        }
        catch (Exception)
        {
            //ignored
        }
        
        Debug.Log("[GameAnalytics]: " +
                  string.Format("{0}: {1}\n", "currencyCode", currencyCode) +
                  string.Format("{0}: {1}\n", "cost", cost) +
                  string.Format("{0}: {1}\n", "group", group) +
                  string.Format("{0}: {1}\n", "itemId", itemId) +
                  string.Format("{0}: {1}\n", "ToString", _menuOpened.ToString()));

        // The PlayerPrefs flag limits FirstInAppPurchase to a single report per stored profile. It
        // is set before the balances are read.
        if (PlayerPrefs.GetInt(WAS_FIRST_PURCHASE_NAME, 0) != 0) return;

        PlayerPrefs.SetInt(WAS_FIRST_PURCHASE_NAME, 1);
        var currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
        ObscuredInt softBalance = currencyBehaviour.GetCurency(CurrencyType.SOFT).Value;
        ObscuredInt hardBalance = currencyBehaviour.GetCurency(CurrencyType.HARD).Value;
        // The purchase value sent here is the cost argument, not the localized price in minor
        // units used above.
        Analytic.FirstInAppPurchase(itemId, cost.ToString(), group, _menuOpened.ToString(), SessionNumber.ToString(),
            softBalance.ToString(), hardBalance.ToString());
    }

    /// <summary>
    /// The receipt is a JSON object whose "Payload" field is itself a JSON string, so it is decoded
    /// twice. The inner dictionary is returned only if it has both "json" and "signature";
    /// otherwise null is returned.
    /// </summary>
    private static Dictionary<string, object> GetReceiptData(string receipt)
    {
        var wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
        if (wrapper == null) return null;
        var payload = (Dictionary<string, object>)MiniJson.JsonDecode((string)wrapper["Payload"]);
        if (payload == null || !payload.ContainsKey("json") || !payload.ContainsKey("signature")) return null;
        return payload;
    }

    /// <summary>
    /// Session length is Time.time since Start. The last menu is whichever screen is open at the
    /// moment of the call.
    /// </summary>
    private static void SendSessionStatus()
	{
        var currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
        ObscuredInt softBalance = currencyBehaviour.GetCurency(CurrencyType.SOFT).Value;
        ObscuredInt hardBalance = currencyBehaviour.GetCurency(CurrencyType.HARD).Value;
        
		Analytic.SessionStatus((Time.time - _gameStartedTimeStamp).ToString(), _menuOpened.ToString(), softBalance.ToString(),
            hardBalance.ToString(), _battlesPerSession.ToString(),_battlesTotal.ToString(), SessionNumber.ToString());
	}

	/// <summary>
	/// This runs only when the app is paused; resuming, with pauseStatus false, reports nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus) return;
		SendSessionStatus();
		// A non-zero timestamp means a match is running. TrackQuitFromBattle zeroes it, so a quit
		// that follows a pause does not report the same match again.
		if (MatchStartTimeStamp != 0)
		TrackQuitFromBattle(Analytic.Additional.Abandon.ABANDON_TYPE_MINIMIZED);
	}

	/// <summary>
	/// Sends the same session status and abandon report as a pause, but tags the match with
	/// CLOSE_GAME.
	/// </summary>
	void OnApplicationQuit()
	{
		SendSessionStatus();
		if (MatchStartTimeStamp != 0)
		TrackQuitFromBattle(Analytic.Additional.Abandon.ABANDON_TYPE_CLOSE_GAME);
    }

	/// <summary>
	/// The disconnect source is the name of the screen open when it happened.
	/// </summary>
	public static void Disconnect()
	{
		Analytic.Disconnect(_menuOpened.ToString());
	}
}
