/*
 * Plays the Main scene through the host's typed commands and checks gold, the bonuses on a hero's
 * tap XP, a battle won and a battle lost at position 10, and the double-XP run of quick taps. Each
 * test writes its save with PlayerPrefs before StartedGame, which reads the save as the game
 * starts. AtKrull builds on StartedGame, GoTo and the main button and returns a host already in
 * battle mode. Each test ends on an empty Engine.exceptions, so an exception inside the scene
 * fails it even when the shown text was right.
 */
using Example;
using UnityEngine;
using Xunit;

/// <summary>Gold, the bonuses reaching a hero's taps, battles against a battle entity, and double mode.</summary>
public class LevelManagerTests : GameTest
{
	/// <summary>A started game in front of Krull (position 10, behind door 2), already spoken with.</summary>
	static Host AtKrull()
	{
		// Both keys go in before StartedGame, since the save is only read when the game starts.
		PlayerPrefs.SetInt(UnlockKey(EntityID.Door2), 1);
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.OrcWarrior), 1);
		Host host = StartedGame(EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer);
		GoTo(host, 10);
		Assert.Contains("CoreUI.battlePanel", host.Screen());
		Assert.Contains("CoreUI.battleText: Fight!", host.Command("EntityManager.MainButton"));
		Assert.True(host.Find<GameManager>().IsInBattleMode());
		return host;
	}

	[Fact]
	public void GoldIsEarnedSpentShownAndSaved()
	{
		PlayerPrefs.SetInt(UnlockKey(EntityID.GoldMine1), 1);
		// Two stored shipments collect to 1,000 gold on a save with no gold; the shop's first item
		// then costs 500, leaving 500.
		PlayerPrefs.SetInt("ResourceAmountGoldMine1", 2);
		PlayerPrefs.SetInt("ResourceCountDownGoldMine1", 100);
		Host host = StartedGame(EntityID.OrcGladiator);
		GoTo(host, 4);
		host.Command("EntityManager.EnterResourceMode");
		Assert.Contains("CoreUI.goldAmount: 1,000", host.Command("EntityManager.CollectResources"));
		host.Command("EntityManager.ExitResourceMode");

		GoTo(host, 7);
		host.Command("EntityManager.EnterShopMode");
		Assert.Contains("CoreUI.goldAmount: 500", host.Command("ShopManager.PurchaseShopItem"));
		Assert.Equal("500", PlayerPrefs.GetString("Gold"));

		// A disabled CoreUI hears no more of the gold.
		CoreUI core = host.Find<CoreUI>();
		// AddGold still runs with the panel inactive: the label keeps its old text and nothing
		// throws.
		core.gameObject.SetActive(false);
		host.Find<LevelManager>().AddGold(100);
		Assert.Equal("500", core.goldAmount.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EachBonusSourceRaisesTapXP()
	{
		PlayerPrefs.SetInt("Hero" + (int)EntityID.OrcGladiator + "MainLVL", 9);
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.Gnoth), 1);
		Host host = StartedGame(EntityID.OrcGladiator);
		// Reseeding fixes the random draws behind each tap, so the same float text shows on every
		// run.
		host.Command("seed 1");
		// Taps spaced out, so that no run of taps starts double mode.
		string Tap() { string shown = host.Command("EntityManager.Tap"); host.Command("wait 0.5"); return shown; }

		// The tap starts at 20 XP, and the saved level is there for the reputation claim below.
		// Each key is written after the start, so the bonus is read again at every tap. The
		// expected values fit percentages that add up before scaling the 20: 20 × 1.10 = 22, ×
		// 1.20 = 24, × 1.45 = 29, × 1.50 = 30, × 1.55 = 31.
		Assert.Contains("float: +20 XP", Tap());
		PlayerPrefs.SetInt(UnlockKey(EntityID.OrcShaman), 1);           // Grub: +10% XP
		Assert.Contains("float: +22 XP", Tap());
		PlayerPrefs.SetInt("ShopShop_PerTapLevel", 1);                   // Whetstone level 2: +10%
		Assert.Contains("float: +24 XP", Tap());
		PlayerPrefs.SetInt("ShopPrestige_Item1Unlocked", 1);             // Drum of Haste: +25%
		Assert.Contains("float: +29 XP", Tap());
		PlayerPrefs.SetInt("ShopMerchantBonusLevel", 1);                 // merchant level 2: +5% XP
		Assert.Contains("float: +30 XP", Tap());
		host.Command("GameManager.ClaimReputationBonus");                // reputation 10: +5%
		Assert.Contains("float: +31 XP", Tap());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BattleWonByTappingUnlocksTheEntity()
	{
		Host host = AtKrull();
		LevelManager lm = host.Find<LevelManager>();
		string taps = "";
		// Twenty taps are enough to win; the victory text may come from any of them, so all output
		// is gathered.
		for (int i = 0; i < 20; i++) taps += host.Command("EntityManager.Tap");
		Assert.Contains("CoreUI.battleText: Victory!", taps);
		Assert.True(host.Find<EntityManager>().activeEntities[10].IsEntityUnlocked());
		// The player took damage but survived: temporary health lies strictly between 0 and full.
		Assert.InRange(lm.GetPlayerTempHealth(), 1, lm.GetPlayerHealth() - 1);
		Assert.True(host.Find<GameManager>().IsInBattleModeCoolDown());

		// The cooldown after the battle ends within three seconds and leaves no mode on.
		string after = host.Command("wait 3");
		Assert.Contains("CoreUI.battleText off", after);
		Assert.Contains("CoreUI.heroPanel off", after);
		Assert.False(host.Find<GameManager>().IsInAnyMode());
		Assert.Contains("float: +26 XP", host.Command("EntityManager.Tap"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BattleLostLeavesTheEntityLocked()
	{
		Host host = AtKrull();
		Assert.Contains("CoreUI.battleText: Defeat!", host.Command("wait 14"));
		Assert.Equal(0, host.Find<LevelManager>().GetPlayerTempHealth());
		Assert.False(host.Find<EntityManager>().activeEntities[10].IsEntityUnlocked());
		Assert.True(host.Find<GameManager>().IsInBattleModeCoolDown());

		string after = host.Command("wait 3");
		Assert.Contains("CoreUI.playerPanel off", after);
		Assert.False(host.Find<GameManager>().IsInAnyMode());
		// A loss keeps the entity locked and its battle panel in place, so the main button starts
		// the fight again.
		Assert.Contains("CoreUI.battlePanel", host.Screen());
		Assert.Contains("CoreUI.battleText: Fight!", host.Command("EntityManager.MainButton"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void QuickRunOfTapsDoublesTapXPForAWhile()
	{
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.Gnoth), 1);
		Host host = StartedGame(EntityID.OrcGladiator);
		host.Command("seed 1");
		string taps = "";
		for (int i = 0; i < 9; i++) taps += host.Command("EntityManager.Tap");
		Assert.DoesNotContain("+40 XP", taps);
		Assert.False(host.Find<LevelManager>().IsInDoubleMode());

		// The tenth tap of an unbroken run turns double mode on and is itself doubled, 20 to 40,
		// as is the tap after it.
		string tenth = host.Command("EntityManager.Tap");
		Assert.Contains("CoreUI.notificationText: Double XP!", tenth);
		Assert.Contains("float: +40 XP", tenth);
		Assert.Contains("float: +40 XP", host.Command("EntityManager.Tap"));

		// Ten seconds of game time end double mode, and taps go back to 20.
		host.Command("wait 10");
		Assert.False(host.Find<LevelManager>().IsInDoubleMode());
		Assert.Contains("float: +20 XP", host.Command("EntityManager.Tap"));
		Assert.Empty(Engine.exceptions);
	}
}
