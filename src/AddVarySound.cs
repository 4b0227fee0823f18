/*
 * Randomizes the AudioSource's clip, pitch and volume on start and on each enable, then plays it
 * if playWhenEnable is set.
 */
using UnityEngine;

public class AddVarySound : MonoBehaviour {
	
	public AudioClip[] sounds;
	public bool playWhenEnable = true;
	
	public float MaxPitch = 1.25f;
	public float MinPitch = 0.75f;
	public float MaxVolume = 1;
	public float MinVolume = 0.75f;
	
	// Use this for initialization
	void Start () {
		RandomizeAudio ();
	}
	
	void OnEnable(){
		RandomizeAudio ();
	}
	
	public void RandomizeAudio()
	{
		// One clip gives Random.Range(0, 0), which returns 0; three clips give an index from 0 to
		// 2.
		audio.clip = sounds [Random.Range (0, sounds.Length > 1 ? sounds.Length : 0)];
		audio.pitch = Random.Range (MinPitch, MaxPitch);
		audio.volume = Random.Range (MinVolume, MaxVolume);
		
		if(playWhenEnable)
			audio.Play ();
	}
}
