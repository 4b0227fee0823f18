/*
 * Drives the bouncing target: pinned above the trampoline until the game starts, then falling
 * under gravity and kicked sideways and up on each trampoline hit, with a censure object following
 * it. After a win it spawns a victory effect, scores 500 and destroys itself.
 */
using UnityEngine;

public class targetBounce : MonoBehaviour {
	public GameObject censure;
	public GameObject victoryEffect;
	public float bounceForceX;
	public float bounceForceY;
	private Vector2 directionTarget;
	public AudioClip sonDead;
	protected Animator anim;
	public GameObject trampoline;
	protected Animator animTrampoline;
	public bool gameIsON = false;
	public bool endGame = false;
	public ParticleSystem genPoussiere;

	// Use this for initialization
	void Start () {
		// At level 2 mass is multiplied by 2.2, sideways force by 7 and upward force by 1.6.
		transform.rigidbody2D.mass *= 1.2f + BounceGameManager.instance.lvl * 0.5f;
		bounceForceX *= 1f + BounceGameManager.instance.lvl * 3f;
		bounceForceY *= 1f + BounceGameManager.instance.lvl * 0.3f;
		anim = GetComponent<Animator>();
		animTrampoline = trampoline.GetComponent<Animator>();
	}
	
	
	// Update is called once per frame
	void FixedUpdate () {
		
		// After a loss endGame stays set without a win, so the censure simply stops following.
		if(endGame){
			if(BounceGameManager.instance.GameIsWine){
				Instantiate(victoryEffect, new Vector3 (transform.position.x, transform.position.y,transform.position.z-2), Quaternion.identity);
				censure.transform.position = new Vector2(60,transform.position.y-0.3f);
				GameManager.AddToCurrentScore(500);
				Destroy (gameObject);
				
			}
		}else{
			censure.transform.position = new Vector2(transform.position.x,transform.position.y-0.3f);
		}
		
		
		//Verifie si le jeu est en cours
		if (gameIsON){
			if(BounceGameManager.instance.GameIsEnd){
				endGame =true;	
			}
		}else if(BounceGameManager.instance.GameIsOn){
			gameIsON = true;
			rigidbody2D.gravityScale = 1;
		}else{
			transform.position = new Vector2 (trampoline.transform.position.x + 0.5f,-2.8f);
		}
	}
	
	
	void OnCollisionEnter2D(Collision2D acteur) {
       if (acteur.transform.tag == "Player") {
			// Sideways push is proportional to the trampoline's offset from the target: 0.5 units
			// to the right with bounceForceX 2 gives an impulse of 1 to the right.
			float directionT = acteur.transform.position.x - transform.position.x;
			directionTarget = new Vector2(bounceForceX * directionT,bounceForceY);
			rigidbody2D.AddForce(directionTarget, ForceMode2D.Impulse);
			anim.SetTrigger("bounce");
			animTrampoline.SetTrigger("bounce");
			genPoussiere.particleSystem.Play();
			BounceGameManager.instance.getBonus();
			audio.Play();
		} else if (acteur.transform.name == "Sol" && !endGame ){
			anim.SetTrigger("dead");
			audio.clip = sonDead;
			audio.Play();
		}
		
	}
}
