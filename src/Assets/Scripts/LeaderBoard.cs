/*
 * Reports a score, cut to a whole number, to Unity's Social leaderboard and opens the leaderboard
 * view.
 */
using UnityEngine;

public class LeaderBoard : MonoBehaviour
{
	public void reportScore(float pScore)
	{
		Social.ReportScore((long)pScore, Common.IDLeaderBoardScore, reportScoreDone);
	}

	private void reportScoreDone(bool pSuccess)
	{
		Debug.Log("report score: " + pSuccess);
	}

	public void showLeaderBoardScore()
	{
		Social.ShowLeaderboardUI();
	}
}
