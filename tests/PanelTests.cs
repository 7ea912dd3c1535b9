/*
 * Starts the game on a prepared save, then drives the panels along the street through the host,
 * checking the text lines each command changes along with values read off the scene's components,
 * the logged analytics events and the last reported score. RichGame puts enough gold and energy in
 * the save that no purchase here is refused for money. Play runs several typed lines in order and
 * joins what they showed, and Shows asserts on that output. The number-formatting and tip-list
 * checks at the end call component methods directly instead of typed commands.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>Shops, the prestige point, tips, options, rating, the player and reputation panels, score, scenery, numbers, analytics.</summary>
public class PanelTests : GameTest
{
	/// <summary>Several typed lines; returns all they showed.</summary>
	static string Play(Host host, params string[] lines)
	{
		// string.Join enumerates the Select once, so the commands run in the given order, each
		// exactly once, and their outputs are joined with newlines.
		return string.Join("\n", lines.Select(host.Command));
	}

	static Host RichGame(params EntityID[] hired)
	{
		// Gold is stored as text and energy as an int, so each goes in with the setter the game
		// reads it back with.
		PlayerPrefs.SetString("Gold", "100000");
		PlayerPrefs.SetInt("Energy", 1000);
		return StartedGame(hired);
	}

	[Fact]
	public void ShopsSellUpgradesConsumablesOneOffUnlocksAndCrystalItems()
	{
		// UnlockKey serves any entity, so listing Door2 among the hired opens door 2 as well.
		Host host = RichGame(EntityID.OrcGladiator, EntityID.Door2);
		LevelManager lm = host.Find<LevelManager>();
		Walk(host, 6);
		Shows(host.Command("EntityManager.EnterShopMode"), "ShopUI.shopItemName: Whetstone", "ShopUI.shopItemAmount: +0% > +10%");
		// One Whetstone level costs 500 (100,000 to 99,500); the panel then offers the next level
		// at 750.
		Shows(host.Command("ShopManager.PurchaseShopItem"), "CoreUI.goldAmount: 99,500", "ShopUI.shopItemUpgradeLevel: Lvl 2",
			"ShopUI.shopItemAmount: +10% > +21%", "ShopUI.shopItemCostCurrency: 750");
		// GetBonus returns percentage points, 10 here rather than 0.1, compared to three decimals.
		Assert.Equal(10, lm.GetBonus(BonusType.XPPerTap), 3);
		// Cycling back from Whetstone, the first item shown on entering, lands on Pickaxe.
		Shows(host.Command("ShopManager.CycleThroughShopItems -1"), "ShopUI.shopItemName: Pickaxe");

		host.Command("EntityManager.ExitShopMode");
		Walk(host, 1);
		Shows(host.Command("EntityManager.EnterShopMode"), "ShopUI.shopItemName: Experience Potion");
		// The potion costs 1,000 (99,500 to 98,500), and for a consumable the level field shows
		// the quantity held.
		Shows(host.Command("ShopManager.PurchaseShopItem"), "CoreUI.goldAmount: 98,500", "ShopUI.shopItemUpgradeLevel: 1");

		host.Command("EntityManager.ExitShopMode");
		Walk(host, 6);
		host.Command("EntityManager.EnterShopMode");
		host.Command("ShopManager.CycleThroughShopItems 1");
		Shows(host.Command("ShopManager.CycleThroughShopItems 1"), "ShopUI.shopItemName: Skull Mask");
		// A one-off item, once bought, reads Unlocked and disables the button; the second purchase
		// call below must leave gold unchanged.
		Shows(host.Command("ShopManager.PurchaseShopItem"), "ShopUI.shopItemCostMoney: Unlocked", "ShopUI.shopButton disabled");
		double gold = lm.GetGold();
		host.Command("ShopManager.PurchaseShopItem");
		Assert.Equal(gold, lm.GetGold());

		Shows(host.Command("ShopManager.CycleThroughShopItems 1"), "ShopUI.shopItemName: War Banner", "ShopUI.shopEnergyPanel on");
		// War Banner is paid in energy, 20 of the 1,000, and lifts XPPerTap from 10 to 20 points.
		Shows(host.Command("ShopManager.PurchaseShopItem"), "CoreUI.energyAmount: 980");
		Assert.Equal(20, lm.GetBonus(BonusType.XPPerTap), 3);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void GoldPacksAddTheirGoldAndExperiencePotionGivesOneLevelOfXP()
	{
		// One potion is in the save before the start, so the level-up panel opens showing a
		// quantity of 1.
		PlayerPrefs.SetInt("ShopShop_ExperiencePotionQuantity", 1);
		Host host = RichGame(EntityID.OrcGladiator, EntityID.Door2);
		HeroEntity gnoth = host.Find<EntityManager>().activeEntities[1].GetHeroEntity();
		// Two speak calls pass the hero's talk before the main button is pressed.
		host.Command("EntityManager.SpeakWithActiveEntity");
		host.Command("EntityManager.SpeakWithActiveEntity");
		Shows(host.Command("EntityManager.MainButton"), "CoreUI.xpQuantity: 1");
		double xp = gnoth.GetXP();
		host.Command("ShopManager.UseExperiencePotion");
		// The potion adds exactly the XP of GetLevelUpCost(2), enough for LevelUpEntity to reach
		// level 2 and use the potion up.
		Assert.Equal(xp + gnoth.GetLevelUpCost(2), gnoth.GetXP(), 6);
		Shows(host.Command("EntityManager.LevelUpEntity"), "CoreUI.levelUpHeroLevel: Lvl 2");
		Assert.Equal(0, host.Find<ShopManager>().experiencePotion.GetItemQuantity());
		host.Command("GameManager.ExitLevelUpMode");

		Walk(host, 12);
		Shows(host.Command("EntityManager.EnterShopMode"), "ShopUI.shopItemDesc: The Mint will produce a small pile of gold. Gain 500 gold.");
		// The Mint's pack adds its 500 gold to the 100,000 and takes 500 of the 1,000 energy.
		Shows(host.Command("ShopManager.PurchaseShopItem"), "CoreUI.goldAmount: 100,500", "CoreUI.energyAmount: 500");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PrestigePointShowsInfoConfirmAndBuysWithScore()
	{
		Host host = RichGame(EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer, EntityID.OrcWarrior, EntityID.Door2);
		Walk(host, 14);
		// A cost shown in the green colour sits beside an enabled button; the next item's 20,000,
		// shown in red, comes with the prestige button disabled, so this save's score covers
		// 10,000 but not 20,000.
		Shows(host.Command("GameManager.EnterPrestigeMode"), "PrestigeUI.shopItemName: Drum of Haste",
			"PrestigeUI.shopItemScoreCost: <color=#05AA00FF>10,000</color>");
		Shows(host.Command("PrestigeUI.EnterInfoMode"), "PrestigeUI.shopPanelInformation on");
		Shows(host.Command("PrestigeUI.ExitInfoMode"), "PrestigeUI.shopPanel on");
		Shows(host.Command("ShopManager.CycleThroughShopItems 1"), "PrestigeUI.shopItemScoreCost: <color=#D00000FF>20,000</color>",
			"PrestigeUI.prestigeButton disabled");
		host.Command("ShopManager.CycleThroughShopItems -1");
		Shows(host.Command("PrestigeUI.EnterConfirmMode"), "PrestigeUI.shopItemNameConfirmed: Drum of Haste", "PrestigeUI.shopPanel off");
		// Buying from the confirm panel raises the prestige level to 2 and adds the Drum's 25
		// points to XPPerTap.
		host.Command("ShopManager.PurchaseShopItem");
		Assert.Equal(2, host.Find<GameManager>().GetPrestigeLevel());
		Assert.Equal(25, host.Find<LevelManager>().GetBonus(BonusType.XPPerTap));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TipsCycleThroughEveryOpenZone()
	{
		Host host = StartedGame(EntityID.OrcGladiator, EntityID.Door2);
		Shows(Walk(host, 5), "TipsUI.tipTitleText: Tip # 1", "TipsUI.tipDescText: Tap a villain to earn XP.");
		host.Command("EntityManager.GetNextTip");
		host.Command("EntityManager.GetNextTip");
		// With zones 1 and 2 open the list holds five tips: Tip 1 on arrival, three presses to Tip
		// 4, a fourth to Tip 5, and the fifth back to Tip 1.
		Shows(host.Command("EntityManager.GetNextTip"), "TipsUI.tipTitleText: Tip # 4",
			"TipsUI.tipDescText: Battle villains must be beaten before they join.");
		host.Command("EntityManager.GetNextTip");
		Shows(host.Command("EntityManager.GetNextTip"), "TipsUI.tipTitleText: Tip # 1");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OptionsToggleMusicAndSoundAndOpenTheNews()
	{
		Host host = StartedGame(EntityID.OrcGladiator);
		SoundManager sound = host.Find<SoundManager>();
		AudioSource music = sound.GetComponent<AudioSource>();
		// A fresh save has music and sound off, and the music source's volume is 0 until toggled
		// to 0.6.
		Shows(host.Command("GameManager.EnterOptionsMode"), "OptionsUI.musicText: Off", "OptionsUI.soundText: Off");
		Assert.Equal(0f, music.volume);
		Shows(host.Command("SoundManager.ToggleMusic"), "OptionsUI.musicText: On");
		Assert.Equal(0.6f, music.volume);
		Shows(host.Command("SoundManager.ToggleSound"), "OptionsUI.soundText: On");
		Shows(host.Command("OptionsUI.EnterNewsMode"), "OptionsUI.newsPanel on", "OptionsUI.optionsPanel off");
		Shows(host.Command("OptionsUI.ExitNewsMode"), "OptionsUI.optionsPanel on", "OptionsUI.newsPanel off");
		host.Command("GameManager.ExitOptionsMode");
		Walk(host, 1);
		// Sound was switched on in the options, so walking afterwards plays the main sound source
		// at a volume above 0.
		Assert.True(sound.mainSoundAudioSource.volume > 0f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RatePromptOpensOnceWhenTheMainTutorialEnds()
	{
		PlayerPrefs.SetString("Gold", "1000");
		Host host = StartedGame(EntityID.OrcGladiator, EntityID.HumanMage);
		// Deleting these keys after the start reopens only the third unlock tutorial and the rate
		// prompt, leaving the rest of the tutorials complete.
		PlayerPrefs.DeleteKey("RateShown");
		PlayerPrefs.DeleteKey("TutorialComplete" + TutorialID.Unlock3);
		Walk(host, 4);
		// Hiring the next hero on this street is not enough: the prompt waits until the tutorial's
		// own button ends it.
		Play(host, "EntityManager.MainButton", "GameManager.ExitPostUnlockMode", "wait 2");
		Assert.False(host.Find<GameManager>().IsInRateMode());
		host.Command("TutorialManager.ProgressTutorialByButton");
		Shows(host.Command("wait 2"), "RateUI.mainPanel on");
		Shows(host.Command("GameManager.RateGame"), "RateUI.mainPanel off");
		host.Command("wait 5");
		// Exactly one ShowRatingPanel event is logged, even five seconds after rating, so the
		// prompt does not open a second time.
		Assert.Single(Prime31.FlurryAnalytics.loggedEvents, "ShowRatingPanel");
		Assert.Contains("PressedRate", Prime31.FlurryAnalytics.loggedEvents);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PlayerPanelShowsPrestigeLevelPotionsStatsAndMerchantBonus()
	{
		// Stored levels read one higher on the panel: prestige 1 shows Level 2, merchant 2 shows
		// Lvl 3. The merchant text, +10% here and +5% at stored level 1 in the tap test, rises 5
		// points per stored level.
		PlayerPrefs.SetInt("PrestigeLevel", 1);
		PlayerPrefs.SetInt("ShopShop_QuestSpeedPotionQuantity", 2);
		PlayerPrefs.SetInt("ShopShop_AttackLevel", 1);
		PlayerPrefs.SetInt("ShopShop_ArmourLevel", 2);
		PlayerPrefs.SetInt("ShopMerchantBonusLevel", 2);
		PlayerPrefs.SetInt("ShopPrestige_Item2Unlocked", 1);
		Host host = StartedGame(EntityID.OrcGladiator);
		string shown = host.Command("GameManager.EnterPlayerMode");
		Shows(shown, "PlayerUI.prestigeLevel: Level 2", "PlayerUI.potion2NameText: Quick Quest Potion", "PlayerUI.potion2Text: 2",
			"PlayerUI.attackText: Damage: 11", "PlayerUI.armourText: Armour: 121", "PlayerUI.merchantBonusLevel: Lvl 3",
			"PlayerUI.merchantBonusText: +10% XP", "PlayerUI.prestigeButton1 disabled");
		Assert.DoesNotContain("PlayerUI.prestigeButton2 disabled", shown);
		Shows(host.Command("GameManager.ExitPlayerMode"), "PlayerUI.mainPanel off");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ReputationShowsBonusesProgressAndIsClaimed()
	{
		PlayerPrefs.SetInt("Hero" + (int)EntityID.OrcGladiator + "MainLVL", 9);
		Host host = StartedGame(EntityID.OrcGladiator);
		CoreUI core = host.Find<CoreUI>();
		Shows(host.Screen(), "CoreUI.reputationText: Claim Bonus");
		// Before the claim CoreUI's bar is full at 200; after claiming 10 of the next 20 it reads
		// 200 × 10 / 20 = 100.
		Assert.Equal(200f, core.progressBarReputation.sizeDelta.x);
		Shows(host.Command("GameManager.EnterReputationMode"), "ReputationUI.confirmBonusDesc: +5% XP per tap",
			"ReputationUI.confirmDesc: For reaching 10 Reputation you've earned the following bonus.");
		Shows(host.Command("GameManager.ClaimReputationBonus"), "ReputationUI.currentBonusDesc: +5% XP per second",
			"ReputationUI.currentBonusAmount: 10/20", "ReputationUI.xpPerTapText: +5%");
		Assert.Equal(200f, host.Find<ReputationUI>().progressBarReputation.sizeDelta.x);
		// The claimed +5% XP per tap counts in LevelManager's bonus at once.
		Assert.Equal(5, host.Find<LevelManager>().GetBonus(BonusType.XPPerTap));
		Shows(host.Command("GameManager.ExitReputationMode"), "CoreUI.reputationText: 10/20");
		Assert.Equal(100f, core.progressBarReputation.sizeDelta.x);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ScoreIsShownAndReportedOnEveryLevelUp()
	{
		PlayerPrefs.SetString("Hero" + (int)EntityID.OrcGladiator + "XP", "100000");
		Host host = StartedGame(EntityID.OrcGladiator);
		// The score is reported as the game starts, not only on a level-up.
		Shows(host.Screen(), "CoreUI.scoreText: 3,714");
		Assert.Equal(3714, Social.lastReportedScore);
		// Each training step reports the new score straight away: tap level +2, per-second level
		// +2, main level +10, from 3,714 to 3,728.
		Play(host, "EntityManager.SpeakWithActiveEntity", "EntityManager.SpeakWithActiveEntity", "EntityManager.MainButton", "EntityManager.LevelUpTap");
		Assert.Equal(3716, Social.lastReportedScore);
		host.Command("EntityManager.LevelUpPerSec");
		Assert.Equal(3718, Social.lastReportedScore);
		host.Command("EntityManager.LevelUpEntity");
		Assert.Equal(3728, Social.lastReportedScore);
		Shows(host.Command("GameManager.ExitLevelUpMode"), "CoreUI.scoreText: 3,728");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SceneryMovesOverGameTime()
	{
		PlayerPrefs.SetString("Gold", "5000");
		Host host = StartedGame(EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer);
		// Behezok is still to hire, so the tutorial's hint shows and bounces.
		PlayerPrefs.DeleteKey("TutorialComplete" + TutorialID.Unlock3);
		// The seed fixes the random waits of the scene's moving figures, so the checks below see
		// the same motion each run.
		host.Command("seed 3");
		Transform camera = host.Find<CameraManager>().cameraHolder;
		float from = camera.position.x;
		host.Command("EntityManager.MoveButtonDown 1");
		host.Command("EntityManager.MoveButtonUp");
		float target = host.Find<CameraManager>().targetDestination.x;
		// One press starts a move still under way: the camera is past its start but at least 0.5
		// short of its target, and three seconds later it sits on the target to one decimal.
		Assert.InRange(camera.position.x, from + 0.01f, target - 0.5f);
		host.Command("wait 3");
		Assert.Equal(target, camera.position.x, 1);

		Transform folk = host.Find<bl_RandomBot>().transform, bouncing = host.Find<BouncingText>().transform;
		TrailRenderer arrow = host.Find<elfMissileTail>().tail;
		Vector3 folkAt = folk.position;
		float scale = bouncing.localScale.x, offset = arrow.material.GetTextureOffset("_MainTex").x;
		host.Command("wait 0.3");
		// The figure waits a random while before moving, so the test polls for up to 30 more
		// seconds.
		for (int i = 0; i < 30 && folk.position == folkAt; i++) host.Command("wait 1");
		Assert.NotEqual(folkAt, folk.position);
		Assert.Equal(0f, folk.position.y);
		Assert.False(folk.GetComponent<Animator>().GetBool("stand"));
		Assert.NotEqual(scale, bouncing.localScale.x);
		// The arrow's trail scrolls: its texture offset only grows over game time.
		Assert.True(arrow.material.GetTextureOffset("_MainTex").x > offset);

		Play(host, "EntityManager.EnterQuestMode", "EntityManager.OpenSelectHeroForQuest 1", "EntityManager.SelectHeroForQuest", "EntityManager.StartQuest");
		// The quest takes about 30 seconds; a second later the notice has grown past 0.9 scale,
		// and within four more it hides.
		Shows(host.Command("wait 31"), "CoreUI.notificationText: Quest Complete | Crossroads Inn");
		host.Command("wait 1");
		Assert.True(host.Find<CoreUI>().notificationPanel.transform.localScale.x > 0.9f);
		Shows(host.Command("wait 4"), "CoreUI.notificationPanel off");
		host.Command("EntityManager.ExitQuestMode");

		Walk(host, 7);
		// The door-2 gate is found among the scene objects by its doorNumber, not by position.
		Transform gate = Engine.SceneObjects.Select(go => go.GetComponent<DoorUnlock>()).First(d => d != null && d.doorNumber == 2).door;
		float closed = gate.position.y;
		host.Command("EntityManager.MainButton");
		host.Command("wait 2");
		// Pressing the main button at the locked gate raises it between 2 and 3 units within two
		// seconds.
		Assert.InRange(gate.position.y, closed + 2f, closed + 3f);

		// The invasion is started directly on the component instead of waiting for one to come.
		host.Find<DefenderManager>().StartInvasion();
		Play(host, "DefenderManager.OpenDefence", "DefenderManager.Defend");
		Attacker attacker = host.Find<Attacker>();
		Vector3 attackerAt = attacker.transform.position;
		host.Command("wait 3.5");
		Assert.NotEqual(attackerAt, attacker.transform.position);
		Assert.True(attacker.animator.GetBool("walking"));

		Walk(host, 1);
		Transform heroPanel = host.Find<CoreUI>().heroPanel.transform;
		host.Command("EntityManager.MainButton");
		host.Command("wait 1");
		// One second after opening, the hero panel has slid to a local x between 65 and 200.
		Assert.InRange(heroPanel.localPosition.x, 65f, 200f);

		CauldronPet pet = host.Find<CauldronPet>();
		Vector3 home = pet.transform.position;
		bool walked = false, attacked = false;
		// Polls for up to 150 seconds of game time until the pet has both left its home by more
		// than 0.3 and played a clip starting with Attack; lastClip may be null before any clip
		// plays.
		for (int i = 0; i < 300 && !(walked && attacked); i++)
		{
			host.Command("wait 0.5");
			walked |= Vector3.Distance(home, pet.transform.position) > 0.3f;
			attacked |= (pet.cauldronAnimator.lastClip ?? "").StartsWith("Attack");
		}
		Assert.True(walked && attacked);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnalyticsReceiveTheEventsFlurryLogs()
	{
		Host host = Host.Start();
		// Starting the host alone, before the main button, already logs this unlock event.
		Assert.Contains("UnlockedTraining Hall", Prime31.FlurryAnalytics.loggedEvents);
		// Only events logged after this count are compared, in their exact order.
		int before = Prime31.FlurryAnalytics.loggedEvents.Count;
		Play(host, "EntityManager.MainButton", "TutorialManager.ProgressTutorialByButton", "TutorialManager.ProgressTutorialByButton", "wait 3",
			"TutorialManager.ProgressTutorialByButton", "EntityManager.SpeakWithActiveEntity", "EntityManager.SpeakWithActiveEntity",
			"TutorialManager.ProgressTutorialByButton", "EntityManager.MainButton");
		Assert.Equal(new[] { "Tutorial_Start", "UnlockedVillage Gate", "Tutorial_Speak", "Tutorial_Unlock", "UnlockedGnoth" },
			Prime31.FlurryAnalytics.loggedEvents.Skip(before));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NumbersReadShortOnThePanelsWithOrdinals()
	{
		PlayerPrefs.SetString("Gold", "2500000");
		PlayerPrefs.SetInt("Energy", 1234);
		Host host = StartedGame(EntityID.OrcGladiator);
		// Large gold shows in short form, while energy at 1,234 keeps full digits with separators.
		Shows(host.Screen(), "CoreUI.goldAmount: 2.5 Mill", "CoreUI.energyAmount: 1,234");
		GameClass game = host.Find<CoreUI>();
		// Worked cases: 999,999.6 rounds up to 1,000,000 in full digits; the true flag spells
		// Million out; 10.4 million drops its decimal to 10 Mill; a negative value keeps its sign
		// and one decimal; 1e48 reads 1,000 Quat.
		Assert.Equal(new[] { "1,000,000", "2.5 Million", "10 Mill", "-2.0 Bill", "1,000 Quat" }, new[] {
			game.ConvertNumberToNiceNumber(999999.6, false), game.ConvertNumberToNiceNumber(2.5e6, true), game.ConvertNumberToNiceNumber(10.4e6, false),
			game.ConvertNumberToNiceNumber(-2e9, false), game.ConvertNumberToNiceNumber(1e48, false) });
		// 0 takes no suffix, and 11 takes th rather than st.
		Assert.Equal(new[] { "0", "1st", "2nd", "3rd", "4th", "11th" }, new[] { 0, 1, 2, 3, 4, 11 }.Select(n => game.AddOrdinal(n)));
	}

	[Fact]
	public void TipListGrowsWithOpenZonesAndResetsAStaleIndex()
	{
		Host host = StartedGame(EntityID.OrcGladiator);
		TipPointEntity tips = host.Find<TipPointEntity>();
		// Zone 4 open with zones 2 and 3 shut: its tips follow zone 1's.
		PlayerPrefs.SetInt(UnlockKey(EntityID.Door4), 1);
		// An index of zone1.Length is the first slot past zone 1's tips; with zones 2 and 3 shut
		// it falls on zone 4's first tip.
		tips.SetTipNumber(tips.zone1.Length);
		Assert.Equal(tips.zone4[0], tips.GetTip());

		// An index past the whole list is reset to 0 and yields zone 1's first tip.
		tips.SetTipNumber(99);
		Assert.Equal(tips.zone1[0], tips.GetTip());
		Assert.Equal(0, tips.GetTipNumber());

		// No zone open: no tip.
		PlayerPrefs.SetInt(UnlockKey(EntityID.Door1), 0);
		PlayerPrefs.SetInt(UnlockKey(EntityID.Door4), 0);
		Assert.Equal("", tips.GetTip());
	}
}
