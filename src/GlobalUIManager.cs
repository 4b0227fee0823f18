/*
 * In-scene HUD for a minigame. It counts down the intro and the playing time, drives the progress
 * bar and rolls the score label toward the real score. At the end it shows the win or lose screen,
 * then passes the outcome to GameManager.EndMiniGame after the outro delay. It reads each
 * minigame's timing from GameManager, where GlobalUISettings stored it, and it also toggles a
 * pause overlay with tweens.
 */
using UnityEngine;

public class GlobalUIManager : MonoBehaviour {

	/// <summary>
	/// The score label moves at most 1000 points per second, for example 16 points in a 0.016 s
	/// frame.
	/// </summary>
	const float scoreUpdateSpeed = 1000f;
	const float scoreUpdateDuration = 2.5f;

	public UISlider progressBar;
	public TweenScale winScreen, loseScreen;
	public UILabel Score;

	/// <summary>
	/// restTime and restIntro count down in seconds; a restTime of -1 means no timer is running.
	/// </summary>
	private float gameDuration, restTime, restIntro;
	private float introDuration = 3.0f, outroDuration = 3.0f;
	private bool timeOutWin;

    //pause
    public GameObject pause_titre, pause_fond;
    public GameObject vague1, vague2, vague3;
    public GameObject btn_home, btn_sound;

	// Use this for initialization
	void Start () {
		winScreen.gameObject.SetActive(false);
		// The result screens start hidden at zero scale, so their scale tween can grow them when
		// they are shown.
		winScreen.gameObject.transform.localScale = Vector3.zero;
		winScreen.ResetToBeginning();
		
		loseScreen.gameObject.SetActive(false);
		loseScreen.gameObject.transform.localScale = Vector3.zero;
		loseScreen.ResetToBeginning();

		gameDuration = GameManager.GetMiniGameDuration(Application.loadedLevelName);
		timeOutWin = GameManager.GetMiniGameTimeOutWin(Application.loadedLevelName);
		introDuration = GameManager.GetMiniGameIntroDuration(Application.loadedLevelName);
		outroDuration = GameManager.GetMiniGameOutroDuration(Application.loadedLevelName);

		progressBar.value = 1f;
		
		// A duration of zero turns off both countdowns, so the round ends only when ShowResult is
		// called from elsewhere.
		if(gameDuration == 0){
			Debug.Log("Aucune durée de jeu n'a été établie (SetMiniGameDuration).");
			
			restTime = -1f;
			restIntro = -1f;
		}else{
			restTime = gameDuration;
			restIntro = introDuration;
		}

		Score.text = GameManager.GetCurrentScore().ToString();
		// Removed in OnDisable, so the persistent manager does not call back into a destroyed HUD.
		GameManager.instance.OnScoreChange += ScoreChange;

        //pause
        vague1.GetComponentInChildren<UITexture>().alpha = 0f;
        vague2.GetComponentInChildren<UITexture>().alpha = 0f;
        vague3.GetComponentInChildren<UITexture>().alpha = 0f;
       
	}

	public void OnDisable() {		
		// instance returns null during shutdown, and this check skips unsubscribing in that case.
		if (GameManager.instance) {
			GameManager.instance.OnScoreChange -= ScoreChange;
		}
	}

	void Update () {
		int score = (int)GameManager.GetCurrentScore();
		// The label must hold integer text, which Start and this method always write.
		int currentScore = int.Parse(Score.text);

		if (score != currentScore) {
			int result = (int)Mathf.MoveTowards(currentScore, score, scoreUpdateSpeed * Time.deltaTime);
			Score.text = result.ToString();
		}

		if(restTime != -1f){
			// OnGameStart fires once, on the frame restIntro reaches zero. With an intro of zero
			// this branch is skipped and the event is not raised.
			if(restIntro > 0f){
				restIntro -= Time.deltaTime;
				
				if(restIntro <= 0f && GameManager.instance.OnGameStart != null){
					GameManager.instance.OnGameStart();
				}
			}else{
			
				if(restTime > 0f){
					restTime -= Time.deltaTime;
					// The bar shrinks from 1 to 0; for example, 4 s left out of 10 shows 0.4.
					progressBar.value = (restTime / gameDuration);
				} else {
					// When time runs out, the round ends with the scene's configured timeOutWin.
					ShowResult(timeOutWin);
				}
			}
		}
	}

