/// <summary>
/// Drives the main screen, the credits and the lava-lamp editor through their public handlers. It
/// checks scene changes through Application.loadedLevelName, sound pausing, the secret buttons, and
/// how sliders and presets set the lamp material's floats. MainScreen builds a fresh menu with a
/// given best score, because each button press leaves the main screen.
/// </summary>
public class MenuTests {
	static MenuManager MainScreen (double best) {
		Play.Load("MainScreen");
		GameManager.ResetScoreAndRewards();
		// A score added after the reset becomes the best score the menu shows; the secret test
		// reads 700 back from GetBestScore.
		GameManager.AddToCurrentScore(best);
		GameManager.LoadMainScreen();
		Engine.Frame();
		Engine.Frame();
		return Play.Find<MenuManager>();
	}

	[Fact]
	public void MainScreenShowsTheBestScoreAndItsButtonsLoadTheirScenes () {
		MenuManager menu = MainScreen(700);
		Assert.Equal("700", menu.labelScore.text);
		Assert.Equal("700", Play.Find<BestScore>().labelScore.text);
		// Each button gets a fresh main screen, since the button before it loaded another scene;
		// one frame completes each load.
		foreach (var button in new (Action, string)[] { (menu.LoadGames, "Interlude"), (menu.LoadTheMovie, "Galerie"), (menu.LoadLavaLamp, "LavaLamp"), (menu.LoadCredits, "Credits") }) {
			menu = MainScreen(700);
			button.Item1();
			Engine.Frame();
			Assert.Equal(button.Item2, Application.loadedLevelName);
		}
		menu = MainScreen(700);
		menu.SwitchSoundVolume();
		Assert.True(AudioListener.pause);
		Application.LoadLevel("MainScreen");
		// After the reload, the sound toggle reads true while the listener stays paused.
		Play.Run(0.05f);
		Assert.True(Play.Find<CheckSoundVolume>().GetComponent<UIToggle>().value);
		Play.Find<MenuManager>().SwitchSoundVolume();
		Assert.False(AudioListener.pause);
		Play.Find<MenuManager>().QuitApplication();
		Assert.True(Engine.quit);
		// Engine.quit is static, so it is cleared for the tests that follow.
		Engine.quit = false;
	}

	[Fact]
	public void NoBestScoreHidesTheScorePanels () {
		MenuManager menu = MainScreen(0);
		Assert.False(menu.labelScore.transform.parent.gameObject.activeSelf);
		// GameObject.Find sees only active objects, so a hidden BestScore gives null.
		Assert.Null(GameObject.Find("BestScore"));
	}

	[Fact]
	public void SecretButtonsActOnTheirOwnTwentiethPress () {
		MenuManager menu = MainScreen(700);
		GameManager.UnlockReward("reward_3");
		// Each button counts only its own presses, so 19 resets and 10 unlocks set off neither
		// button.
		for (int i = 0; i < 19; i++) menu.SecretReset();
		for (int i = 0; i < 10; i++) menu.SecretUnlocker();
		Assert.Equal(700, GameManager.GetBestScore());
		Assert.True(menu.labelScore.transform.parent.gameObject.activeSelf);
		menu.SecretReset();
		Assert.Equal(0.5f, menu.audio.pitch);
		Assert.True(menu.audio.isPlaying);
		Assert.Equal("0", menu.labelScore.text);
		Assert.False(menu.labelScore.transform.parent.gameObject.activeSelf || menu.Bang.activeSelf);
		Assert.Equal(0, GameManager.GetBestScore());
		Assert.False(GameManager.GetRewardStatus("reward_3"));
		GameManager.AddToCurrentScore(50);
		// The reset button's count starts over after it acts, so 19 more presses keep the new best
		// of 50.
		for (int i = 0; i < 19; i++) menu.SecretReset();
		Assert.Equal(50, GameManager.GetBestScore());
		// The unlocker's count was not cleared by the reset: 10 earlier presses plus these 9 make
		// 19, and the 20th, below, unlocks reward_0 to reward_20.
		for (int i = 0; i < 9; i++) menu.SecretUnlocker();
		Assert.False(GameManager.GetRewardStatus("reward_0"));
		menu.SecretUnlocker();
		Assert.Equal(1f, menu.audio.pitch);
		Assert.True(menu.Bang.activeSelf);
		Assert.True(Enumerable.Range(0, 21).All(i => GameManager.GetRewardStatus("reward_" + i)));
	}

