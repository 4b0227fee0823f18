[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The tests' host: the example's scenes, a data folder of the tests' own, frames.</summary>
public static class Play {
	public const float Step = 1f / 30f;

	static Play () {
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId)).FullName;
		Scenes.Register();
		// The game's manager is first made on the main screen, which gives it all the mini-games.
		Application.LoadLevel("MainScreen");
		Engine.Frame();
	}

	/// <summary>Loads the scene and runs the frames that build it and start its scripts.</summary>
	public static void Load (string scene) {
		Time.timeScale = 1f;
		Input.mouseButton = false;
		Input.touches = new Touch[0];
		Input.keys.Clear();
		AudioListener.pause = false;
		Application.LoadLevel(scene);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>Presses the mouse at the screen point for a frame, then releases it for one.</summary>
	public static void Click (float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButton = true;
		Engine.Frame();
		Input.mouseButton = false;
		Engine.Frame();
	}

	public static void Run (float seconds) {
		for (float t = 0f; t < seconds; t += Step) Engine.Frame();
	}

	/// <summary>Runs frames until done, at most max seconds; returns the seconds run.</summary>
	public static float Until (Func<bool> done, float max = 30f) {
		float t = 0f;
		for (; !done() && t < max; t += Step) Engine.Frame();
		return t;
	}

	public static T Find<T> () where T : Object { return Object.FindObjectOfType<T>(); }
}
