/*
 * Plays an impact sound when this object hits something hard enough, and the tag of the other
 * object picks the clip list. The sound goes to the first idle AudioSource on this object, with
 * random pitch and volume between the set bounds. If every source is busy, nothing plays.
 */
using UnityEngine;

public class OnVynilCollision : MonoBehaviour
{	
	public AudioClip[] rockSounds;
	public AudioClip[] grassSounds;
	public AudioClip[] vietSounds;
	public AudioClip[] noeilSounds;
	public AudioClip[] bambooSounds;
	public AudioClip[] groundSounds;
	private AudioSource[] audioSources;
	
	public float MaxPitch=1.25f;
	public float MinPitch=0.75f;
	public float MaxVolume=1;
	public float MinVolume=0.75f;
	
	float minForce=2f;
	
	void Awake()
	{
		audioSources=GetComponents<AudioSource>();
	}
	
	public void PlayVarySound(AudioClip[] sounds) {
		foreach(AudioSource a in audioSources) {
			if(!a.isPlaying) {								
				// Integer Random.Range excludes the maximum: with three clips n is 0 to 2, and
				// with one clip the range is (0, 0), which returns 0.
				int n = Random.Range(0, sounds.Length > 1 ? sounds.Length : 0);
				a.clip = sounds[n];
				a.pitch = Random.Range(MinPitch, MaxPitch);
				a.volume = Random.Range(MinVolume, MaxVolume);
				a.Play();
				break;
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{		
		// Contacts slower than 2 units per second make no sound.
		if(collision.relativeVelocity.magnitude < minForce)
			return;
		
		switch (collision.gameObject.tag){
			
		case "rock" : 
			PlayVarySound(rockSounds);
			break;
		case "grass" : 
			PlayVarySound(grassSounds);
			break;
		case "viet" : 
			PlayVarySound(vietSounds);
			break;
		case "noeil" : 
			PlayVarySound(noeilSounds);
			break;
		case "bamboo" : 
			PlayVarySound(bambooSounds);
			break;
		case "ground" : 
			PlayVarySound(groundSounds);
			break;
			
		}
	}
}
