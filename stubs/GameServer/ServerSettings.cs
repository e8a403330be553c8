// Stand-in for the game's server: its settings (command-line options, and what tests may set).
using System;
using System.IO;

namespace GameServerStandIn
{
    public class ServerSettings
    {
        /// <summary>Answered as current_version by get_current_version; the client's own version is "1.0".</summary>
        public string currentVersion = "1.0";

        /// <summary>Store links answered in get_current_version's "urls".</summary>
        public string googleUrl = "market://details?id=com.example.cardbattle";
        public string iosUrl = "itms-apps://itunes.apple.com/app/id000000000";

        /// <summary>Folder served under /assets/; default: the "assets" folder beside the program.</summary>
        public string assetsDir = Path.Combine(AppContext.BaseDirectory, "assets");

        /// <summary>Card data file (JSON array with "id" and "rarity"); null: cards.json or Resources/cards.json beside the program.</summary>
        public string cardsFile = null;

        /// <summary>When true, requests are not logged to standard output (they are still kept in GameServer.log).</summary>
        public bool quiet = false;

        /// <summary>Seed of the loot dice; null: a time-based seed.</summary>
        public int? seed = null;
    }
}
