// Stand-in for the game's server: the stored state (one profile per device) and the starting profile.
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public class OwnedCard
    {
        public int id, count, level, shopCost = 1;
    }

    public class ShopRow
    {
        public int id, cost, count;
        public string type, costType;
    }

    public static class SlotStatus
    {
        public const string Close = "CLOSE";
        public const string InProgress = "InProgress";
        /// <summary>A slot that holds no trophy: any status other than CLOSE/InProgress hides it in the client.</summary>
        public const string Empty = "EMPTY";
    }

    public class TrophySlot
    {
        public int slotId;
        /// <summary>Trophy type: 3 or 4. Kept on an EMPTY slot too, since the client parses the digits of "type&lt;n&gt;" first.</summary>
        public int type;
        public string status;
        /// <summary>Epoch ms; -1 when not started (answered as "").</summary>
        public long startMs = -1, endMs = -1;
        /// <summary>Research duration in ms (the client's COUNT).</summary>
        public long countMs;
        /// <summary>Win counter and wins needed: slot 1 only, -1 elsewhere.</summary>
        public int win = -1, needWin = -1;
    }

    public class Profile
    {
        public string uid, deviceId, name;
        public int country, gold, metal, exp, level, rating;
        public List<OwnedCard> cards = new List<OwnedCard>();
        public int[][] setups;
        public List<ShopRow> shop = new List<ShopRow>();
        public List<TrophySlot> trophies = new List<TrophySlot>();

        public OwnedCard Card(int id) { return cards.FirstOrDefault(c => c.id == id); }
        public ShopRow ShopRow(int id) { return shop.FirstOrDefault(r => r.id == id); }
        public TrophySlot Slot(int slotId) { return trophies.FirstOrDefault(s => s.slotId == slotId); }

        /// <summary>Adds copies of a card; a card not owned becomes owned at level 1.</summary>
        public OwnedCard AddCards(int id, int count)
        {
            OwnedCard c = Card(id);
            if (c == null)
            {
                c = new OwnedCard { id = id, count = 0, level = 1 };
                cards.Add(c);
            }
            c.count += count;
            return c;
        }

        /// <summary>The profile a new device gets.</summary>
        public static Profile Starting(string uid, string deviceId, long nowMs)
        {
            Profile p = new Profile
            {
                uid = uid, deviceId = deviceId, name = "Player" + uid,
                country = 0, gold = 100, metal = 500, exp = 0, level = 1, rating = 0,
            };
            for (int id = 1; id <= 10; id++)
                p.cards.Add(new OwnedCard { id = id, count = 3, level = 1, shopCost = 1 });
            p.setups = new int[3][];
            for (int i = 0; i < 3; i++)
                p.setups[i] = new[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            foreach (var r in Tables.startingShop)
                p.shop.Add(new ShopRow { id = r.id, type = r.type, cost = r.cost, count = r.count, costType = r.costType });
            // Slot 0: the free trophy, restarted by the client after each opening.
            p.trophies.Add(new TrophySlot { slotId = 0, type = 3, status = SlotStatus.Close, countMs = Tables.ResearchMs(0, 3) });
            // Slot 1: the win trophy. InProgress with a window already over, so the client's timer
            // expires it at once and OnExpire shows the win counter (TrophyObject.WinTrophyUpdate);
            // a CLOSE slot 1 would send start_trophy when clicked.
            p.trophies.Add(new TrophySlot { slotId = 1, type = 4, status = SlotStatus.InProgress, startMs = nowMs, endMs = nowMs, countMs = 0, win = 0, needWin = Tables.needWin });
            p.trophies.Add(new TrophySlot { slotId = 2, type = 3, status = SlotStatus.Close, countMs = Tables.ResearchMs(2, 3) });
            p.trophies.Add(new TrophySlot { slotId = 3, type = 4, status = SlotStatus.Close, countMs = Tables.ResearchMs(3, 4) });
            return p;
        }
    }
}
