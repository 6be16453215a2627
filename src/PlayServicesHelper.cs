/*
 * Singleton over the Social API: reports scores to the best_score leaderboard, logs whether each
 * report succeeded, and opens the leaderboard UI.
 */
using UnityEngine;

public class PlayServicesHelper : MonoBehaviour
{
	public const string LEADERBOARD_ID = "best_score";
	public static PlayServicesHelper instance;

	void Awake()
	{
		instance = this;
	}

	public void ShowLeaderBoardUI()
	{
		Social.ShowLeaderboardUI();
	}

	public void ReportScore(int score)
	{
		Social.ReportScore(score, LEADERBOARD_ID, success => Debug.Log("score reported: " + success));
	}
}
