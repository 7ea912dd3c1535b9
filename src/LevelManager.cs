using System.Collections;
using UnityEngine;

/// <summary>
/// Gold, the bonuses from every source, the skills' names and icons, the battles that unlock a
/// battle entity, and double mode.
/// </summary>
public class LevelManager : GameClass {

	/// <summary>
	/// Both indexed by (int)HeroClass.
	/// </summary>
	public string[] skillNames;
	public Sprite[] skillSprites;

	public string[] activeQuestSayings;

	public double playerBaseDamage;
	public double playerBaseHealth;

	/// <summary>
	/// tapsForDoubleMode taps within doubleModeTapWindow seconds start doubleModeLength seconds of
	/// double XP.
	/// </summary>
	public int tapsForDoubleMode = 10;
	public float doubleModeTapWindow = 2f;
	public float doubleModeLength = 10f;

	public delegate void UpdateGold();
	public event UpdateGold updateGold;

	private double playerTempHealth;
	private double tempXP;

	private int tapCount;
	private float tapWindowStart;
	private float doubleModeEnd = -1f;

	// Gold

	public void AddGold(double amount) {
		GetSaveManager().SaveDataDouble("Gold", GetGold() + amount);
		if(updateGold != null) updateGold();
	}

	public double GetGold() {
		return GetSaveManager().GetSaveDataDouble("Gold");
	}

	public void AddTempXP(double amount) {
		tempXP += amount;
	}

	public void ResetTempXP() {
		tempXP = 0;
	}

	// Bonuses

	/// <summary>
	/// Percent points for the percentage kinds (21 is +21%), seconds for the mine lengths and a flat
	/// amount for crystals per shipment and score.
	/// </summary>
	public double GetBonus(BonusType bonusType) {
		return GetEntityManager().GetBonus(bonusType) + GetShopManager().GetBonus(bonusType) + GetGameManager().GetReputationBonus(bonusType);
	}

	public double GetBonusAsPercentage(BonusType bonusType) {
		return GetBonus(bonusType) / 100;
	}

	public bool IsPercentageBonus(BonusType bonusType) {
		switch(bonusType) {
		case BonusType.GoldMineLength:
		case BonusType.EnergyMineLength:
		case BonusType.MinesLength:
		case BonusType.EnergyMine:
		case BonusType.Score:
			return false;
		}
		return true;
	}

	public string GetBonusText(BonusType bonusType, double amount) {
		string percent = "+" + ConvertNumberToNiceNumber(amount, false) + "% ";
		string time = "-" + GetGameManager().ConvertIntToTime((int)amount) + " ";
		switch(bonusType) {
		case BonusType.Xp: return percent + "XP";
		case BonusType.XPPerTap: return percent + "XP per tap";
		case BonusType.XPPerSec: return percent + "XP per second";
		case BonusType.Gold: return percent + "Gold";
		case BonusType.GoldPerTap: return percent + "Gold per tap";
		case BonusType.GoldPerTapFrequency: return percent + "Gold drops from taps";
		case BonusType.GoldPerQuest: return percent + "Gold from quests";
		case BonusType.EnergyFromTap: return percent + "chance of a Crystal per tap";
		case BonusType.GoldMinePercentage: return percent + "Gold from the gold mine";
		case BonusType.MinesPercentage: return percent + "from every mine";
		case BonusType.SuccessChanceQuest: return percent + "Quest success chance";
		case BonusType.Damage: return percent + "Damage";
		case BonusType.GoldMineLength: return time + "Gold mine time";
		case BonusType.EnergyMineLength: return time + "Crystal mine time";
		case BonusType.MinesLength: return time + "time for every mine";
		case BonusType.EnergyMine: return "+" + ConvertNumberToNiceNumber(amount, false) + " Crystals per shipment";
		case BonusType.Score: return "+" + ConvertNumberToNiceNumber(amount, false) + " Score";
		}
		return string.Empty;
	}

	// Skills

	public string GetSkillNames(HeroClass heroClass) {
		return skillNames[(int)heroClass];
	}

	public Sprite GetSkillSprites(HeroClass heroClass) {
		return skillSprites[(int)heroClass];
	}

