/*
 * Runs the built example program end to end and plays whole sessions of the trip: the shuffled
 * order of mini-games, the interlude between them, lives, the HUD's timer and results, pause, game
 * over with its rewards, and the object pool. NewSession returns the manager to a fresh score, no
 * rewards and three backup lives before each session test. The tests advance time through Play.Run
 * and Play.Until and read GameManager's static accessors. The two static hud fields carry values
 * out of the lambdas subscribed to the manager's events.
 */
using System.Diagnostics;

public class TripTests {
	static string RunExample (string dll) {
		// The path is quoted so a directory with spaces still reaches dotnet as one argument.
		Process p = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"") { RedirectStandardOutput = true, RedirectStandardError = true });
		p.ErrorDataReceived += (s, e) => {};
		// Standard error is drained and discarded asynchronously, so a full error pipe cannot
		// stall the child while standard output is read to the end.
		p.BeginErrorReadLine();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	[Fact]
	public void StatsAreReadBackByAFreshRun () {
		string dll = typeof(Scenes).Assembly.Location;
		string data = Path.Combine(Path.GetDirectoryName(dll), "data");
		// Deleting the data folder beside the assembly makes the first run start with no saved
		// stats.
		if (Directory.Exists(data)) Directory.Delete(data, true);
		string first = RunExample(dll);
		string second = RunExample(dll);
		// The first run's last stats line is what it saved. The second run must print that same
		// line first, and "best 0," must be absent from it.
		string saved = first.Split('\n').Last(l => l.StartsWith("stats:"));
		Assert.Contains("round 1: MiniGame_0", first);
		Assert.DoesNotContain("best 0,", saved);
		Assert.Equal(saved, second.Split('\n').First(l => l.StartsWith("stats:")));
	}
}

public class TripRoundTests {
	static void NewSession () {
		Play.Load("MainScreen");
		GameManager.ResetScoreAndRewards();
		GameManager.LoadMainScreen();
		GameManager.SetBackupLife(3);
		Engine.Frame();
		// Two frames pass after the reset before a test acts.
		Engine.Frame();
	}

	[Fact]
	public void TripPlaysTheShuffledOrderThenRaisesTheDifficulty () {
		NewSession();
		Play.Find<MenuManager>().LoadGames();
		List<string> played = new List<string>();
		List<int> difficulty = new List<int>();
		for (int round = 0; round < 5; round++) {
			Play.Until(() => Application.loadedLevelName == "Interlude");
			int[] plays = GameManager.instance.scenes.Select(GameManager.GetMiniGamePlays).ToArray();
			// Each interlude must last 2.4 to 2.6 seconds, and leaving it adds exactly one play,
			// to the scene just loaded.
			Assert.InRange(Play.Until(() => Application.loadedLevelName != "Interlude"), 2.4f, 2.6f);
			string scene = Application.loadedLevelName;
			Assert.Equal(plays.Sum() + 1, GameManager.instance.scenes.Sum(GameManager.GetMiniGamePlays));
			Assert.Equal(plays[Array.IndexOf(GameManager.instance.scenes, scene)] + 1, GameManager.GetMiniGamePlays(scene));
			difficulty.Add(GameManager.GetDifficulty());
			played.Add(scene);
			Engine.Frame();
			// One frame in the mini-game, then a forced win ends the round.
			GameManager.ShowResult(true);
		}
		// The session may start within the shuffled order: one trip ends within the five rounds.
		int rise = difficulty.IndexOf(1);
		// Difficulty is 0 for the first rise rounds and 1 after. Each stretch has no repeated
		// scene, and the two stretches do not share the scene at their seam.
		Assert.InRange(rise, 1, 4);
		Assert.Equal(rise, difficulty.Count(d => d == 0));
		Assert.Equal(5 - rise, difficulty.Count(d => d == 1));
		Assert.Equal(rise, played.Take(rise).Distinct().Count());
		Assert.Equal(5 - rise, played.Skip(rise).Distinct().Count());
		Assert.NotEqual(played[rise - 1], played[rise]);
		// A scene with a manager of its own keeps the running one and its score.
		GameManager.AddToCurrentScore(100);
		double score = GameManager.GetCurrentScore();
		// The registered scene's root carries a second GameManager, whose arrival must not reset
		// the score.
		Engine.scenes["OwnManager"] = Scenes.Scene(() => Scenes.Root("GameManager").AddComponent<GameManager>());
		Play.Load("OwnManager");
		Assert.Equal(score, GameManager.GetCurrentScore());
	}

