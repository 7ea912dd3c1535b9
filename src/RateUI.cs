/*
 * Shows the main panel only while the game manager reports rate mode.
 */
using UnityEngine;

public class RateUI : GameClass {
	public Transform mainPanel;

	public void UpdatePanel() {
		if(GetGameManager().IsInRateMode()) {
			this.mainPanel.gameObject.SetActive(true);
		} else {
			this.mainPanel.gameObject.SetActive(false);
		}
	}
}
