/// <summary>
/// Exercises the vinyl-throwing game and several small helper components in the VinylRoom scene
/// built by Scenes.VinylRoom. Room reloads that scene, clears the score and keeps the popup's
/// explosion prefab in the static field for helpers made later. Throw holds the mouse at (0, 50)
/// for some frames, releases it and returns the launched vinyl. Force hides that vinyl and converts
/// its velocity back into the applied force by dividing by the fixed time step. Made builds a
/// configured helper at (5, 5, 0) with an audio source.
/// </summary>
public class VinylTests {
	static GameObject explosion;

	/// <summary>The vinyl game's objects; the tests raise the game's start and end, as the HUD does.</summary>
	static SwipeVynil Room () {
		Engine.scenes["VinylRoom"] = Scenes.Scene(Scenes.VinylRoom);
		Play.Load("VinylRoom");
		GameManager.ResetCurrentScore();
		explosion = Play.Find<PopupBonusCollider>().ExplosionPrefab;
		return Play.Find<SwipeVynil>();
	}

	/// <summary>
	/// Returns null when nothing was thrown and throws if two vinyls are active, so each vinyl is
	/// hidden before the next throw.
	/// </summary>
	static GameObject Thrown () { return Object.FindObjectsOfType<OnVynilCollision>().Select(v => v.gameObject).SingleOrDefault(); }

	static GameObject Throw (int heldFrames) {
		Input.mousePosition = new Vector3(0, 50, 0);
		Input.mouseButton = true;
		for (int i = 0; i < heldFrames; i++) Engine.Frame();
		Input.mouseButton = false;
		Engine.Frame();
		return Thrown();
	}

	/// <summary>The force of a throw with the mouse held for the frames.</summary>
	static float Force (int heldFrames) {
		GameObject vinyl = Throw(heldFrames);
		vinyl.SetActive(false);
		return vinyl.rigidbody.velocity.magnitude / Time.fixedDeltaTime;
	}

