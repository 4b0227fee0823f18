/*
 * Serializable record of player progress: scores, games played, playtime, best chain, per-minigame
 * data and reward flags by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
class GameData
{
	public double bestScore;
	public double totalScore;
	public int gamesPlayed;
	public float playtime;
	public int bestChainTrip;
	public List<MiniGame> minigames;
	public Dictionary<string,bool> reward;
}
