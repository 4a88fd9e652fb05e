// One game for the whole run, as the engine holds one scene: the game keeps static state.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Shared
{
	static Game _game;
	public static string AtStart;

	public static Game Game
	{
		get
		{
			if (_game == null)
			{
				_game = new Game(Path.Combine(Path.GetTempPath(), "juggler-tests-" + Guid.NewGuid().ToString("N")), Game.FreePort());
				AtStart = _game.Describe();
			}
			return _game;
		}
	}

	public static string Run(string command) { return Game.Run(command); }

	/// <summary>What the game writes to the log while action runs.</summary>
	public static string Log(Action action)
	{
		var old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}

	/// <summary>Back to the menu, with a team picked and the server answering.</summary>
	public static void ToMenu()
	{
		Game.server.Start();
		if (GameManager.Status == GameManager.GameStates.STARTED) Run("ground");
		if (GameManager.Status != GameManager.GameStates.MENU) Run("menu");
		User.Team = User.Teams.ITALY;
	}

	public static void StartRound()
	{
		ToMenu();
		Run("team");
		Run("play");
		Run("tap");
	}

	/// <summary>Reads the prefs from their file again, as the next run of the game would.</summary>
	public static void ReloadPrefs()
	{
		string path = Application.persistentDataPath;
		Application.persistentDataPath = path + "-elsewhere";
		PlayerPrefs.HasKey("team");
		Application.persistentDataPath = path;
	}

	public static float LaunchSpeed(string kick)
	{
		string said = Run("kick " + kick).Split('\n')[0];
		return float.Parse(said.Substring("launch speed: ".Length), System.Globalization.CultureInfo.InvariantCulture);
	}
}
