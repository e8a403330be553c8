// The start: the host's part (what Unity's player does). It points the game at the server, builds the first scene
// and runs the frame loop, reading typed commands from standard input (see README).
using System;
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
		Scenes.Start();
		Commands commands = new Commands(true);
		string line;
		bool any = false;
		while ((line = Console.ReadLine()) != null)
		{
			any = true;
			if (!commands.Run(line))
			{
				return 0;
			}
		}
		if (!any)
		{
			// No commands: run until the loading is done, then show the screen.
			Engine.RunUntil(Scenes.LoadingDone, 60f);
			commands.Run("screen");
		}
		return 0;
	}
}
