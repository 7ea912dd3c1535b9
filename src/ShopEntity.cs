/*
 * Models one shop item. Its kind (unlock, upgrade or consumable) and its payment (gold, energy,
 * score for prestige, or a real-money bundle) decide how it is priced, paid for and recorded.
 * Unlock state, level and quantity live in save keys built from shopID. PurchaseItem checks
 * CanAfford and takes payment, then PurchaseSuccessful records the effect. GetItemPower turns the
 * stored level into the bonus ShopManager sums.
 */
using UnityEngine;

public class ShopEntity : GameClass 
{
	public ShopType shopType;
	public ShopID shopID;
	public bool reset;
	public bool mtx;
	public bool costsEnergy;
	public bool prestige;
	public string shopItemName;
	public string shopItemDesc;
	public Sprite shopIcon;
	public double cost;
	public float upgradeModifier;
	public double itemPower;
	public float itemPowerModifier;
	public BonusType bonusType;
	public MTXBundles mtxBundles;

	/// <summary>
	/// Items without the reset flag keep their progress through a reset.
	/// </summary>
	public void OnReset()
	{
		if (reset) {
			GetSaveManager().SaveData("Shop" + shopID + "Unlocked", 0);
			SetItemLevel (0);
			SetItemQuantity (0);
		}
	}

	public double GetCost()
	{
		if (shopType == ShopType.Consumable || shopType == ShopType.Unlock) {
			if (shopID == ShopID.Shop_GoldSmall) {
				return GetGameManager ().GetGoldPackSmall ();
			} else if (shopID == ShopID.Shop_GoldMed) {
				return GetGameManager ().GetGoldPackMedium ();
			}
			return cost;
		}
		return GetUpgradeCost ();

	}

	//IsShopItemUnlocked
	public void UnlockItem()
	{
		GetSaveManager().SaveData("Shop" + shopID + "Unlocked", 1);
	}
	/// <summary>
	/// The doubler bundles count as unlocked once the game manager reports the doubling active,
	/// even with no saved flag.
	/// </summary>
	public bool IsUnlocked()
	{
		if (shopID == ShopID.MTX_GoldDoubler && GetGameManager ().IsGoldDoubled ()) {
			return true;
		} else if (shopID == ShopID.MTX_XPDoubler && GetGameManager ().IsXPDoubled ()) {
			return true;
		}

		if (GetSaveManager().GetSaveData("Shop" + shopID + "Unlocked") == 1) {
			return true;
		}
		return false;
	}

	//ShopItemUpgradeLevel
	public int GetItemLevel()
	{
		return (GetSaveManager().GetSaveData("Shop" + shopID + "Level") + 1);
	}

	public void SetItemLevel(int amount)
	{
		GetSaveManager().SaveData("Shop" + shopID + "Level", amount);
		GetGameManager ().CalculateScore ();
	}

	//ShopItemQuantity
	public int GetItemQuantity()
	{
		return GetSaveManager().GetSaveData("Shop" + shopID + "Quantity");
	}
	public void SetItemQuantity(int amount)
	{
		GetSaveManager().SaveData("Shop" + shopID + "Quantity", amount);
	}

	/// <summary>
	/// Prestige spends nothing here: it only needs enough score, then resets the game. Bundle
	/// purchases are handed to the store without calling PurchaseSuccessful.
	/// </summary>
	public void PurchaseItem()
	{
		if (CanAfford()) {
			if (prestige) {
				PurchaseSuccessful ();
				GetGameManager ().Reset ();
			} else if (mtx) {
				GetGameManager ().inApp.PurchasePackage ((int)mtxBundles);
			} else if (costsEnergy) {
				GetGameManager ().AddEnergy ((int)GetCost () * (-1));
				PurchaseSuccessful ();
			} else {
				GetLevelManager ().AddGold (GetCost () * (-1));
				PurchaseSuccessful ();
			}
		}
	}

	public virtual bool CanAfford()
	{
		if (shopType == ShopType.Unlock && IsUnlocked ()) {
			return false;
		}
		if (prestige) {
			if (GetGameManager ().GetScore () >= GetCost ()) {
				return true;
			}
		} else if (mtx) {
			if (GetGameManager ().inApp.IsStoreOpen ()) {
				return true;
			}
		} else if (costsEnergy) {
			if (GetGameManager ().GetEnergy () >= (int)GetCost ()) {
				return true;
			}
		} else if (GetLevelManager ().GetGold () >= GetCost ()) {
			return true;
		}
		return false;
	}

	public void PurchaseSuccessful()
	{
		switch (shopType) {
		case ShopType.Unlock:
			UnlockItem();
			break;
		case ShopType.Upgrade:
			SetItemLevel (GetItemLevel());
			break;
		case ShopType.Consumable:
			SetItemQuantity (GetItemQuantity() + 1);
			break;
		}
		if (shopID == ShopID.Shop_GoldMed) {
			GetLevelManager().AddGold (GetGameManager ().GetGoldPackMedium ());
		}
		if (shopID == ShopID.Shop_GoldSmall) {
			GetLevelManager().AddGold (GetGameManager ().GetGoldPackSmall ());
		}
	}

	public double GetItemPower(int additionalLevels)
	{
		if (shopType == ShopType.Upgrade) {
			// With itemPower 100 and modifier 1.1, level 1 gives 0 and level 2 gives 10, the
			// percentage ShopUI shows.
			double newItemPower = GetModifier(GetItemLevel() + additionalLevels, itemPowerModifier) * itemPower;
			newItemPower -= 100;
			return newItemPower;
		} else if (shopType == ShopType.Unlock) {
			if (IsUnlocked ()) {
				return itemPower;
			}
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Returns newModifier raised to numberToCheck - 1, and 1 for any value of 1 or less; for
	/// example, level 3 with 1.5 gives 2.25.
	/// </summary>
	public double GetModifier(int numberToCheck, float newModifier)
	{
		double newNumber = 1;
		for (int i = 1; i < numberToCheck; i++) {
			newNumber *= newModifier;
		}
		return newNumber;
	}

	public double GetUpgradeCost()
	{
		return GetModifier (GetItemLevel (), upgradeModifier) * cost;
	}
}
