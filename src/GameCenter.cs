using UnityEngine;

/// <summary>
/// Hands scores on to Game Center.
/// </summary>
public class GameCenter : GameClass {

	/// <summary>
	/// Hands the score on to the engine's leaderboard.
	/// </summary>
	public void ReportScore(long score) {
		Social.ReportScore(score, "leaderboard", success => {});
	}
}
