using System.Reflection;
using GameServerStandIn;
using UnityEngine;

/// <summary>Runs the game as the start does, with the server stand-in in-process and the clock simulated.</summary>
public static class TestGame
{
	public static GameServer server;
	public static readonly Commands commands = new Commands(false);

	/// <summary>A fresh engine and a fresh server stand-in that the game points at.</summary>
	public static GameServer Reset(ServerSettings settings = null)
	{
		Engine.quiet = true;
		Engine.Reset();
		// A fresh profile, as at process start (its PlayerPrefs went with Engine.Reset).
		typeof(BaseProfile).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		if (server != null)
		{
			server.Stop();
		}
		server = new GameServer(GameServer.FreePort(), settings ?? new ServerSettings { quiet = true, seed = 1 });
		server.Start();
		Scenes.SetServer(server.Url);
		return server;
	}

	/// <summary>Loads the first scene and runs until the main menu is up (or the time is over).</summary>
	public static bool StartToMainMenu(float maxSeconds = 60f)
	{
		Scenes.Start();
		return Engine.RunUntil(Scenes.LoadingDone, maxSeconds);
	}

	public static GameObject Find(string path)
	{
		return Engine.FindPath(path);
	}

	public static T Find<T>(string path) where T : Component
	{
		GameObject go = Engine.FindPath(path);
		return go == null ? null : go.GetComponent<T>();
	}
}
