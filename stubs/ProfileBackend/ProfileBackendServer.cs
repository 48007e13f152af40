// Stand-in for the older version's profile backend (a game's server): keeps nicks, money, gold
// and the premium account of each device on this machine, in a file in the folder the setting
// PROFILE_BACKEND_DIR names (default: the PlayerPrefs folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ProfileBackend
{
    public class ProfileBackendServer
    {
        [Serializable]
        public class Profile { public string uid; public string nick = ""; public int money; public int gold; public int frags; public long premiumFinish; }
        [Serializable]
        class Store { public List<Profile> profiles = new List<Profile>(); }

        readonly string file;
        ProfileBackendServer(string folder) { file = Path.Combine(folder, "profiles.json"); }

        public static ProfileBackendServer Connect() =>
            new ProfileBackendServer(Environment.GetEnvironmentVariable("PROFILE_BACKEND_DIR") ?? PlayerPrefs.Folder);

        Store Load() => File.Exists(file) ? JsonUtility.FromJson<Store>(File.ReadAllText(file)) : new Store();
        void Save(Store s) { Directory.CreateDirectory(Path.GetDirectoryName(file)); File.WriteAllText(file, JsonUtility.ToJson(s)); }
        Profile Find(Store s, string uid)
        {
            var p = s.profiles.FirstOrDefault(x => x.uid == uid);
            if (p == null) s.profiles.Add(p = new Profile { uid = uid });
            return p;
        }
        void Change(string uid, Action<Profile> change) { var s = Load(); change(Find(s, uid)); Save(s); }

        public Profile GetProfile(string uid) => Find(Load(), uid);
        /// <summary>An empty nick is never taken.</summary>
        public bool NickTaken(string nick, string uid) =>
            !string.IsNullOrEmpty(nick) && Load().profiles.Any(p => p.uid != uid && string.Equals(p.nick, nick, StringComparison.OrdinalIgnoreCase));
        public void SetNick(string uid, string nick) => Change(uid, p => p.nick = nick ?? "");
        public void SetMoney(string uid, int money, int gold, int frags) => Change(uid, p => { p.money = money; p.gold = gold; p.frags = frags; });

        /// <summary>The registered players with the most frags first.</summary>
        public List<Profile> Leaders(int count) => Load().profiles.Where(p => p.nick != "").OrderByDescending(p => p.frags).Take(count).ToList();

        /// <summary>Refused for a price that is not above 0 or more gold than the player has.</summary>
        public bool BuyPremium(string uid, int price, long finishTicks)
        {
            bool ok = false;
            if (price <= 0) return false;
            Change(uid, p => { if (p.gold >= price) { p.gold -= price; p.premiumFinish = finishTicks; ok = true; } });
            return ok;
        }

        /// <summary>Gold paid for through the network's payment service.</summary>
        public void AddGold(string uid, int gold) => Change(uid, p => p.gold += gold);

        /// <summary>Adds to to the money and from to the gold; refused when the gold would go below 0.</summary>
        public bool Convert(string uid, int to, int from)
        {
            bool ok = false;
            Change(uid, p => { if (p.gold + from >= 0) { p.gold += from; p.money += to; ok = true; } });
            return ok;
        }
    }
}
