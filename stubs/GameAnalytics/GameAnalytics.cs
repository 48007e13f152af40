// Stand-in for the GameAnalytics SDK (an analytics service): each event is recorded in Events
// and written to the log; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics : MonoBehaviour
    {
        public static readonly List<string> Events = new List<string>();
        static void Record(string e) { Events.Add(e); Debug.Log("GameAnalytics: " + e); }
        public static void NewDesignEvent(string eventName) => Record("design " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Record("design " + eventName + " = " + eventValue);
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) =>
            Record($"business {currency} {amount} {itemType} {itemId} {cartType}");
        public static void SetCustomDimension01(string customDimension) => Record("dimension01 " + customDimension);
    }
}
