/// <summary>
/// Plays the two arcade mini-games through Engine frames and the Play helpers, checking flight,
/// scrolling obstacles, bonus scoring, deaths, the end-of-level flight and the trampoline's bounce.
/// Each test starts with Load, which goes through the main screen so that GameManager holds the
/// chosen difficulty before the scene loads. Collisions are faked by Hit, and most effects are read
/// only after Engine.Frame.
/// </summary>
public class ArcadeTests {
	static GameObject Load (string scene, int difficulty) {
		Play.Load("MainScreen");
		GameManager.LoadMainScreen();
		GameManager.SetDifficulty(difficulty);
		Play.Load(scene);
		// MiniGame_01's controlled object is Player; any other scene given here returns
		// Trampoline.
		return GameObject.Find(scene == "MiniGame_01" ? "Player" : "Trampoline");
	}

	static void Hit (Component receiver, GameObject other) {
		// Calls OnCollisionEnter2D on every enabled MonoBehaviour of the receiver's object,
		// passing other as the object collided with; if nothing receives it, an error is logged.
		receiver.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
	}

	[Fact]
	public void FlyPlayerHoversThenFlapsAmongScrollingPatterns () {
		GameObject player = Load("MiniGame_01", 1);
		Rigidbody2D body = player.rigidbody2D;
		Assert.Equal(-5.5f, ScrollGame.instance.speedScrollingGame);
		Assert.InRange(Play.Until(() => Object.FindObjectsOfType<Obstacle>().Length > 0), 0.6f, 0.8f);
		Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle>();
		BonusPoints bonus = Play.Find<BonusPoints>();
		float left = obstacles.Min(o => o.transform.position.x);
		// The four obstacles form a square two units wide that starts at the leftmost x, and the
		// bonus sits at its centre, (left + 1, 1).
		Assert.Equal(new[] { "0,0", "0,2", "2,0", "2,2" }, obstacles.Select(o => (o.transform.position.x - left) + "," + o.transform.position.y).OrderBy(p => p));
		Assert.Equal(new Vector3(left + 1, 1, 0), bonus.transform.position);
		Assert.InRange(left, 9.5f, 10f);
		Engine.Frame();
		// One frame moves the obstacles by the scroll speed: at -5.5 per second, left shifts by
		// -5.5 × Play.Step, compared to three decimals.
		Assert.Equal(left - 5.5f * Play.Step, obstacles.Min(o => o.transform.position.x), 3);
		Input.mouseButton = true;
		Engine.Frame();
		Input.mouseButton = false;
		// The first press starts a hover, with gravity off and no velocity, until gravity returns
		// about 2.1 to 2.4 seconds later.
		Assert.Equal(0f, body.gravityScale);
		Assert.Equal(Vector2.zero, body.velocity);
		Assert.InRange(Play.Until(() => body.gravityScale == 1f), 2.1f, 2.4f);
		Assert.InRange(Play.Until(() => Object.FindObjectsOfType<Obstacle>().Length == 8), 0.3f, 0.5f);
		body.velocity = new Vector2(0, -3);
		Input.mouseButton = true;
		Engine.Frame();
		Input.mouseButton = false;
		// A flap sets the velocity to (0, 5) whatever it was before, here (0, -3).
		Assert.Equal(new Vector2(0, 5), body.velocity);
		Assert.Equal("impulse", player.GetComponent<Animator>().trigger);
		Assert.True(player.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.Single(player.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name.StartsWith("Flap"));
		// A touch flaps once, on the frame it begins.
		body.velocity = new Vector2(0, -3);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		Engine.Frame();
		Assert.Equal(new Vector2(0, 5), body.velocity);
		body.velocity = new Vector2(0, -3);
		// Stationary does not flap, so the -3 set just before stays.
		Input.touches[0].phase = TouchPhase.Stationary;
		Engine.Frame();
		Assert.Equal(new Vector2(0, -3), body.velocity);
	}

	[Fact]
	public void FlyBonusScoresObstacleKillsLimitClears () {
		GameObject player = Load("MiniGame_01", 0);
		Play.Until(() => Play.Find<BonusPoints>() != null);
		BonusPoints bonus = Play.Find<BonusPoints>();
		bonus.SendMessage("OnTriggerEnter2D", player.collider2D);
		Engine.Frame();
		Assert.Equal(100, GameManager.GetCurrentScore());
		// Object's == operator makes bonus == null true once the bonus is destroyed.
		Assert.True(bonus == null);
		Assert.Contains("Bonus", ScrollGame.instance.audio.clip.name);
		Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle>();
		// Limit removes an obstacle it touches, so one fewer obstacle remains after the frame.
		Hit(GameObject.Find("Limit").transform, obstacles[0].gameObject);
		Engine.Frame();
		Assert.Equal(obstacles.Length - 1, Object.FindObjectsOfType<Obstacle>().Length);
		Hit(obstacles[1], player);
		Engine.Frame();
		Assert.Null(GameObject.Find("Player"));
		Assert.NotNull(GameObject.Find("DeadValise(Clone)") ?? GameObject.Find("DeadValise"));
		Assert.True(Play.Find<GlobalUIManager>().loseScreen.gameObject.activeSelf);
	}

	[Fact]
	public void FlyGroundKillsAndTheEndFliesThePlayerOffOnce () {
		GameObject player = Load("MiniGame_01", 0);
		// Ground kills on any contact: the other object here is Limit, not the player.
		Hit(GameObject.Find("Ground").transform, GameObject.Find("Limit"));
		Engine.Frame();
		Assert.True(player == null);
		Assert.True(Play.Find<GlobalUIManager>().loseScreen.gameObject.activeSelf);
		player = Load("MiniGame_01", 0);
		// After 3.1 seconds, a win adds 500. One more second adds nothing, while the player flies
		// off at (5, 2.5) and shrinks below 0.9.
		Play.Run(3.1f);
		GameManager.ShowResult(true);
		Engine.Frame();
		Assert.Equal(500, GameManager.GetCurrentScore());
		Assert.False(player.collider2D.enabled);
		Assert.Equal(0f, player.rigidbody2D.gravityScale);
		Play.Run(1f);
		Assert.Equal(500, GameManager.GetCurrentScore());
		Assert.Equal(new Vector2(5, 2.5f), player.rigidbody2D.velocity);
		Assert.InRange(player.transform.localScale.x, 0.8f, 0.9f);
	}

	[Fact]
	public void BounceTrampolineMovesWithinItsRangeAndBouncesTheTarget () {
		GameObject trampoline = Load("MiniGame_02", 2);
		GameObject target = GameObject.Find("Target ");
		// Difficulty 2 gives a trampoline scale of 0.81 and a target mass of 2.2.
		Assert.Equal(0.81f, trampoline.transform.localScale.x, 4);
		Assert.Equal(2.2f, target.rigidbody2D.mass, 4);
		Input.keys.Add(KeyCode.RightArrow);
		Play.Run(0.5f);
		Assert.Equal(2.5f, trampoline.transform.position.x, 1);
		Play.Run(1f);
		// Held to the right, x reaches 3.4 and stays there after another second.
		Assert.Equal(3.4f, trampoline.transform.position.x, 4);
		Input.keys.Clear();
		Engine.Frame();
		Assert.Equal(new Vector3(3.9f, -2.8f, 0), target.transform.position);
		Assert.Equal(0f, target.rigidbody2D.gravityScale);
		Play.Run(1.6f);
		Assert.Equal(1f, target.rigidbody2D.gravityScale);
		Hit(target.transform, trampoline);
		// With a mass of 2.2 this is about (-1.59, 5.82); the -0.5 matches the trampoline's x of
		// 3.4 minus the target's 3.9.
		Assert.Equal(new Vector2(7 * -0.5f / 2.2f, 12.8f / 2.2f), target.rigidbody2D.velocity);
		Assert.Equal("bounce", target.GetComponent<Animator>().trigger);
		Assert.Equal("bounce", trampoline.GetComponent<Animator>().trigger);
		Assert.True(target.GetComponentInChildren<ParticleSystem>().isPlaying && target.audio.isPlaying);
		Assert.Equal(100, GameManager.GetCurrentScore());
		// Ten more seconds end the level: the target is gone, Victory is shown, the score is 600
		// and the trampoline's collider is off.
		Play.Run(10f);
		Assert.True(target == null);
		Assert.NotNull(GameObject.Find("Victory"));
		Assert.Equal(60f, GameObject.Find("Censure").transform.position.x);
		Assert.Equal(600, GameManager.GetCurrentScore());
		Assert.False(trampoline.collider2D.enabled);
	}

	[Fact]
	public void BounceTargetOnTheGroundLoses () {
		Load("MiniGame_02", 0);
		targetBounce target = Play.Find<targetBounce>();
		// No frame is run: the death trigger, the sound and the lose screen follow straight from
		// the messages.
		Hit(target, GameObject.Find("Sol"));
		Assert.Equal("dead", target.GetComponent<Animator>().trigger);
		Assert.Equal(target.sonDead, target.audio.clip);
		Hit(GameObject.Find("Sol").transform, target.gameObject);
		Assert.True(Play.Find<GlobalUIManager>().loseScreen.gameObject.activeSelf);
	}
}
