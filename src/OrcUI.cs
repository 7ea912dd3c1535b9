/*
 * Drives the orc-mode overlay: UpdatePanel picks which of the main, secondary and reward panels
 * are visible from the game manager's orc mode value, and UpdateReward fills the reward area from
 * the saved "Reward" number. UpdateReward first hides every reward sub-panel and the amount text,
 * then turns on only the ones the current reward needs, so repeated calls leave nothing over from
 * an earlier reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrcUI : GameClass {


	// panels
	public Transform mainPanel;
	public Transform secondaryPanel;
	public Transform potionPanel;
	public Transform merchantBonusPanel;
	public Transform goldPanel;
	public Transform energyPanel;
	public Transform rewardPanel;
    // Potion UI
	public Image potionIcon;
	public Text potionName;
	public Text potionDesc;
	public Text potionAmount;
	public Text rewardAmount;
	// Merchant UI
	public Text merchantLevel;
	public Text merchantName;
	public Text merchantBonus;


    /// <summary>
    /// Mode 1 shows the main panel and mode 2 the secondary one, both with the reward panel
    /// visible; any other value hides all three.
    /// </summary>
    public void UpdatePanel () {
		if (GetGameManager().IsInOrcMode() == 1) {
			mainPanel.gameObject.SetActive(true);
			secondaryPanel.gameObject.SetActive(false);
			rewardPanel.gameObject.SetActive(true);
		} else if (GetGameManager().IsInOrcMode() == 2) {
			mainPanel.gameObject.SetActive(false);
			secondaryPanel.gameObject.SetActive(true);
			rewardPanel.gameObject.SetActive(true);
		} else {
			mainPanel.gameObject.SetActive(false);
			secondaryPanel.gameObject.SetActive(false);
			rewardPanel.gameObject.SetActive(false);
		}
	}
    void TurnOffPanels() {
		potionPanel.gameObject.SetActive(false);
		merchantBonusPanel.gameObject.SetActive(false);
		goldPanel.gameObject.SetActive(false);
		energyPanel.gameObject.SetActive(false);
		rewardAmount.gameObject.SetActive(false);
	}
	public void UpdateReward () {
		TurnOffPanels();

		// Rewards 1 and 2 show an amount, 3 to 5 a potion, 6 the merchant bonus; any other value
		// leaves everything hidden.
		int reward = GetSaveManager().GetSaveData("Reward");

		if (reward == 1) {
			rewardAmount.gameObject.SetActive(true);
			goldPanel.gameObject.SetActive(true);
			rewardAmount.text = ConvertNumberToNiceNumber(GetGameManager().GetOrcGoldReward(), false);

		} else if (reward == 2) {
			rewardAmount.gameObject.SetActive(true);
			energyPanel.gameObject.SetActive(true);
			// The energy reward amount is fixed at 10 here rather than read from the game manager.
			rewardAmount.text = ConvertNumberToNiceNumber(10, false);

		} else if (reward == 3) {
			potionPanel.gameObject.SetActive(true);
			ShopEntity item = GetShopManager().experiencePotion;
			potionName.text = item.shopItemName;
			potionIcon.sprite = item.shopIcon;
			potionDesc.text = "1 level worth of XP";
			potionAmount.text = "X2";

		} else if (reward == 4) {
			potionPanel.gameObject.SetActive(true);
			ShopEntity item = GetShopManager().quickQuestPotion;
			potionName.text = item.shopItemName;
			potionIcon.sprite = item.shopIcon;
			potionDesc.text = "Reudce a quest by 1h";
			potionAmount.text = "X1";
		} else if (reward == 5) {
			potionPanel.gameObject.SetActive(true);
			ShopEntity item = GetShopManager().questSwapPotion;
			potionName.text = item.shopItemName;
			potionIcon.sprite = item.shopIcon;
			potionDesc.text = "Swap a quest";
			potionAmount.text = "X1";
		} else if (reward == 6) {
			merchantBonusPanel.gameObject.SetActive(true);
			ShopEntity item = GetShopManager().merchantBonus;
			// The level shown is one above the item's current level, e.g. item level 2 displays as
			// 3.
			merchantLevel.text = ( item.GetItemLevel() + 1).ToString("N0");
			merchantName.text = item.shopItemName;
			merchantBonus.text = GetLevelManager().GetBonusText(item.bonusType, item.GetItemPower(1));
		}
	}
}
