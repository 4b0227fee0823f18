/// <summary>
/// Drives the painting and box-breaking mini-games, and the standalone paint components, through
/// scripted mouse presses and simulated time, then checks textures, progress, score and result
/// screens. Load and Quad set up each test first. Load passes through the main screen so the
/// manager holds the chosen difficulty before the mini-game scene loads. Quad builds a bare
/// textured quad whose painter is configured while inactive. Press turns a texel coordinate into a
/// world-space mouse position and holds the button for exactly one frame, so each call is one
/// stroke. Filled makes solid-colour textures to feed the painters.
/// </summary>
public class PaintTests {
	/// <summary>
	/// The difficulty is set only after the main screen and its manager are loaded, and before the
	/// mini-game scene loads.
	/// </summary>
	static void Load (string scene, int difficulty) {
		Play.Load("MainScreen");
		GameManager.LoadMainScreen();
		GameManager.SetDifficulty(difficulty);
		Play.Load(scene);
	}

	/// <summary>Holds the mouse for a frame over the pixel of a size-wide square of world units.</summary>
	static void Press (float x, float y, int pixels, float size) {
		// Maps the centre of texel (x, y) in a pixels-wide grid onto a size-wide square centred on
		// the origin, with pixels used for both axes. For example, x = 0, pixels 37, size 200
		// gives (0.5 / 37 - 0.5) * 200 ≈ -97.3.
		Input.mousePosition = new Vector3(((x + 0.5f) / pixels - 0.5f) * size, ((y + 0.5f) / pixels - 0.5f) * size, 0);
		Input.mouseButton = true;
		Engine.Frame();
		// Releasing after one frame makes the next Press a fresh click.
		Input.mouseButton = false;
	}

	[Fact]
	public void CleaningTheMoonCountsEachCellOnceUntilTheWin () {
		// Difficulty 1 is expected to give a 37×36 guide texture and a 36-second rotation tween.
		Load("MiniGame_03", 1);
		CleanTheMoon moon = Play.Find<CleanTheMoon>();
		Texture2D texture = (Texture2D)moon.psychedelic.renderer.material.GetTexture("_SliceGuide");
		Assert.Equal(37, texture.width);
		Assert.Equal(36, texture.height);
		Assert.Equal(36f, moon.tweenRotation.duration);
		Animation boob = Play.Find<BoobControl>().animation;
		Assert.True(boob.isPlaying);
		Assert.Contains(boob.clip.name, new[] { "Left", "Right", "Up" });
		// Just over a second in, a second BoobControl has spawned.
		Play.Run(1.05f);
		Assert.Equal(2, Object.FindObjectsOfType<BoobControl>().Length);
		// This first press comes before painting takes effect, so the texel stays white. The same
		// press two seconds later turns it black.
		Press(0, 5, 37, 200);
		Assert.Equal(Color.white, texture.GetPixel(0, 5));
		Play.Run(2f);
		// 37 × 36 = 1332 cells, the denominator of the progress value.
		int cells = 37 * 36;
		Press(0, 5, 37, 200);
		Assert.Equal(Color.black, texture.GetPixel(0, 5));
		// One fresh press takes ten cells off the progress: (1332 - 10) / 1332 ≈ 0.9925.
		Assert.Equal((cells - 10f) / cells, moon.Progress.value, 5);
		Assert.True(moon.audio.isPlaying);
		Press(0, 5, 37, 200);
		Press(5, 0, 37, 200);
		Press(0, 0, 37, 200);
		// 36.5 lands on the last column and row, so the far corner texel (36, 35) is painted.
		Press(36.5f, 36.5f, 37, 200);
		Assert.Equal(Color.black, texture.GetPixel(36, 35));
		// The four presses lower progress by only thirty more cells, because the repeated press at
		// (0, 5) is not counted again.
		Assert.Equal((cells - 40f) / cells, moon.Progress.value, 5);
		// At time scale zero a press paints nothing.
		Time.timeScale = 0f;
		Press(9, 9, 37, 200);
		Assert.Equal(Color.white, texture.GetPixel(9, 9));
		Time.timeScale = 1f;
		// Strokes texel after texel from row 1 upward, moving up a row every 37 presses, until the
		// result screen shows.
		for (int i = 1; !Play.Find<GlobalUIManager>().IsResult(); i++) Press(i % 37, 1 + i / 37, 37, 200);
		// At the win, exactly 1332 / 10 + 1 = 134 texels are black, using integer division.
		Assert.Equal(cells / 10 + 1, Enumerable.Range(0, cells).Count(i => texture.GetPixel(i % 37, i / 37).Equals(Color.black)));
		Assert.True(Play.Find<GlobalUIManager>().winScreen.gameObject.activeSelf);
		Assert.Equal(500, GameManager.GetCurrentScore());
		Play.Run(1f);
		// One second after the win, at least 183 texels (134 + 49 more) have turned black.
		Assert.InRange(Enumerable.Range(0, cells).Count(i => texture.GetPixel(i % 37, i / 37).Equals(Color.black)), cells / 10 + 50, cells);
	}

