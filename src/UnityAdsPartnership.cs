using UnityEngine;

using AdColonyAds;

public class UnityAdsPartnership : MonoBehaviour {
	[Header("Game ID's")]
	[SerializeField] string _iosGameId;
	[SerializeField] string _androidGameId;

	[Header("Zone ids")]
	[SerializeField] string _defaultZoneId;

	[SerializeField] string _rewardedZoneId;
	[Header("Test mode")]
	[SerializeField] bool _enableTestMode;

	protected void Initialization() {
		string gameId = null;

		#if UNITY_IOS
		gameId = _iosGameId;
		#elif UNITY_ANDROID
		gameId = _androidGameId;
		#endif

		Debug.LogWarning(string.Format("[{0}] Reached unchecked code in '{1}' object", GetType(), name), this);
	}

	string GetAdIdByType(AdType typeOfAd) {
		return typeOfAd == AdType.REWARDED ? _rewardedZoneId : _defaultZoneId;
	}

    public bool IsInitialized() {
		Debug.LogWarning(string.Format("[{0}] Reached unchecked code in '{1}' object", GetType(), name), this);
		return true;
    }

    public bool IsReady()
    {
	    Debug.LogWarning(string.Format("[{0}] Reached unchecked code in '{1}' object", GetType(), name), this);
	    return true;
    }

    public bool IsShowed()
    {
	    Debug.LogWarning(string.Format("[{0}] Reached unchecked code in '{1}' object", GetType(), name), this);
	    return true;
    }

}
