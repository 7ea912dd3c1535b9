/*
 * Draws the shop for the active entity. Outside shop mode it shows only the point panel with the
 * shop's name; inside it, the item panel for the shop point's active item. Layout depends on the
 * item's type (level and percentage for upgrades, count for consumables) and on how it is paid
 * (store price for bundles, otherwise a gold or energy amount). Prestige points draw nothing
 * beyond the hidden defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : GameClass 
{
	//Points
	public Transform shopPointPanel;
	//Shops
	public Transform shopPanel;
	public Transform shopGoldPanel;
	public Transform shopEnergyPanel;
	public Transform shopAmountPanel;

	public Text shopItemName;
	public Text shopItemDesc;
	public Text shopItemDesc2;
	public Text shopItemAmount;
	public Text shopItemCostCurrency;
	public Text shopItemCostMoney;
	public Text shopItemUpgradeLevel;

	public Text shopName;
	public Button shopButton;
	public Image shopIcon;

	/// <summary>
	/// Resets to the default layout on each refresh: every panel hidden, the first description
	/// shown and the second hidden. Upgrade items swap the two descriptions.
	/// </summary>
	void TurnOffPanels()
	{
		shopPointPanel.gameObject.SetActive(false);
		shopPanel.gameObject.SetActive(false);
		shopGoldPanel.gameObject.SetActive(false);
		shopEnergyPanel.gameObject.SetActive(false);
		shopAmountPanel.gameObject.SetActive(false);
		shopItemDesc2.gameObject.SetActive (false);
		shopItemDesc.gameObject.SetActive (true);
	}

	public void UpdatePanel()
	{
		TurnOffPanels ();
		if(!CanShowPanel()) 
		{
			return;
		} 

		//Update shopUI
		if (GetActiveEntity ().IsPrestigePointEntity ()) {
			//Do Nothing right now
		} else if (GetActiveEntity ().IsShopPointEntity ()) {
			if (GetGameManager ().IsInShopMode ()) {
				shopPanel.gameObject.SetActive (true);
				ShopPointEntity currentPoint = GetActiveEntity ().GetShopPointEntity ();
				ShopEntity currentShopItem = currentPoint.GetActiveShopItem ();
				if (currentShopItem.shopType == ShopType.Upgrade) {
					shopItemUpgradeLevel.gameObject.SetActive (true);
					shopItemUpgradeLevel.text = "Lvl " + currentShopItem.GetItemLevel ();
					// Shows current and next-level power, for example "+10% > +21%" for itemPower
					// 100 and modifier 1.1 at level 2.
					shopItemAmount.text = "+" + ConvertNumberToNiceNumber(currentShopItem.GetItemPower(0), false) + "% > +" + ConvertNumberToNiceNumber(currentShopItem.GetItemPower(1), false) + "%";
					shopItemAmount.gameObject.SetActive (true);
					shopAmountPanel.gameObject.SetActive (true);
					shopItemDesc2.gameObject.SetActive (true);
					shopItemDesc.gameObject.SetActive (false);
					shopItemDesc2.text = currentShopItem.shopItemDesc;
				} else if (currentShopItem.shopType == ShopType.Consumable) {
					shopItemUpgradeLevel.gameObject.SetActive (true);
					// Consumables reuse the level field to show how many are owned.
					shopItemUpgradeLevel.text = currentShopItem.GetItemQuantity ().ToString("N0");
					shopItemAmount.gameObject.SetActive (false);
				} else {
					shopItemUpgradeLevel.gameObject.SetActive (false);
					shopItemAmount.gameObject.SetActive (false);
				}

				// Bundle items show the store's price string; other items show the converted cost
				// and either the energy or the gold panel.
				if (currentShopItem.mtx) {
					shopItemCostMoney.text = GetGameManager().inApp.GetPackagePrice(currentShopItem.mtxBundles);
					shopItemCostMoney.gameObject.SetActive(true);
					shopItemCostCurrency.gameObject.SetActive (false);
				} else {
					shopItemCostMoney.gameObject.SetActive(false);
					shopItemCostCurrency.gameObject.SetActive(true);
					shopItemCostCurrency.text = ConvertNumberToNiceNumber(currentShopItem.GetCost(), false);
					if (currentShopItem.costsEnergy) {
						shopEnergyPanel.gameObject.SetActive (true);
					} else {
						shopGoldPanel.gameObject.SetActive (true);
					}
				}
				shopItemName.text = currentShopItem.shopItemName;
				shopItemDesc.text = currentShopItem.shopItemDesc;
				// Gold pack descriptions are replaced with the amount the game manager currently
				// gives.
				if (currentShopItem.shopID == ShopID.MTX_Gold) {
					shopItemDesc.text = "The Mint will produce a whole sack of gold. Gain " + ConvertNumberToNiceNumber(GetGameManager().GetGoldPackLarge(), false) + " gold.";
				} else if(currentShopItem.shopID == ShopID.Shop_GoldMed){
					shopItemDesc.text = "The Mint will produce a medium pile of gold. Gain " + ConvertNumberToNiceNumber(GetGameManager().GetGoldPackMedium(), false) + " gold.";
				} else  if(currentShopItem.shopID == ShopID.Shop_GoldSmall){
					shopItemDesc.text = "The Mint will produce a small pile of gold. Gain " + ConvertNumberToNiceNumber(GetGameManager().GetGoldPackSmall(), false) + " gold.";
				}
				shopIcon.sprite = currentShopItem.shopIcon;
				// The button follows CanAfford, which is false for an unlock item already owned.
				shopButton.interactable = currentShopItem.CanAfford();
				// An owned unlock shows "Unlocked" in the money field and hides both currency
				// panels instead of showing a price.
				if (currentShopItem.shopType == ShopType.Unlock) {
					if (currentShopItem.IsUnlocked ()) {
						shopItemCostMoney.gameObject.SetActive(true);
						shopItemCostCurrency.gameObject.SetActive(false);
						shopItemCostMoney.text = "Unlocked";
						shopGoldPanel.gameObject.SetActive (false);
						shopEnergyPanel.gameObject.SetActive (false);
					} else {
						UpdateCost (currentShopItem);
					}
				} else {
					UpdateCost (currentShopItem);
				}
			} else {
				shopPointPanel.gameObject.SetActive (true);
				shopName.text = GetActiveEntity ().GetShopPointEntity ().entityName;
			}
		}
	}
	/// <summary>
	/// Rewrites the cost text set earlier, in red when the item cannot be afforded.
	/// </summary>
	private void UpdateCost(ShopEntity activeShopItem)
	{
		if (activeShopItem.CanAfford ()) {
			shopItemCostCurrency.text = ConvertNumberToNiceNumber (activeShopItem.GetCost (), false);
		} else {
			shopItemCostCurrency.text = "<color=#D00000FF>" + ConvertNumberToNiceNumber (activeShopItem.GetCost (), false) + "</color>";
		}
	}
}
