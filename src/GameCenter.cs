using UnityEngine;

/// <summary>
/// Hands scores on to Game Center.
/// </summary>
public class GameCenter : GameClass {

	/// <summary>
	/// This body is empty, so nothing is sent.
	/// </summary>
	public void ReportScore(long score) {
	}
}
