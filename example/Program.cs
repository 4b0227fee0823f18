using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It loads MainScreen (or the scene named as the argument),
/// presses Play and runs frames, each round ending on its timer, until the lives are gone. One line
/// is printed per round, and the saved stats at the start and at game over.
/// </summary>
public static class Program {
	const int maxRounds = 20;
	const float maxSeconds = 600f;

	static string Stats () {
		string[] scenes = GameManager.instance.scenes;
		return "best " + GameManager.GetBestScore() + ", total " + GameManager.GetTotalScore()
			+ ", plays " + scenes.Sum(s => GameManager.GetMiniGamePlays(s));
	}

	public static int Main (string[] args) {
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "data")).FullName;
		Scenes.Register();
		string level = args.Length > 0 ? args[0] : "MainScreen";
		Application.LoadLevel(level);
		Engine.Frame();
		Engine.Frame();
		Console.WriteLine("stats: " + Stats());
		bool win = false;
		int difficulty = 0, rounds = 0;
		GameManager.instance.OnGameEnd += w => { win = w; difficulty = GameManager.GetDifficulty(); };
		if (level == "MainScreen") Object.FindObjectOfType<MenuManager>().LoadGames();
		while (!Engine.quit && rounds < maxRounds && Time.time < maxSeconds) {
			Engine.Frame();
			if (Application.loadedLevelName == level) continue;
			if (level.StartsWith("MiniGame")) {
				rounds++;
				Console.WriteLine("round " + rounds + ": " + level + " " + (win ? "win" : "lose") + ", score " + GameManager.GetCurrentScore()
					+ ", lives " + GameManager.GetLife() + ", difficulty " + difficulty);
			}
			level = Application.loadedLevelName;
			if (level == "Interlude" && GameManager.GetLife() == 0) {
				for (int i = 0; i < 6 * 30; i++) Engine.Frame();
				Console.WriteLine("game over: score " + Object.FindObjectOfType<InterludeController>().labelScore.text
					+ ", rewards " + string.Join(" ", Enumerable.Range(1, 20).Where(r => GameManager.GetRewardStatus("reward_" + r)).Select(r => "reward_" + r)));
				Console.WriteLine("stats: " + Stats());
				break;
			}
		}
		return 0;
	}
}
