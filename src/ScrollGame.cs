/*
 * Holds the scrolling minigame's shared settings in a static instance set in Awake, so other
 * components should read it only from Start onward. Awake scales speed and pattern timing by
 * difficulty. GameManager's start and end events set the flags that the player polls.
 */
using UnityEngine;

public class ScrollGame : MonoBehaviour {

	public static ScrollGame	instance 		{ get; private set; }

	[HideInInspector]
	public int lvl;
	public int valBonus;
	public float speedScrollingGame;
	public float timePattern;
	
	[HideInInspector]
	public bool GameIsOn=false;
	[HideInInspector]
	public bool GameIsEnd=false;
	public AudioClip[] bonusSound;
	public AudioClip winSound;

	public float MaxPitch=1;
	public float MinPitch=1;
	public float MaxVolume=0.3f;
	public float MinVolume=0.3f;
	void Awake(){
		instance=this;
		lvl=GameManager.GetDifficulty();
		// Difficulty 2 subtracts 3 from the speed and sets timePattern to 0.6.
		speedScrollingGame-=(lvl*1.5f);
		timePattern=lvl*0.3f;
	}

	void Start()
	{
		GameManager.instance.OnGameStart+=   GameStart;
		GameManager.instance.OnGameEnd+=     GameEnd;
	}
	
	void OnDestroy()
	{
		// Checked because GameManager may already be gone when this object is destroyed.
		if(GameManager.instance)
		{
			GameManager.instance.OnGameStart-=  GameStart;
			GameManager.instance.OnGameEnd-=    GameEnd;
		}
	}

	public void getBonus()
	{
		GameManager.AddToCurrentScore(valBonus);
		// With one clip the range is (0, 0), which returns index 0.
		audio.clip = bonusSound[Random.Range(0, bonusSound.Length > 1 ? bonusSound.Length : 0)];
		audio.volume=0.3f;
		audio.Play();				
	}
	
	public void GameStart()
	{
		print("Game's Start");
		GameIsOn=true;
	}
	
	public void GameEnd(bool win)
	{	
		print ("Game's End | Win = " + win);		
		GameIsEnd=true;
		audio.clip=winSound;
		audio.pitch=1;
		audio.volume=1;
		audio.Play();	
	}
	
	
}