	[Fact]
	public void ALostLifePlaysItsPigAndJingleOnce () {
		NewSession();
		// Two lives against three backup lives means one was lost.
		GameManager.SetLife(2);
		Play.Load("Interlude");
		InterludeController interlude = Play.Find<InterludeController>();
		Assert.True(interlude.tweenPig3.enabled);
		Assert.True(interlude.audio.isPlaying);
		Assert.Equal(interlude.LoseGingle, interlude.audio.clip);
		// The first interlude after the loss plays the third pig's tween and the lose jingle, and
		// brings the backup down to 2. The reload then finds nothing new to show, so it stays
		// silent with the second pig showing.
		Assert.Equal(2, GameManager.GetBackupLife());
		Play.Load("Interlude");
		interlude = Play.Find<InterludeController>();
		Assert.False(interlude.tweenPig3.gameObject.activeSelf);
		Assert.False(interlude.audio.isPlaying);
		Assert.True(interlude.tweenPig2.gameObject.activeSelf);
	}

	/// <summary>
	/// Reset at the start of the HUD test, because the subscribed lambdas write into these static
	/// fields.
	/// </summary>
	static int hudStarts;
	/// <summary>
	/// null means the end event has not fired yet.
	/// </summary>
	static bool? hudResult;

	[Fact]
	public void HudRunsIntroTimerAndResult () {
		NewSession();
		Play.Load("MiniGame_03");
		hudStarts = 0;
		hudResult = null;
		GameManager.instance.OnGameStart += () => hudStarts++;
		GameManager.instance.OnGameEnd += win => hudResult = win;
		GlobalUIManager ui = Play.Find<GlobalUIManager>();
		Play.Run(2.9f);
		Assert.Equal(0, hudStarts);
		Play.Run(0.2f);
		// The start event fires between 2.9 and 3.1 seconds after load, exactly once.
		Assert.Equal(1, hudStarts);
		Play.Run(5f);
		// Five seconds into the game, the progress bar is near half.
		Assert.InRange(ui.progressBar.value, 0.45f, 0.55f);
		Play.Until(() => hudResult != null);
		Assert.False(hudResult);
		Assert.True(ui.loseScreen.gameObject.activeSelf && !ui.winScreen.gameObject.activeSelf);
		Assert.Equal(1, hudStarts);
		Assert.InRange(Play.Until(() => Application.loadedLevelName == "Interlude"), 2.9f, 3.1f);
		// Running out of time loses: the lose screen shows, the interlude follows about three
		// seconds later, and life drops from 3 to 2.
		Assert.Equal(2, GameManager.GetLife());
		int successes = GameManager.GetMiniGameSuccess("MiniGame_03");
		Play.Load("MiniGame_03");
		GameManager.ShowResult(true);
		Assert.True(Play.Find<GlobalUIManager>().IsResult());
		Play.Until(() => Application.loadedLevelName == "Interlude");
		Assert.Equal(successes + 1, GameManager.GetMiniGameSuccess("MiniGame_03"));
		// A forced win shows a result, adds one success for the scene and leaves the life count
		// alone.
		Assert.Equal(2, GameManager.GetLife());
	}

