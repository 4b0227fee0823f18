/*
 * Runs a cleaning mini game: dragging over the mesh paints black cells into a white mask on the
 * psychedelic material, and each newly cleaned cell lowers the progress slider until a win at
 * zero. Start sizes the mask and rotation time by difficulty and starts a boob respawn loop;
 * GameManager's start and end events gate mouse input. After a win, Update sweeps the mask black.
 */
using UnityEngine;

public class CleanTheMoon : MonoBehaviour {
	
	public GameObject psychedelic;
	public TweenRotation tweenRotation;
	
	public GameObject BoobPrefab;
	public GameObject BoobExplosionPrefab;
	
	public UISlider Progress;
	
	public AudioClip[] cleaningSounds;
	private AudioSource[] audioSources;
	
	private const int difficultyRotationStep = 6;
	private const int difficultySizeStep = 4;
	
	private Texture2D texture;
	/// <summary>
	/// One flag per mask cell, row by row, so each cell lowers progress only once.
	/// </summary>
	private bool[] fillTable;
	private int removable;
	private int removed;
	private int cleanStep;
	private const int startingCleanStep = 7;
	private const int brushMultiplicator = 2;
	private bool GameStarted;
	private const float boobSpawnTimer = 2;
	private const double boobsPoint = 250;
	private const double finishingPoints = 500;
	private bool winFlag;
	private int x;
	private int y;
	
	public float MaxPitch = 1.25f;
	public float MinPitch = 0.75f;
	public float MaxVolume = 1;
	public float MinVolume = 0.75f;
	
	private int textureWidth = 30;
	private int textureHeight = 30;
	
	void Start () {
		// At difficulty 2 the tween lasts 42 and the mask is 45 by 44 cells.
		tweenRotation.duration = 30 + GameManager.GetDifficulty() * difficultyRotationStep;
		textureWidth = 29 + GameManager.GetDifficulty() * difficultySizeStep * brushMultiplicator;
		textureHeight = 28 + GameManager.GetDifficulty() * difficultySizeStep * brushMultiplicator;
		winFlag = false;

		//Create a new texture sized by the difficulty
		texture = new Texture2D (textureWidth, textureHeight);

		//Set the texture to the shader graph
		psychedelic.renderer.material.SetTexture ( "_SliceGuide", texture);
		
		
		//make the texture white
		for(int y = 0; y < texture.height; ++y)
		{
			for(int x = 0; x < texture.width; ++x)
			{
				texture.SetPixel (x, y, Color.white);
			}
		}
		texture.Apply ();
		// Lower difficulty gives a larger step, so fewer cleaned cells empty the progress bar;
		// with max 4 and difficulty 2 the step is 9.
		cleanStep = startingCleanStep + GameManager.GetMaxDifficulty() - GameManager.GetDifficulty();
		// With that 45 by 44 mask and a step of 9, 1980 / 9 means 220 distinct cells win.
		removable = textureWidth*textureHeight;
		removed = removable;
		fillTable = new bool[removable];
		for( int i=0; i<removable; i++)
		{
			fillTable[i] = false;
		}
		
		//first boob coming
		RespawnBoob ();
		GameManager.instance.OnGameStart += GameStart;
		GameManager.instance.OnGameEnd += GameEnd;
		
	}
	
	public void GameStart ()
	{
		GameStarted = true;
	}

	public void GameEnd (bool win)
	{
		GameStarted = false;
	}
	
	void Update()
	{
		// While the time scale is zero, neither cleaning nor the win sweep advances.
		if(Time.timeScale ==0)
			return;

		if (winFlag) {
			CleanEverything ();
		}

		// read input mouse
		if (GameStarted && Input.GetMouseButton(0)) 
		{
			CleanAtMousePosition();
		}
	}
	