	public string GetRandomActiveQuestSaying() {
		return activeQuestSayings[Random.Range(0, activeQuestSayings.Length)];
	}

	// Battle

	/// <summary>
	/// The attack and armour upgrades raise the player's base damage and health by their power in
	/// percent; the Damage bonus raises the damage too.
	/// </summary>
	public double GetPlayerDamage() {
		return playerBaseDamage * (1 + GetBonusAsPercentage(BonusType.Damage) + GetShopItemPower(ShopID.Shop_Attack) / 100);
	}

	public double GetPlayerHealth() {
		return playerBaseHealth * (1 + GetShopItemPower(ShopID.Shop_Armour) / 100);
	}

	public double GetPlayerTempHealth() {
		return playerTempHealth;
	}

	private double GetShopItemPower(ShopID shopID) {
		for(int i = 0; i < GetShopManager().allShopEntities.Count; i++) {
			if(GetShopManager().allShopEntities[i].shopID == shopID) {
				return GetShopManager().allShopEntities[i].GetItemPower(0);
			}
		}
		return 0;
	}

	public void EnterBattleMode() {
		if(GetGameManager().IsInBattleModeCoolDown()) {
			return;
		}
		GetActiveEntity().GetHeroEntity().SetHeroUp();
		playerTempHealth = GetPlayerHealth();
		GetGameManager().EnterBattleMode();

		GetUIManager().coreUI.MoveInHeroPanel();
		GetUIManager().coreUI.MoveInPlayerPanel();
		GetUIManager().coreUI.ShowBattleText("Fight!");
		GetUIManager().coreUI.UpdateHealthBars();
		GetSoundManager().PlayBattleStartSound();
		GetSoundManager().ChangeToBattleMusic();
	}

	/// <summary>
	/// The player's tap; HeroEntity deals GetPlayerDamage to the enemy itself.
	/// </summary>
	public void MakePlayerStrike() {
		GetUIManager().coreUI.UpdateHealthBars();
	}

	/// <summary>
	/// The enemy's strike: its attack comes off the player's health, and at 0 the battle is lost.
	/// </summary>
	public void StrikeHero() {
		playerTempHealth -= GetActiveEntity().GetHeroEntity().GetDamage();
		if(playerTempHealth <= 0) {
			playerTempHealth = 0;
			GetGameManager().ExitBattleMode();
			GetSoundManager().PlayBattleDefeatSound();
			GetUIManager().coreUI.ShowBattleText("Defeat!");
			StartCoroutine(BattleCoolDownIEnumerator());
		}
	}

	public void ExitBattleModeSuccess() {
		GetGameManager().ExitBattleMode();
		GetActiveEntity().UnlockEntity();
		GetSoundManager().PlayBattleVictorySound();
		GetUIManager().coreUI.ShowBattleText("Victory!");
		StartCoroutine(BattleCoolDownIEnumerator());
	}

	/// <summary>
	/// The result shows for three seconds, then the panels go out and the town's music returns.
	/// </summary>
	IEnumerator BattleCoolDownIEnumerator() {
		GetGameManager().EnterBattleModeCoolDown();
		yield return new WaitForSeconds(3f);
		GetUIManager().coreUI.HideBattleText();
		GetUIManager().coreUI.MoveOutPanels();
		GetSoundManager().ChangeToMainMusic();
		GetGameManager().ExitBattleModeCoolDown();
	}

	// Double mode

	/// <summary>
	/// A quick run of taps starts a short double mode, told by the notification panel.
	/// </summary>
	public void RegisterATap() {
		GetTutorialManager().ProgressSpecificTutorial(TutorialID.Tapping);

		if(Time.time - tapWindowStart > doubleModeTapWindow) {
			tapWindowStart = Time.time;
			tapCount = 0;
		}
		tapCount++;

		if(tapCount >= tapsForDoubleMode && !IsInDoubleMode()) {
			doubleModeEnd = Time.time + doubleModeLength;
			tapCount = 0;
			GetUIManager().coreUI.ShowNotification("Double XP!");
		}
	}

	public bool IsInDoubleMode() {
		return Time.time < doubleModeEnd;
	}
}