	[Fact]
	public void ScoreLabelAnimatesAndPauseMenuWorksAtTimeScaleZero () {
		NewSession();
		Play.Load("MiniGame_01");
		GlobalUIManager ui = Play.Find<GlobalUIManager>();
		GameManager.AddToCurrentScore(300);
		Assert.Single(ui.Score.GetComponents<TweenColor>());
		Assert.Single(ui.Score.GetComponents<TweenScale>());
		Engine.Frame();
		// One frame after the score rises, the label shows a partial count. It reaches 300 within
		// 0.3 seconds, driven by one colour tween and one scale tween.
		Assert.InRange(int.Parse(ui.Score.text), 1, 299);
		Play.Run(0.3f);
		Assert.Equal("300", ui.Score.text);
		ui.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		// Time is stopped, yet the pause title and wave still animate in.
		Play.Run(0.4f);
		Assert.Equal(new Vector3(-210, -64, 0), ui.pause_titre.transform.localPosition);
		Assert.Equal(1f, ui.vague1.GetComponentInChildren<UITexture>().alpha);
		ui.PauseGame();
		Assert.Equal(1f, Time.timeScale);
		// A second PauseGame restores time, and the title slides back out.
		Play.Run(0.8f);
		Assert.Equal(new Vector3(-920, -665, 0), ui.pause_titre.transform.localPosition);
		ui.PauseGame();
		ui.BackToMainScreen();
		Engine.Frame();
		// Leaving for the main screen while paused restores the time scale.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("MainScreen", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverUnlocksRewardsCountsTheScoreAndPoursPearls () {
		NewSession();
		GameManager.AddToCurrentScore(23500);
		GameManager.SetLife(0);
		Play.Load("Interlude");
		InterludeController interlude = Play.Find<InterludeController>();
		Assert.True(interlude.gameOver.activeSelf);
		// A 23500 score at zero lives unlocks rewards 1 and 2 but not 3.
		Assert.True(GameManager.GetRewardStatus("reward_1") && GameManager.GetRewardStatus("reward_2"));
		Assert.False(GameManager.GetRewardStatus("reward_3"));
		Assert.StartsWith("[404040]Unlocked\n[ff0000]L[ff0e03]a", interlude.popup.GetComponentInChildren<UILabel>().text);
		Play.Run(3f);
		// The score label counts up. It is between 5000 and 20000 after three seconds and exact
		// after 5.1 seconds, when the bang gauge is 0.35 full.
		Assert.InRange(float.Parse(interlude.labelScore.text), 5000f, 20000f);
		Play.Run(2.1f);
		Assert.Equal(0.35f, interlude.bangFilled.fillAmount, 3);
		Assert.Equal("23500", interlude.labelScore.text);
		Func<int> pearls = () => GameObject.Find("Pool").GetComponentsInChildren<Rigidbody2D>().Count(p => p.gameObject.activeSelf);
		Assert.Equal(18, pearls());
		Play.Run(2f);
		// Eighteen pearls pour, and none more in the next two seconds.
		Assert.Equal(18, pearls());
		interlude.ToMainScreen();
		Play.Run(0.1f);
		Assert.Equal("MainScreen", Application.loadedLevelName);
		Assert.Equal(3, GameManager.GetLife());
		// Returning to the main screen resets life to 3 and the score to 0. The unlocked rewards
		// then appear there and in the gallery.
		Assert.Equal(0, GameManager.GetCurrentScore());
		Assert.True(GameObject.Find("LavaLampReward") && GameObject.Find("MovieReward"));
		Play.Load("Galerie");
		Assert.True(GameObject.Find("Reward2") && !GameObject.Find("Reward3"));
		// Just past a reward step, one pearl pours.
		NewSession();
		GameManager.AddToCurrentScore(10100);
		GameManager.SetLife(0);
		Play.Load("Interlude");
		Play.Run(3f);
		Assert.Equal(1, pearls());
	}

	[Fact]
	public void APoolRecyclesOrGrowsAsItsTypeSays () {
		Play.Load("Credits");
		GameObject ball = Engine.Prefab("Ball"), cube = Engine.Prefab("Cube");
		GameObject root = new GameObject("Pool");
		// The root stays inactive until its Ball item holds a 3-slot pool. The Cube prefab is
		// added afterwards with one slot and the grow type.
		root.SetActive(false);
		root.AddComponent<MultiplePooled>();
		GameObject items = Scenes.Child(root, "Ball");
		PoolItem item = items.AddComponent<PoolItem>();
		item.GameObjectPool = ball;
		item.PoolSize = 3;
		root.SetActive(true);
		MultiplePooled.AddPrefabToPool(cube, 1, PoolItem.PoolType.PoolGrow);
		Engine.Frame();
		GameObject[] balls = Enumerable.Range(0, 3).Select(i => MultiplePooled.GetPooledObject(ball, root.transform)).ToArray();
		Assert.Equal(3, balls.Distinct().Count(b => b.activeSelf));
		// Three distinct active balls fill the pool, so further requests recycle from the first
		// onward.
		Assert.Same(balls[0], MultiplePooled.GetPooledObject(ball, root.transform));
		Assert.Same(balls[1], MultiplePooled.GetPooledObject(ball, root.transform));
		PoolItem cubes = root.transform.FindChild("Cube").GetComponent<PoolItem>();
		Assert.Same(cubes.Pool[0], MultiplePooled.GetPooledObject(cube, root.transform));
		Assert.NotSame(cubes.Pool[0], MultiplePooled.GetPooledObject(cube, root.transform));
		// The growing pool hands out its one cube, then makes a new one, and the pool count
		// becomes 2.
		Assert.Equal(2, cubes.Pool.Count);
	}
}
