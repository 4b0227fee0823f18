/*
 * Runs the main menu: it shows the saved best score, passes button presses to GameManager, and
 * counts presses on two hidden buttons. Twenty presses of the reset button clear scores and
 * rewards and hide the score panel and Bang. Twenty presses of the unlock button show Bang and
 * unlock everything. Start sets both counters to zero, and each counter returns to zero once it
 * fires.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
		public UILabel labelScore;
		public GameObject Bang;
		private int bestScore;	
		private int nPressReset;
		private int nPressUnlock;
		private int clickNeeded=20;
		void Awake(){
				bestScore = (int)GameManager.GetBestScore();
		}

		void Start()
		{
				bestScore = (int)GameManager.GetBestScore();
				// A best score of zero or less hides the whole score panel (the label's parent)
				// instead of showing 0.
				if (bestScore <= 0) {
						labelScore.transform.parent.gameObject.SetActive (false);
				} else {
						labelScore.text = bestScore.ToString ();
				}
				nPressReset=0;
				nPressUnlock=0;	
		}


		public void LoadTheMovie()
		{
				GameManager.LoadTheMovie();
		}

		public void LoadLavaLamp()
		{
			GameManager.LoadLavaLamp();
		}


	

		public void LoadGames()
		{
				GameManager.DisplayInterlude();
		}

		public void LoadCredits()
		{
				GameManager.LoadCredits();
		}

		public void SwitchSoundVolume()
		{
				GameManager.SwitchSoundVolume();
		}


		public void QuitApplication()
		{
				GameManager.QuitApplication();
		}
	
	
		public void SecretReset()
		{
				nPressReset++;
				print ("Pression du bouton reset caché :" + nPressReset + "/" + clickNeeded);
				if (nPressReset >= clickNeeded) {
						nPressReset = 0;
						audio.pitch=0.5f;
						audio.Play();
						labelScore.text = "0";
						bestScore = 0;
						labelScore.transform.parent.gameObject.SetActive (false);
						Bang.SetActive (false);
						Debug.Log ("RESET scores & rewards !");
						GameManager.ResetScoreAndRewards ();		
				}
		}
	
		public void SecretUnlocker()
		{
				nPressUnlock++;
				print ("Pression du bouton unlock caché :" + nPressUnlock + "/" + clickNeeded);
				if (nPressUnlock>=clickNeeded) {
						nPressUnlock = 0;
						audio.pitch=1f;
						audio.Play();
						Bang.SetActive(true);
						Debug.Log ("UN-LOCK Every rewards !");
						GameManager.UnlockEverything ();	
				}	
		}
	
}
