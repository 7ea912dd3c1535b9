/*
 * Fills the mine panels for the active entity from ResourcePointEntity. UpdatePanel rebuilds the
 * whole view on demand. UpdateResourceCountDown refreshes only the timer and collect button, and
 * the entity's coroutine calls it every second. Whether the full resource panel or the point panel
 * appears depends on whether the game is in resource mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceUI : GameClass 
{
	//Resource UI
	public Transform resourcePointPanel;
	public Transform resourcePanel;
	public Transform goldPanel;
	public Transform goldIcon;
	public Transform energyIcon;
	public Transform goldIcon2;
	public Transform energyIcon2;
	public Text resourceCountDown;
	public Text resourceName;
	public Text resourceNamePoint;
	public Text resourceDesc;
	public Text resourceAmount;
	public Text resourceAmountUpgrade;
	public Text resourceUpgradeCost;
	public Text costText;
	public Text resourceUpgradeText;
	public Button upgradeButton;
	public Button collectButton;

	/// <summary>
	/// Both panels start hidden so an early return leaves nothing stale on screen.
	/// </summary>
	void TurnOffPanels()
	{
		resourcePointPanel.gameObject.SetActive (false);
		resourcePanel.gameObject.SetActive (false);
	}

	public void UpdatePanel()
	{
		TurnOffPanels ();

		if(!CanShowPanel()) 
		{
			return;
		}

		//Update Resource UI
		if (GetActiveEntity ().IsResourcePointEntity ()) {
			UpdateResourceCountDown ();
			ResourcePointEntity activeResourceEntity = GetActiveEntity ().GetResourcePointEntity ();
			resourceNamePoint.text = activeResourceEntity.GetEntityName ();
			resourceName.text = activeResourceEntity.GetEntityName ();

			// Max level takes priority over the collect warning; CanUpgradeSpecial is true only
			// when gold suffices but shipments are waiting.
			if (activeResourceEntity.IsMaxLevel ()) {
				resourceUpgradeText.text = "Your Mine is fully upgraded.";
			} else if (activeResourceEntity.CanUpgradeSpecial ()) {
				resourceUpgradeText.text = "<color=#FF0000FF>You must collect all shipments to upgrade.</color>";
			} else {
				resourceUpgradeText.text = "Upgrade your Mine to increase its shipment size.";
			}
			if (activeResourceEntity.energy) {
				resourceDesc.text = "This Crystal Mine produces " + ConvertNumberToNiceNumber(activeResourceEntity.GetShipmentAmount(activeResourceEntity.GetMainLevel()), false) + " Crystals every " + GetGameManager().ConvertIntToTime (activeResourceEntity.GetTotalTime()) + " and can hold up to 3 shipments.";
			} else {
				resourceDesc.text = "This Gold Mine produces " + ConvertNumberToNiceNumber(activeResourceEntity.GetShipmentAmount(activeResourceEntity.GetMainLevel()), false) + " Gold every " + GetGameManager().ConvertIntToTime (activeResourceEntity.GetTotalTime()) + " and can hold up to 3 shipments.";
			}
			// At max level there is no next shipment size or cost, so the gold cost panel is
			// hidden. Otherwise the next size is read with GetMainLevel() + 1, which the
			// IsMaxLevel check keeps inside shipmentAmount.
			if (activeResourceEntity.IsMaxLevel ()) {
				resourceAmountUpgrade.text = ConvertNumberToNiceNumber(activeResourceEntity.GetShipmentAmount(activeResourceEntity.GetMainLevel()), false) + " > N/A";
				goldPanel.gameObject.SetActive (false);
				costText.text = "Maxed Level";
			} else {
				resourceAmountUpgrade.text = ConvertNumberToNiceNumber(activeResourceEntity.GetShipmentAmount(activeResourceEntity.GetMainLevel()), false) + " > " + ConvertNumberToNiceNumber(activeResourceEntity.GetShipmentAmount(activeResourceEntity.GetMainLevel() + 1), false);
				goldPanel.gameObject.SetActive (true);
				costText.text = "Cost:";
			}
			// Total waiting: shipment size times stored shipments.
			resourceAmount.text = ConvertNumberToNiceNumber(activeResourceEntity.GetResourceQuantity(), false);
			resourceUpgradeCost.text = ConvertNumberToNiceNumber(activeResourceEntity.GetLevelUpCost(activeResourceEntity.GetMainLevel()), false);
			if (GetGameManager ().IsInResourceMode ()) {
				resourcePanel.gameObject.SetActive (true);
			} else {
				resourcePointPanel.gameObject.SetActive (true);
			}
			// CanLevelUp stays false while shipments remain, even when gold is enough.
			if (activeResourceEntity.CanLevelUp ()) {
				upgradeButton.interactable = true;
			} else {
				upgradeButton.interactable = false;
			}

			// Both icon pairs follow the mine type, so amounts and costs show crystals or gold.
			if (activeResourceEntity.energy) {
				goldIcon.gameObject.SetActive (false);
				energyIcon.gameObject.SetActive (true);
				goldIcon2.gameObject.SetActive (false);
				energyIcon2.gameObject.SetActive (true);
			} else {
				goldIcon.gameObject.SetActive (true);
				energyIcon.gameObject.SetActive (false);
				goldIcon2.gameObject.SetActive (true);
				energyIcon2.gameObject.SetActive (false);
			}
				
			if (activeResourceEntity.CanCollect ()) {
				collectButton.interactable = true;
			} else {
				collectButton.interactable = false;
			}
		}
	}

	/// <summary>
	/// Runs every second, so it touches only the timer text and the collect button. Nothing happens
	/// outside resource mode or when the active entity is not a mine.
	/// </summary>
	public void UpdateResourceCountDown()
	{
		if (GetGameManager ().IsInResourceMode ()) {
			if (GetActiveEntity().GetResourcePointEntity () != null) {
				ResourcePointEntity activeResourceEntity = GetActiveEntity ().GetResourcePointEntity ();
				resourceCountDown.text = GetGameManager ().ConvertIntToTime (activeResourceEntity.GetResourceCountDown ());
				if (activeResourceEntity.CanCollect ()) {
					collectButton.interactable = true;
				} else {
					collectButton.interactable = false;
				}
			}
		}
	}
}
