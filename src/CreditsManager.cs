/*
 * Button handlers for the credits screen: each Open…WebSite method passes a fixed web address to
 * Application.OpenURL, and LoadMainScreen hands control back to GameManager.
 */
using UnityEngine;

public class CreditsManager : MonoBehaviour {	
	public void OpenGarnonoWebSite() {
		Application.OpenURL("http://www.member-one.example/");
	}

	public void OpenJalviriaWebSite() {
		Application.OpenURL("http://member-two.example/");
	}

	public void OpenZenvatorWebSite() {
		Application.OpenURL("http://member-three.example/");
	}

	public void OpenMisaraWebSite() {
		Application.OpenURL("https://member-four.example/");
	}
	
	public void OpenCysatiaWebSite() {
		Application.OpenURL("http://www.training-center.example/");
	}

	public void LoadMainScreen() {
		GameManager.LoadMainScreen();
	}
}
