/*
 * Plays the Main scene from prepared saves: walking the street, training and empowering a hero,
 * tap rewards and offline XP, unlock panels, quests, the quick-quest board, fast travel and gold
 * mines. Game marks every entity as spoken with before StartedGame, so talks never stand between a
 * command and its panel. Save, Inn and LastSeen write the save ahead of the start, since the game
 * reads it only then; Do runs one command and asserts on the lines it showed. The two theories
 * call a mine and a quest point directly for their arithmetic instead of typed commands.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

/// <summary>Walking, hero training, tapping, unlocking, quests, fast travel and mines, played in the Main scene.</summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Gnoth's save keys are this prefix followed by XP, MainLVL or SkillLVL and a number;
	/// activeEntities[1] is the same hero in the game.
	/// </summary>
	const string Gnoth = "Hero17";

	/// <summary>A started game past the tutorials, every hero already spoken with.</summary>
	static Host Game(params EntityID[] hired)
	{
		// One Spoken key is written for each EntityID value, hired or not.
		foreach (EntityID id in Enum.GetValues(typeof(EntityID))) PlayerPrefs.SetInt("Spoken" + id, 1);
		return StartedGame(hired);
	}

	/// <summary>Save keys and values, in pairs.</summary>
	static void Save(params object[] pairs)
	{
		// Pairs must come in even count, or the last key's value index runs past the array. String
		// values go through SetString and all others through Convert.ToInt32, so enums need an int
		// cast first.
		for (int i = 0; i < pairs.Length; i += 2)
		{
			if (pairs[i + 1] is string s) PlayerPrefs.SetString((string)pairs[i], s);
			else PlayerPrefs.SetInt((string)pairs[i], Convert.ToInt32(pairs[i + 1]));
		}
	}

	/// <summary>The Crossroads Inn past its tutorial quests, on the given quest.</summary>
	static void Inn(QuestID quest, params object[] more)
	{
		Save("QuestTutorial1", 3, "QuestID1", (int)quest);
		Save(more);
	}

	/// <summary>A typed line, and lines that its screen changes must hold.</summary>
	static string Do(Host host, string command, params string[] lines)
	{
		return Shows(host.Command(command), lines);
	}

	static void LastSeen(double secondsAgo)
	{
		// LastTime holds the UTC time as DateTime.ToBinary text; setting it secondsAgo in the past
		// makes the game count that long as time offline.
		Save("LastTime", DateTime.UtcNow.AddSeconds(-secondsAgo).ToBinary().ToString());
	}

	[Fact]
	public void HoldingAnArrowWalksOnStopsAtALockedDoorAndTheCameraFollows()
	{
		Host host = Game(EntityID.OrcGladiator);
		EntityManager em = host.Find<EntityManager>();
		host.Command("EntityManager.MoveButtonDown 1");
		// Ten seconds of holding walk until the gate and stop there, with the right button hidden.
		Do(host, "wait 10", "entityNameText: Wolfwood Gate", "unlockHeroNumber: 1/3 Heroes Hired");
		Assert.False(host.Find<CoreUI>().rightButton.gameObject.activeSelf);
		host.Command("EntityManager.MoveButtonUp");

		Walk(host, -1);
		// One step back from the gate lands on position 8, the shop.
		Assert.Equal(8, em.entityPosition);
		host.Command("wait 3");
		Vector3 shop = em.activeEntities[8].transform.position + em.activeEntities[8].cameraOffset;
		// The camera settles on the entity's position plus its cameraOffset, to within 0.1.
		Assert.True(Vector3.Distance(host.Find<CameraManager>().cameraHolder.position, shop) < 0.1f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HeroTrainsSwordBracersAndSkillsToTheCapAndEmpoweringRaisesTheCapAndPower()
	{
		// Stored levels read one higher: MainLVL 48 shows Lvl 49. The XP is large enough that no
		// step below is refused for lack of it.
		Save(Gnoth + "XP", "200000000000", Gnoth + "MainLVL", 48);
		Host host = Game(EntityID.OrcGladiator);
		Shows(host.Screen(), "tapLevel: <color=#00FF0CFF>1</color>", "mainLevel: <color=#00FF0CFF>Lvl 49</color>");
		host.Command("EntityManager.LevelUpTap");
		Do(host, "EntityManager.LevelUpPerSec", "perSecLevel: <color=#00FF0CFF>2</color>");
		Do(host, "EntityManager.MainButton", "levelUpWeapon1: <color=#00FF0CFF>2</color>", "levelUpSkill1Level: <color=#00FF0CFF>1</color>",
			"levelUpMaxLevels: Lvl 50");
		Assert.True(host.Find<CoreUI>().levelUpSkill1Button.interactable);
		Assert.False(host.Find<CoreUI>().prestigeButton.interactable);
		// Lvl 50 is the cap, so the second skill is disabled, and only now does the prestige
		// button become usable.
		Do(host, "EntityManager.LevelUpHeroSkill 1", "levelUpHeroLevel: Lvl 50", "levelUpSkill1Level: 2", "levelUpSkill2Button disabled");
		Assert.True(host.Find<CoreUI>().prestigeButton.interactable);

		Do(host, "GameManager.EnterEmpowerMode", "empowerLevels: Max Lvl: 50 > 55", "empowerPower: +10% Gold from quests");
		// Empowering raises the cap 50 to 55, puts the hero back to Lvl 1 and lifts the special
		// power to Lvl 2.
		Do(host, "EntityManager.PrestigeHero", "levelUpMaxLevels: Lvl 55", "levelUpHeroLevel: Lvl 1",
			"levelUpBonusLevel: Special Power - Lvl 2", "levelUpBonusText: +10% Gold from quests");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TapsEarnXpThenGoldOrACrystalAndHeroesEarnEverySecondAndOffline()
	{
		LastSeen(1000);
		Host host = Game(EntityID.OrcGladiator, EntityID.ElfRogue);
		HeroEntity gnoth = host.Find<EntityManager>().activeEntities[1].GetHeroEntity();
		// 1,000 s at 7.5 XP a second, and the start's few seconds.
		Assert.InRange(gnoth.GetXP(), 7500, 7540);
		Shows(host.Screen(), "xpPerSecText: 21 XP PS");

		host.Command("seed 3");
		double xp = gnoth.GetXP();
		Do(host, "EntityManager.Tap", "float: +20 XP");
		// A tap adds exactly its shown 20 XP to the hero.
		Assert.Equal(xp + 20, gnoth.GetXP());
		string taps = "";
		// Gold finds are random, so up to 400 taps are tried until one shows Gold; the first pays
		// 15.
		for (int i = 0; i < 400 && !taps.Contains("Gold"); i++) taps = host.Command("EntityManager.Tap");
		Shows(taps, "float: +15 Gold");
		Assert.Equal(15, host.Find<LevelManager>().GetGold());

		// Vex's power is a crystal chance in percent: at 100 every find is a crystal.
		host.Find<EntityManager>().FindEntityByID(EntityID.ElfRogue).bonusAmount[0] = 100;
		for (int i = 0; i < 400 && !taps.Contains("Crystal"); i++) taps = host.Command("EntityManager.Tap");
		Shows(taps, "float: +1 Crystal");
		// A crystal is counted in the energy total.
		Assert.Equal(1, host.Find<GameManager>().GetEnergy());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UnlockPanelsShowCostFreeCurrencyAndHeroesHiredAndUnlockUiTheGoldPerTap()
	{
		// 150 gold and 30 energy are enough for the 100-gold and 25-energy unlocks but not for the
		// mine's 2,000, which leaves its button disabled.
		Save("Gold", "150", "Energy", 30, UnlockKey(EntityID.Door2), 1);
		Host host = Game();
		CoreUI core = host.Find<CoreUI>();
		Shows(host.Screen(), "freeText: Free");
		Do(host, "EntityManager.MainButton", "characterName: Gnoth", "oldLuckyTap: 0", "newLuckyTap: 5");
		host.Command("GameManager.ExitPostUnlockMode");

		Walk(host, 2);
		Shows(host.Screen(), "unlockCost: 100");
		Assert.True(core.unlockGoldIcon.gameObject.activeSelf);
		Walk(host, 1);
		Shows(host.Screen(), "resourceText: 500", "unlockCost: 2,000", "mainButton [disabled]");

		host.Command("EntityManager.MoveButtonDown 1");
		// Holding right walks on to the next gate, now counting 4 heroes.
		Do(host, "wait 12", "unlockHeroNumber: 1/4 Heroes Hired");
		Walk(host, -1);
		Shows(host.Screen(), "entityNameText: Cauldron", "unlockCost: 25");
		Assert.True(core.unlockEnergyIcon.gameObject.activeSelf);
		Assert.False(core.unlockGoldIcon.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void QuestHeroesArePickedForItsSlotsAndAWonQuestPaysGoldAndXp()
	{
		for (int n = 1; n <= 3; n++) Save(Gnoth + "SkillLVL" + n, 3);
		// Behezok is saved as busy on quest 2, which is why the picker below calls him Already on
		// Quest.
		Save("QuestProgress2", 1, "QuestCountDown2", 9999, "QuestHero2No1", (int)EntityID.ZombieNecromancer);
		Save("ShopShop_QuestSwapPotionQuantity", 1, "ShopShop_QuestSpeedPotionQuantity", 1);
		// The saved quest 1 was completed with Odalf only, so entering shows it failed.
		Inn(QuestID.Zone1Quest2, "QuestHero1No1", (int)EntityID.HumanMage, "QuestCompleted1", 1);
		Host host = Game(EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer);
		QuestUI ui = host.Find<QuestUI>();
		LevelManager lm = host.Find<LevelManager>();
		HeroEntity gnoth = host.Find<EntityManager>().activeEntities[1].GetHeroEntity();
		Walk(host, 1);
		Do(host, "EntityManager.EnterQuestMode", "Quest Failed", "collectText: Continue");
		Do(host, "EntityManager.ResetQuest", "questTitle: Goblin Raid", "rewardStartAmount: 880");
		// The failed quest pays nothing: gold stays 0 after the reset.
		Assert.Equal(0, lm.GetGold());

		host.Command("EntityManager.OpenSelectHeroForQuest 1");
		Do(host, "EntityManager.CycleThroughAvailableHeroes -1", "questSelectedHeroName: Behezok", "assignedText: Already on Quest");
		Assert.False(ui.selectButton.interactable);
		host.Command("EntityManager.CycleThroughAvailableHeroes 1");
		Do(host, "EntityManager.SelectHeroForQuest", "questHero1Name: Gnoth");
		// Gnoth already fills slot 1, so he cannot be picked for slot 2.
		Do(host, "EntityManager.OpenSelectHeroForQuest 2", "assignedText: Already Assigned");
		Assert.False(ui.selectButton.interactable);
		host.Command("EntityManager.CycleThroughAvailableHeroes 1");
		Do(host, "EntityManager.SelectHeroForQuest", "questHero2Name: Odalf", "questStartSuccessChance: 40%");
		Assert.True(ui.startButton.interactable);
		// Reopening a filled slot offers Deselect; confirming it empties the slot and disables the
		// start button again.
		Do(host, "EntityManager.OpenSelectHeroForQuest 2", "Deselect");
		Do(host, "EntityManager.SelectHeroForQuest", "questHero2Name: Select");
		Assert.False(ui.startButton.interactable);
		// The swap potion replaces the quest with Lost Sheep and clears its hero slots.
		Do(host, "ShopManager.UseQuestSwapPotion", "questTitle: Lost Sheep", "questHero1Name: Select", "questSwapPanel off");

		host.Command("EntityManager.OpenSelectHeroForQuest 1");
		host.Command("EntityManager.SelectHeroForQuest");
		// The quick count of 1 is the single Quick Quest potion still held.
		Do(host, "EntityManager.StartQuest", "questCountDown: 5m 00s", "questActiveSuccessChance: 100%", "questQuickText: 1");
		Assert.StartsWith("'", ui.activeQuestChat.text);
		Do(host, "wait 5", "questCountDown: 4m 55s");
		Assert.True(gnoth.IsHeroOnQuest());
		// An hour off the five minutes: the quest ends at the next tick.
		Shows(host.Command("ShopManager.UseQuickQuestPotion") + host.Command("wait 1"), "notificationText: Quest Complete | Crossroads Inn",
			"Quest Victorious", "rewardCompleteAmount: +550");
		double xp = gnoth.GetXP();
		host.Command("EntityManager.ResetQuest");
		// Lost Sheep's 500 and 10%: Gnoth's quest gold and Behezok's gold.
		Assert.Equal(550, lm.GetGold());
		// 300 s at 7.875 XP a second (Odalf's +5%), three times over; and maybe the next second's.
		Assert.InRange(gnoth.GetXP() - xp, 7087.5, 7095.375);
		Assert.False(gnoth.IsHeroOnQuest());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void QuickQuestBoardShowsEachZoneAndTravelsToAQuestPointAndDoorModeToADoor()
	{
		Save(UnlockKey(EntityID.Door2), 1, UnlockKey(EntityID.Door3), 1, "Visited" + EntityID.Quests1, 1, "QuestCompleted2", 1);
		Inn(QuestID.Zone1Quest2, "QuestProgress1", 1, "QuestCountDown1", 100, "QuestHero1No1", (int)EntityID.OrcGladiator);
		Host host = Game(EntityID.OrcGladiator);
		EntityManager em = host.Find<EntityManager>();
		Do(host, "GameManager.EnterQuickQuestMode", "zone1Panel.zoneText: Crossroads Inn - Active",
			"zone1Panel.percentageChanceText: 30%", "zone2Panel.zoneText: Wolfwood Camp - Completed",
			"zone3Panel.zoneText: Elven Glade - Not Started", "zone4Panel.descText: This Zone is locked");
		Do(host, "EntityManager.MoveDirectlyToQuest 1", "QuickQuestUI.mainPanel off", "questPointStartText: Quest In Progress");
		// The quest point stands at position 2.
		Assert.Equal(2, em.entityPosition);

		Walk(host, -2);
		// Two steps back reach the door at position 0, where the main button opens fast travel
		// with locked zone 4 disabled.
		string doors = Do(host, "EntityManager.MainButton", "fastTravelPanel on", "zone4 disabled");
		Assert.DoesNotContain("zone3 disabled", doors);
		host.Command("EntityManager.MoveDirectlyToDoor 4");
		// Zone 4 is disabled, so asking for its door leaves the position at 0.
		Assert.Equal(0, em.entityPosition);
		Do(host, "EntityManager.MoveDirectlyToDoor 3", "entityNameText: Elven Arch", "fastTravelPanel off");
		host.Command("wait 3");
		// At door 3 the camera tilts to 15 degrees, to one decimal.
		Assert.Equal(15f, host.Find<CameraManager>().cameraHolder.eulerAngles.x, 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MineRefusesAnUpgradeUntilCollectedThenUpgrades()
	{
		// 28,600 seconds show as 7h 56m, the 40 seconds being dropped.
		Save(UnlockKey(EntityID.GoldMine1), 1, "ResourceAmountGoldMine1", 2, "ResourceCountDownGoldMine1", 28600, "Gold", "5000");
		Host host = Game(EntityID.OrcGladiator);
		LevelManager lm = host.Find<LevelManager>();
		Walk(host, 3);
		Do(host, "EntityManager.EnterResourceMode", "resourceAmount: 1,000", "resourceCountDown: 7h 56m",
			"You must collect all shipments to upgrade.", "upgradeButton disabled");
		// Uncollected shipments block the upgrade: the call takes no gold.
		host.Command("EntityManager.LevelUpEntity");
		Assert.Equal(5000, lm.GetGold());

		// Collecting the two shipments adds 1,000 (5,000 to 6,000) and enables the upgrade.
		Do(host, "EntityManager.CollectResources", "collectButton disabled", "upgradeButton enabled");
		Assert.Equal(6000, lm.GetGold());
		// The upgrade costs 2,000 and doubles each shipment from 1,000 to 2,000.
		Do(host, "EntityManager.LevelUpEntity", "resourceAmountUpgrade: 1,000 > 2,000");
		Assert.Equal(4000, lm.GetGold());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>Offline time spends whole countdowns, at most ten, and the stock stops at three shipments.</summary>
	[Theory]
	[InlineData(1000, 1000, 1, 28800)]
	[InlineData(100, 500.7, 1, 28400)]
	[InlineData(1, 1 + 9 * 28800 + 500, 3, 28800)]
	public void MineOfflinePassesShipUpToThreeAndCarryTheRest(int countDown, double away, int shipments, int left)
	{
		// Worked cases: 1,000 seconds away spend exactly the 1,000-second countdown, so one
		// shipment and a fresh 28,800. With 100 left and 500.7 away, one shipment, then 28,800
		// less 400 gives 28,400, the 0.7 not counted. With 1 left and 1 + 9 × 28,800 + 500 away,
		// ten countdowns pass, the stock stops at 3 and the countdown reads 28,800, the 500 not
		// taken off.
		Save(UnlockKey(EntityID.GoldMine1), 1);
		ResourcePointEntity mine = Game(EntityID.OrcGladiator).Find<EntityManager>().activeEntities[4].GetResourcePointEntity();
		mine.SetResourceCountDown(countDown);
		mine.SetResourceAmount(0);
		// TimeOffline is called directly, so the saved LastTime plays no part.
		mine.TimeOffline(away);
		Assert.Equal(shipments, mine.GetResourceAmount());
		Assert.Equal(left, mine.GetResourceCountDown());
	}

	/// <summary>
	/// Lost Sheep asks 3 each of Gnoth's Strength, Intimidation and Constitution. A skill past its goal
	/// counts as the goal, all goals met is 100, and Brom's +2 adds only below 100.
	/// </summary>
	[Theory]
	[InlineData(9, 1, 1, false, 50)]
	[InlineData(3, 3, 3, false, 100)]
	[InlineData(2, 2, 2, true, 62)]
	[InlineData(3, 3, 3, true, 100)]
	public void QuestSuccessChanceCapsEachGoalAndAddsTheBonusBelowAHundred(int strength, int intimidation, int constitution, bool brom, float chance)
	{
		// Stored skill levels are one below the skill counted, hence the minus one. Worked cases:
		// 3, 1, 1 give 30 + 10 + 10 = 50; 2, 2, 2 give 20 × 3 = 60, plus Brom's 2 = 62; all goals
		// met give 100, with nothing added.
		Save(Gnoth + "SkillLVL1", strength - 1, Gnoth + "SkillLVL2", intimidation - 1, Gnoth + "SkillLVL3", constitution - 1);
		Inn(QuestID.Zone1Quest2, "QuestHero1No1", (int)EntityID.OrcGladiator);
		Host host = brom ? Game(EntityID.OrcGladiator, EntityID.DwarfInventor) : Game(EntityID.OrcGladiator);
		// activeEntities[2] is the Crossroads Inn's quest point.
		Assert.Equal(chance, host.Find<EntityManager>().activeEntities[2].GetQuestPointEntity().CalculateSuccessChance());
	}

	[Fact]
	public void QuestAtEightyNinePercentAlwaysWinsWithTheTenAddedOnCompletion()
	{
		Save(Gnoth + "SkillLVL1", 9, Gnoth + "SkillLVL2", 9, Gnoth + "SkillLVL3", 9);
		Inn(QuestID.Zone1Quest2, "QuestHero1No1", (int)EntityID.OrcGladiator);
		Host host = Game(EntityID.OrcGladiator, EntityID.DwarfInventor);
		QuestPointEntity point = host.Find<EntityManager>().activeEntities[2].GetQuestPointEntity();
		Quest quest = point.GetActiveQuest();
		// The goals are changed on the live quest, so the saved skills of 10 meet two goals and
		// reach 10/11 of the third.
		quest.goal1 = quest.goal2 = 10;
		quest.goal3 = 11;
		// 30 + 30 + 27.3 and Brom's 2, and 10 on completion: every roll of 0 to 99 is under 99.3.
		// Without the 10 about one roll in ten would lose.
		Assert.Equal(89.27f, point.CalculateSuccessChance(), 2);
		host.Command("seed 1");
		for (int i = 0; i < 40; i++)
		{
			// The saved result is cleared before each completion, so every pass rolls afresh.
			Save("QuestSuccess1", 0);
			point.QuestCompleted();
			Assert.True(point.WasQuestSuccessful());
		}
	}
}
