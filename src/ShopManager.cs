/*
 * Keeps a flat list of every shop item, built from the shop points plus the merchant bonus. It
 * uses the list to total score and bonuses and to reset items. Potion and purchase actions act on
 * specific items or the active shop point, then refresh score, panels and sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopManager : GameClass 
{
	[Header ("Manager Variables")]
	public PrestigePointEntity prestigePoint;

	public List<ShopEntity> allShopEntities = new List<ShopEntity> ();

	public ShopEntity experiencePotion;
	public ShopEntity quickQuestPotion;
	public ShopEntity questSwapPotion;

	public ShopEntity merchantBonus;

	/// <summary>
	/// Each upgrade item adds its level times 100; levels start at 1, so an unbought upgrade
	/// already adds 100.
	/// </summary>
	public double GetScore()
	{
		double score = 0;
		for (int i = 0; i < allShopEntities.Count; i++) {
			if (allShopEntities[i].shopType == ShopType.Upgrade) {
				score += (allShopEntities [i].GetItemLevel () * 100);
			}
		}
		return score;
	}

	public void ResetShopItems()
	{
		for (int i = 0; i < allShopEntities.Count; i++) {
			allShopEntities[i].OnReset ();
		}
	}

	/// <summary>
	/// Quantity is taken before the effect is applied; with none left, nothing happens.
	/// </summary>
	public void UseExperiencePotion()
	{
		if (experiencePotion.GetItemQuantity () > 0) {

			experiencePotion.SetItemQuantity (experiencePotion.GetItemQuantity () - 1);
			GetEntityManager ().GiveExperience ();
			GetUIManager ().UpdatePanels ();
			GetSoundManager ().PlayPotionSound ();
		}
	}

	public void UseQuickQuestPotion()
	{
		if (quickQuestPotion.GetItemQuantity () > 0) {
			quickQuestPotion.SetItemQuantity (quickQuestPotion.GetItemQuantity () - 1);
			GetEntityManager ().ReduceQuestTime ();
			GetUIManager ().UpdatePanels ();
			GetSoundManager ().PlayPotionSound ();
		}
	}

	public void UseQuestSwapPotion()
	{
		if (questSwapPotion.GetItemQuantity () > 0) {
			questSwapPotion.SetItemQuantity (questSwapPotion.GetItemQuantity () - 1);
			GetEntityManager ().ResetQuest ();
			GetUIManager ().UpdatePanels ();
			GetSoundManager ().PlayPotionSound ();
		}
	}
		
	/// <summary>
	/// Appends without clearing, so each call adds the items again; score is recalculated once the
	/// list is filled.
	/// </summary>
	public void CreateShopEntityList(GameEntity[] allEntities)
	{
		for (int i = 0; i < allEntities.Length; i++) {
			if (allEntities [i].IsShopPointEntity ()) {
				ShopPointEntity currentShop = allEntities [i].GetShopPointEntity ();

				for (int j = 0; j < currentShop.shopItems.Length; j++) {
					allShopEntities.Add (currentShop.shopItems [j]);
				}
			}
		}
		allShopEntities.Add (merchantBonus);
		GetGameManager ().CalculateScore ();
	}

	public void CycleThroughShopItems(int modifier)
	{
		GetActiveEntity().GetShopPointEntity().CycleThroughAvailableShopItems(modifier);
	}

	public void PurchaseShopItem()
	{
		GetActiveEntity().GetShopPointEntity().GetActiveShopItem().PurchaseItem();
		GetGameManager ().CalculateScore ();
		GetUIManager ().UpdatePanels ();
	}

	/// <summary>
	/// Sums GetItemPower(0) of every item with this bonus type; consumables and locked unlock items
	/// contribute 0.
	/// </summary>
	public double GetBonus(BonusType bonusType)
	{
		double bonus = 0;
		for (int i = 0; i < allShopEntities.Count; i++) {
			if (allShopEntities [i].bonusType == bonusType) {
				bonus += allShopEntities [i].GetItemPower(0);
			}
		}
		return bonus;
	}
}
