/*
 * Drives the screen shown between rounds, starting from the life count and scores read from
 * GameManager in Start. With no life left it shows game over and unlocks every reward tier the
 * total score has passed. It then animates the gauge, the score count-up and the pearl shower
 * through iTween callbacks (SlideBangLiquid, SlideScore) and InvokeRepeating(SpawnPearl), and
 * queues popups for the new rewards. With life left it plays a pig tween and the lose sound once
 * per life level, using the backup life as a marker, and asks GameManager to load the trip. Update
 * then fills the loader and activates the trip once the fill reaches 1.
 */
using UnityEngine;
using System.Collections;

public class InterludeController : MonoBehaviour {
	private const float scoreUpdateDuration = 4.0f;
	private const float radius = 0.1f;
	private const float spawnDelay = 1.0f;
	private const float repeatRate = 0.2f;
	/// <summary>
	/// Width of one reward tier in total score: tier i covers [10000*i, 10000*(i+1)).
	/// </summary>
	private const float rewardStep = 10000f;
	/// <summary>
	/// Number of pearls that a completely full gauge would spawn.
	/// </summary>
	private const int maxPearl = 54;
	private const string rewardPrefix = "reward_";

	public UISprite GradiantLoader;
	public TweenScale tweenPig1;	
	public TweenScale tweenPig2;	
	public TweenScale tweenPig3;
	public TweenAlpha mainScreenButton;
	public GameObject	gameOver;
	public GameObject	popup;
	public UIGrid		grid;
	public UILabel		labelBestScore;
	public UILabel		labelTotalScore;
	public UILabel		labelScore;
	public Transform	spawnPoint;
	public UITexture	bangFilled;
	public GameObject	bang;
	public GameObject	pearlPrefab;
	public Texture[]	pearlTextures;
	public AudioClip	LoseGingle;
	public AudioClip	BlopScoreSound;
	
	private int life;
	private GameObject pearl;
	private int pearlCounter;
	private ArrayList rewardToUnlock;
	/// <summary>
	/// Fill units per second that the loader may advance, so filling from 0 to 1 takes at least 2.5
	/// seconds.
	/// </summary>
	private float loadingDelta = 0.4f;
	
