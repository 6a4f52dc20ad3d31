using System;
using System.Globalization;
using GameKit;
using UnityEngine;

/// <summary>
/// What the Unity player does with the saved scene: load it, start the first controller, run frames; plus the
/// typed commands that stand for a finger on the screen.
/// </summary>
public static class Program {
	/// <summary>
	/// Frames run after a tap or a cell press so that what it starts at once has happened; anything the game
	/// times (wipes, animations, effects) needs a wait.
	/// </summary>
	const int SettleFrames = 2;

	public static int Main(string[] args) {
		if (args.Length > 0 && args[0] == "components") {
			ComponentsExample.Run();
			return 0;
		}
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";
		int seed;
		if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed)) {
			UnityEngine.Random.InitState(seed);
		}
		Start(args);
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null && Run(line)) {
		}
		return 0;
	}

	/// <summary>
	/// Loads the scene afresh and starts the splash, or with `battle [stage] [level]` the Battle scene alone: its
	/// controller gets no argument and falls back on the BattleTest asset. The save file and the seed are set before.
	/// </summary>
	public static void Start(string[] args) {
		EngineLoop.Reset();
		GameData.Instance = null;
		Scene.Build();
		if (args.Length > 0 && args[0] == "battle") {
			Scene.test.stage = Entity.Instance.stages[args.Length > 1 ? int.Parse(args[1]) : 1];
			Scene.test.playerLevel = args.Length > 2 ? int.Parse(args[2]) : 1;
			// Battle.Ready ends with BattleWipe.WipeOut, which needs the wipe that a switch to battle starts with.
			BattleWipe.WipeIn(delegate {
				Locator.SharedInstance.ActivateController<BattleController>(null);
			});
		} else {
			Locator.SharedInstance.ActivateController<SplashController>(null);
		}
	}

	/// <summary>
	/// One typed command; false once the game is to end (quit, or Application.Quit).
	/// </summary>
	public static bool Run(string line) {
		Console.WriteLine("> " + line);
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words[0] : "") {
		case "tap":
			var go = words.Length > 1 ? GameObject.Find(words[1]) : null;
			if (go == null) {
				Console.WriteLine("tap: no active object " + (words.Length > 1 ? words[1] : ""));
			} else if (!UICamera.Tap(go)) {
				Console.WriteLine("tap: not delivered to " + go.name);
			}
			Frames(SettleFrames);
			break;
		case "cell":
			var at = Camera.main.WorldToScreenPoint(StageUtil.CellPosition(int.Parse(words[1]), int.Parse(words[2])));
			Input.SetMouse(true, at);
			Frames(1);
			Input.SetMouse(false, at);
			Frames(SettleFrames);
			break;
		case "wait":
			Frames((int)Math.Round(float.Parse(words[1]) / EngineLoop.TimeStep));
			break;
		case "show":
			Show.Print();
			break;
		case "quit":
			return false;
		case "":
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
		return !EngineLoop.QuitRequested;
	}

	static void Frames(int count) {
		for (int i = 0; i < count && !EngineLoop.QuitRequested; i++) {
			EngineLoop.Step();
		}
	}
}
