/*
 * Checks GameManager's state through the test Host: screen modes, crystals, the score reported to
 * Social, reputation and its bonus tiers, the prestige reset, offline time and time as text. Each
 * test seeds PlayerPrefs, starts a game, issues commands and asserts either on the returned screen
 * lines or on the saved prefs. Time away is simulated by writing LastTime, a UTC DateTime in
 * ToBinary form, before a start or a resume. Most tests end by checking that no exception was
 * recorded.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The game's state: screen modes, crystals, score, reputation, the prestige reset, offline time and time as text.</summary>
public class GameManagerTests : GameTest
{
	/// <summary>
	/// Gnoth's entity number, used to build his Hero prefs keys.
	/// </summary>
	static readonly int gnoth = (int)EntityID.OrcGladiator;

	[Fact]
	public void CrystalsFromAMineAreShownAndSaved()
	{
		PlayerPrefs.SetInt(UnlockKey(EntityID.EnergyMine1), 1);
		PlayerPrefs.SetInt("ResourceAmountEnergyMine1", 1);
		// A 100-second countdown keeps a new shipment from arriving during the test, so collecting
		// takes only the stored amount of 1, which shows as 5 crystals.
		PlayerPrefs.SetInt("ResourceCountDownEnergyMine1", 100);
		Host host = StartedGame(EntityID.OrcGladiator);
		GoTo(host, 12);
		host.Command("EntityManager.EnterResourceMode");
		Assert.Contains("CoreUI.energyAmount: 5", host.Command("EntityManager.CollectResources"));
		// The collected crystals are in PlayerPrefs at once, not only after a quit.
		Assert.Equal(5, PlayerPrefs.GetInt("Energy"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ScoreSumsEntitiesShopAndReputationAndIsShownAndReported()
	{
		EntityID[] heroes = { EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer };
		foreach (EntityID id in heroes) PlayerPrefs.SetInt("Hero" + (int)id + "MainLVL", 24);
		foreach (int target in new[] { 10, 20, 35, 50 }) PlayerPrefs.SetInt("Rep" + target + "Unlocked", 1);
		PlayerPrefs.SetInt(UnlockKey(EntityID.GoldMine1), 1);
		PlayerPrefs.SetInt("ResourceCountDownGoldMine1", 100);
		PlayerPrefs.SetString("Gold", "2000");
		Host host = StartedGame(heroes);
		// The score was already reported at start; Social keeps it as a long, hence the cast.
		double score = host.Find<GameManager>().GetScore();
		Assert.Equal((long)score, Social.lastReportedScore);

		// The 75 reputation bonus is 500 Score.
		Assert.Contains("CoreUI.scoreText: " + (score + 500).ToString("N0"), host.Command("GameManager.ClaimReputationBonus"));
		Assert.Equal((long)score + 500, Social.lastReportedScore);

		// A mine's level is worth 3000.
		GoTo(host, 4);
		host.Command("EntityManager.EnterResourceMode");
		// Levelling the mine at position 4 adds 3000 on top of the 500 already claimed, and the
		// new total is reported again.
		Assert.Contains("CoreUI.scoreText: " + (score + 3500).ToString("N0"), host.Command("EntityManager.LevelUpEntity"));
		Assert.Equal((long)score + 3500, Social.lastReportedScore);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HeroLevelsRaiseReputationToABonusToClaim()
	{
		// Level 8 gives reputation 9, one short of the first bonus at 10; the XP pays for the
		// skill level-up below.
		PlayerPrefs.SetInt("Hero" + gnoth + "MainLVL", 8);
		PlayerPrefs.SetString("Hero" + gnoth + "XP", "100000");
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.Gnoth), 1);
		Host host = StartedGame(EntityID.OrcGladiator);
		Assert.Contains("CoreUI.reputationText: 9/10", host.Screen());

		host.Command("EntityManager.MainButton");
		// Levelling one of Gnoth's skills lifts reputation to 10, so the reputation line becomes a
		// claim button.
		host.Command("EntityManager.LevelUpHeroSkill 1");
		Assert.Contains("CoreUI.reputationText: Claim Bonus", host.Command("GameManager.ExitLevelUpMode"));
		Assert.Equal(10, host.Find<GameManager>().GetReputation());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ReputationTiersAreClaimedLowestFirstAndEndAtMax()
	{
		PlayerPrefs.SetInt("Hero" + gnoth + "MainLVL", 24);
		PlayerPrefs.SetInt("Rep20Unlocked", 1);
		Host host = StartedGame(EntityID.OrcGladiator);
		GameManager gm = host.Find<GameManager>();
		// Level 24 gives reputation 25; tier 20 is marked as claimed, so 10 is the active bonus.
		Assert.Equal(25, gm.GetReputation());
		Assert.Equal(10, gm.GetActiveReputationBonus().reputationTarget);

		// Claiming 10 skips the 20 already claimed; 35 is out of reach.
		host.Command("GameManager.ClaimReputationBonus");
		Assert.Equal(35, gm.GetActiveReputationBonus().reputationTarget);
		// Claiming at 35 fails because reputation 25 is below the target, so the tier stays
		// locked.
		host.Command("GameManager.ClaimReputationBonus");
		Assert.False(gm.GetActiveReputationBonus().IsBonusUnlocked());
		// Only tiers 10 and 20 are claimed, and they give these values; none of the claimed tiers
		// grants gold per quest.
		Assert.Equal(5, gm.GetReputationBonus(BonusType.XPPerTap));
		Assert.Equal(5, gm.GetReputationBonus(BonusType.XPPerSec));
		Assert.Equal(0, gm.GetReputationBonus(BonusType.GoldPerQuest));

		// Marking every tier as claimed leaves no active bonus, and a further claim only shows Max
		// Reputation.
		foreach (ReputationBonus bonus in gm.reputationBonuses) PlayerPrefs.SetInt("Rep" + bonus.reputationTarget + "Unlocked", 1);
		Assert.Null(gm.GetActiveReputationBonus());
		Assert.Contains("CoreUI.reputationText: Max Reputation", host.Command("GameManager.ClaimReputationBonus"));
		Assert.Equal(1800, gm.GetReputationBonus(BonusType.MinesLength));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PrestigeStartsTheRunAgainAtTheNextLevel()
	{
		PlayerPrefs.SetString("Gold", "5000");
		PlayerPrefs.SetInt("Energy", 30);
		PlayerPrefs.SetInt("Hero" + gnoth + "Prestige", 2);
		PlayerPrefs.SetInt("Hero" + gnoth + "MainLVL", 4);
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.Gnoth), 1);
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.HumanMage), 1);
		// Gnoth and Odalf are both hired before the prestige.
		Host host = StartedGame(EntityID.OrcGladiator, EntityID.HumanMage);
		GameManager gm = host.Find<GameManager>();
		GoTo(host, 15);
		// Position 15 opens prestige mode; buying in confirm mode starts the reset, which hides
		// the gold and crystal panel.
		host.Command("GameManager.EnterPrestigeMode");
		host.Command("PrestigeUI.EnterConfirmMode");
		Assert.Contains("CoreUI.goldAndEnergyPanel off", host.Command("ShopManager.PurchaseShopItem"));
		Assert.True(gm.IsInResetMode());

		// Three seconds of game time end reset mode: gold drops to 0, the 30 crystals are kept and
		// Gnoth returns to level 1.
		string after = host.Command("wait 3");
		Assert.False(gm.IsInResetMode());
		Assert.Contains("CoreUI.entityNameText: Gnoth", after);
		Assert.Contains("CoreUI.goldAmount: 0", after);
		Assert.Contains("CoreUI.energyAmount: 30", after);
		Assert.Equal(1, host.Find<EntityManager>().activeEntities[1].GetMainLevel());
		Assert.Contains("Prestige2", Prime31.FlurryAnalytics.loggedEvents);
		Assert.True(host.Find<TutorialManager>().MainTutorialCompleted());

		// Odalf (100 Gold) was hired before, so he is free to hire again.
		Assert.Contains("CoreUI.entityNameText: Odalf", GoTo(host, 3));
		Assert.Contains("CoreUI.freeText: Free", host.Screen());
		Assert.Contains("UnlockUI.characterName: Odalf", host.Command("EntityManager.MainButton"));
		host.Command("GameManager.ExitPostUnlockMode");

		// Player mode shows prestige level 2, and the first prestige button is not disabled.
		string player = host.Command("GameManager.EnterPlayerMode");
		Assert.Contains("PlayerUI.prestigeLevel: Level 2", player);
		Assert.DoesNotContain("PlayerUI.prestigeButton1 disabled", player);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PrestigeResetClearsTheRunButKeepsPotionsSpeechEmpowerAndTheGate()
	{
		PlayerPrefs.SetInt("Hero" + gnoth + "Prestige", 1);
		PlayerPrefs.SetString("Hero" + gnoth + "XP", "5000");
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.Gnoth), 1);
		PlayerPrefs.SetInt("ShopShop_PerTapLevel", 2);
		PlayerPrefs.SetInt("ShopShop_ExperiencePotionQuantity", 2);
		PlayerPrefs.SetInt(UnlockKey(EntityID.Door2), 1);
		PlayerPrefs.SetInt(UnlockKey(EntityID.GoldMine1), 1);
		PlayerPrefs.SetInt("MainLVLGoldMine1", 2);
		PlayerPrefs.SetInt("ResourceAmountGoldMine1", 2);
		PlayerPrefs.SetInt("QuestProgress1", 1);
		PlayerPrefs.SetInt("QuestCountDown1", 500);
		Host host = StartedGame(EntityID.OrcGladiator);
		// Reset is called directly; the wait lets it finish, as in the prestige test.
		host.Find<GameManager>().Reset();
		host.Command("wait 3");

		EntityManager em = host.Find<EntityManager>();
		ShopManager shop = host.Find<ShopManager>();
		HeroEntity hero = (HeroEntity)em.activeEntities[1];
		ResourcePointEntity mine = (ResourcePointEntity)em.activeEntities[4];
		DoorEntity door = em.GetDoorEntityByNumber(2);
		// XP is cleared and prestige goes from 1 to 2, while the spoken-with state is kept.
		Assert.Equal(0, hero.GetXP());
		Assert.Equal(2, hero.GetHeroPrestige());
		Assert.True(hero.HasEntityBeenSpokenWith());
		// Shop item levels fall back to 1, but the stock of 2 potions stays.
		Assert.Equal(1, shop.allShopEntities[0].GetItemLevel());
		Assert.Equal(2, shop.experiencePotion.GetItemQuantity());
		// The mine is locked again at level 1 with nothing stored, and the quest is no longer in
		// progress.
		Assert.False(mine.IsEntityUnlocked());
		Assert.Equal(1, mine.GetMainLevel());
		Assert.Equal(0, mine.GetResourceAmount());
		Assert.False(em.GetQuestPointEntityByNumber(1).IsQuestInProgress());
		// Door 1 stays unlocked; door 2 is locked again, with a cost of 0 that it still reports it
		// cannot afford.
		Assert.True(em.GetDoorEntityByNumber(1).IsEntityUnlocked());
		Assert.False(door.IsEntityUnlocked());
		Assert.Equal(0, door.GetCost());
		Assert.False(door.CanAfford());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OfflineTimeReachesMinesAndQuestsOnceAndIsSavedOnQuit()
	{
		// LastTime holds a UTC DateTime's ToBinary value as text, here nine hours before now.
		string nineHoursAgo = DateTime.UtcNow.AddHours(-9).ToBinary().ToString();
		PlayerPrefs.SetString("LastTime", nineHoursAgo);
		PlayerPrefs.SetInt(UnlockKey(EntityID.GoldMine1), 1);
		PlayerPrefs.SetInt("ResourceCountDownGoldMine1", 100);
		PlayerPrefs.SetInt("QuestProgress1", 1);
		PlayerPrefs.SetInt("QuestHero1No1", gnoth);
		PlayerPrefs.SetInt("QuestCountDown1", 40000);
		Host host = StartedGame(EntityID.OrcGladiator);

		// 32400 seconds: a shipment after 100, another after 28800 more, and 3500 into the next.
		Assert.Contains("ResourceUI.resourceAmount: 1,000", GoTo(host, 4) + host.Command("EntityManager.EnterResourceMode"));
		host.Command("EntityManager.ExitResourceMode");
		GoTo(host, 2);
		// The quest's 40000 seconds less 32400 leaves 7600, which shows as 2h 06m.
		Assert.Contains("QuestUI.questCountDown: 2h 06m", host.Command("EntityManager.EnterQuestMode"));
		// 28800 less 3500 leaves 25300; the range allows for the seconds the test itself takes.
		Assert.InRange(PlayerPrefs.GetInt("ResourceCountDownGoldMine1"), 25290, 25300);

		// The quit saves the time, so the next start adds nothing more.
		PlayerPrefs.SetString("LastTime", nineHoursAgo);
		host.Command("quit");
		PlayerPrefs.Reload();
		Host.Start();
		// Crediting the nine hours again would bring a third shipment, since 25300 is less than
		// 32400, and would end the quest, so these values show that nothing was added.
		Assert.Equal(2, PlayerPrefs.GetInt("ResourceAmountGoldMine1"));
		Assert.InRange(PlayerPrefs.GetInt("QuestCountDown1"), 7500, 7600);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TimeAwayWhilePausedIsCreditedOnResume()
	{
		PlayerPrefs.SetInt(UnlockKey(EntityID.GoldMine1), 1);
		PlayerPrefs.SetInt("ResourceCountDownGoldMine1", 1000);
		StartedGame(EntityID.OrcGladiator);
		Engine.Pause(true);
		// The app sleeps for 2,000 seconds.
		PlayerPrefs.SetString("LastTime", DateTime.UtcNow.AddSeconds(-2000).ToBinary().ToString());
		// Resuming credits the 2000 seconds set while the game was paused.
		Engine.Pause(false);
		Assert.Equal(1, PlayerPrefs.GetInt("ResourceAmountGoldMine1"));
		// The 1000-second countdown yields one shipment, and 1000 seconds run into the next 28800,
		// leaving 27800.
		Assert.InRange(PlayerPrefs.GetInt("ResourceCountDownGoldMine1"), 27790, 27800);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void XPPerSecondLineFollowsTheHeroesEachSecond()
	{
		PlayerPrefs.SetString("Hero" + gnoth + "XP", "10000");
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.Gnoth), 1);
		Host host = StartedGame(EntityID.OrcGladiator);
		// After one second the line shows 8 XP per second; one LevelUpPerSec raises it to 9 on the
		// next second.
		host.Command("wait 1");
		Assert.Contains("CoreUI.xpPerSecText: 8 XP PS", host.Screen());
		host.Command("EntityManager.LevelUpPerSec");
		Assert.Contains("CoreUI.xpPerSecText: 9 XP PS", host.Command("wait 1"));
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(9, "9s")]
	[InlineData(309, "5m 09s")]
	[InlineData(3909, "1h 05m 09s")]
	public void ConvertIntToTimeShowsHoursMinutesAndSeconds(int seconds, string shown)
	{
		// 309 is 5 minutes and 9 seconds, and 3909 is 1 hour, 5 minutes and 9 seconds; smaller
		// units are padded to two digits once a larger unit is shown.
		Host host = Host.Start();
		Assert.Equal(shown, host.Find<GameManager>().ConvertIntToTime(seconds));
	}
}
