// Stand-in for the game's server: login, profile load and player name (login, get_profile, set_name).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>Longest name set_name stores; longer names are cut.</summary>
        public const int maxNameLength = 24;

        readonly Dictionary<string, Profile> profilesByUid = new Dictionary<string, Profile>();
        readonly Dictionary<string, string> uidByDevice = new Dictionary<string, string>();
        int nextUid = 100001;

        /// <summary>The stored profile of a uid, or null. Hold SyncRoot while a request may run.</summary>
        public Profile GetProfile(string uid)
        {
            Profile p;
            return uid != null && profilesByUid.TryGetValue(uid.Trim(), out p) ? p : null;
        }

        /// <summary>The stored profile of a device, or null.</summary>
        public Profile GetProfileOfDevice(string deviceId)
        {
            string uid;
            return deviceId != null && uidByDevice.TryGetValue(deviceId, out uid) ? GetProfile(uid) : null;
        }

        /// <summary>All stored profiles.</summary>
        public IReadOnlyCollection<Profile> Profiles { get { return profilesByUid.Values; } }

        /// <summary>Field DEVICE_ID. A new device gets the next uid and a starting profile.</summary>
        [ApiMethod("login")]
        JsonObject Login(Form f)
        {
            string device = f["DEVICE_ID"];
            if (string.IsNullOrWhiteSpace(device))
                return Status(false);
            Profile p = GetProfileOfDevice(device);
            if (p == null)
            {
                string uid = (nextUid++).ToString();
                p = Profile.Starting(uid, device, NowMs);
                profilesByUid[uid] = p;
                uidByDevice[device] = uid;
            }
            JsonObject a = Status(true);
            a["uid"] = p.uid;
            return a;
        }

        /// <summary>Field UID. The whole stored profile.</summary>
        [ApiMethod("get_profile")]
        JsonObject GetProfileMethod(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            if (p == null)
                return Status(false);
            JsonObject a = Status(true);
            a["uid"] = p.uid;
            a["name"] = p.name;
            a["country"] = p.country;
            a["gold"] = p.gold;
            a["metal"] = p.metal;
            a["exp"] = p.exp;
            a["level"] = p.level;
            a["rating"] = p.rating;
            JsonArray cards = new JsonArray();
            foreach (OwnedCard c in p.cards)
                cards.Add(new JsonObject { ["id"] = c.id, ["count"] = c.count, ["level"] = c.level, ["shop_cost"] = c.shopCost });
            a["cards"] = cards;
            JsonArray setups = new JsonArray();
            foreach (int[] s in p.setups)
                setups.Add(new JsonArray(s.Select(id => (JsonNode)id).ToArray()));
            a["setups"] = setups;
            JsonArray shop = new JsonArray();
            foreach (ShopRow r in p.shop)
                shop.Add(new JsonObject { ["id"] = r.id, ["type"] = r.type, ["cost"] = r.cost, ["count"] = r.count, ["cost_type"] = r.costType });
            a["shop"] = shop;
            JsonArray trophies = new JsonArray();
            foreach (TrophySlot s in p.trophies)
                trophies.Add(new JsonObject
                {
                    ["slot_id"] = s.slotId,
                    ["type"] = "type" + s.type,
                    ["STATUS"] = s.status,
                    ["start_time"] = Ms(s.startMs),
                    ["end_time"] = Ms(s.endMs),
                    ["COUNT"] = s.countMs,
                    ["win"] = s.win,
                    ["need_win"] = s.needWin,
                });
            a["trophies"] = trophies;
            a["server_time"] = NowMs.ToString();
            return a;
        }

        /// <summary>Fields UID, NAME. Stores the trimmed name (cut to maxNameLength); blank, or holding "Error", is refused.</summary>
        [ApiMethod("set_name")]
        JsonObject SetName(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            string name = (f["NAME"] ?? "").Trim();
            // A successful body must never hold "Error" (the client tests the raw text), so such a name is refused.
            if (p == null || name.Length == 0 || name.Contains("Error"))
                return Status(false);
            if (name.Length > maxNameLength)
                name = name.Substring(0, maxNameLength).TrimEnd();
            p.name = name;
            JsonObject a = Status(true);
            a["name"] = p.name;
            return a;
        }

        /// <summary>An epoch-ms time as the client reads it: digits, or "" when unset.</summary>
        static string Ms(long ms) { return ms < 0 ? "" : ms.ToString(); }
    }
}
