using UnityEngine;

public class CardboardLogic : MonoBehaviour 
{
	// This component was made to control the behavior of the Cardboard minigame
	// it sets the duration of the stage and control the differences increased by difficulty
	// also checks if theres some box left and sends the end game message
	public TweenPosition[] TweenPositions;
	
	[HideInInspector]
	public static int ObjectToBreak;
	GlobalUISettings GUIS;
	int difficulty;
	
	
	void Awake()
	{
		difficulty = GameManager.GetDifficulty();
		GUIS = gameObject.GetComponent<GlobalUISettings>();
		ObjectToBreak = 0;
	}
	
	void Start () 
	{
		// Change the miniGame duration by Options (stored inside GlobalUIsettings.cs) and the selectedDifficulty
		GameManager.SetMiniGameDuration(Application.loadedLevelName, GUIS.miniGameDuration - difficulty);
		
		foreach(TweenPosition tp in TweenPositions)
		{
			// difficulty / 2 is integer division, so level 1 changes nothing and level 3 shortens
			// the tween by 1.
			tp.duration -= difficulty / 2;
		}
	}
	
	void OnDestroy()
	{
		ObjectToBreak = 0;
	}
	
}
