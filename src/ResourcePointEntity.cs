/*
 * Runs a mine that fills with shipments over time. A countdown saved per entity ticks down once a
 * second while the entity is unlocked. Each time it reaches zero, a shipment is added (at most
 * three) and the countdown restarts from GetTotalTime. TimeOffline replays time spent away through
 * the same rule, and CollectResource turns stored shipments into gold or energy. Levelling up is
 * refused while shipments wait, and the main level indexes both shipmentAmount and upgradeCost.
 */
using UnityEngine;
using System.Collections;

public class ResourcePointEntity : GameEntity
{
	public Vector3 resourceCameraOffset;
	public bool energy;
	/// <summary>
	/// Base shipment size per level; its length sets the top level, which is Length - 1.
	/// </summary>
	public double[] shipmentAmount;
	public double[] upgradeCost;

	private void Start()
	{
		StartCoroutine(ResourceCountDownIEnumerator());
	}

	/// <summary>
	/// Each AdjustTimeOffline pass uses at most one countdown period, so ten passes credit at most
	/// ten cycles. Example with countdown 100, total time 28800 and 28900 seconds away: the first
	/// pass spends 100 and adds a shipment, the second spends 28800 and adds another, and the rest
	/// see zero and do nothing.
	/// </summary>
	public override void TimeOffline(double timeOffline)
	{
		for (int i = 0; i < 10; i++) {
			timeOffline = AdjustTimeOffline (timeOffline);
		}
		GetUIManager ().resourceUI.UpdateResourceCountDown ();
	}

	/// <summary>
	/// Returns the time still left to spend; a locked entity or no remaining time returns the input
	/// unchanged.
	/// </summary>
	private double AdjustTimeOffline(double timeOffline)
	{
		if (IsEntityUnlocked () && timeOffline > 0) {
			if (GetResourceCountDown () - timeOffline <= 0) {
				timeOffline -= GetResourceCountDown ();
				SetResourceCountDown (0);
				IncreaseResource ();
			} else {
				SetResourceCountDown (GetResourceCountDown () - (int)timeOffline);
				timeOffline = 0;
			}
		} 
		return timeOffline;
	}

	public override void UnlockEntity()
	{
		base.UnlockEntity();
		SetResourceCountDown(GetTotalTime());
		SetResourceAmount(0);
	}

	public override void OnReset()
	{
		base.OnReset ();
		SetResourceCountDown (0);
		SetResourceAmount (0);
	}

	public void SetResourceCountDown(int countDown)
	{
		GetSaveManager().SaveData("ResourceCountDown" + entityID, countDown);
	}

	public int GetResourceCountDown()
	{
		return GetSaveManager().GetSaveData("ResourceCountDown" + entityID);
	}

	public int GetResourceAmount()
	{
		return GetSaveManager().GetSaveData("ResourceAmount" + entityID);
	}

	public void SetResourceAmount(int newAmount)
	{
		GetSaveManager().SaveData("ResourceAmount" + entityID, newAmount);
	}

