using System;

/// <summary>
/// One mini-game of the trip: its scene name, its saved counts and the round timings that its
/// GlobalUISettings registers. Losses are the plays less the successes.
/// </summary>
[Serializable]
public class MiniGame {
	public string name;
	public int played;
	public int success;
	public float duration;
	public bool timeOutWin;
	public float introDuration;
	public float outroDuration;

	public MiniGame (string name) {
		this.name = name;
	}

	public void Win () {
		success++;
	}

	public void Lose () {
	}
}
