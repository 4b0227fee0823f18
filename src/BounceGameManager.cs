/*
 * Holds the bounce mini game's shared state: the difficulty level and flags that gameplay and
 * targetBounce poll each frame, set from GameManager's start and end events.
 */
using UnityEngine;

public class BounceGameManager : MonoBehaviour {
	public static BounceGameManager instance{get;private set;} //El Game Manager
	[HideInInspector()]
	public int lvl;
	public int valBonus;
	[HideInInspector()]
	public bool GameIsOn;
	[HideInInspector()]
	public bool GameIsEnd;
	[HideInInspector()]
	public bool GameIsWine;
	
	
	void Awake () //permet d'initialiser
	{
		// Set in Awake so the trampoline and target can read instance.lvl in their own Start,
		// which runs after Awake.
		instance=this;
		lvl = GameManager.GetDifficulty();


    }
	
	void Start () //permet d'initialiser en deuxième
	{
		GameManager.instance.OnGameStart += GameStart;
		GameManager.instance.OnGameEnd += GameEnd;
        

        
	}
    void OnDestroy(){
        // The check skips unsubscribing when GameManager has already been destroyed.
        if(GameManager.instance){ GameManager.instance.OnGameStart -= GameStart; GameManager.instance.OnGameEnd -= GameEnd; }
    }
	
	public void GameStart()
	{
		print ("Game's Start");
		GameIsOn = true;
	}
	
	public void GameEnd(bool win){
		print ("Game's End | Win = "+win);
		GameIsEnd = true;
		
		if(win){
			GameIsWine = true;
		}
	}
	
	public void getBonus(){
		GameManager.AddToCurrentScore(valBonus);
	}
}
