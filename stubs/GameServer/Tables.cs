// Stand-in for the game's server: its balance tables (player levels, card upgrades, trophies, shop).
using System;

namespace GameServerStandIn
{
    public static class Tables
    {
        /// <summary>Xp needed to pass level L is expToNextLevel[L-1]; past the table the level stays.</summary>
        public static readonly int[] expToNextLevel = { 20, 50, 100, 200, 400, 800, 1600, 3200 };

        /// <summary>Copies needed / metal cost to raise a card from level L to L+1, index L-1.</summary>
        public static readonly int[] commonCopies = { 2, 4, 10, 20, 50 };
        public static readonly int[] commonMetal = { 5, 20, 50, 150, 400 };
        public static readonly int[] rareCopies = { 2, 4, 10, 20 };
        public static readonly int[] rareMetal = { 50, 150, 400, 1000 };
        public static readonly int[] epicCopies = { 2, 4, 10 };
        public static readonly int[] epicMetal = { 400, 1000, 2000 };

        /// <summary>Xp given by a card upgrade: 10 × the new level.</summary>
        public static int UpgradeXp(int newLevel) { return 10 * newLevel; }

        /// <summary>Copies needed to go from level to level+1; 0 when there is no next level. Unknown rarity: common.</summary>
        public static int CopiesToNextLevel(int level, string rarity)
        {
            int[] t = CopiesTable(rarity);
            return level >= 1 && level <= t.Length ? t[level - 1] : 0;
        }

        /// <summary>Metal cost to go from level to level+1; 0 when there is no next level. Unknown rarity: common.</summary>
        public static int MetalToNextLevel(int level, string rarity)
        {
            int[] t = MetalTable(rarity);
            return level >= 1 && level <= t.Length ? t[level - 1] : 0;
        }

        static int[] CopiesTable(string rarity)
        {
            switch ((rarity ?? "").ToLowerInvariant())
            {
                case "rare": return rareCopies;
                case "epic": return epicCopies;
                default: return commonCopies;
            }
        }

        static int[] MetalTable(string rarity)
        {
            switch ((rarity ?? "").ToLowerInvariant())
            {
                case "rare": return rareMetal;
                case "epic": return epicMetal;
                default: return commonMetal;
            }
        }

        /// <summary>Level for a total exp: start at 1, pass level L while the rest covers expToNextLevel[L-1].</summary>
        public static int LevelForExp(int exp)
        {
            int level = 1;
            int rest = exp;
            while (level - 1 < expToNextLevel.Length && rest >= expToNextLevel[level - 1])
            {
                rest -= expToNextLevel[level - 1];
                level++;
            }
            return level;
        }

        /// <summary>Research time of a trophy in ms: type 3 60 s, type 4 120 s; slot 0 (the free one) 30 s.</summary>
        public static long ResearchMs(int slotId, int type)
        {
            if (slotId == 0)
                return 30000;
            return type == 4 ? 120000 : 60000;
        }

        /// <summary>Gold to open a trophy at once: ceil(seconds left / 60), at least 1.</summary>
        public static int PayOpenGold(long msLeft)
        {
            long seconds = (Math.Max(0, msLeft) + 999) / 1000;
            return (int)Math.Max(1, (seconds + 59) / 60);
        }

        /// <summary>Card copies in a trophy of a type: 10 for type 3, 25 for type 4 (others as type 3).</summary>
        public static int LootCards(int type) { return type == 4 ? 25 : 10; }

        /// <summary>Metal in a trophy: 50·t..100·t.</summary>
        public static int LootMetalMin(int type) { return 50 * type; }
        public static int LootMetalMax(int type) { return 100 * type; }

        /// <summary>Gold in a trophy: 1..t for type 4 only, none for others.</summary>
        public static int LootGoldMax(int type) { return type == 4 ? type : 0; }

        /// <summary>Price rise of a CARDn shop row after each purchase.</summary>
        public const int cardPriceStep = 10;

        /// <summary>Wins needed to open the win trophy (slot 1).</summary>
        public const int needWin = 3;

        /// <summary>Rating change of a battle: win +30, +5 per own star over 1; loss -20; draw 0.</summary>
        public static int RatingDelta(int result, int stars)
        {
            if (result > 0)
                return 30 + 5 * Math.Max(0, stars - 1);
            if (result < 0)
                return -20;
            return 0;
        }

        /// <summary>Rows of a new profile's shop: id, type, cost, count, cost type. Trophy rows are priced in metal,
        /// as the client takes their price from its metal (ShopConfirmPanel).</summary>
        public static readonly (int id, string type, int cost, int count, string costType)[] startingShop =
        {
            (1, "METAL", 50, 500, "GOLD"),
            (2, "METAL", 200, 2500, "GOLD"),
            (3, "CARD1", 20, 1, "METAL"),
            (4, "CARD2", 20, 1, "METAL"),
            (5, "CARD5", 50, 1, "METAL"),
            (6, "TROPHY3", 300, 1, "METAL"),
            (7, "TROPHY4", 800, 1, "METAL"),
        };
    }
}
