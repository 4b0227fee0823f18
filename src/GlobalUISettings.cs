/*
 * Stores this scene's timing and timeout rule in GameManager under the scene's name, then loads
 * the shared GlobalUI scene additively. The GlobalUIManager in that scene reads these values back
 * in its Start.
 */
using UnityEngine;

public class GlobalUISettings : MonoBehaviour {
	
	public bool timeOutWin;
	public float miniGameDuration = 10;
	public float miniGameIntroDuration = 3f;
	public float miniGameOutroDuration = 3f;

	void Awake () {
		GameManager.SetMiniGameDuration(Application.loadedLevelName, miniGameDuration);
		GameManager.SetMiniGameTimeOutWin(Application.loadedLevelName, timeOutWin);
		GameManager.SetMiniGameIntroDuration(Application.loadedLevelName, miniGameIntroDuration);
		GameManager.SetMiniGameOutroDuration(Application.loadedLevelName, miniGameOutroDuration);

		Application.LoadLevelAdditive("GlobalUI");
	}

}