	void Awake() {
		// Hidden here so that it is visible only if Start finds no life left.
		gameOver.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		rewardToUnlock = new ArrayList();
		life = GameManager.GetLife();
		GradiantLoader.fillAmount = 0;
		bangFilled.fillAmount = 0;
		double totalScore = GameManager.GetTotalScore();
		double currentScore = GameManager.GetCurrentScore();
		double bestScore = GameManager.GetBestScore();
		labelBestScore.text = bestScore.ToString ();
		labelTotalScore.text = totalScore.ToString();
		labelScore.text = currentScore.ToString();
		
		// Game over: the loader is frozen at a fixed partial fill, and pig 1 is the only pig left
		// animating.
		if (life <= 0) {
			labelScore.text = "0";
			GradiantLoader.invert = true;	
			GradiantLoader.fillDirection = UIBasicSprite.FillDirection.Vertical;
			GradiantLoader.fillAmount = 0.35f;			
			mainScreenButton.PlayForward();
			gameOver.SetActive(true);
			tweenPig1.enabled = true;
			tweenPig2.gameObject.SetActive(false);
			tweenPig3.gameObject.SetActive(false);
			
			// Rewards, gauge and pearls are processed only when the last round scored something.
			if (currentScore > 0) {				
				float delta = -1.0f;
				int i = 0;
				
				// Searches upward from tier 0 for the tier that holds totalScore; the break leaves
				// the loop as soon as it is found.
				do {
					if (totalScore >= rewardStep*i && totalScore < rewardStep*(i+1)) {	
						// Unlocks every tier up to i that is not already recorded, and queues each
						// newly unlocked one for a popup.
						for (int j = 1 ; j <= i ; ++j) {					
							string unlockableName = rewardPrefix + j.ToString();							
							if (GameManager.GetRewardStatus(unlockableName) == false) {	
								GameManager.UnlockReward(unlockableName);
								GameManager.SetRewardStatus(unlockableName, true);
								rewardToUnlock.Add(j);
							}
						}			
						
						// Fraction of the way through the current tier. For example, totalScore
						// 23500 gives i = 2, so (23500 + 20000) % 10000 / 10000 = 0.35.
						delta = (float)((totalScore + (rewardStep*i))%rewardStep)/rewardStep;
						// Shows only the first queued reward.
						PopupNextRewards();
						break; // exit the loop
					} 
					i++;					
				} while(delta == -1.0f);
				

				// Animates the gauge from 0 to delta. A delta of exactly 0 (a total that lands on
				// a tier boundary) fills the gauge completely instead.
				iTween.ValueTo(this.gameObject, iTween.Hash(	"from", 0f,
																"to", (delta>=1.0f || delta<=0.0f) ? 1.0f:delta,
																"time", scoreUpdateDuration, 
																"delay", spawnDelay,																 
																"easetype", iTween.EaseType.easeInOutCubic, 
																"onupdate", "SlideBangLiquid"));				
				// Drives SlideScore with p going from 0 to 1 over the same duration and delay as
				// the gauge.
				iTween.ValueTo(this.gameObject, iTween.Hash(	"from", 0f,
																"to", 1.0f,
																"time", scoreUpdateDuration, 
																"delay", spawnDelay,																 
																"easetype", iTween.EaseType.linear, 
																"onupdate", "SlideScore"));	
				
				// One pearl per 1/54 of progress and at least one, so 0.35 gives 18. With -1 the
				// counter steps past zero and the repeat is never cancelled.
				pearlCounter = (delta>=1.0f || delta <=0.0f) ? -1 : Mathf.Max(1, (int) (delta * maxPearl));
				
				// Starts the pearl shower together with the gauge animation, with one pearl every
				// 0.2 seconds.
				InvokeRepeating("SpawnPearl", spawnDelay, repeatRate);
			}			
		}
		else {
			// Each branch with an effect checks the backup life first, so the pig tween and the
			// lose jingle play only the first time the screen sees that life count.
			switch(life) {
				case 1:
					if (GameManager.GetBackupLife() != 1) {
						GameManager.SetBackupLife(1);
						tweenPig2.enabled = true;
						tweenPig3.gameObject.SetActive(false);
						audio.clip = LoseGingle;
						audio.Play();
					}
					else {
						tweenPig2.gameObject.SetActive(false);
						tweenPig3.gameObject.SetActive(false);
					}
					break;
				
				case 2:
					if (GameManager.GetBackupLife() != 2) {
						GameManager.SetBackupLife(2);
						tweenPig3.enabled = true;
						audio.clip = LoseGingle;
						audio.Play();
					}
					else {
						tweenPig3.gameObject.SetActive(false);
					}
					break;

				// At full life nothing animates; the value is only recorded so that a later drop
				// registers as new.
				case 3:
					GameManager.SetBackupLife(3);
					break;	

				case 0:
					audio.clip = LoseGingle;
					audio.Play();
					break;
			}
			
			// Switches the loader to a radial fill, which Update then advances as the trip loads.
			GradiantLoader.fillDirection = UIBasicSprite.FillDirection.Radial180;			
			GameManager.LoadTrip();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The loader runs only on the branch that started loading the trip.
		if (life > 0) {
			float progress = GameManager.GetAsyncProgress();
			if(GradiantLoader.fillAmount != progress) {
				// Aims 0.1 past the reported progress, so a progress of 0.9 already lets the fill
				// reach 1.
				GradiantLoader.fillAmount = Mathf.MoveTowards(GradiantLoader.fillAmount, progress + 0.1f, (Time.deltaTime * loadingDelta));
			}
			
			if(GradiantLoader.fillAmount >= 1) {
				GameManager.ActivateTrip();
			}
		}
	}
	
	/// <summary>
	/// Takes the oldest queued reward, removes it and replays the popup's sound and tweens from the
	/// start; it does nothing when the queue is empty.
	/// </summary>
	public void PopupNextRewards() {
		if (rewardToUnlock.Count > 0) {
			int type = (int)rewardToUnlock[0];
			rewardToUnlock.RemoveAt(0);
			popup.SetActive(true);
            popup.GetComponent<AudioSource>().PlayDelayed(0.85f);
			
			TweenAlpha ta = popup.GetComponent<TweenAlpha>();
			ta.ResetToBeginning();
			ta.PlayForward();
			
			TweenScale ts = popup.GetComponent<TweenScale>();
			ts.ResetToBeginning();
			ts.PlayForward();
			
			TweenRotation tr = popup.GetComponent<TweenRotation>();
			tr.ResetToBeginning();
			tr.PlayForward();
			
			UILabel text = popup.GetComponentInChildren<UILabel>();
			
			// The labels use NGUI colour tags, where [rrggbb] sets a colour and [-] restores the
			// previous one. Any tier above 9 gets the generic text.
			switch(type) {
				case 1: text.text = "[404040]Unlocked\n[ff0000]L[ff0e03]a[ff2607]v[ff5d10]a [ff9a1b]L[ffc423]a[ffd325]m[ffeb2a]p[-]!!!"; break;
				
				case 2: text.text = "[404040]Unlocked\n[FFFFFF]Movie Trailer[-]"; break;
				
				case 3: text.text = "[404040]Unlocked\n[ff6600]Jonny[FFFFFF]'s card[-]"; break;
				
				case 4: text.text = "[404040]Unlocked\n[9966cc]Leon[FFFFFF]'s card[-]"; break;
				
				case 5: text.text = "[404040]Unlocked\n[818181]Kidman[FFFFFF]'s card[-]"; break;
				
				case 6: text.text = "[404040]Unlocked\n[f30c9f]Music[333333] 1[-]"; break;
				
				case 7: text.text = "[404040]Unlocked\n[f30c9f]Music[333333] 2[-]"; break;
				
				case 8: text.text = "[404040]Unlocked\n[f30c9f]Music[333333] 3[-]"; break;
				
				case 9: text.text = "[404040]Unlocked\n[f30c9f]Music[333333] 4[-]"; break;
				
				default: text.text = "[404040]Unlocked\n[000000]Mysterious[-]..."; break;
			}
		}
	}

	/// <summary>
	/// Reuses a pooled pearl at the spawn point and clears its motion and scale, so it does not
	/// carry over state from an earlier use.
	/// </summary>
	public void SpawnPearl() {
		pearl = MultiplePooled.GetPooledObject(pearlPrefab, spawnPoint, true);
		pearl.rigidbody2D.velocity = Vector3.zero;
		pearl.rigidbody2D.angularVelocity = 0;
		pearl.transform.localScale = Vector3.one;
		UITexture pearlTexture = pearl.GetComponent<UITexture>();		
		// Random.Range with integer arguments excludes the upper bound, so every texture can be
		// chosen.
		pearlTexture.mainTexture = pearlTextures[Random.Range(0, pearlTextures.Length)];
		--pearlCounter;
		
		// Stops the repeating invoke once the planned number of pearls has been spawned.
		if(pearlCounter == 0) {
			CancelInvoke("SpawnPearl");
		}
	}

	/// <summary>
	/// Shows the spawn point in the editor as a small blue sphere.
	/// </summary>
	void OnDrawGizmosSelected() {		
		Gizmos.color = Color.blue;		
		Gizmos.DrawWireSphere(spawnPoint.position, radius);
	}
	
	public void FuckThatPig(GameObject piggy) {
		piggy.SetActive(false);
	}
	
	public void ToMainScreen() {
		GameManager.LoadMainScreen();
	}
	
	/// <summary>
	/// iTween onupdate target that receives the gauge value between 0 and delta.
	/// </summary>
	public void SlideBangLiquid(float p) {
		bangFilled.fillAmount = p;
	}

	/// <summary>
	/// Scales the final score by p. For example, 1234 at p = 0.5 shows "617".
	/// </summary>
	public void SlideScore(float p) {
		double currentScore = GameManager.GetCurrentScore();
		labelScore.text = (currentScore * p).ToString("0");
		
		// Plays the blop clip whenever the source is idle, so the count-up ticks again and again
		// until it ends.
		if(!audio.isPlaying) {
			if (audio.clip != BlopScoreSound) {
				audio.clip = BlopScoreSound;
			}
			
			audio.Play();
		}
	}
}
