using UnityEngine;

public class PreSplitObjective : MonoBehaviour
{
	/* This component is used to controll every rigidbody created by the split component,
	 * it gives the new pieces a breaking sound, and adds to score the amount of "box broke"
	 * or the end-game boost if the stage is totally broken.
	*/

	public AudioClip[] sounds;
		
	public float MaxPitch=1.25f;
	public float MinPitch=0.75f;
	public float MaxVolume=1;
	public float MinVolume=0.75f;
	
	double breakingPoints = 250;
	double finishingPoints = 500;
	
	static int ObjectToBreak;
	
	void Start() 
	{
		// Each box registers itself, so the count of boxes left stays known.
		CardboardLogic.ObjectToBreak ++;
	}
	
	public void PreSplit(Plane[] planes) 
	{
		if(audio != null)
		{
			audio.playOnAwake = true;
		}
		
		// The last box to split adds the finishing points and ends the game with a win; earlier
		// boxes add 250 each. Nothing is scored once the result is showing.
		CardboardLogic.ObjectToBreak--;
		if(!GameManager.IsResult())
		{
			if(CardboardLogic.ObjectToBreak <= 0)
			{
				GameManager.AddToCurrentScore(finishingPoints);
				GameManager.ShowResult(true);
			}
		
			else
			{
				GameManager.AddToCurrentScore(breakingPoints);
			}
		}
		
		// Released from kinematic so the box falls under gravity.
		if(gameObject.rigidbody)
		{
			gameObject.rigidbody.isKinematic = false;
			gameObject.rigidbody.useGravity = true;
			gameObject.rigidbody.freezeRotation = false;
		}	
		
		// The tween is removed so it no longer drives the position.
		TweenPosition tw = gameObject.GetComponent<TweenPosition>();
		if(tw != null)
		{
			GameObject.Destroy(tw);
		}
	}
	
	public void PostSplit(GameObject[] newGameObjects) 
	{
		foreach(GameObject go in newGameObjects)
		{		
		
			// Removed from the fragments so the pieces neither register as boxes nor score again.
			PreSplitObjective preSplit = go.GetComponent<PreSplitObjective>();
			if (preSplit != null) 
			{
                GameObject.Destroy(preSplit);
            }
			
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = true;
			source.clip = sounds[Random.Range(0, sounds.Length>1?sounds.Length:0)];
			source.pitch = Random.Range(MinPitch, MaxPitch);
			source.volume = Random.Range(MinVolume, MaxVolume);
		}
	}
}
