// Stand-in for the game's server: the assets folder (the platform folder probe, the manifest and the scene bundle).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>
        /// GET /assets/&lt;path&gt;: a folder gives 200 with a plain listing (one name a line), a file
        /// gives its bytes, anything missing (the assets folder itself included) gives 404.
        /// </summary>
        void ServeAsset(HttpListenerContext ctx, string relative)
        {
            string root = settings.assetsDir;
            string[] parts = relative.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            bool bad = parts.Any(p => p == ".." || p == "." || p.Contains('\\') || p.Contains(Path.DirectorySeparatorChar));
            string full = bad || string.IsNullOrEmpty(root) ? null : Path.Combine(new[] { root }.Concat(parts).ToArray());
            string shown = "assets/" + relative;
            if (full != null && Directory.Exists(full))
            {
                string listing = string.Join("\n", Directory.GetFileSystemEntries(full)
                    .Select(e => Path.GetFileName(e) + (Directory.Exists(e) ? "/" : ""))
                    .OrderBy(n => n, StringComparer.Ordinal)) + "\n";
                Log(ctx.Request.HttpMethod + " " + shown + " -> 200 listing");
                Reply(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(listing));
            }
            else if (full != null && File.Exists(full))
            {
                byte[] bytes = File.ReadAllBytes(full);
                Log(ctx.Request.HttpMethod + " " + shown + " -> 200 " + bytes.Length + " bytes");
                Reply(ctx, 200, "application/octet-stream", bytes);
            }
            else
            {
                Log(ctx.Request.HttpMethod + " " + shown + " -> 404");
                Reply(ctx, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("404 Not Found"));
            }
        }
    }
}
