/*
 * Renders the prestige shop panels for the active entity and tracks whether the information or
 * confirmation view is open. The Enter and Exit methods flip those flags and then ask the UI
 * manager to refresh its panels. UpdatePanel hides all four panels, then shows one of them
 * according to prestige mode and the flags. ResetPrestigeUI clears both flags without refreshing
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigeUI : GameClass {


	// panels
	public Transform shopPointPanel;
	public Transform shopPanel;
	public Transform shopPanelConfirm;
	public Transform shopPanelInformation;
	public Text shopItemName;
	public Text shopItemDesc;
	public Text shopItemNameConfirmed;
	public Text shopItemDescConfirmed;
	public Text shopItemScoreCost;
	public Text prestigeText;
	public Image shopIcon;
	public Image shopIconConfirm;
	public Button prestigeButton;

	/// <summary>
	/// The information view takes precedence over the confirmation view when both flags are set.
	/// </summary>
	bool infoPanel = false;
	bool confirmPanel = false;


    public void ResetPrestigeUI () {
		infoPanel = false;
		confirmPanel = false;
	}
    public void EnterInfoMode () {
		infoPanel = true;
		GetUIManager().UpdatePanels();
	}
    public void ExitInfoMode () {
		infoPanel = false;
		GetUIManager().UpdatePanels();
	}

    public void EnterConfirmMode () {
		confirmPanel = true;
		GetUIManager().UpdatePanels();
	}
    public void ExitConfirmMode () {
		confirmPanel = false;
		GetUIManager().UpdatePanels();
	}
	void TurnOffPanels () {
		shopPointPanel.gameObject.SetActive(false);
		shopPanel.gameObject.SetActive(false);
		shopPanelConfirm.gameObject.SetActive(false);
		shopPanelInformation.gameObject.SetActive(false);
	}
	public void UpdatePanel () {
		TurnOffPanels();

		// Every panel stays hidden when panels can't be shown or reset mode is active.
		if ( !CanShowPanel()) {
			return;
		}
        if (GetGameManager().IsInResetMode()) {
			return;
		}

		if (GetActiveEntity().IsPrestigePointEntity()) {
			// Outside prestige mode only the prestige point panel appears.
			if (GetGameManager().IsInPrestigeMode()) {
				PrestigePointEntity prestigePoint = GetActiveEntity().GetPrestigePointEntity();
				ShopEntity item = prestigePoint.GetActiveShopItem();
				if (item.IsUnlocked()) {
					prestigeText.text = "Unlocked";
					prestigeButton.interactable = false;
					shopItemScoreCost.text = "N/A";
				} else {
					prestigeText.text = "Prestige";
					// A score of at least the cost, e.g. 500 against a cost of 400, shows the cost
					// in green and enables the button; a lower score shows it in red and disables
					// the button.
					if (GetGameManager().GetScore() >= item.GetCost()) {
						shopItemScoreCost.text = "<color=#05AA00FF>" + ConvertNumberToNiceNumber(item.GetCost(), false) + "</color>";
						prestigeButton.interactable = true;
					} else {
						shopItemScoreCost.text = "<color=#D00000FF>" + ConvertNumberToNiceNumber(item.GetCost(), false) + "</color>";
						prestigeButton.interactable = false;
					}
				}
				if (infoPanel) {
					shopPanelInformation.gameObject.SetActive(true);
				} else if (confirmPanel) {
					shopPanelConfirm.gameObject.SetActive(true);
					shopItemNameConfirmed.text = item.shopItemName;
					shopItemDescConfirmed.text = item.shopItemDesc;
					shopIconConfirm.sprite = item.shopIcon;
				} else {
					shopPanel.gameObject.SetActive(true);
					shopItemName.text = item.shopItemName;
					shopItemDesc.text = item.shopItemDesc;
					shopIcon.sprite = item.shopIcon;
				}
			} else {
				shopPointPanel.gameObject.SetActive(true);
			}
		}
	}
}
