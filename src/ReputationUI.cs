using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rebuilds both panels from game state on every call, so at most one of the main and confirm
/// panels ends up visible.
/// </summary>
public class ReputationUI : GameClass {
	public Transform mainPanel;
	public Transform confirmPanel;

	public Text xpPerSecText;
	public Text xpPerTapText;
	public Text damageText;
	public Text scoreText;
	public Text goldQuestText;
	public Text mineLengthText;
	public Text crystalPerTapText;
	public Text successChanceText;

	public Text reputationAmount;
	public Text currentBonusDesc;
	public Text currentBonusAmount;

	public Text confirmDesc;
	public Text confirmBonusDesc;

	public RectTransform progressBarReputation;

	public float maxBarAmount;
	public float barHeight;

	void TurnOffPanels() {
		mainPanel.gameObject.SetActive(false);
		confirmPanel.gameObject.SetActive(false);
	}

	public void UpdatePanels() {
		// Turn off stuff
		TurnOffPanels();

		// Both panels were just hidden, so outside reputation mode or during the tutorial nothing
		// is shown.
		if(GetGameManager().IsInReputationMode()) {
			// If we are in tutorial mode dont show any of this UI
			if(GetGameManager().IsInTutorialMode()) {
				mainPanel.gameObject.SetActive(false);
			} else {
				// Before we show the panel we should update the reputation bonuses
				// Convert all the bonuses into strings to put into the UI
				xpPerSecText.text = "+" + GetGameManager().GetReputationBonus(BonusType.XPPerSec).ToString("N0") + "%";
				xpPerTapText.text = "+" + GetGameManager().GetReputationBonus(BonusType.XPPerTap).ToString("N0") + "%";
				damageText.text = "+" + GetGameManager().GetReputationBonus(BonusType.Damage).ToString("N0") + "%";
				// Score is shown as a flat amount, without a percent sign.
				scoreText.text = "+" + GetGameManager().GetReputationBonus(BonusType.Score).ToString("N0");
				goldQuestText.text = "+" + GetGameManager().GetReputationBonus(BonusType.GoldPerQuest).ToString("N0") + "%";
				// The cast drops any fraction before the value is formatted as a time reduction.
				mineLengthText.text = "-" + GetGameManager().ConvertIntToTime((int)GetGameManager().GetReputationBonus(BonusType.MinesLength));
				crystalPerTapText.text = "+" + GetGameManager().GetReputationBonus(BonusType.EnergyFromTap).ToString("N0") + "%";
				successChanceText.text = "+" + GetGameManager().GetReputationBonus(BonusType.SuccessChanceQuest).ToString("N0") + "%";

				// Get the most recent reputation bonus and show that as active
				ReputationBonus activeBonus = GetGameManager().GetActiveReputationBonus();
				// With no active bonus the bar is collapsed to zero width.
				if(activeBonus == null) {
					// No bonus found for reputation, should only happen if we unlocked the last bonus...
					mainPanel.gameObject.SetActive(true);
					reputationAmount.text = GetGameManager().GetReputation().ToString("N0");
					currentBonusAmount.text = "N/A";
					currentBonusDesc.text = "Max Reputation";
					progressBarReputation.sizeDelta = new Vector2(0,barHeight);
				} else if(activeBonus.CanUnlockBonus()) {
					// Can unlock a bonus so display the confirm panel
					confirmPanel.gameObject.SetActive(true);
					confirmDesc.text = "For reaching " + activeBonus.reputationTarget.ToString("N0") + " Reputation you've earned the following bonus.";
					confirmBonusDesc.text = GetLevelManager().GetBonusText(activeBonus.reputationBonus, GetGameManager().GetReputationAmount(activeBonus));
				} else {
					// Setup stuff
					mainPanel.gameObject.SetActive(true);
					reputationAmount.text = GetGameManager().GetReputation().ToString("N0");
					currentBonusAmount.text = GetGameManager().GetReputation().ToString("N0") + "/" + activeBonus.reputationTarget.ToString("N0");
					currentBonusDesc.text = GetLevelManager().GetBonusText(activeBonus.reputationBonus, GetGameManager().GetReputationAmount(activeBonus));
					progressBarReputation.sizeDelta = new Vector2(activeBonus.GetReputationPercentage(maxBarAmount),barHeight);
				}
			}
		}
	}
}
