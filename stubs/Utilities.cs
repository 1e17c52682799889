// Stand-in for the phone services behind Utilities (browser, share sheet, store rating page,
// game-services leaderboard, +1 button, analytics): each call prints one line of what the phone
// would do. Posted scores are kept, the best a board, so the leaderboard can show them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utilities
{
	static readonly Dictionary<int, int> s_bestScores = new Dictionary<int, int>();

	public static void OpenURL(string url) { Debug.Log("Utilities: open " + url); }

	public static void Share(string text) { Debug.Log("Utilities: share \"" + text + "\""); }

	public static void GotoRating() { Debug.Log("Utilities: open the store's rating page"); }

	public static void PostScore(int score, int board)
	{
		s_bestScores.TryGetValue(board, out int best);
		s_bestScores[board] = Math.Max(best, score);
		Debug.Log("Utilities: post score " + score + " to leaderboard " + board);
	}

	public static void ShowLeaderBoard(int board)
	{
		s_bestScores.TryGetValue(board, out int best);
		Debug.Log("Utilities: show leaderboard " + board + ", best " + best);
	}

	public static void EnablePlusOneButton(bool bEnable, params int[] layout) { Debug.Log("Utilities: +1 button " + (bEnable ? "shown" : "hidden")); }

	public static void EndSessionLog() { Debug.Log("Utilities: analytics session ended"); }
}
