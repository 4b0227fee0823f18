/*
 * Starts the toggle checked exactly when AudioListener is paused.
 */
using UnityEngine;

public class CheckSoundVolume : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		UIToggle toggle = this.GetComponent<UIToggle>();
		toggle.startsActive = AudioListener.pause;
		toggle.value = AudioListener.pause;
	}
}
