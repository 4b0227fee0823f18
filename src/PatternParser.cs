/*
 * Spawns obstacles and bonuses from text patterns chosen by difficulty. Start groups the five
 * arrays by level and shortens the interval. After a delay it loops, placing a random pattern from
 * the array at ScrollGame.instance.lvl every interval. It needs ScrollGame's Awake to have set the
 * instance, and lvl must index one of the five arrays.
 */
using System.Collections;
using UnityEngine;

public class PatternParser :MonoBehaviour{
	string currentPattern;
	public TextAsset[] tabloPatternLvl1= new TextAsset[0];
	public TextAsset[] tabloPatternLvl2= new TextAsset[0];
	public TextAsset[] tabloPatternLvl3= new TextAsset[0];
	public TextAsset[] tabloPatternLvl4= new TextAsset[0];
	public TextAsset[] tabloPatternLvl5= new TextAsset[0];
	public TextAsset[][] difficultyTabls;
	public float horizontalSpace = 1.0f;
	public float verticalSpace = 1.0f;
	public float intervalCreateManager;	
	public GameObject obstaclePrefab;
	public GameObject bonusPrefab;
	
	public float initial_X;
	public float initial_Y;
	
	void Start()
	{
		difficultyTabls=new TextAsset[5][];
		difficultyTabls[0]=tabloPatternLvl1;
		difficultyTabls[1]=tabloPatternLvl2;
		difficultyTabls[2]=tabloPatternLvl3;
		difficultyTabls[3]=tabloPatternLvl4;
		difficultyTabls[4]=tabloPatternLvl5;		
		
		// For lvl 2, timePattern is 0.6, so patterns come 0.6 s more often and the first one
		// arrives after 1.4 s.
		intervalCreateManager-=ScrollGame.instance.timePattern;
		Invoke("demarreCoroutinePattern",ScrollGame.instance.lvl*0.7f);
	}


	public void demarreCoroutinePattern()
	{
		StartCoroutine(createPatternsGame());	
	}
	
	IEnumerator createPatternsGame()
	{
		while(true)
		{			
			int randomPattern=Random.Range(0,difficultyTabls[ScrollGame.instance.lvl].Length);
			loadNewPattern(randomPattern);			
			yield return new WaitForSeconds(intervalCreateManager);			
		}
	}
		
	public void loadNewPattern( int randomPattern )
	{
		// Empty lines are dropped, so blank lines add no gap; any other character, including a
		// trailing carriage return, leaves its cell empty.
		string[] rows = difficultyTabls[ScrollGame.instance.lvl][randomPattern].text.Split(new[]{ "\n" },System.StringSplitOptions.RemoveEmptyEntries);
		for(int y = 0 ; y < rows.Length; y++ )
		{			
			for(int x = 0; x < rows[ y ].Length; x++ )
			{				
				if(rows[ y ][ x ] == 'X')					
					placeObject( x, y, obstaclePrefab);
				else if(rows[ y ][ x ] == '0')
					placeObject( x, y, bonusPrefab);
				
			}
		}
		
	}
	
	void placeObject( int x, int y, GameObject objectInstantiate )
	{	
		// Rows go downward: with initial_X 10, initial_Y 3 and both spacings 1, the cell at x 2, y
		// 1 lands at (12, 2, 0).
		Instantiate( objectInstantiate, new Vector3( ( x + initial_X ) * horizontalSpace, ( 0-y + initial_Y ) * verticalSpace, 0 ), Quaternion.identity );		
		
	}
	
}
