/*
 * Controls the flying player through three states checked each frame in Update. It stays frozen
 * without gravity until ScrollGame reports the game on, then flaps on a tap or click, then flies
 * off once ScrollGame reports the end. Flaps play a random clip on the first idle AudioSource.
 * dead replaces the player with the deadValise object.
 */
using UnityEngine;

public class controlFlyGame : MonoBehaviour {

	public GameObject deadValise;

	public float	flyForce;
	public ParticleSystem	genDollars;
	
	public bool    gameIsON=false;
	public bool    endGame=false;
	
	public AudioClip[] flapSounds;
	
	private Animator		anim;

	AudioSource[] audioSource;
	
	public float MaxPitch=1.25f;
	public float MinPitch=0.75f;
	public float MaxVolume=1;
	public float MinVolume=0.75f;
	
	void Awake()
	{
		audioSource=GetComponents<AudioSource>();
	}
	// Use this for initialization
	void Start () {
		anim=GetComponent<Animator>();
		genDollars.particleSystem.Stop();	
	}
	
	// Update is called once per frame
	void Update () {
	
		
		if(!gameIsON)
		{
			rigidbody2D.gravityScale=0;			
			if(ScrollGame.instance.GameIsOn)
			{
				gameIsON=true;
				rigidbody2D.gravityScale=1;	
			}						
		}
		else if(endGame)
		{
			win();			
		}
		else
		{
			// A touch flaps on the frame it begins, as the mouse does on the press frame.
			if((Input.touchCount>0 && Input.touches[0].phase == TouchPhase.Began)|| Input.GetMouseButtonDown(0))
			{
				// Velocity is cleared so every flap gives the same jump whatever the current fall
				// speed.
				rigidbody2D.velocity = Vector2.zero;
				rigidbody2D.AddForce(Vector2.up * flyForce, ForceMode2D.Impulse);
				anim.SetTrigger("impulse");
				genDollars.particleSystem.Play();
				PlayFlapSounds();
			}
		
			if(ScrollGame.instance.GameIsEnd)
			{
				endGame=true;	
				rigidbody2D.velocity = Vector2.zero;
				rigidbody2D.gravityScale=0;				
				rigidbody2D.collider2D.enabled = false;
				// Runs once: endGame now sends later frames to win, so the 500 points are not
				// added again.
				GameManager.AddToCurrentScore(500);
			}	
		}
	}
	
	public void PlayFlapSounds()
	{
		foreach(AudioSource a in audioSource) {
			if(!a.isPlaying) {								
				int n = Random.Range(0, flapSounds.Length > 1 ? flapSounds.Length : 0);
				a.clip = flapSounds[n];
				a.pitch = Random.Range(MinPitch, MaxPitch);
				a.volume = Random.Range(MinVolume, MaxVolume);
				a.Play();
				break;
			}
		}
	}
	
	public void win()
	{
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.AddForce(Vector2.right*(flyForce), ForceMode2D.Impulse);
		rigidbody2D.AddForce(Vector2.up * (flyForce/2), ForceMode2D.Impulse);
		// This runs every frame, so the player keeps shrinking; after 100 frames the scale is
		// about 0.61 of what it was.
		transform.localScale=transform.localScale*0.995f;
		anim.SetTrigger("impulse");	
		genDollars.particleSystem.Play();
	}
	public void dead()
	{				 
		 Instantiate(deadValise,transform.position,Quaternion.identity);
		 Destroy(gameObject);
	}
}
