// Stand-in for the game's server: the console program (arguments, start, run until stopped).
using System;
using System.Threading;

namespace GameServerStandIn
{
    static class Program
    {
        const string usage = "usage: GameServer [port] [--current-version V] [--google-url U] [--ios-url U] [--assets DIR] [--quiet] [--seed N]";

        public static int Main(string[] args)
        {
            int port = 5080;
            ServerSettings settings = new ServerSettings();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--current-version": if (next == null) return Bad(a); settings.currentVersion = next; i++; break;
                    case "--google-url": if (next == null) return Bad(a); settings.googleUrl = next; i++; break;
                    case "--ios-url": if (next == null) return Bad(a); settings.iosUrl = next; i++; break;
                    case "--assets": if (next == null) return Bad(a); settings.assetsDir = next; i++; break;
                    case "--seed":
                        int seed;
                        if (next == null || !int.TryParse(next, out seed)) return Bad(a);
                        settings.seed = seed; i++; break;
                    case "--quiet": settings.quiet = true; break;
                    case "-h": case "--help": Console.WriteLine(usage); return 0;
                    default:
                        if (!int.TryParse(a, out port) || port <= 0 || port > 65535)
                            return Bad(a);
                        break;
                }
            }

            GameServer server = new GameServer(port, settings);
            server.Start();
            Console.WriteLine("Game server stand-in listening on " + server.Url + " (assets: " + settings.assetsDir + ")");

            ManualResetEventSlim stop = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }

        static int Bad(string arg)
        {
            Console.Error.WriteLine("bad argument: " + arg);
            Console.Error.WriteLine(usage);
            return 2;
        }
    }
}