	/// <summary>
	/// Three is the shipment cap, matching the "up to 3 shipments" text and the factor in
	/// GetCapacity.
	/// </summary>
	public bool CanEarnMore()
	{
		if (GetResourceAmount() < 3) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Countdown length in seconds: 28800 (eight hours), minus flat bonuses for this mine type and
	/// for all mines.
	/// </summary>
	public int GetTotalTime()
	{
		int totalTime = 28800;
		if (energy) {
			totalTime -= (int)GetLevelManager().GetBonus (BonusType.EnergyMineLength);
			totalTime -= (int)GetLevelManager().GetBonus (BonusType.MinesLength);
		} else {
			totalTime -= (int)GetLevelManager().GetBonus (BonusType.GoldMineLength);
			totalTime -= (int)GetLevelManager().GetBonus (BonusType.MinesLength);
		}
		return totalTime;
	}

	/// <summary>
	/// Past the cap the shipment is dropped, but the countdown still restarts.
	/// </summary>
	void IncreaseResource()
	{
		if (CanEarnMore ()) {
			SetResourceAmount (GetResourceAmount () + 1);
		}
		SetResourceCountDown (GetTotalTime ());
	}

	/// <summary>
	/// Each run waits one second, ticks, then starts a fresh copy of itself. A countdown already at
	/// zero also yields a shipment on the next tick.
	/// </summary>
	private IEnumerator ResourceCountDownIEnumerator() 
	{
		yield return new WaitForSeconds (1);

		if (IsEntityUnlocked ()) {
			if (GetResourceCountDown () > 0) {
				SetResourceCountDown (GetResourceCountDown () - 1);
			} 
			if (GetResourceCountDown () == 0) {
				IncreaseResource ();
			}
		}
		if (GetActiveEntity ().entityID == entityID) {
			GetUIManager().resourceUI.UpdateResourceCountDown();
		}

		StartCoroutine (ResourceCountDownIEnumerator());
	}

	public override double GetLevelUpCost(int level)
	{
		return upgradeCost[level];
	}

	public bool IsMaxLevel()
	{
		if (GetMainLevel() >= shipmentAmount.Length - 1) {
			return true;
		}
		return false;
	}

	public override void LevelUp()
	{
		if (CanLevelUp ()) {
			GetLevelManager().AddGold (GetLevelUpCost (GetMainLevel ()) * -1);
			SetMainLevel(GetMainLevel());
			GetGameManager().CalculateScore();
		}
	}

	/// <summary>
	/// True when an upgrade is affordable but shipments are still waiting; ResourceUI uses it to
	/// ask the player to collect first.
	/// </summary>
	public bool CanUpgradeSpecial()
	{
		if (IsMaxLevel ()) {
			return false;
		}
		if (GetLevelManager().GetGold() >= GetLevelUpCost(GetMainLevel())) {
			if (GetResourceAmount () > 0) {
				return true;
			}
			return false;
		}
		return false;
	}

	public override bool CanLevelUp()
	{
		if (IsMaxLevel ()) {
			return false;
		}
		if (GetResourceAmount () > 0) {
			return false;
		}
		if (GetLevelManager().GetGold() >= GetLevelUpCost(GetMainLevel())) {
			return true;
		}
		return false;
	}

	public double GetCapacity(int levelToCheck)
	{
		return (shipmentAmount[levelToCheck] * 3);
	}

	/// <summary>
	/// Energy: (base + flat bonus) × (1 + mines %). Gold: base × (1 + mines % + gold mine %),
	/// doubled by the gold doubler. For example, base 100 with 0.1 and 0.2 gives 130, or 260
	/// doubled.
	/// </summary>
	public double GetShipmentAmount(int levelToCheck)
	{
		double shipment = shipmentAmount [levelToCheck];
		if (energy) {
			shipment += GetLevelManager ().GetBonus (BonusType.EnergyMine);
			shipment *= (1 + GetLevelManager ().GetBonusAsPercentage (BonusType.MinesPercentage));
		
		} else {
			shipment *= (1 + GetLevelManager ().GetBonusAsPercentage (BonusType.MinesPercentage) + GetLevelManager ().GetBonusAsPercentage (BonusType.GoldMinePercentage));
			if (GetGameManager ().IsGoldDoubled ()) {
				shipment *= 2;
			}
		}

		return shipment;
	}

	public double GetResourceQuantity()
	{
		return (GetShipmentAmount(GetMainLevel()) * GetResourceAmount());
	}

	public bool CanCollect()
	{
		if (GetResourceAmount() > 0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Energy is truncated to an int; the store empties and the panels refresh.
	/// </summary>
	public void CollectResource()
	{
		if (CanCollect ()) {
			if (energy) {
				GetGameManager ().AddEnergy((int)GetResourceQuantity ());
			} else {
				GetLevelManager ().AddGold (GetResourceQuantity ());
			}
			SetResourceAmount (0);
			GetUIManager ().UpdatePanels ();
		}
	}

}
