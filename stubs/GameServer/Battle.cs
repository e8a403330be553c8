// Stand-in for the game's server: the battle result (battle_result).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>
        /// Fields UID, RESULT (1 win, -1 loss, 0 draw), STARS (own crowns 0-3), ENEMY_STARS.
        /// Changes the rating (never below 0); a win adds 1 to the win counter of slot 1 and puts a
        /// new trophy (type 4 with 3 stars, else type 3) into the first EMPTY slot ≥ 2.
        /// Refused with {"status":false} for an unknown uid or a RESULT other than -1, 0, 1.
        /// </summary>
        [ApiMethod("battle_result")]
        JsonObject BattleResult(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            int? result = f.Int("RESULT");
            if (p == null || !result.HasValue || result.Value < -1 || result.Value > 1)
                return Status(false);
            int stars = Math.Clamp(f.Int("STARS") ?? 0, 0, 3);
            int before = p.rating;
            p.rating = Math.Max(0, p.rating + Tables.RatingDelta(result.Value, stars));
            int trophy = 0;
            if (result.Value > 0)
            {
                TrophySlot winSlot = p.Slot(1);
                if (winSlot != null)
                    winSlot.win++;
                TrophySlot free = p.trophies.Where(s => s.slotId >= 2 && s.status == SlotStatus.Empty).OrderBy(s => s.slotId).FirstOrDefault();
                if (free != null)
                {
                    free.type = stars == 3 ? 4 : 3;
                    free.status = SlotStatus.Close;
                    free.startMs = -1;
                    free.endMs = -1;
                    free.countMs = Tables.ResearchMs(free.slotId, free.type);
                    trophy = free.type;
                }
            }
            JsonObject a = Status(true);
            a["rating"] = p.rating;
            a["rating_delta"] = p.rating - before;
            a["trophy"] = trophy;
            return a;
        }
    }
}
