using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Invasions of the town: after invasionDelay seconds of play (once the main tutorial is done) an
/// invasion arrives and waits for the player. The defence screen picks heroes for slots 2 and 3,
/// then the battle's waves are fought one after another, striking once a second on both sides.
/// The pending invasion, its battle, strength and potion, the play timer, the wins and the slot
/// heroes are saved; a battle in progress is not (after a reload the invasion waits again).
/// </summary>
public class DefenderManager : GameClass {

	// Where attackers spawn (1) and the points they advance to (2, 3), one per attacker slot a, b, c.
	public Transform attackerPoint1a, attackerPoint1b, attackerPoint1c;
	public Transform attackerPoint2a, attackerPoint2b, attackerPoint2c;
	public Transform attackerPoint3a, attackerPoint3b, attackerPoint3c;

	public Battle[] battles;

	/// <summary>
	/// Rewards indexed by the invasion's strength (GetModifier): gold, crystals and potions. The
	/// potions are only given from strength 2 up.
	/// </summary>
	public double[] goldRewards;
	public double[] crystalRewards;
	public double[] potionRewards;

	/// <summary>
	/// Seconds of play, counted after the main tutorial, between one invasion and the next.
	/// </summary>
	public int invasionDelay = 600;

	/// <summary>
	/// The wave on the field, a copy of the battle's wave.
	/// </summary>
	public Wave activeAttack1;

	/// <summary>
	/// Counted from 0.
	/// </summary>
	public int currentWave;

	private enum DefendMode { None, Start, Select, Active, Post }
	private DefendMode defendMode = DefendMode.None;

	private bool victorious;

	private int heroNo;
	private int selectPosition;
	private List<HeroEntity> availableHeroes = new List<HeroEntity>();

	private double attackersHealth, attackersMaxHealth;
	private double defendersHealth, defendersMaxHealth;

	void Start() {
		StartCoroutine(InvasionIEnumerator());
	}

	/// <summary>
	/// Counts play time once a second; none is counted on the title screen, while invaded or on the
	/// defence screens.
	/// </summary>
	IEnumerator InvasionIEnumerator() {
		yield return new WaitForSeconds(1f);

		if(GetGameManager().GameStarted() && GetTutorialManager().MainTutorialCompleted() && !IsInvaded() && !GetGameManager().IsInDefenderMode()) {
			GetSaveManager().SaveData("InvasionTimer", GetSaveManager().GetSaveData("InvasionTimer") + 1);
			if(GetSaveManager().GetSaveData("InvasionTimer") >= invasionDelay) {
				StartInvasion();
			}
		}

		StartCoroutine(InvasionIEnumerator());
	}

	/// <summary>
	/// Picks a battle and a potion at random; the strength is the number of invasions won, up to
	/// the last entry of the battle's waveDamage.
	/// </summary>
	public void StartInvasion() {
		int battleNo = Random.Range(0, battles.Length);
		int modifier = Mathf.Min(GetSaveManager().GetSaveData("InvasionsWon"), battles[battleNo].waveDamage.Length - 1);

		GetSaveManager().SaveData("InvasionBattle", battleNo);
		GetSaveManager().SaveData("InvasionModifier", modifier);
		GetSaveManager().SaveData("InvasionPotion", Random.Range(0, 3));
		GetSaveManager().SaveData("InvasionTimer", 0);
		GetSaveManager().SaveData("Invaded", 1);
		GetUIManager().UpdatePanels();
	}

	public bool IsInvaded() {
		return GetSaveManager().GetSaveData("Invaded") == 1;
	}

	public int GetModifier() {
		return GetSaveManager().GetSaveData("InvasionModifier");
	}

	private Battle GetBattle() {
		return battles[GetSaveManager().GetSaveData("InvasionBattle")];
	}

	// Modes //////////////////////////////

	public bool InDefendStartMode() {
		return defendMode == DefendMode.Start;
	}

	public bool InDefendSelectMode() {
		return defendMode == DefendMode.Select;
	}

	public bool InDefendActiveMode() {
		return defendMode == DefendMode.Active;
	}

	public bool InDefendPostMode() {
		return defendMode == DefendMode.Post;
	}

	public bool Victorious() {
		return victorious;
	}

	// Buttons //////////////////////////////

	/// <summary>
	/// The invade button. Slot heroes that have gone on a quest since they were picked are taken
	/// off.
	/// </summary>
	public void OpenDefence() {
		if(!IsInvaded() || GetGameManager().IsInDefenderMode()) return;

		if(GetDefenderHero(2) != 0 && IsHeroOnAQuest(GetDefenderHero(2))) SetDefenderHero(2, 0);
		if(GetDefenderHero(3) != 0 && IsHeroOnAQuest(GetDefenderHero(3))) SetDefenderHero(3, 0);

		defendMode = DefendMode.Start;
		GetGameManager().EnterDefenderMode();
	}