	[Fact]
	public void BoobsExplodeForPointsWithAPooledExplosion () {
		Load("MiniGame_03", 0);
		BoobControl boob = Play.Find<BoobControl>();
		// Explode hides the boob and places the pooled explosion at its position. ExplodeBoob then
		// scores 500, and both explosions sit under a parent named BoobExplosion.
		boob.Explode();
		Assert.False(boob.gameObject.activeSelf);
		Assert.Equal(boob.transform.position, GameObject.Find("BoobExplosion").transform.position);
		Play.Find<CleanTheMoon>().ExplodeBoob(GameObject.Find("Settings").transform);
		Assert.Equal(500, GameManager.GetCurrentScore());
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "BoobExplosion" && t.parent.name == "BoobExplosion"));
	}

	[Fact]
	public void CardboardBoxesBreakForPointsUntilTheLastOneWins () {
		Load("MiniGame_04", 2);
		// Difficulty 2 is expected to give an 8-second game, three boxes to break and 2-second
		// position tweens.
		Assert.Equal(8f, GameManager.GetMiniGameDuration("MiniGame_04"));
		Assert.Equal(3, CardboardLogic.ObjectToBreak);
		Assert.All(Play.Find<CardboardLogic>().TweenPositions, t => Assert.Equal(2f, t.duration));
		// Clicking left of centre splits Box0 into two loose, gravity-driven pieces. Each piece
		// loses its PreSplitObjective and has a break clip on its second audio source.
		Play.Click(-100, 0);
		GameObject[] pieces = Object.FindObjectsOfType<ShatterTool>().Select(t => t.gameObject).Where(g => g.name == "Box0").ToArray();
		Assert.Equal(2, pieces.Length);
		Assert.All(pieces, p => {
			Assert.Null(p.GetComponent<PreSplitObjective>());
			Assert.True(!p.rigidbody.isKinematic && p.rigidbody.useGravity);
			Assert.StartsWith("Break", p.GetComponents<AudioSource>()[1].clip.name);
		});
		Assert.Equal(2, CardboardLogic.ObjectToBreak);
		// One break scores 250 and lowers the count of boxes left to break to 2.
		Assert.Equal(250, GameManager.GetCurrentScore());
		Play.Run(0.5f);
		Play.Click(100, 0);
		// A piece ignores hits for its first half second, however long the box had stood.
		GameObject piece = GameObject.Find("Box2"), feet = GameObject.Find("Feet");
		// Fakes Box2 landing on the shelf at 3 units per second.
		Collision hit = new Collision { relativeVelocity = new Vector3(0, -3, 0), collider = GameObject.Find("Shelf").GetComponent<Collider>() };
		hit.contacts = new[] { new ContactPoint { thisCollider = piece.GetComponent<Collider>(), otherCollider = hit.collider } };
		piece.SendMessage("OnCollisionEnter", hit);
		Engine.Frame();
		Assert.True(piece && feet.GetComponent<Animator>());
		Play.Run(0.5f);
		piece.SendMessage("OnCollisionEnter", hit);
		Engine.Frame();
		// The same hit half a second later destroys the piece. It also strips the feet's Animator,
		// makes them a 10-mass body and joins them to the shelf's newest FixedJoint.
		Assert.False(piece);
		Assert.Null(feet.GetComponent<Animator>());
		Assert.Equal(10f, feet.rigidbody.mass);
		Assert.Same(feet.rigidbody, GameObject.Find("Shelf").GetComponents<FixedJoint>().Last().connectedBody);
		// Breaking the last box leaves two post-split bodies with drag 0.1, a 1000 total score and
		// the win screen.
		Play.Click(0, 0);
		Assert.All(Object.FindObjectsOfType<PostSplitRigidBody>(), p => Assert.Equal(0.1f, p.rigidbody.drag));
		Assert.Equal(2, Object.FindObjectsOfType<PostSplitRigidBody>().Length);
		Assert.Equal(1000, GameManager.GetCurrentScore());
		Assert.True(Play.Find<GlobalUIManager>().winScreen.gameObject.activeSelf);
	}

	static T Quad<T> (int size, Action<T> set) where T : MonoBehaviour {
		Play.Load("Credits");
		GameManager.SetDifficulty(0);
		new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject quad = new GameObject("Quad");
		// The quad stays inactive while its components are added, so set runs before the painter's
		// Awake and OnEnable. The frame after activation lets Start run.
		quad.SetActive(false);
		quad.transform.localScale = new Vector3(size, size, 1);
		quad.AddComponent<Renderer>().sharedMaterial = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) };
		quad.AddComponent<MeshCollider>();
		T painter = quad.AddComponent<T>();
		set(painter);
		quad.SetActive(true);
		Engine.Frame();
		return painter;
	}

	[Fact]
	public void DisolveTextureCountsEachCleanedCellOnce () {
		// The slider must be assigned inside set, before the painter wakes.
		DisolveTexture disolve = Quad<DisolveTexture>(64, d => d.Progress = new GameObject("Progress").AddComponent<UISlider>());
		Texture2D texture = (Texture2D)disolve.renderer.material.GetTexture("_SliceGuide");
		Press(0, 5, 32, 64);
		Press(0, 5, 32, 64);
		Press(5, 0, 32, 64);
		Press(31.5f, 31.5f, 32, 64);
		Assert.Equal(Color.black, texture.GetPixel(5, 0));
		Assert.Equal(Color.black, texture.GetPixel(31, 31));
		Assert.Equal(Color.white, texture.GetPixel(5, 5));
		// The 32×32 grid has 1024 cells. The four presses, one of them a repeat, count 21 cleaned
		// cells in all; the texel at (5, 5), between the strokes, stays white.
		Assert.Equal((1024f - 21f) / 1024f, disolve.Progress.value, 5);
	}

	static Texture2D Filled (int size, Color color) {
		Texture2D texture = new Texture2D(size, size);
		// Column is i % size and row is i / size, so size 2 fills (0,0), (1,0), (0,1), (1,1).
		for (int i = 0; i < size * size; i++) texture.SetPixel(i % size, i / size, color);
		return texture;
	}

	[Fact]
	public void DrawOnTextureErasesTheAlphaMaskAroundTheTouch () {
		// A 512-texel texture on a 512-unit quad puts one texel in each world unit.
		DrawOnTexture draw = Quad<DrawOnTexture>(512, d => d.mainTexture = Filled(512, Color.blue));
		Texture2D alpha = (Texture2D)draw.renderer.material.GetTexture("_Alpha");
		Assert.Equal(Color.blue, ((Texture2D)draw.renderer.material.GetTexture("_MainTex")).GetPixel(3, 3));
		Assert.Equal(1f, alpha.GetPixel(256, 256).a);
		Press(256, 256, 512, 512);
		// The mask is fully erased at the touch, half erased 64 texels away and untouched 200
		// texels away.
		Assert.Equal(0f, alpha.GetPixel(256, 256).a, 3);
		Assert.Equal(0.5f, alpha.GetPixel(320, 256).a, 3);
		Assert.Equal(1f, alpha.GetPixel(456, 256).a);
	}

	[Fact]
	public void DrawStencilOnTextureStampsTheBrushOnACopy () {
		Texture2D main = Filled(512, Color.white);
		// main is kept so the test can show the original stays unpainted.
		DrawStencilOnTexture draw = Quad<DrawStencilOnTexture>(512, d => { d.mainTexture = main; d.brushTexture = Filled(2, Color.blue); });
		Engine.Frame();
		Press(256, 150, 512, 512);
		Texture2D copy = (Texture2D)draw.renderer.material.GetTexture("_MainTex");
		Assert.Equal(Color.blue, copy.GetPixel(256, 150));
		Assert.Equal(Color.blue, copy.GetPixel(129, 30));
		// The 2×2 blue brush covers (256, 150) and (129, 30) but leaves (100, 150) and (256, 300)
		// white. It is drawn on a copy set as _MainTex.
		Assert.Equal(Color.white, copy.GetPixel(100, 150));
		Assert.Equal(Color.white, copy.GetPixel(256, 300));
		Assert.Equal(Color.white, main.GetPixel(256, 150));
	}
}
