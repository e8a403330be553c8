// Stand-in for the game's server: the soft-currency shop (buy_no_inapp).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>
        /// Fields UID, ID (shop row id). Takes the row's price in its currency and gives:
        /// METAL → metal; CARD&lt;n&gt; → copies of card n, the row's price rising by cardPriceStep;
        /// TROPHY&lt;n&gt; → a trophy of type n opened at once (the answer is its loot). Refused with
        /// {"status":false} for an unknown row or a price the currency does not cover.
        /// </summary>
        [ApiMethod("buy_no_inapp")]
        JsonObject BuyNoInapp(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            int? id = f.Int("ID");
            ShopRow row = p != null && id.HasValue ? p.ShopRow(id.Value) : null;
            if (row == null || row.cost < 0 || !IsCurrency(row.costType) || Currency(p, row.costType) < row.cost)
                return Status(false);
            string type = row.type ?? "";
            // The same order as the client (ShopConfirmPanel): METAL before CARD before TROPHY.
            if (type.Contains("METAL"))
            {
                SetCurrency(p, row.costType, Currency(p, row.costType) - row.cost);
                p.metal += row.count;
                JsonObject a = Status(true);
                a["value"] = p.metal;
                a["cost_type"] = row.costType;
                a["currency_value"] = Currency(p, row.costType);
                return a;
            }
            if (type.Contains("CARD"))
            {
                string digits = new string(type.Where(char.IsDigit).ToArray());
                int cardId;
                if (!int.TryParse(digits, out cardId))
                    return Status(false);
                SetCurrency(p, row.costType, Currency(p, row.costType) - row.cost);
                OwnedCard c = p.AddCards(cardId, row.count);
                row.cost += Tables.cardPriceStep;
                JsonObject a = Status(true);
                a["value"] = c.count;
                a["cost_type"] = row.costType;
                a["currency_value"] = Currency(p, row.costType);
                a["cost"] = row.cost;
                return a;
            }
            if (type.Contains("TROPHY"))
            {
                int trophyType;
                if (!int.TryParse(type.Replace("TROPHY", ""), out trophyType))
                    return Status(false);
                SetCurrency(p, row.costType, Currency(p, row.costType) - row.cost);
                // The loot only: the client shows every key of it and takes the row's price from its metal.
                return GiveLoot(p, trophyType);
            }
            return Status(false);
        }

        static bool IsCurrency(string costType)
        {
            return costType == "METAL" || costType == "METALL" || costType == "GOLD";
        }

        static int Currency(Profile p, string costType)
        {
            return costType == "GOLD" ? p.gold : p.metal;
        }

        static void SetCurrency(Profile p, string costType, int value)
        {
            if (costType == "GOLD")
                p.gold = value;
            else
                p.metal = value;
        }
    }
}
