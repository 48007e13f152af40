using System.Collections;
using System.Collections.Generic;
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

	/// <summary>
	/// Keeps a single instance across scenes; duplicates destroy themselves.
	/// </summary>
	void Awake () {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		string analytics = _analyticsId;
		// Reads the obscured id as plain text; an empty id throws at startup.
		if (string.IsNullOrEmpty(analytics)) {
			throw new System.NullReferenceException("Please enter proejct id for analytics");
		}
	}

	public void AddEvent(string eventName, IDictionary<string, object> paramsDictionary = null) {
	}

	/// <summary>
	/// Sends a LoadLevel event carrying the scene name each time a scene finishes loading.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		Dictionary<string, object> loadLevelParams = new Dictionary<string, object>();
		loadLevelParams.Add(ANALYTICS_LEVEL_NAME_EVENT, Application.loadedLevelName);
		AddEvent(ANALYTICS_LOAD_LEVEL_EVENT, loadLevelParams);
	}
}