	public void ScoreChange (double points) {
		// Each score change adds a new orange-to-white flash and a bounce from 1.5 down to 1 in
		// scale; both ignore timeScale, so they also play while paused.
		TweenColor tweenColor = Score.gameObject.AddComponent<TweenColor>();
		tweenColor.style = UITweener.Style.Once;
		tweenColor.method = UITweener.Method.EaseOut;
		tweenColor.delay = 0f;
		tweenColor.duration = scoreUpdateDuration;
		tweenColor.from = new Color32(255, 150, 50, 255);
		tweenColor.to = Color.white;
		tweenColor.ignoreTimeScale = true;

		TweenScale tweenScale = Score.gameObject.AddComponent<TweenScale>();
		tweenScale.style = UITweener.Style.Once;
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.delay = 0f;
		tweenScale.duration = 1.25f;
		tweenScale.from = new Vector3(1.5f, 1.5f, 1.5f);
		tweenScale.to = Vector3.one;
		tweenScale.ignoreTimeScale = true;
	}

	public void ShowResult (bool win) {
		// Setting restTime to -1 stops Update from calling ShowResult again.
		restTime = -1f;
		
		if (GameManager.instance.OnGameEnd != null) {
			GameManager.instance.OnGameEnd(win);
		}
		
		if(win){
			winScreen.gameObject.SetActive(true);
			// Invoke runs on scaled time, so pausing delays the hand-off to EndMiniGame.
			Invoke("WinResult", outroDuration);
		}else{
			loseScreen.gameObject.SetActive(true);
			Invoke("LoseResult", outroDuration);
		}
	}
	
	public bool IsResult () {
		if(winScreen.gameObject.activeInHierarchy || loseScreen.gameObject.activeInHierarchy){
			return true;
		}else{
			return false;
		}
	}
	
	void WinResult () {
		GameManager.EndMiniGame(true);
	}
	
	void LoseResult () {
		GameManager.EndMiniGame(false);
	}

    // PAUSE //
    public void PauseGame()
    {
        // Toggles the global Time.timeScale, which freezes the countdowns in Update, and slides
        // the pause overlay in or out.
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
            TweenPosition.Begin(pause_titre, 0.3f, new Vector3(-210, -64, 0));
            TweenColor.Begin(pause_titre, 0.3f, new Color(1, 1, 1, 1));
            TweenColor.Begin(pause_fond, 0.3f, new Color(1, 1, 1, 0.5f));
            TweenPosition.Begin(vague1, 0.3f, new Vector3(35, -380, 0));
            TweenPosition.Begin(vague2, 0.3f, new Vector3(35, -320, 0));
            TweenPosition.Begin(vague3, 0.3f, new Vector3(35, -260, 0));
            TweenColor.Begin(vague1, 0.1f, new Color(1, 1, 1, 1));
            TweenColor.Begin(vague2, 0.2f, new Color(1, 1, 1, 1));
            TweenColor.Begin(vague3, 0.3f, new Color(1, 1, 1, 1));
            TweenColor.Begin(btn_home, 0.5f, new Color(1, 1, 1, 1));
            TweenColor.Begin(btn_sound, 0.5f, new Color(1, 1, 1, 1));
        }
        else
        {
            Time.timeScale = 1;
            TweenPosition.Begin(pause_titre, 0.3f, new Vector3(-920, -665, 0));
            TweenColor.Begin(pause_titre, 0.3f, new Color(1, 1, 1, 0));
            TweenColor.Begin(pause_fond, 0.3f, new Color(1, 1, 1, 0));
            TweenPosition.Begin(vague1, 0.3f, new Vector3(35, -470, 0));
            TweenPosition.Begin(vague2, 0.3f, new Vector3(35, -470, 0));
            TweenPosition.Begin(vague3, 0.3f, new Vector3(35, -470, 0));
            TweenColor.Begin(vague1, 0.7f, new Color(1, 1, 1, 0));
            TweenColor.Begin(vague2, 0.7f, new Color(1, 1, 1, 0));
            TweenColor.Begin(vague3, 0.7f, new Color(1, 1, 1, 0));
            TweenColor.Begin(btn_home, 0.1f, new Color(1, 1, 1, 0));
            TweenColor.Begin(btn_sound, 0.1f, new Color(1, 1, 1, 0));
        }
    }

    public void SwitchSoundVolume () {
        GameManager.SwitchSoundVolume();
    }

	public void BackToMainScreen () {
		// timeScale is global, so it is reset before leaving; otherwise the main screen would load
		// paused.
		Time.timeScale = 1.0f;
		GameManager.LoadMainScreen();
	}
}