	[Fact]
	public void CreditsOpenTheMembersPagesAndGoHome () {
		// Life and difficulty are set to other values so that the return home can be seen to
		// restore 3 and 0.
		GameManager.SetLife(1);
		GameManager.SetDifficulty(2);
		Play.Load("Credits");
		CreditsManager credits = Play.Find<CreditsManager>();
		TextWriter console = Console.Out;
		StringWriter written = new StringWriter();
		// Each Open call writes its address as one line to Console.Out, which is captured here and
		// restored before the assert.
		Console.SetOut(written);
		credits.OpenGarnonoWebSite();
		credits.OpenJalviriaWebSite();
		credits.OpenZenvatorWebSite();
		credits.OpenMisaraWebSite();
		credits.OpenCysatiaWebSite();
		Console.SetOut(console);
		Assert.Equal(new[] { "http://www.member-one.example/", "http://member-two.example/", "http://member-three.example/", "https://member-four.example/", "http://www.training-center.example/" },
			written.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		credits.LoadMainScreen();
		Engine.Frame();
		Assert.Equal("MainScreen", Application.loadedLevelName);
		Assert.Equal(3, GameManager.GetLife());
		Assert.Equal(0, GameManager.GetDifficulty());
	}

	static Material Lamp () {
		Play.Load("LavaLamp");
		return Play.Find<LavaLampEditor>().cachedMaterial;
	}

	[Fact]
	public void LavaLampPresetsSetTheSlidersAndTheirMaterialFloats () {
		Material material = Lamp();
		LavaLampEditor editor = Play.Find<LavaLampEditor>();
		UIPopupList shaders = Play.Find<UIPopupList>();
		shaders.value = "Groovy";
		Assert.Equal(1.4f, material.GetFloat("_Speed"), 4);
		Assert.Equal(64f, material.GetFloat("_overall"), 4);
		Assert.Equal(2f, material.GetFloat("_red"), 4);
		Assert.Equal(0f, material.GetFloat("_greenFusion"), 4);
		Assert.Equal("ARM/Plasma/Groovy", material.shader.name);
		editor.Arms.value = 0.125f;
		// Arms at 0.125 gives -24, which fits a range of -32 to 32: -32 + 0.125 × 64 = -24.
		Assert.Equal(-24f, material.GetFloat("_numArms"), 4);
		Assert.False(editor.audio.isPlaying);
		shaders.value = "LavaTunnel";
		// No frame passes in between, so the sound found playing here comes from choosing
		// LavaTunnel, not Groovy.
		Assert.True(editor.audio.isPlaying);
		Assert.Equal(1f, material.GetFloat("_Speed"), 4);
		shaders.value = "Nothing";
		// An unknown preset name changes nothing: the shader stays LavaTunnel and Speed reads
		// 0.75.
		Assert.Equal("ARM/Plasma/LavaTunnel", material.shader.name);
		Assert.Equal(0.75f, editor.Speed.value);
		editor.SwitchSoundVolume();
		Assert.True(AudioListener.pause);
		editor.OnExit();
		Engine.Frame();
		Assert.Equal("MainScreen", Application.loadedLevelName);
	}

	[Fact]
	public void LavaLampSlidersMapOntoTheirRanges () {
		Material material = Lamp();
		LavaLampEditor editor = Play.Find<LavaLampEditor>();
		// Each row sets a slider between 0 and 1 and expects its float: DBands 0 gives -16, VBands
		// 1 gives 16 and Overall 0.5 gives 32, so each property has its own range.
		foreach (var slider in new (UISlider, float, string, float)[] {
			(editor.Speed, 0.5f, "_Speed", 0f), (editor.HPos, 0.3f, "_XPosition", 0.3f), (editor.VBands, 1f, "_numVertBands", 16f),
			(editor.DBands, 0f, "_numDiagBands", -16f), (editor.Rings, 1f, "_numRings", 32f), (editor.Overall, 0.5f, "_overall", 32f),
			(editor.blue, 0.5f, "_blue", 1f), (editor.RedFusion, 0.25f, "_redFusion", 1.5f), (editor.blueFusion, 1f, "_blueFusion", 6f) }) {
			slider.Item1.value = slider.Item2;
			Assert.Equal(slider.Item4, material.GetFloat(slider.Item3), 4);
		}
	}
}
