// The start: the host's part (what Unity's player does). It points the game at the server, builds the first scene
// and runs the frame loop, reading typed commands from standard input (see README).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0)
		{
			Scenes.SetServer(args[0]);
		}
		// The device's PlayerPrefs, where an app keeps its data for this user; deleting the file begins afresh.
		Engine.KeepPlayerPrefs(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "card-battle-game", "PlayerPrefs.json"));
		Scenes.Start();
		Commands commands = new Commands(true);
		string line;
		bool any = false;
		while ((line = Console.ReadLine()) != null)
		{
			any = true;
			if (!commands.Run(line))
			{
				break;
			}
		}
		if (!any)
		{
			// No commands: run until the loading is done, then show the screen.
			Engine.RunUntil(Scenes.LoadingDone, 60f);
			commands.Run("screen");
		}
		// The player ends the scene on quit (each OnDestroy runs), then saves PlayerPrefs.
		Engine.Quit();
		PlayerPrefs.Save();
		return 0;
	}
}
