// Stand-in for the game's server: trophy slots and loot (start_trophy, open_trophy, open_pay_trophy, open_win_trophy).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        // Fields of all four: UID, TYPE, SLOT_ID, MODE ("really"). The slot's stored type is used;
        // TYPE and MODE are not needed. Refusals are {"Error":"..."}: the client stops silently on
        // a body holding "Error", while {"status":false} would be taken for a reward.

        /// <summary>Starts the research of a CLOSE slot (not slot 1). Refused while another slot ≥ 2 counts down (slot 0 has its own timer).</summary>
        [ApiMethod("start_trophy")]
        JsonObject StartTrophy(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            if (p == null)
                return Error("unknown uid");
            TrophySlot s = SlotOf(p, f);
            if (s == null)
                return Error("unknown slot");
            if (s.slotId == 1)
                return Error("the win trophy opens by wins");
            if (s.status != SlotStatus.Close)
                return Error("slot is not closed");
            long now = NowMs;
            if (s.slotId >= 2 && p.trophies.Any(o => o.slotId >= 2 && o != s && o.status == SlotStatus.InProgress && o.endMs > now))
                return Error("another trophy is being researched");
            s.status = SlotStatus.InProgress;
            s.countMs = Tables.ResearchMs(s.slotId, s.type);
            s.startMs = now;
            s.endMs = now + s.countMs;
            return SlotRecord(s, now);
        }

        /// <summary>Opens slot 0 or a slot ≥ 2 whose research is over: the loot. Not over yet: the slot's record.</summary>
        [ApiMethod("open_trophy")]
        JsonObject OpenTrophy(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            if (p == null)
                return Error("unknown uid");
            TrophySlot s = SlotOf(p, f);
            if (s == null || s.status == SlotStatus.Empty)
                return Error("no trophy in this slot");
            if (s.slotId == 1)
                return Error("the win trophy opens by wins");
            long now = NowMs;
            if (s.status != SlotStatus.InProgress || s.endMs > now)
                return SlotRecord(s, now);
            JsonObject loot = GiveLoot(p, s.type);
            EmptySlot(s);
            return loot;
        }

        /// <summary>Opens a CLOSE or InProgress slot ≥ 2 at once for gold = ceil(seconds left / 60), at least 1.</summary>
        [ApiMethod("open_pay_trophy")]
        JsonObject OpenPayTrophy(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            if (p == null)
                return Error("unknown uid");
            TrophySlot s = SlotOf(p, f);
            if (s == null || s.status == SlotStatus.Empty)
                return Error("no trophy in this slot");
            if (s.slotId < 2)
                return Error("only earned trophies can be opened for gold");
            int cost = PayOpenCost(s, NowMs);
            if (p.gold < cost)
                return Error("not enough gold");
            p.gold -= cost;
            JsonObject loot = GiveLoot(p, s.type);
            EmptySlot(s);
            return loot;
        }

        /// <summary>Slot 1: below need_win answers the counters; otherwise the loot, and the counter goes back to 0.</summary>
        [ApiMethod("open_win_trophy")]
        JsonObject OpenWinTrophy(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            if (p == null)
                return Error("unknown uid");
            TrophySlot s = p.Slot(1);
            if (s == null)
                return Error("no win trophy");
            if (s.win < s.needWin)
                return new JsonObject { ["win"] = s.win, ["need_win"] = s.needWin };
            s.win = 0;
            return GiveLoot(p, s.type);
        }

        /// <summary>Gold that open_pay_trophy takes now for a slot (a CLOSE slot: its whole research time).</summary>
        public static int PayOpenCost(TrophySlot s, long nowMs)
        {
            long msLeft = s.status == SlotStatus.InProgress ? s.endMs - nowMs : s.countMs;
            return Tables.PayOpenGold(msLeft);
        }

        static TrophySlot SlotOf(Profile p, Form f)
        {
            int? id = f.Int("SLOT_ID");
            return id.HasValue ? p.Slot(id.Value) : null;
        }

        /// <summary>After opening: slot 0 is CLOSE again (the client starts it at once), slots ≥ 2 hold nothing.</summary>
        static void EmptySlot(TrophySlot s)
        {
            s.status = s.slotId == 0 ? SlotStatus.Close : SlotStatus.Empty;
            s.startMs = -1;
            s.endMs = -1;
            s.countMs = Tables.ResearchMs(s.slotId, s.type);
        }

        /// <summary>The six fields the client needs to re-initialise a slot.</summary>
        JsonObject SlotRecord(TrophySlot s, long now)
        {
            return new JsonObject
            {
                ["slot_id"] = s.slotId,
                ["server_time"] = now.ToString(),
                ["start_time"] = Ms(s.startMs),
                ["end_time"] = Ms(s.endMs),
                ["COUNT"] = s.countMs,
                ["STATUS"] = s.status,
            };
        }

        /// <summary>
        /// Rolls the loot of a trophy of a type, credits it to the profile and answers it as deltas:
        /// {"cards":{"&lt;id&gt;":n,...},"metal":n[,"gold":n]}. Cards: LootCards(type) copies over 1-3 random
        /// owned cards; metal 50·t..100·t; gold 1..t for type 4 only (the key is left out when 0).
        /// </summary>
        public JsonObject GiveLoot(Profile p, int type)
        {
            Dictionary<int, int> cards = new Dictionary<int, int>();
            List<int> owned = p.cards.Select(c => c.id).Where(id => id >= 0).ToList();
            int total = Tables.LootCards(type);
            if (owned.Count > 0 && total > 0)
            {
                int kinds = RandomRange(1, System.Math.Min(3, System.Math.Min(owned.Count, total)));
                List<int> picked = owned.OrderBy(_ => random.Next()).Take(kinds).ToList();
                // Each picked card gets at least one copy; the rest fall at random.
                foreach (int id in picked)
                    cards[id] = 1;
                for (int i = kinds; i < total; i++)
                    cards[picked[random.Next(picked.Count)]]++;
            }
            int metal = RandomRange(Tables.LootMetalMin(type), Tables.LootMetalMax(type));
            int goldMax = Tables.LootGoldMax(type);
            int gold = goldMax > 0 ? RandomRange(1, goldMax) : 0;

            JsonObject cardsJson = new JsonObject();
            foreach (KeyValuePair<int, int> kv in cards)
            {
                p.AddCards(kv.Key, kv.Value);
                cardsJson[kv.Key.ToString()] = kv.Value;
            }
            p.metal += metal;
            p.gold += gold;
            JsonObject loot = new JsonObject { ["cards"] = cardsJson, ["metal"] = metal };
            if (gold > 0)
                loot["gold"] = gold;
            return loot;
        }
    }
}
