// Stand-in for the social networks' payment service (billing): every purchase answers unpaid.
// Only a test's own call to AnswerPaidForTest makes it answer paid; a paid pack's gold is then
// credited to the player's profile on the profile backend, as the network's payment server tells
// the game's server.
using System;
using System.Collections.Generic;
using ProfileBackend;
using UnityEngine;

namespace Payments
{
    public static class PaymentService
    {
        /// <summary>The packs on sale: their price in the network's currency and the gold they bring.</summary>
        static readonly Dictionary<string, (int price, int gold)> packs = new Dictionary<string, (int, int)>
        {
            ["Gold1"] = (1, 10), ["Gold7"] = (7, 75), ["Gold15"] = (15, 170), ["Gold100"] = (100, 1200), ["Gold250"] = (250, 3200),
        };
        static bool paid;
        public static void AnswerPaidForTest(bool value) => paid = value;
        public static int PriceOf(string itemId) => packs.TryGetValue(itemId, out var pack) ? pack.price : 0;

        public static void Pay(string itemId, Action<bool> done)
        {
            if (paid && packs.TryGetValue(itemId, out var pack))
                ProfileBackendServer.Connect().AddGold(SystemInfo.deviceUniqueIdentifier, pack.gold);
            done(paid);
        }
    }
}