	/// <summary>
	/// Leaves the start screen without fighting; the invasion keeps waiting.
	/// </summary>
	public void CloseDefence() {
		if(!InDefendStartMode()) return;

		defendMode = DefendMode.None;
		GetGameManager().ExitDefenderMode();
	}

	/// <summary>
	/// Opens the hero list for slot 2 or 3; the slot's hero, if any, comes first.
	/// </summary>
	public void OpenSelectHero(int slot) {
		if(!InDefendStartMode()) return;

		heroNo = slot;
		selectPosition = 0;
		availableHeroes.Clear();

		for(int a = 0; a < GetEntityManager().activeEntities.Count; a++) {
			GameEntity entity = GetEntityManager().activeEntities[a];
			if(entity.IsHeroEntity() && entity.IsEntityUnlocked()) {
				if((int)entity.entityID == GetDefenderHero(slot)) {
					availableHeroes.Insert(0, entity.GetHeroEntity());
				} else {
					availableHeroes.Add(entity.GetHeroEntity());
				}
			}
		}

		if(availableHeroes.Count != 0) defendMode = DefendMode.Select;
		GetUIManager().UpdatePanels();
	}

	public void CycleHeroes(int modifier) {
		if(!InDefendSelectMode()) return;

		selectPosition += modifier;
		if(selectPosition >= availableHeroes.Count) selectPosition = 0;
		if(selectPosition < 0) selectPosition = availableHeroes.Count - 1;
		GetUIManager().UpdatePanels();
	}

	/// <summary>
	/// Puts the hero being looked at in the slot, or empties the slot when it is already there. A
	/// hero on a quest or in the other slot can't be picked.
	/// </summary>
	public void SelectHero() {
		if(!InDefendSelectMode()) return;

		HeroEntity hero = GetSelectedHero();

		if((int)hero.entityID == GetDefenderHero(heroNo)) {
			SetDefenderHero(heroNo, 0);
		} else {
			if(hero.IsHeroOnQuest() || IsHeroOnThisDefence(hero)) return;
			SetDefenderHero(heroNo, (int)hero.entityID);
		}

		defendMode = DefendMode.Start;
		GetUIManager().UpdatePanels();
	}

	public void CloseSelectHero() {
		if(!InDefendSelectMode()) return;

		defendMode = DefendMode.Start;
		GetUIManager().UpdatePanels();
	}

	public void Defend() {
		if(!InDefendStartMode()) return;

		defendersMaxHealth = GetTotalArmour();
		defendersHealth = defendersMaxHealth;
		currentWave = 0;
		victorious = false;
		defendMode = DefendMode.Active;

		GetUIManager().UpdatePanels();
		GetUIManager().defenderUI.MoveInDefendersPanel();
		SpawnWave();
		StartCoroutine(BattleIEnumerator());
	}

	/// <summary>
	/// Closes the result screen and returns to the town.
	/// </summary>
	public void Finish() {
		if(!InDefendPostMode()) return;

		RemoveWave();
		GetUIManager().defenderUI.MoveOutAttackersPanel();
		GetUIManager().defenderUI.MoveOutDefendersPanel();
		defendMode = DefendMode.None;
		GetGameManager().ExitDefenderMode();
	}

	// Heroes //////////////////////////////

	public int GetDefenderHero(int slot) {
		return GetSaveManager().GetSaveData("DefenderHero" + slot);
	}

	private void SetDefenderHero(int slot, int entityID) {
		GetSaveManager().SaveData("DefenderHero" + slot, entityID);
	}

	public int GetHeroNo() {
		return heroNo;
	}

	public HeroEntity GetSelectedHero() {
		return availableHeroes[selectPosition];
	}

	public bool IsHeroOnThisDefence(HeroEntity hero) {
		return GetDefenderHero(2) == (int)hero.entityID || GetDefenderHero(3) == (int)hero.entityID;
	}

	private bool IsHeroOnAQuest(int entityID) {
		for(int a = 0; a < GetEntityManager().activeEntities.Count; a++) {
			if((int)GetEntityManager().activeEntities[a].entityID == entityID) {
				return GetEntityManager().activeEntities[a].GetHeroEntity().IsHeroOnQuest();
			}
		}
		return false;
	}

	private HeroEntity GetDefenderHeroEntity(int slot) {
		if(GetDefenderHero(slot) == 0) return null;
		return GetEntityManager().FindEntityByID(GetDefenderHero(slot)).GetHeroEntity();
	}

	/// <summary>
	/// The player's damage plus the attack of the heroes in slots 2 and 3.
	/// </summary>
	public double GetDamagePerSec() {
		double damage = GetLevelManager().GetPlayerDamage();
		if(GetDefenderHeroEntity(2) != null) damage += GetDefenderHeroEntity(2).attack;
		if(GetDefenderHeroEntity(3) != null) damage += GetDefenderHeroEntity(3).attack;
		return damage;
	}

