/*
 * Persistent singleton that runs the game loop. It keeps an ordered list of minigame scenes and
 * tracks lives, difficulty, scores, win streaks and unlocked rewards, storing them in a binary
 * file. A round runs in this order: LoadTrip loads the next scene in the background but holds it
 * back, then ActivateTrip counts the play and releases the scene. The in-scene UI then ends the
 * round through ShowResult and EndMiniGame, which update the streak or lives, move on to the next
 * minigame, save and load the Interlude scene. Most members are static and go through the instance
 * property, so all of them share one object's state.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

using System.Linq;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class GameManager : MonoBehaviour {

	//Delegates définissant les evenements
	public delegate void ScoreChange(double points);
	/// <summary>
	/// Raised with the new current score by AddToCurrentScore and ResetCurrentScore;
	/// GlobalUIManager subscribes to it to animate its label.
	/// </summary>
	public ScoreChange OnScoreChange;
	
	public delegate void RewardUnlocked(bool value);
	/// <summary>
	/// Raised with true by UnlockReward and with false by lockReward, whether or not the reward set
	/// actually changed.
	/// </summary>
	public RewardUnlocked OnRewardUnlocked;

    public delegate void GameStart();
    /// <summary>
    /// Raised by GlobalUIManager when the intro countdown reaches zero.
    /// </summary>
    public GameStart OnGameStart;

    public delegate void GameEnd(bool win);
    /// <summary>
    /// Raised by GlobalUIManager.ShowResult with the outcome of the round.
    /// </summary>
    public GameEnd OnGameEnd;

	private const string dataFileName = "GameStats.dat";
	
	//Noms des scenes principales
	private const string	Interlude 			= "Interlude";
	private const string	MainScreen 			= "MainScreen";
	
	//Nom des Rewards
	private const string	LavaLamp 			= "LavaLamp";
	private const string 	TheMovie 			= "Galerie";
	private const string	Credits				= "Credits";

	//Public var
	public string[] scenes = {"MiniGame_01","MiniGame_02","MiniGame_03","MiniGame_04"};
	
	private const int		maxLife 			= 3;
	private const int		maxDifficulty 	= 4;

	[System.NonSerialized]
	private int difficulty = 0;
	[System.NonSerialized]
	private double bestScore;
	private double totalScore;
	private double currentScore;
	[System.NonSerialized]
	private int gamesPlayed;
	private float playtime;
	private int bestChainTrip;
	private int currentChainTrip;
	[System.NonSerialized]
	[Range(0, 3)]
	private int life = maxLife;
	/// <summary>
	/// Read and written only through GetBackupLife and SetBackupLife, and clamped to 0..maxLife
	/// like life.
	/// </summary>
	private int backupLife = maxLife;
	
	/// <summary>
	/// The minigame LoadTrip will load; after a round it still names the one just played until
	/// SetNextTrip moves it on.
	/// </summary>
	private MiniGame nextMiniGame;

	/// <summary>
	/// Play order; it is also saved, so the played and success counts survive restarts.
	/// </summary>
	private List<MiniGame> minigames;
	
	/// <summary>
	/// Unlocked rewards keyed by lowercased name: a key being present means unlocked, whatever its
	/// stored bool is. It stays null until LoadData reads a save file or a reward method creates
	/// it.
	/// </summary>
	private Dictionary<string, bool> reward;

    [System.NonSerialized]
	private AsyncOperation async;

	private static GameManager _instance = null;
	
	private static bool applicationIsQuitting = false;
	
    public void OnDestroy () {
       // Once the singleton is destroyed, instance returns null for the rest of the run, so late
       // callers during shutdown do not spawn a new manager.
       if (this == _instance) applicationIsQuitting = true;
    }
	
	public static GameManager instance 
	{
        // Finds a copy in the scene or creates one, and marks it to survive scene loads. When the
        // manager is created here, AddComponent runs Awake at once, so a minigame scene opened
        // directly ends up with only itself in scenes.
        get {
            if (applicationIsQuitting) {
                return null;
            }
			if( _instance == null )
			{
				_instance = (GameManager)FindObjectOfType(typeof(GameManager));
                if ( _instance ==null)
                {
                    GameObject singleton = new GameObject("GameManager");
                    _instance = singleton.AddComponent<GameManager>();
                    DontDestroyOnLoad(singleton);
                }
                else
                {
                    DontDestroyOnLoad(_instance.gameObject );
                }
			}
			return _instance;
		}
	}
	
	void Awake () {
		
		// Only the first copy initializes; any later copy destroys its own GameObject and stops.
		if( _instance == null )
		{
			_instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != _instance)
		{
			Destroy(gameObject);
			return;
		}
		
        // Away from the main screen, for example when a minigame scene is opened directly, the
        // rotation is narrowed to the current scene.
        if (Application.loadedLevelName != MainScreen) {
            scenes = new string[] {
    			Application.loadedLevelName
    		};
        }
		// The minigames must exist before LoadData runs, because LoadData copies saved counts onto
		// them by name.
		InitializeMiniGames();

		ResetCurrentScore();
		LoadData();
	}
	
	void Start () {
		// Takes the first minigame of the shuffled list; an empty scenes array makes ElementAt(0)
		// throw.
		nextMiniGame = minigames.ElementAt(0);
	}
	
	void InitializeMiniGames () {
		minigames = new List<MiniGame>();
		
		// Scenes are put in random order first, and the resulting list is then shuffled again with
		// a cryptographic generator.
		string[] sortedscenes =  Assets.Scripts.Toolbox.RandomizeStrings(scenes);
		
		foreach(string scene in sortedscenes){
			minigames.Add(new MiniGame(scene));
		}
		  
		ShuffleMiniGames();
	}
	
	void ShuffleMiniGames() {
		Assets.Scripts.Toolbox.RandomizeList(minigames);
	}
    
       
	MiniGame GetMiniGameFromName (string name) {
		foreach(MiniGame minigame in minigames){
			// Linear search by scene name that returns null for an unknown name;
			// GetMiniGameSuccess and GetMiniGamePlays turn that null into -1.
			if(minigame.name == name){
				return minigame;
			}
		}
		
		return null;
	}
	
	private void SaveData () {
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// Writes to persistentDataPath; BinaryFormatter needs GameData, MiniGame and the types of
		// their fields to be serializable.
		FileStream file = File.Open(Application.persistentDataPath + "/" + dataFileName, FileMode.OpenOrCreate);

		GameData data = new GameData();
		data.bestScore = bestScore;
		data.totalScore = totalScore;
		data.bestChainTrip = bestChainTrip;
		data.gamesPlayed = gamesPlayed;
		data.playtime = playtime;
		data.minigames = minigames;
		data.reward = reward;

		binaryFormatter.Serialize(file, data);
		file.Close();
	}
	
	private void LoadData () {
		string filePath = Application.persistentDataPath + "/" + dataFileName;
		// With no save file, every stat keeps its default value and reward stays null.
		if (File.Exists(filePath)) {
			BinaryFormatter binaryFormatter = new BinaryFormatter ();
			using FileStream file = File.Open (filePath, FileMode.Open);
			GameData data = binaryFormatter.Deserialize (file) as GameData;
			
			bestScore = data.bestScore;
			totalScore = data.totalScore;
			bestChainTrip = data.bestChainTrip;
			gamesPlayed = data.gamesPlayed;
			playtime = data.playtime;
			
			if(data.reward != null){
				reward = data.reward;
			}else{
				reward = new Dictionary<string, bool>();
			}

			// Saved counts are matched to the current minigames by name. Saved entries for scenes
			// not in scenes are ignored, and new minigames keep their constructed values.
			foreach(MiniGame game in minigames){
				foreach (MiniGame gameData in data.minigames) {
					if (gameData.name == game.name) {
						game.played = gameData.played;
						game.success = gameData.success;
					}
				}
			}
			

			file.Close ();
		}
	}
	
	/// <summary>
	/// Moves nextMiniGame to the following entry. After the last entry, the list is reshuffled
	/// until a different minigame comes first, so none plays twice in a row, and difficulty rises
	/// by one up to the cap. Example: with the order A, B, C and C just played, the list might
	/// become B, C, A, giving next = B and difficulty 1. With a single minigame nothing changes.
	/// </summary>
	private void SetNextTrip () {
		for (int i = 0; i < minigames.Count; i++){
			if(minigames.ElementAt(i).name == nextMiniGame.name){
				if(i + 1 < minigames.Count){
					nextMiniGame = this.minigames.ElementAt(i + 1);
					return;
				} else {
					if(minigames.Count > 1){
						do{
							ShuffleMiniGames();
						}while(minigames.ElementAt(0).name == nextMiniGame.name);
						
						nextMiniGame = this.minigames.ElementAt(0);
						
						//Augmente la difficulté après chaque trip terminée
						SetDifficulty(difficulty + 1);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads the scene in the background; with activation false it stays pending until ActivateTrip
	/// sets allowSceneActivation.
	/// </summary>
	IEnumerator PreloadAsync (bool activation = false) {
		instance.async = Application.LoadLevelAsync(instance.nextMiniGame.name);
		instance.async.allowSceneActivation = activation;
		
		yield return instance.async;
	}
	
	public static void LoadTrip () {
		if(instance.nextMiniGame != null){
			instance.StartCoroutine(instance.PreloadAsync());
		} else {
			Debug.LogError("Erreur de préchargement !/nLa référence vers le mini jeu suivant est nulle.");
			Application.LoadLevel(MainScreen);
		}
	}
	
	public static void ActivateTrip () {
		// Counts the play for this minigame and in the total before releasing the loaded scene.
		MiniGame next = instance.GetMiniGameFromName(instance.nextMiniGame.name);
		
		next.played++;
		
		instance.gamesPlayed++;
		
		instance.async.allowSceneActivation = true;
	}
		
	public static void ShowInterlude () {
		// Every round finished through EndMiniGame passes through here, so each one is written to
		// disk.
		instance.SaveData();
		Application.LoadLevel(Interlude);
	}

    public static void DisplayInterlude()
    {
        ShowInterlude();
    }
	
	public static void LoadLavaLamp () {
		Application.LoadLevel(LavaLamp);
	}
	
	public static void LoadTheMovie () {
		Application.LoadLevel(TheMovie);
	}
	
	public static void LoadCredits () {
		Application.LoadLevel(Credits);
	}

	public static void LoadMainScreen () {
		// Returning home starts a fresh run with full lives, base difficulty and zero current
		// score; best and total scores are kept.
		SetLife(maxLife);
		SetDifficulty(0);
		ResetCurrentScore();
		Application.LoadLevel(MainScreen);
	}
	
	public static void ShowResult (bool win) {
		// Needs a GlobalUIManager among the loaded scenes, which the additive GlobalUI scene
		// provides.
		GlobalUIManager guim = FindObjectOfType<GlobalUIManager>();
		guim.ShowResult(win);
	}
	
	public static bool IsResult () {
		GlobalUIManager guim = FindObjectOfType<GlobalUIManager>();
		return guim.IsResult();
	}
	
	public static void EndMiniGame (bool win) {
        // The current minigame is looked up by the active scene's name, so that name must match an
        // entry in scenes.
        MiniGame currentGame = instance.GetMiniGameFromName(Application.loadedLevelName);
		if (win) {
			// A win extends the streak and may raise the best streak; a loss costs a life, never
			// going below 0, and resets the streak.
			instance.currentChainTrip++;
			
			if (instance.currentChainTrip > instance.bestChainTrip){
				instance.bestChainTrip = instance.currentChainTrip;
			}

			currentGame.Win();
		} else {
			//Perd une vie, reset le currentChainTrip
			SetLife(instance.life - 1);
			instance.currentChainTrip = 0;

			currentGame.Lose();
		}
		instance.SetNextTrip();
		ShowInterlude();
	}

	public static float GetAsyncProgress () {
		// Unity reports progress only up to 0.9 while activation is held back, so a finished load
		// is reported as 1.
		if(instance.async.isDone){
			return 1f;
		}else{
			return instance.async.progress;
		}
	}

	public static void SetMiniGameDuration (string name, float duration) {
		MiniGame minigame = instance.GetMiniGameFromName(name);

		minigame.duration = duration;
	}
	
	public static float GetMiniGameDuration (string name) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		return minigame.duration;
	}
	
	public static void SetMiniGameTimeOutWin (string name, bool timeOutWin) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		minigame.timeOutWin = timeOutWin;
	}
	
	public static bool GetMiniGameTimeOutWin (string name) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		return minigame.timeOutWin;
	}
	
	public static void SetMiniGameIntroDuration (string name, float duration) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		minigame.introDuration = duration;
	}
	
	public static float GetMiniGameIntroDuration (string name) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		return minigame.introDuration;
	}
	
	public static void SetMiniGameOutroDuration (string name, float duration) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		minigame.outroDuration = duration;
	}
	
	public static float GetMiniGameOutroDuration (string name) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		return minigame.outroDuration;
	}

	public static int GetMiniGameSuccess (string name) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

        if (minigame != null) {
            return minigame.success;
        } else {
            return -1;
        }
		
	}
	
	public static int GetMiniGamePlays (string name) {
        MiniGame minigame = instance.GetMiniGameFromName(name);

		if(minigame != null){
			return minigame.played;
		} else {
			return -1;
		}
	}
	
	/// <summary>
	/// Losses are plays minus successes: 5 plays and 3 successes give 2. An unknown name gives -1.
	/// </summary>
	public static int GetMiniGameLose (string name) {
		int s = GetMiniGameSuccess(name);
		int p = GetMiniGamePlays(name);
		
		if(s < 0 || p < 0){
			return -1;
		} else {
			return p - s;
		}
	}

    public static int GetDifficulty()
    {
        return instance.difficulty;
    }
	
	public static void SetDifficulty (int level) {
		// Clamped to 0..4, which caps the growth added by SetNextTrip.
		instance.difficulty = Mathf.Clamp(level, 0, maxDifficulty);
	}
	
	public static int GetMaxDifficulty() {
		return maxDifficulty;
	}
	
	public static int GetLife() {
		return instance.life;
	}

	public static int GetBackupLife () {
		return instance.backupLife;
	}
	
	public static int GetMaxLife() {
		return maxLife;
	}
	
	public static void SetLife (int life) {
		instance.life = Mathf.Clamp(life, 0, maxLife);
	}
	
	public static void SetBackupLife (int life) {
		instance.backupLife = Mathf.Clamp(life, 0, maxLife);
	}
	
	public static float GetCraziness () {
		// Works out to difficulty divided by the number of scenes, clamped to 0..1. With 4 scenes
		// and difficulty 2 this is 8 / 16 = 0.5; with a single scene, difficulty 1 already gives
		// 1.
		float factor = (4 * instance.scenes.Length);
		
		float c = (4 * instance.difficulty) / factor;
		c = Mathf.Clamp(c, 0, 1);
		
		return c;
	}
	
	public static double GetBestScore() {
		return instance.bestScore;
	}
	
	public static void ResetBestScore() {
		instance.bestScore = 0;
	}
	
	public static void AddToCurrentScore (double points) {
		
		// Points count toward both the current run and the lifetime total. bestScore follows the
		// run score upward and reaches disk at the next save.
		instance.currentScore = instance.currentScore + points;
		instance.totalScore = instance.totalScore + points;
		
		if(instance.currentScore > instance.bestScore){
			instance.bestScore = instance.currentScore;
		}
		
		if (instance.OnScoreChange != null) {
			instance.OnScoreChange(instance.currentScore);
		}
	}
	
	public static double GetCurrentScore() {
		return instance.currentScore;
	}
	
	public static void ResetCurrentScore() {
		instance.currentScore = 0;
		
		if (instance.OnScoreChange != null) {
			instance.OnScoreChange(instance.currentScore);
		}
	}
	
	public static double GetTotalScore() {
		return instance.totalScore;
	}

	public static void ResetTotalScore() {
		instance.totalScore = 0;
	}
	
	public static void ResetScoreAndRewards() {
		// Clears the fixed keys reward_0 to reward_20. Each lockReward call saves on its own, and
		// a final save follows the stat reset.
		for (int i = 0; i <= 20; i++) {
			lockReward("reward_" + i);
		}
		ResetBestScore();
		ResetCurrentScore();
		ResetTotalScore();
		instance.bestChainTrip = 0;
		instance.currentChainTrip = 0;
		instance.difficulty = 0;
		instance.gamesPlayed = 0;
		instance.playtime = 0;
		instance.SaveData();
	}
	
	public static void UnlockEverything () {
		for (int i = 0; i <= 20; i++) {
			UnlockReward("reward_" + i);
		}
	}
	
	public static void UnlockReward (string key) {
		bool  val = false;
		
		if(instance.reward == null){
			instance.reward = new Dictionary<string, bool>();
		}
		
		// Keys are lowercased, so lookups ignore case. An existing key keeps its stored value; a
		// new key is added with false, because being present is enough to mark the reward
		// unlocked.
		if(instance.reward.TryGetValue(key.ToLower(), out val)){
			instance.reward[key.ToLower()] = val;
			//C'est déjà dans la liste, on ne fait rien
		}else{
            Debug.Log("Unlocked reward : " + key);
            instance.reward.Add(key.ToLower(), false);
			//On n'a pas trouvé la clef, on la rajoute
		}
		
		// Listeners are notified and the data is saved even when the reward was already unlocked.
		if (instance.OnRewardUnlocked != null) {
			instance.OnRewardUnlocked(true);
		}
		
		instance.SaveData();
	}
	
	public static void lockReward (string key) {
		bool val = false;
		
		if(instance.reward == null){
			instance.reward = new Dictionary<string, bool>();
		}else{
			if (instance.reward.TryGetValue(key.ToLower(), out val)){
				instance.reward.Remove(key.ToLower());
			}
		}
		
		if (instance.OnRewardUnlocked != null) {
			instance.OnRewardUnlocked(false);
		}
		
		instance.SaveData();
	}
	
	public static bool GetRewardStatus (string key) {
		bool val = false;
		
		if(instance.reward == null){
			return false;
		}
		
		// Reports only whether the key is present; the stored bool does not affect the result.
		return instance.reward.TryGetValue(key.ToLower(), out val);
	}

	/// <summary>
	/// Changes only the stored bool of a reward that is already unlocked and returns whether the
	/// key existed; it does not save.
	/// </summary>
	public static bool SetRewardStatus (string key, bool value) {
		bool val = false;
		
		if(instance.reward == null){
			return false;
		}
		
		if (instance.reward.TryGetValue(key.ToLower(), out val)){
			instance.reward[key.ToLower()] = value;
			
			return true;
		}else{
			return false;
		}
	}

	public static void SwitchSoundVolume () {
		// Volume is forced to 0 or 1 depending on its current value; the actual toggle is
		// AudioListener.pause.
		AudioListener.volume = (AudioListener.volume > 0 ? 1 : 0);
		AudioListener.pause = !AudioListener.pause;
	}
	
	public static void QuitApplication () {
		Application.Quit();
	}
}
