// Stand-in for the game's server: the version check (get_current_version).
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>Fields DEVICE_ID, clientVersion (not needed for the answer). Answers the allowed version and store links.</summary>
        [ApiMethod("get_current_version")]
        JsonObject GetCurrentVersion(Form f)
        {
            return new JsonObject
            {
                ["current_version"] = settings.currentVersion,
                ["urls"] = new JsonObject { ["google"] = settings.googleUrl, ["ios"] = settings.iosUrl },
            };
        }
    }
}
