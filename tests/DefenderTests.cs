/*
 * Drives invasion defences end to end through the test Host. Each test seeds PlayerPrefs, starts a
 * game with three heroes hired through DefenceGame, issues text commands and asserts on the screen
 * lines those commands return. The first test lets an invasion arrive on its timer and be won,
 * checking that the rewards shown are the ones later paid. The second starts an invasion directly
 * and lets it be lost. The third assigns and then removes a hero in a defender slot. Each test
 * ends by checking that no exception was recorded.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>Invasions: one arrives, the player picks defenders, and the defence is won or lost.</summary>
public class DefenderTests : GameTest
{
	/// <summary>
	/// A started game with Gnoth, Odalf and Behezok hired, and invasionsWon invasions already won
	/// (the next invasion's strength).
	/// </summary>
	static Host DefenceGame(int invasionsWon)
	{
		// Written before StartedGame so that the game it starts reads it; with 2, GetModifier
		// below returns 2.
		PlayerPrefs.SetInt("InvasionsWon", invasionsWon);
		return StartedGame(EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer);
	}

	[Fact]
	public void InvasionArrivesAndIsWonWithItsRewardsPaid()
	{
		Host host = DefenceGame(2);
		DefenderManager dm = host.Find<DefenderManager>();
		// A large base damage lets the defence be won inside the 60-second wait below; the lost
		// test does not set it.
		host.Find<LevelManager>().playerBaseDamage = 1000;
		// With a 5-second delay, the 6-second wait that follows is enough for the invasion to
		// arrive.
		dm.invasionDelay = 5;

		Assert.False(dm.IsInvaded());
		host.Command("wait 6");
		Assert.True(host.Find<GameManager>().IsInvaded());
		Assert.True(host.Find<CoreUI>().invadeButton.gameObject.activeSelf);
		Assert.Equal(2, dm.GetModifier());

		// Balances are read before the defence so that the rewards can be checked as differences:
		// 10,000 gold, 10 energy and one potion of the reward type.
		double gold = host.Find<LevelManager>().GetGold();
		int energy = host.Find<GameManager>().GetEnergy();
		ShopEntity potion = dm.GetRewardPotionType();
		int potions = potion.GetItemQuantity();

		// Command returns the screen lines it changed; the amounts shown here are the same ones
		// paid after the victory.
		string start = host.Command("DefenderManager.OpenDefence");
		Assert.Contains("DefenderUI.rewardAmount1: 10,000", start);
		Assert.Contains("DefenderUI.rewardAmount3: 1", start);
		Assert.True(dm.InDefendStartMode());

		host.Command("DefenderManager.Defend");
		Assert.True(dm.InDefendActiveMode());
		Assert.Equal(0, dm.currentWave);
		// Sixty seconds of game time finish the defence; afterwards the invasion is cleared and
		// InvasionsWon goes from 2 to 3.
		host.Command("wait 60");

		Assert.True(dm.InDefendPostMode());
		Assert.True(dm.Victorious());
		Assert.True(host.Find<DefenderUI>().victoryPanel.gameObject.activeSelf);
		Assert.Equal(gold + 10000, host.Find<LevelManager>().GetGold());
		Assert.Equal(energy + 10, host.Find<GameManager>().GetEnergy());
		Assert.Equal(potions + 1, potion.GetItemQuantity());
		Assert.False(dm.IsInvaded());
		Assert.Equal(3, PlayerPrefs.GetInt("InvasionsWon"));

		// Finish leaves defender mode, removes every Attacker and hides the invade button again.
		host.Command("DefenderManager.Finish");
		Assert.False(host.Find<GameManager>().IsInDefenderMode());
		Assert.Null(host.Find<Attacker>());
		Assert.False(host.Find<CoreUI>().invadeButton.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void InvasionIsLostAndTheAttackersCheer()
	{
		Host host = DefenceGame(3);
		DefenderManager dm = host.Find<DefenderManager>();
		// Starting the invasion directly skips the arrival timer that the won test waits through.
		dm.StartInvasion();
		double gold = host.Find<LevelManager>().GetGold();
		int energy = host.Find<GameManager>().GetEnergy();
		// Waves of two: the empty third slot spawns nobody and shows no icon.
		foreach (Battle battle in dm.battles) foreach (Wave wave in battle.waves) wave.attacker3 = null;

		host.Command("DefenderManager.OpenDefence");
		host.Command("DefenderManager.Defend");
		// Only the two filled slots of the wave spawn an Attacker.
		Assert.Equal(2, Engine.SceneObjects.Count(go => go.GetComponent<Attacker>() != null));
		Assert.Null(host.Find<DefenderUI>().attackerIcon3.sprite);
		// With no base damage set, the defenders fall within 30 seconds, so the wave counter never
		// moves past 0.
		host.Command("wait 30");

		Assert.True(dm.InDefendPostMode());
		Assert.False(dm.Victorious());
		Assert.Equal(0, dm.currentWave);
		Assert.True(host.Find<DefenderUI>().defeatPanel.gameObject.activeSelf);
		Assert.Equal(0f, dm.GetDefendersHealthPercentage(400f));
		Assert.Equal("cheer", host.Find<Attacker>().animator.lastTrigger);
		// A loss pays no gold or energy and leaves InvasionsWon at 3, yet the invasion is still
		// cleared.
		Assert.Equal(gold, host.Find<LevelManager>().GetGold());
		Assert.Equal(energy, host.Find<GameManager>().GetEnergy());
		Assert.False(dm.IsInvaded());
		Assert.Equal(3, PlayerPrefs.GetInt("InvasionsWon"));

		host.Command("DefenderManager.Finish");
		Assert.False(host.Find<GameManager>().IsInDefenderMode());
		Assert.Null(host.Find<Attacker>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HeroIsPickedAndDroppedForASlotButNotAHeroOnAQuest()
	{
		// Odalf is on the Crossroads Inn quest.
		PlayerPrefs.SetInt("QuestHero1No1", (int)EntityID.HumanMage);
		// A large countdown keeps the quest running for the whole test, so Odalf stays
		// unavailable.
		PlayerPrefs.SetInt("QuestProgress1", 1);
		PlayerPrefs.SetInt("QuestCountDown1", 99999);
		Host host = DefenceGame(0);
		DefenderManager dm = host.Find<DefenderManager>();
		DefenderUI ui = host.Find<DefenderUI>();
		dm.StartInvasion();
		host.Command("DefenderManager.OpenDefence");
		double armour = dm.GetTotalArmour();

		// Slot 2 enters selection mode; CycleHeroes steps through the heroes until the one wanted
		// is shown.
		host.Command("DefenderManager.OpenSelectHero 2");
		Assert.True(dm.InDefendSelectMode());
		while (dm.GetSelectedHero().entityID != EntityID.HumanMage) host.Command("DefenderManager.CycleHeroes 1");
		Assert.Equal("Already on Quest", ui.assignedText.text);
		Assert.False(ui.selectButton.interactable);
		// Selecting a hero who is on a quest is refused, so slot 2 stays 0, meaning empty.
		host.Command("DefenderManager.SelectHero");
		Assert.Equal(0, dm.GetDefenderHero(2));

		while (dm.GetSelectedHero().entityID != EntityID.OrcGladiator) host.Command("DefenderManager.CycleHeroes 1");
		Assert.True(ui.selectButton.interactable);
		host.Command("DefenderManager.SelectHero");
		Assert.True(dm.InDefendStartMode());
		Assert.Equal((int)EntityID.OrcGladiator, dm.GetDefenderHero(2));
		Assert.Equal("Gnoth", ui.hero2Name.text);
		// Putting Gnoth in the slot adds 50 to the total armour.
		Assert.Equal(armour + 50, dm.GetTotalArmour());

		// The slot's hero comes first, offered for deselection.
		host.Command("DefenderManager.OpenSelectHero 2");
		Assert.Equal(EntityID.OrcGladiator, dm.GetSelectedHero().entityID);
		Assert.Equal("Currently Selected", ui.assignedText.text);
		// Selecting the slot's current hero removes him, restoring the placeholder name and the
		// earlier armour.
		host.Command("DefenderManager.SelectHero");
		Assert.Equal(0, dm.GetDefenderHero(2));
		Assert.Equal("Select", ui.hero2Name.text);
		Assert.Equal(armour, dm.GetTotalArmour());
		Assert.Empty(Engine.exceptions);
	}
}
