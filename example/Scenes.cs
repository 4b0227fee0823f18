/*
 * Registers, under each level name, a builder that recreates that level's objects for the engine's
 * scene loader, and holds the helpers those builders share. Register makes the plasma shaders
 * first, then stores one builder per level in Engine.scenes through Build, which wraps it with
 * Scene. When a level loads, Scene starts a fresh roots list and runs the builder; roots are
 * switched on only after it returns. Root, Pool, Settings and MainCamera all add to that shared
 * list, so they belong inside a builder; prefabs come from Engine.Prefab and are never roots.
 */
using UnityEngine;

/// <summary>
/// The host's part of the scenes: what Unity would build from the scene files, which are not part of
/// these sources, with only the objects and fields that the scripts read. Each root is built
/// inactive and its fields set, then the roots wake in order, as a loaded scene does.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The roots of the scene being built, in creation order; Scene replaces it on every build, and
	/// only Scene's activation loop reads it.
	/// </summary>
	static List<GameObject> roots;

	public static void Register () {
		// The shaders exist before any builder runs. The CleanTheMoon and LavaLamp builders look
		// up ARM/Plasma/Groovy and ARM/Plasma/LavaLamp with Shader.Find, and the LavaLamp popup
		// starts on one of these short names.
		foreach (string name in new[] { "LavaLamp", "Lemniscate", "Mandelbulb", "LavaTunnel", "Groovy", "Tunnel of love" })
			new Shader("ARM/Plasma/" + name);
		Build("MainScreen", MainScreen);
		Build("Interlude", Interlude);
		Build("GlobalUI", GlobalUI);
		Build("MiniGame_01", Fly);
		Build("MiniGame_02", Bounce);
		Build("MiniGame_03", CleanTheMoon);
		Build("MiniGame_04", Cardboard);
		// Settings comes before VinylRoom, so the Settings root is first in roots and is activated
		// before the vinyl game's objects; VinylRoom adds no settings of its own.
		Build("MiniGame_05", () => { Settings(true); VinylRoom(); });
		Build("Galerie", Galerie);
		Build("Credits", () => Root("Credits").AddComponent<CreditsManager>());
		Build("LavaLamp", LavaLamp);
	}

	static void Build (string scene, System.Action build) {
		// The key must equal the name passed to the level-loading calls. Engine.Frame looks the
		// level up here and logs an error instead of building when the name is missing.
		// Registering a name twice keeps the last builder.
		Engine.scenes[scene] = Scene(build);
	}

	/// <summary>A scene builder: the roots that build makes wake once they are all made.</summary>
	public static System.Action Scene (System.Action build) {
		// Nothing is built when Scene is called. The returned action does the work each time the
		// level loads, so every load makes new objects.
		return () => {
			roots = new List<GameObject>();
			build();
			// Activation waits until the builder has returned, so every field it set, on any root,
			// is in place before the first script on the first root wakes.
			foreach (GameObject root in roots) root.SetActive(true);
		};
	}

	/// <summary>
	/// Only usable inside a Scene build. Before the first build roots is null, and after a build it
	/// is that scene's list, which is never activated again, so a root made then stays inactive.
	/// </summary>
	public static GameObject Root (string name, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		// Deactivated before any component is added, so the scripts the builder adds stay asleep
		// until Scene activates the root.
		go.SetActive(false);
		go.tag = tag;
		roots.Add(go);
		return go;
	}

	public static GameObject Child (GameObject parent, string name, float x = 0, float y = 0) {
		// Children are not put in roots and stay active themselves; they become active in
		// hierarchy once their root is activated. x and y are local to the parent, and z is always
		// 0.
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T> (GameObject go) where T : Component { return go.AddComponent<T>(); }

	static AudioClip[] Clips (string name, int count) {
		// Clips are numbered from 1: Clips("Flap", 3) gives Flap1, Flap2 and Flap3, and a count of
		// 0 gives an empty array.
		return Enumerable.Range(1, count).Select(i => new AudioClip(name + i, 0.5f)).ToArray();
	}

	static GameObject Pool (params GameObject[] prefabs) {
		// Each call makes one new root with a child per prefab, named after it. Each child's
		// PoolItem holds that prefab and a size of 20. A scene calls Pool once, with all its
		// prefabs.
		GameObject pool = Root("Pool");
		Add<MultiplePooled>(pool);
		foreach (GameObject prefab in prefabs) {
			PoolItem item = Add<PoolItem>(Child(pool, prefab.name));
			item.GameObjectPool = prefab;
			item.PoolSize = 20;
		}
		return pool;
	}

	static GameObject Settings (bool timeOutWin) {
		// Fly, Bounce and the vinyl game pass true; CleanTheMoon and Cardboard pass false.
		// Cardboard also hangs its CardboardLogic on the returned object.
		GameObject settings = Root("Settings");
		Add<GlobalUISettings>(settings).timeOutWin = timeOutWin;
		return settings;
	}

	static Camera MainCamera () {
		// Tagged MainCamera, the tag Unity's Camera.main looks for. Engine.Frame raycasts a click
		// into OnMouseDown only while Camera.main is not null. It sits 10 units off the z = 0
		// plane where Child places objects.
		GameObject camera = Root("Main Camera", "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		return Add<Camera>(camera);
	}

	static void MainScreen () {
		GameObject panel = Root("ScorePanel");
		MenuManager menu = Add<MenuManager>(Root("Menu"));
		Add<AudioSource>(menu.gameObject);
		// The score label lives on a child of the separate ScorePanel root, not under Menu.
		menu.labelScore = Add<UILabel>(Child(panel, "Score"));
		menu.Bang = Root("Bang");
		GameObject best = Root("BestScore");
		Add<BestScore>(best).labelScore = Add<UILabel>(best);
		GameObject sound = Root("SoundToggle");
		Add<UIToggle>(sound);
		Add<CheckSoundVolume>(sound);
		// reward_1 and reward_2 are also two of the nine keys the Galerie builder uses.
		Add<Reward>(Root("LavaLampReward")).RewardKey = "reward_1";
		Add<Reward>(Root("MovieReward")).RewardKey = "reward_2";
	}

	static void Galerie () {
		for (int i = 1; i <= 9; i++) Add<Reward>(Root("Reward" + i)).RewardKey = "reward_" + i;
	}

	static TweenScale Pig (GameObject parent, int n) {
		// TweenScale's from defaults to one, so once enabled this pig shrinks from full size to
		// nothing over the default duration of 1 second.
		TweenScale pig = Add<TweenScale>(Child(parent, "Pig" + n));
		pig.to = Vector3.zero;
		pig.enabled = false;
		return pig;
	}

	static void Interlude () {
		GameObject pearl = Engine.Prefab("Pearl");
		Add<Rigidbody2D>(pearl);
		Add<UITexture>(pearl);
		// The same pearl prefab goes into the pool and into ic.pearlPrefab, so both refer to one
		// object.
		Pool(pearl);
		GameObject root = Root("Interlude");
		InterludeController ic = Add<InterludeController>(root);
		Add<AudioSource>(root);
		ic.GradiantLoader = Add<UISprite>(Child(root, "Loader"));
		ic.tweenPig1 = Pig(root, 1);
		ic.tweenPig2 = Pig(root, 2);
		ic.tweenPig3 = Pig(root, 3);
		ic.labelBestScore = Add<UILabel>(Child(root, "BestScore"));
		ic.labelTotalScore = Add<UILabel>(Child(root, "TotalScore"));
		ic.labelScore = Add<UILabel>(Child(root, "Score"));
		ic.gameOver = Child(root, "GameOver");
		ic.mainScreenButton = Add<TweenAlpha>(Child(ic.gameOver, "MainScreenButton"));
		ic.mainScreenButton.enabled = false;
		ic.grid = Add<UIGrid>(Child(ic.gameOver, "Grid"));
		ic.bang = Child(ic.gameOver, "Bang");
		ic.bangFilled = Add<UITexture>(Child(ic.bang, "BangFilled"));
		ic.spawnPoint = Child(ic.gameOver, "SpawnPoint", 0, 200).transform;
		ic.popup = Child(ic.gameOver, "Popup");
		// The popup starts inactive. Each of its tweens runs from its from value to the other
		// end's default: alpha 0 to 1, scale zero to one, and rotation 90 degrees about z to none.
		ic.popup.SetActive(false);
		Add<AudioSource>(ic.popup);
		Add<TweenAlpha>(ic.popup).from = 0f;
		Add<TweenScale>(ic.popup).from = Vector3.zero;
		Add<TweenRotation>(ic.popup).from = new Vector3(0, 0, 90);
		Add<UILabel>(Child(ic.popup, "Text"));
		ic.pearlPrefab = pearl;
		ic.pearlTextures = new Texture[] { new Texture2D(8, 8), new Texture2D(8, 8) };
		ic.LoseGingle = new AudioClip("LoseGingle", 2f);
		ic.BlopScoreSound = new AudioClip("Blop", 0.2f);
	}

	static void GlobalUI () {
		GlobalUIManager ui = Add<GlobalUIManager>(Root("GlobalUI"));
		GameObject root = ui.gameObject;
		ui.progressBar = Add<UISlider>(Child(root, "ProgressBar"));
		ui.winScreen = Add<TweenScale>(Child(root, "Win"));
		ui.loseScreen = Add<TweenScale>(Child(root, "Lose"));
		// Both screens scale from zero up to the default of one when their tweens play.
		ui.winScreen.from = ui.loseScreen.from = Vector3.zero;
		ui.Score = Add<UILabel>(Child(root, "Score"));
		ui.Score.text = "0";
		ui.pause_titre = Child(root, "PauseTitle", -920, -665);
		ui.pause_fond = Child(root, "PauseBackground");
		ui.btn_home = Child(root, "Home");
		ui.btn_sound = Child(root, "Sound");
		foreach (GameObject go in new[] { ui.pause_titre, ui.pause_fond, ui.btn_home, ui.btn_sound })
			Add<UISprite>(go).alpha = 0f;
		ui.vague1 = Child(root, "Wave1", 35, -470);
		ui.vague2 = Child(root, "Wave2", 35, -470);
		ui.vague3 = Child(root, "Wave3", 35, -470);
		foreach (GameObject wave in new[] { ui.vague1, ui.vague2, ui.vague3 }) Add<UITexture>(Child(wave, "Texture"));
	}

	static void Fly () {
		Settings(true);
		ScrollGame scroll = Add<ScrollGame>(Root("ScrollGame"));
		Add<AudioSource>(scroll.gameObject);
		scroll.speedScrollingGame = -4f;
		scroll.valBonus = 100;
		scroll.bonusSound = Clips("Bonus", 2);
		scroll.winSound = new AudioClip("Win", 1f);
		GameObject obstacle = Engine.Prefab("Obstacle");
		Add<Obstacle>(obstacle);
		Add<Rigidbody2D>(obstacle);
		Add<Collider2D>(obstacle);
		GameObject bonus = Engine.Prefab("Bonus");
		Add<BonusPoints>(bonus);
		Add<Collider2D>(bonus);
		PatternParser parser = Add<PatternParser>(Root("Patterns"));
		parser.tabloPatternLvl1 = new[] { new TextAsset("X\nX\n\n0\n"), new TextAsset("0\n\nX\nX\n") };
		parser.tabloPatternLvl2 = new[] { new TextAsset("X X\n 0 \nX X\n") };
		parser.tabloPatternLvl3 = new[] { new TextAsset("XX\n00\nXX\n") };
		parser.tabloPatternLvl4 = new[] { new TextAsset("X0X\nX X\nX0X\n") };
		parser.tabloPatternLvl5 = new[] { new TextAsset("XXX\n000\nXXX\n") };
		parser.intervalCreateManager = 3f;
		parser.initial_X = 10f;
		parser.initial_Y = 2f;
		parser.obstaclePrefab = obstacle;
		parser.bonusPrefab = bonus;
		GameObject player = Root("Player", "Player");
		controlFlyGame fly = Add<controlFlyGame>(player);
		Add<Rigidbody2D>(player);
		Add<Collider2D>(player);
		Add<Animator>(player);
		Add<AudioSource>(player);
		Add<AudioSource>(player);
		fly.genDollars = Add<ParticleSystem>(Child(player, "Dollars"));
		fly.deadValise = Engine.Prefab("DeadValise");
		fly.flyForce = 5f;
		fly.flapSounds = Clips("Flap", 3);
		Add<groundFail>(Root("Ground"));
		Add<limitGame>(Root("Limit"));
		Add<scrollBgr>(Root("Background")).lvlParalax = 4f;
	}

	static void Bounce () {
		Settings(true);
		Add<BounceGameManager>(Root("BounceGame")).valBonus = 100;
		GameObject trampoline = Root("Trampoline", "Player");
		gameplay play = Add<gameplay>(trampoline);
		play.speed = 5f;
		play.posX_min = -3f;
		play.posX_max = 3f;
		play.factor = 0.1f;
		// Both bodies get a gravity scale of 0, so gravity does not pull either one.
		Add<Rigidbody2D>(trampoline).gravityScale = 0f;
		Add<Collider2D>(trampoline);
		Add<Animator>(trampoline);
		GameObject target = Root("Target ");
		targetBounce tb = Add<targetBounce>(target);
		Add<Rigidbody2D>(target).gravityScale = 0f;
		Add<Animator>(target);
		Add<AudioSource>(target);
		tb.censure = Root("Censure");
		tb.victoryEffect = Engine.Prefab("Victory");
		tb.bounceForceX = 1f;
		tb.bounceForceY = 8f;
		tb.trampoline = trampoline;
		tb.genPoussiere = Add<ParticleSystem>(Child(target, "Dust"));
		tb.sonDead = new AudioClip("Dead", 1f);
		Add<sol_bounceGame>(Root("Sol"));
	}

	static void CleanTheMoon () {
		GameObject boob = Engine.Prefab("Boob");
		GameObject explosion = Engine.Prefab("BoobExplosion");
		// The explosion is a separate prefab, not part of the boob's tree. When Engine.Clone
		// copies a boob, its BoobExplosionPrefab therefore still points at this prefab rather than
		// at a copy.
		Add<BoobControl>(boob).BoobExplosionPrefab = explosion;
		Animation animation = Add<Animation>(boob);
		// Each clip is registered under its own name: Left, Right and Up.
		foreach (string clip in new[] { "Left", "Right", "Up" }) animation.AddClip(new AnimationClip(clip), clip);
		Pool(boob, explosion);
		Settings(false);
		MainCamera();
		CleanTheMoon moon = Add<CleanTheMoon>(Root("Moon"));
		Add<AudioSource>(moon.gameObject);
		moon.psychedelic = Root("Psychedelic");
		moon.psychedelic.transform.localScale = new Vector3(200, 200, 1);
		Add<Renderer>(moon.psychedelic).sharedMaterial = new Material(Shader.Find("ARM/Plasma/Groovy")) { mainTexture = new Texture2D(64, 64) };
		Add<MeshCollider>(moon.psychedelic);
		moon.tweenRotation = Add<TweenRotation>(moon.psychedelic);
		// from stays at zero, so the tween turns the backdrop one full turn about z, from 0 to 360
		// degrees.
		moon.tweenRotation.to = new Vector3(0, 0, 360);
		moon.BoobPrefab = boob;
		moon.BoobExplosionPrefab = explosion;
		moon.Progress = Add<UISlider>(Root("Progress"));
		moon.cleaningSounds = Clips("Clean", 3);
	}

	static void Cardboard () {
		GameObject settings = Settings(false);
		CardboardLogic logic = Add<CardboardLogic>(settings);
		MainCamera();
		Add<MouseShatterAnim>(Root("MouseShatter"));
		GameObject feet = Root("Feet");
		Add<Animator>(feet);
		List<TweenPosition> tweens = new List<TweenPosition>();
		for (int i = 0; i < 3; i++) {
			GameObject box = Root("Box" + i);
			box.transform.position = new Vector3(-100 + i * 100, 0, 0);
			box.transform.localScale = new Vector3(60, 60, 60);
			Add<Collider>(box);
			// Boxes 0 and 2 get a kinematic body without gravity. Box 1 gets none here, only the
			// PostSplitRigidBody added below.
			if (i != 1) {
				Rigidbody body = Add<Rigidbody>(box);
				body.isKinematic = true;
				body.useGravity = false;
			}
			TweenPosition tween = Add<TweenPosition>(box);
			// from equals to, so the 3-second ping-pong leaves the box where it is until from or
			// to is changed; the boxes stand at x = -100, 0 and 100.
			tween.from = tween.to = box.transform.position;
			tween.duration = 3f;
			tween.style = UITweener.Style.PingPong;
			tweens.Add(tween);
			Add<AudioSource>(box);
			Add<PreSplitObjective>(box).sounds = Clips("Break", 2);
			Add<ShatterTool>(box);
			if (i == 1) Add<PostSplitRigidBody>(box).drag = 0.1f;
			// Only the right-hand box, at x = 100, gets the joint. The shelf made here, at (100,
			// 70, 0), is higher in y than that box, and because it is created inside the loop it
			// comes after Box2 in roots.
			if (i == 2) {
				ShatteredJoint joint = Add<ShatteredJoint>(box);
				joint.feet = feet;
				joint.startRay = Child(box, "StartRay", 0, 40).transform;
				joint.endRay = Child(box, "EndRay", 0, 100).transform;
				joint.Mask = 1;
				GameObject shelf = Root("Shelf");
				shelf.transform.position = new Vector3(100, 70, 0);
				shelf.transform.localScale = new Vector3(100, 10, 60);
				Add<Collider>(shelf);
				Add<Rigidbody>(shelf).isKinematic = true;
			}
		}
		logic.TweenPositions = tweens.ToArray();
	}

	/// <summary>The vinyl game's scene but its settings, which start the HUD.</summary>
	public static void VinylRoom () {
		GameObject vinyl = Engine.Prefab("Vinyl");
		Add<Rigidbody>(vinyl);
		OnVynilCollision sounds = Add<OnVynilCollision>(vinyl);
		Add<AudioSource>(vinyl);
		Add<AudioSource>(vinyl);
		sounds.rockSounds = Clips("Rock", 2);
		sounds.grassSounds = Clips("Grass", 2);
		sounds.vietSounds = Clips("Viet", 1);
		sounds.noeilSounds = Clips("Noeil", 1);
		sounds.bambooSounds = Clips("Bamboo", 2);
		sounds.groundSounds = Clips("Ground", 3);
		GameObject explosion = Engine.Prefab("Explosion");
		Add<ParticleSystem>(explosion);
		// Both prefabs get pool items, and the thrower and popup target below refer to these same
		// prefab objects.
		Pool(vinyl, explosion);
		MainCamera();
		Add<EasyTouch>(Root("EasyTouch"));
		SwipeVynil swipe = Add<SwipeVynil>(Root("Thrower"));
		swipe.vynilPrefab = vinyl;
		swipe.vynilSpawnPoint = Child(swipe.gameObject, "SpawnPoint", 0, -100).transform;
		swipe.vynilLoading = Add<Animation>(Child(swipe.gameObject, "Loading"));
		swipe.vynilLoading.clip = new AnimationClip("Loading");
		swipe.throwForce = 4f;
		swipe.throwZRatio = 2f;
		swipe.minThrowForce = 2f;
		swipe.maxThrowForce = 20f;
		// Each surface root is named and tagged alike, and the tags match the names of the sound
		// arrays set above.
		foreach (string tag in new[] { "rock", "grass", "viet", "noeil", "bamboo", "ground" })
			Add<Collider>(Root(tag, tag));
		PopupBonusCollider popup = Add<PopupBonusCollider>(Root("PopupTarget"));
		popup.ExplosionPrefab = explosion;
		popup.target = vinyl;
	}

	static void LavaLamp () {
		GameObject lamp = Root("Lamp");
		LavaLampEditor editor = Add<LavaLampEditor>(lamp);
		Add<Renderer>(lamp).sharedMaterial = new Material(Shader.Find("ARM/Plasma/LavaLamp"));
		Add<AudioSource>(lamp);
		GameObject ui = Root("Sliders");
		// Makes a slider under the Sliders root. The value is set before the handler is attached,
		// so the handler never runs for the starting value.
		System.Func<string, float, System.Action, UISlider> slider = (name, value, handler) => {
			UISlider s = Add<UISlider>(Child(ui, name));
			s.value = value;
			s.onChange += handler;
			return s;
		};
		editor.Speed = slider("Speed", 0.6f, editor.OnSpeedChange);
		editor.HPos = slider("HPos", 0.5f, editor.OnHPosChange);
		editor.VPos = slider("VPos", 0.5f, editor.OnVPosChange);
		editor.HBands = slider("HBands", 0.5f, editor.OnHBandsChange);
		editor.VBands = slider("VBands", 0.5f, editor.OnVBandsChange);
		editor.DBands = slider("DBands", 0.5f, editor.OnDBandsChange);
		editor.Arms = slider("Arms", 0.578125f, editor.OnArmsChange);
		editor.Lines = slider("Lines", 0.578125f, editor.OnLinesChange);
		editor.Rings = slider("Rings", 0.578125f, editor.OnRingsChange);
		editor.Overall = slider("Overall", 0f, editor.OnOverallChange);
		editor.Red = slider("Red", 0.5f, editor.OnRedChange);
		editor.green = slider("Green", 0.375f, editor.OnGreenChange);
		editor.blue = slider("Blue", 0.125f, editor.OnBlueChange);
		editor.RedFusion = slider("RedFusion", 0.5f, editor.OnRedFusionChange);
		editor.greenFusion = slider("GreenFusion", 0.25f, editor.OnGreenFusionChange);
		editor.blueFusion = slider("BlueFusion", 0.75f, editor.OnBlueFusionChange);
		UIPopupList shaders = Add<UIPopupList>(Child(ui, "Shaders"));
		// LavaLamp is the short name of the shader the lamp's material starts with.
		shaders.value = "LavaLamp";
		shaders.onChange += editor.OnShaderChange;
	}
}
