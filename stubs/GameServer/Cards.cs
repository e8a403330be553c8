// Stand-in for the game's server: card data and the card upgrade (update_card).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>Rarity by card id, read from the game's cards.json; an unknown card is common.</summary>
        public readonly Dictionary<int, string> cardRarity = new Dictionary<int, string>();

        void LoadCardData()
        {
            string file = settings.cardsFile;
            if (file == null)
            {
                foreach (string candidate in new[] { Path.Combine(AppContext.BaseDirectory, "cards.json"), Path.Combine(AppContext.BaseDirectory, "Resources", "cards.json") })
                    if (File.Exists(candidate)) { file = candidate; break; }
            }
            if (file == null || !File.Exists(file))
                return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Array)
                        return;
                    foreach (JsonElement card in doc.RootElement.EnumerateArray())
                    {
                        JsonElement id, rarity;
                        if (card.ValueKind == JsonValueKind.Object && card.TryGetProperty("id", out id) && id.ValueKind == JsonValueKind.Number
                            && card.TryGetProperty("rarity", out rarity) && rarity.ValueKind == JsonValueKind.String)
                            cardRarity[(int)id.GetDouble()] = rarity.GetString();
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] cannot read card data " + file + ": " + e.Message);
            }
        }

        /// <summary>Rarity of a card id ("common" when unknown).</summary>
        public string RarityOf(int id)
        {
            string r;
            return cardRarity.TryGetValue(id, out r) ? r : "common";
        }

        /// <summary>
        /// Fields UID, CARD_ID. Takes the copies and metal for the next level, raises it and adds
        /// xp; refused when the card is not owned, has no next level, or copies or metal fall short.
        /// </summary>
        [ApiMethod("update_card")]
        JsonObject UpdateCard(Form f)
        {
            Profile p = GetProfile(f["UID"]);
            int? id = f.Int("CARD_ID");
            OwnedCard c = p != null && id.HasValue ? p.Card(id.Value) : null;
            if (c == null)
                return Status(false);
            string rarity = RarityOf(c.id);
            int copies = Tables.CopiesToNextLevel(c.level, rarity);
            int metal = Tables.MetalToNextLevel(c.level, rarity);
            if (copies <= 0 || c.count < copies || p.metal < metal)
                return Status(false);
            c.count -= copies;
            p.metal -= metal;
            c.level++;
            int addXp = Tables.UpgradeXp(c.level);
            p.exp += addXp;
            p.level = Tables.LevelForExp(p.exp);
            JsonObject a = Status(true);
            a["xp"] = p.exp;
            a["add_xp"] = addXp;
            a["card_id"] = c.id;
            a["level"] = c.level;
            a["count"] = c.count;
            a["metall"] = p.metal;
            return a;
        }
    }
}