	[Fact]
	public void VinylsAreThrownTowardThePointerWithTheChargedForce () {
		SwipeVynil thrower = Room();
		// Throwing does nothing until the game's start event is raised.
		Assert.Null(Throw(6));
		GameManager.instance.OnGameStart();
		GameObject vinyl = Throw(6);
		// The vinyl spawns at (0, -100, 0) and heads toward (0, 50, 10.3) normalised. After six
		// held frames its force is 10, so its velocity is force × direction × fixed step.
		Assert.Equal(new Vector3(0, -100, 0), vinyl.transform.position);
		Vector3 direction = new Vector3(0, 50, 10.3f).normalized;
		Assert.True((vinyl.rigidbody.velocity - direction * 10f * Time.fixedDeltaTime).magnitude < 1e-4f);
		Assert.True(thrower.vynilLoading.isPlaying);
		vinyl.SetActive(false);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		Engine.Frame();
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(300, 0) } };
		Engine.Frame();
		Input.touches = new Touch[0];
		// A touch that begins, then ends at (300, 0) throws with velocity (12, 6, 0) × fixed step.
		Assert.Equal(new Vector3(12, 6, 0) * Time.fixedDeltaTime, Thrown().rigidbody.velocity);
	}

	[Fact]
	public void ThrowForceIsClampedAndStopsAfterALostRound () {
		Room();
		GameManager.instance.OnGameStart();
		Assert.Equal(2f, Force(1), 3);
		// One held frame gives force 2, and ninety frames are clamped to 20.
		Assert.Equal(20f, Force(90), 3);
		GameManager.instance.OnGameEnd(true);
		Assert.Equal(2f, Force(1), 3);
		Room();
		GameManager.instance.OnGameStart();
		GameManager.instance.OnGameEnd(false);
		// After a won round throws still work; after a lost one they stop.
		Assert.Null(Throw(1));
	}

	[Fact]
	public void VinylHitsPlayTheirTagsSoundsAndExplodeThePopup () {
		Room();
		GameManager.instance.OnGameStart();
		GameObject vinyl = Throw(1);
		AudioSource[] sources = vinyl.GetComponents<AudioSource>();
		// Fakes a collision with the named object at the given upward speed.
		Action<string, float> hit = (name, speed) => vinyl.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, speed, 0), gameObject = GameObject.Find(name) });
		hit("Main Camera", 5f);
		hit("rock", 1.9f);
		// The camera and a rock hit below speed 2 play nothing. From 2 up, rocks use the first
		// source with pitch 0.75–1.25 and volume 0.75–1.
		Assert.DoesNotContain(sources, s => s.isPlaying);
		hit("rock", 2f);
		Assert.True(sources[0].isPlaying && !sources[1].isPlaying);
		Assert.StartsWith("Rock", sources[0].clip.name);
		Assert.InRange(sources[0].pitch, 0.75f, 1.25f);
		Assert.InRange(sources[0].volume, 0.75f, 1f);
		hit("bamboo", 3f);
		Assert.StartsWith("Bamboo", sources[1].clip.name);
		hit("ground", 3f);
		// Bamboo uses the second source, and ground reuses the rock clip.
		Assert.StartsWith("Rock", sources[0].clip.name);
		GameObject popup = GameObject.Find("PopupTarget");
		popup.SendMessage("OnCollisionEnter", new Collision { gameObject = vinyl });
		Assert.False(popup.activeSelf);
		Assert.Equal(500, GameManager.GetCurrentScore());
		// A vinyl striking the popup hides it, scores 500 and leaves an explosion at its position.
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.transform.position == popup.transform.position);
	}

	static T Made<T> (string name, Action<T> set) where T : Component {
		GameObject go = new GameObject(name);
		// Inactive while configured, so set runs before the component's Awake and OnEnable. The
		// sound tests rely on this for play-on-enable.
		go.SetActive(false);
		go.transform.position = new Vector3(5, 5, 0);
		go.AddComponent<AudioSource>();
		T component = go.AddComponent<T>();
		set(component);
		go.SetActive(true);
		return component;
	}

	[Fact]
	public void TouchBonusesExplodeForTheirPointsUnlessPaused () {
		Room();
		PopupBonus bonus = Made<PopupBonus>("Bonus", b => b.ExplosionPrefab = explosion);
		PopupBonusTouch touch = Made<PopupBonusTouch>("Touch", b => { b.ExplosionPrefab = explosion; b.Points = 100; b.gameObject.AddComponent<Collider>(); });
		Time.timeScale = 0f;
		bonus.Explode();
		Play.Click(5, 5);
		// At time scale zero neither Explode nor a click on the touch bonus removes anything.
		Assert.True(bonus.gameObject.activeSelf && touch.gameObject.activeSelf);
		Time.timeScale = 1f;
		// A click at (50, 5) misses the touch bonus.
		Play.Click(50, 5);
		Assert.True(touch.gameObject.activeSelf);
		bonus.Explode();
		Play.Click(5, 5);
		Assert.False(bonus.gameObject.activeSelf || touch.gameObject.activeSelf);
		// The default bonus's 500 plus the touch bonus's 100 make 600, with two explosions at (5,
		// 5, 0).
		Assert.Equal(600, GameManager.GetCurrentScore());
		Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.transform.position == new Vector3(5, 5, 0)));
	}

	[Fact]
	public void VariedSoundsPlayAClipInTheirRangesWhenEnabled () {
		Room();
		AudioClip[] clips = { new AudioClip("a", 1f), new AudioClip("b", 1f), new AudioClip("c", 1f) };
		VarySound vary = Made<VarySound>("Vary", v => v.sound = clips[0]);
		Assert.True(vary.audio.isPlaying);
		Assert.Same(clips[0], vary.audio.clip);
		Assert.InRange(vary.audio.pitch, 0.75f, 1.25f);
		// With PlayOnEnabled off, the clip is set but not played.
		Assert.False(Made<VarySound>("Quiet", v => { v.sound = clips[0]; v.PlayOnEnabled = false; }).audio.isPlaying);
		AddVarySound add = Made<AddVarySound>("Add", v => v.sounds = clips);
		Assert.True(add.audio.isPlaying);
		Assert.Contains(add.audio.clip, clips);
		Assert.InRange(add.audio.volume, 0.75f, 1f);
		AddVarySound silent = Made<AddVarySound>("Silent", v => { v.sounds = clips; v.playWhenEnable = false; });
		Engine.Frame();
		Assert.Contains(silent.audio.clip, clips);
		// With playWhenEnable off, a clip is still chosen after a frame but stays silent.
		Assert.False(silent.audio.isPlaying);
	}

	[Fact]
	public void SmallHelpersDestroyToggleAndThrowParticles () {
		Room();
		DestroyThisTimed timed = Made<DestroyThisTimed>("Timed", d => d.destroyTime = 1f);
		DisableInstance toggled = Made<DisableInstance>("Toggled", d => {});
		ThrowParticles thrower = Made<ThrowParticles>("Thrower", t => t.ParticlePrefab = explosion);
		Play.Run(0.9f);
		Assert.True(timed);
		Play.Run(0.2f);
		// A destroyTime of 1 removes the object between 0.9 and 1.1 seconds.
		Assert.False(timed);
		toggled.Disable(null);
		Assert.False(toggled.gameObject.activeSelf);
		toggled.Disable("value");
		// Disable hides the object for null and shows it again for any other value.
		Assert.True(toggled.gameObject.activeSelf);
		thrower.SendMessage("SpawnParticle");
		// SpawnParticle leaves one playing particle system at the thrower's position.
		Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.isPlaying && p.transform.position == new Vector3(5, 5, 0));
	}
}