	// enable pixel ; call 4 time per pixel
	public int Reveal(Vector2 pixelUV)
	{
		// Clamps to the last cell, as a UV of exactly 1 would give width itself; on a 45-wide mask
		// 1.0 becomes 44.
		pixelUV.x = Mathf.Min(pixelUV.x * texture.width, texture.width - 1);
		pixelUV.y = Mathf.Min(pixelUV.y * texture.height, texture.height - 1);

		texture.SetPixel ((int)pixelUV.x, (int)pixelUV.y, Color.black);
		texture.Apply ();

		// Row-major fillTable index: cell (3, 2) on a 45-wide mask is 2 * 45 + 3 = 93.
		int progress = (int)pixelUV.y * texture.width + (int)pixelUV.x;
		PlayCleaningSounds ();
		return progress;
	}
	
	public void CleanAtMousePosition()
	{
		// Data to setup in RaycastHit from Raycast call
		RaycastHit hit;
		// Create Ray from Mouse position in screen to world
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// get the hit point
		if (!Physics.Raycast (ray, out hit)) 
		{
			return;
		} 
		else 
		{
			var renderer = hit.collider.renderer;
			var meshCollider = hit.collider as MeshCollider;
			
			// RaycastHit.textureCoord is only valid for mesh colliders, so other hits are skipped.
			if (renderer == null || renderer.sharedMaterial == null || renderer.sharedMaterial.mainTexture == null || meshCollider == null)
				return;
			
			int progress = Reveal (hit.textureCoord);
			// Cleaned cells still repaint and play sound but no longer move progress.
			if( !fillTable[progress] )
			{
				fillTable[progress] = true;
				removed-=cleanStep;
				Progress.value = (float)removed / removable;
				// see if it's complete
				if( Progress.value <= 0 )
				{
					GameWin ();
				}
			}
		}
	}
	
	public void CleanEverything () {

		CleanLinear ();
		CleanLinear ();
		texture.Apply ();
	}

	public void CleanLinear () {
		// Paints two cells mirrored about (textureWidth, textureHeight / 2); x runs 0 to
		// textureWidth, then the next row, and past half the height the sweep stops by clearing
		// winFlag.
		texture.SetPixel(textureWidth-x, textureHeight/2-y,Color.black);
		texture.SetPixel(textureWidth+x, textureHeight/2+y,Color.black);
		//increment
		x++;
		if (x > textureWidth) {
			x = 0;
			y++;
		}
		if (y > textureHeight/2) {
			y = 0;
			winFlag = false;
		}
	}
	
	public void GameWin()
	{	
		GameManager.ShowResult(true);
		GameManager.AddToCurrentScore (finishingPoints);
		winFlag = true;
	}
	
	private void RespawnBoob()
	{
		GameObject boob = MultiplePooled.GetPooledObject(BoobPrefab);
		boob.transform.localScale = Vector3.one;
		
		// The loop walks the animation states in order and takes the clip at the random position.
		int rand = Random.Range (0, boob.animation.GetClipCount ());
		
		int i = 0;
		foreach (AnimationState state in boob.animation) 
		{
			if (rand == i)
				boob.animation.clip = state.clip;
			
			i++;
		}
		
		boob.SetActive (true);
		boob.animation.Play ();
		// Reschedules itself a second later, so spawning runs from Start on regardless of game
		// state.
		Invoke ("RespawnBoob",1f);
	}
	
	public void ExplodeBoob(Transform T)
	{
		GameManager.AddToCurrentScore (boobsPoint);
		GameObject obj = MultiplePooled.GetPooledObject(BoobExplosionPrefab, T, true);
		obj.transform.localScale = Vector3.one;
	}
	
	public void PlayCleaningSounds()
	{
		// Lets the current clip finish so holding the mouse doesn't restart a sound each frame.
		if (audio.isPlaying)
			return;
		
		int index = Random.Range (0, cleaningSounds.Length > 1 ? cleaningSounds.Length : 0);
		audio.clip = cleaningSounds [index];
		audio.pitch = Random.Range (MinPitch, MaxPitch);
		audio.volume = Random.Range (MinVolume, MaxVolume);
		audio.Play ();
	}
}
