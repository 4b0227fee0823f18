/*
 * Plays one clip at a random pitch and volume within the min and max fields, on every enable when
 * PlayOnEnabled is set, or through Play.
 */
using UnityEngine;

public class VarySound : MonoBehaviour {
	public AudioClip sound;
	public bool PlayOnEnabled = true;
	
	public float MaxPitch = 1.25f;
	public float MinPitch = 0.75f;
	public float MaxVolume = 1;
	public float MinVolume = 0.75f;
	
	// Use this for initialization
	void OnEnable () {
		if (PlayOnEnabled){
			Play ();
		}
	}
	
	public void Play()
	{
		audio.clip = sound;
		audio.pitch = Random.Range (MinPitch, MaxPitch);
		audio.volume = Random.Range (MinVolume, MaxVolume);
		
		audio.Play ();
	}
}
