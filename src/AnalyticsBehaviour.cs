/*
 * Keeps one persistent instance that forwards game events to GameAnalytics as design events. Awake
 * destroys any later duplicate, then subscribes to the Analytic event hooks, and OnDestroy
 * unsubscribes only on the kept instance. Hook events, level loads and button clicks all pass
 * through AddEvent, which joins the name and parameters into one colon-separated string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;

public class AnalyticsBehaviour : MonoBehaviour {

	public static AnalyticsBehaviour Instance;
	[Header("Enter analytics id here")]
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredString _analyticsId = "YOUR_ANALYTICS_PROJECT_ID";

	public const string ANALYTICS_KILL_EVENT = "Kill";
	public const string ANALYTICS_DEATH_EVENT = "Death";

	public const string ANALYTICS_LOAD_LEVEL_EVENT = "LoadLevel";
	public const string ANALYTICS_LEVEL_NAME_EVENT = "LevelName";

	public const string ANALYTICS_CLICK_BUTTON_EVENT = "ClickButton";
	public const string ANALYTICS_BUTTON_NAME_EVENT = "Name";

	void Awake () {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
		Analytic.SentEvent += OnSentEvent;
		Analytic.SentPayment += OnSentPayment;
	}

	void OnDestroy () {
		// A duplicate destroyed in Awake never subscribed, so it must leave the kept instance's
		// handlers in place.
		if (Instance != this)
			return;
		Analytic.SentEvent -= OnSentEvent;
		Analytic.SentPayment -= OnSentPayment;
	}

	void OnSentEvent(string eventName, Dictionary<string, string> parameters) {
		AddEvent(eventName, parameters.ToDictionary(x => x.Key, x => (object)x.Value));
	}

	void OnSentPayment(string currency, string itemType, int amount, double price, string itemId, string cartType) {
		// The key values themselves become the keys, so if two of currency, itemType and cartType
		// are equal, the initializer's Add throws.
		AddEvent("Payment", new Dictionary<string, object> { { currency, amount }, { itemType, itemId }, { cartType, price } });
	}

	void Start () {
		// The obscured value is converted to a plain string before the empty check, and Start
		// throws when it is empty.
		string analytics = _analyticsId;
		if (string.IsNullOrEmpty(analytics)) {
			throw new System.NullReferenceException("Please enter proejct id for analytics");
		}
	}

	/// <summary>
	/// Hands the event to the analytics service as a design event: its name, then each parameter.
	/// </summary>
	public void AddEvent(string eventName, IDictionary<string, object> paramsDictionary = null) {
		// For example, "LoadLevel" with LevelName=Forest becomes "LoadLevel:LevelName=Forest";
		// parameter order follows the dictionary's enumeration.
		var parts = new List<string> { eventName };
		if (paramsDictionary != null)
			parts.AddRange(paramsDictionary.Select(x => x.Key + "=" + x.Value));
		GameAnalytics.NewDesignEvent(string.Join(":", parts));
	}

	void OnLevelWasLoaded(int level) {
		Dictionary<string, object> loadLevelParams = new Dictionary<string, object>();
		loadLevelParams.Add(ANALYTICS_LEVEL_NAME_EVENT, Application.loadedLevelName);
		AddEvent(ANALYTICS_LOAD_LEVEL_EVENT, loadLevelParams);
	}
}