	/// <summary>
	/// The player's health plus the health of the heroes in slots 2 and 3.
	/// </summary>
	public double GetTotalArmour() {
		double armour = GetLevelManager().GetPlayerHealth();
		if(GetDefenderHeroEntity(2) != null) armour += GetDefenderHeroEntity(2).health;
		if(GetDefenderHeroEntity(3) != null) armour += GetDefenderHeroEntity(3).health;
		return armour;
	}

	// Battle //////////////////////////////

	private double GetWaveHealth() {
		return GetBattle().GetWaveArmour() * activeAttack1.armourModifier;
	}

	private double GetWaveDamage() {
		return GetBattle().GetWaveDamage() * activeAttack1.attackModifier;
	}

	private void SpawnWave() {
		activeAttack1 = Instantiate(GetBattle().GetWave(currentWave));
		activeAttack1.SpawnAttackers();
		attackersMaxHealth = GetWaveHealth();
		attackersHealth = attackersMaxHealth;
		GetUIManager().defenderUI.MoveInAttackersPanel();
		GetUIManager().defenderUI.UpdateHealthBars();
	}

	private void RemoveWave() {
		if(activeAttack1 == null) return;

		activeAttack1.DestroyAttack();
		Destroy(activeAttack1.gameObject);
		activeAttack1 = null;
	}

	/// <summary>
	/// Each wave walks from point 1 to 3 (3 seconds a leg), then both sides strike once a second,
	/// the defenders first. A dead wave lies 2 seconds before the next one spawns.
	/// </summary>
	IEnumerator BattleIEnumerator() {
		while(true) {
			activeAttack1.MovePosition(1);
			yield return new WaitForSeconds(3f);
			activeAttack1.MovePosition(2);
			yield return new WaitForSeconds(3f);
			activeAttack1.MovePosition(3);
			yield return new WaitForSeconds(3f);

			while(attackersHealth > 0 && defendersHealth > 0) {
				yield return new WaitForSeconds(1f);

				attackersHealth -= GetDamagePerSec();
				if(attackersHealth > 0) {
					activeAttack1.Attack1();
					activeAttack1.Attack2();
					activeAttack1.Attack3();
					defendersHealth -= GetWaveDamage();
				}
				GetUIManager().defenderUI.UpdateHealthBars();
			}

			if(defendersHealth <= 0) {
				activeAttack1.Celebrate();
				EndInvasion(false);
				yield break;
			}

			activeAttack1.KillAttackers();
			GetUIManager().defenderUI.MoveOutAttackersPanel();
			currentWave++;

			if(currentWave >= GetBattle().GetBattleLength()) {
				EndInvasion(true);
				yield break;
			}

			yield return new WaitForSeconds(2f);
			RemoveWave();
			SpawnWave();
		}
	}

	/// <summary>
	/// Pays the rewards on a win. Won or lost, the invasion is over and the next one's timer starts.
	/// </summary>
	private void EndInvasion(bool won) {
		victorious = won;

		if(won) {
			GetLevelManager().AddGold(GetReward1Amount());
			GetGameManager().AddEnergy((int)GetReward2Amount());
			if(GetModifier() >= 2) {
				GetRewardPotionType().SetItemQuantity(GetRewardPotionType().GetItemQuantity() + (int)GetReward3Amount());
			}
			GetSaveManager().SaveData("InvasionsWon", GetSaveManager().GetSaveData("InvasionsWon") + 1);
		}

		GetSaveManager().SaveData("Invaded", 0);
		GetSaveManager().SaveData("InvasionTimer", 0);
		GetUIManager().defenderUI.MoveOutDefendersPanel();
		defendMode = DefendMode.Post;
		GetUIManager().UpdatePanels();
	}

	public float GetAttackersHealthPercentage(float size) {
		return GetHealthPercentage(attackersHealth, attackersMaxHealth, size);
	}

	public float GetDefendersHealthPercentage(float size) {
		return GetHealthPercentage(defendersHealth, defendersMaxHealth, size);
	}

	private float GetHealthPercentage(double health, double maxHealth, float size) {
		if(health <= 0 || maxHealth <= 0) return 0f;
		return (float)(health / maxHealth) * size;
	}

	// Rewards //////////////////////////////

	public double GetReward1Amount() {
		return GetRewardAmount(goldRewards);
	}

	public double GetReward2Amount() {
		return GetRewardAmount(crystalRewards);
	}

	public double GetReward3Amount() {
		return GetRewardAmount(potionRewards);
	}

	/// <summary>
	/// Read on every UI refresh, invaded or not, so an empty table reads 0 and the strength is
	/// kept inside the table.
	/// </summary>
	private double GetRewardAmount(double[] rewards) {
		if(rewards.Length == 0) return 0;
		return rewards[Mathf.Min(GetModifier(), rewards.Length - 1)];
	}

	public ShopEntity GetRewardPotionType() {
		int potion = GetSaveManager().GetSaveData("InvasionPotion");

		if(potion == 1) return GetShopManager().quickQuestPotion;
		if(potion == 2) return GetShopManager().questSwapPotion;
		return GetShopManager().experiencePotion;
	}
}
