/*
 * Checks speaking with entities and unlocking them through the test Host. Each test seeds
 * PlayerPrefs, starts a game, moves to an entity position with GoTo and asserts on the screen
 * lines that commands return. Unlocks are paid in gold or in crystals (the Energy pref). They are
 * refused when the player cannot afford them, or when a door needs more heroes than are hired. The
 * last test quits, rereads the prefs file and continues the game to see what was kept.
 */
using Example;
using UnityEngine;
using Xunit;

/// <summary>Entities: speaking with them, unlocking them with gold or crystals, and their state after a reload.</summary>
public class EntityTests : GameTest
{
	/// <summary>
	/// Reads the unlock state of the entity at the given activeEntities position.
	/// </summary>
	static bool Unlocked(Host host, int position)
	{
		return host.Find<EntityManager>().activeEntities[position].IsEntityUnlocked();
	}

	[Fact]
	public void SpeakingGoesThroughEachLineThenShowsTheUnlock()
	{
		// With no hero hired, the screen opens on Gnoth's speech and shows no right button.
		Host host = StartedGame();
		string screen = host.Screen();
		Assert.Contains("CoreUI.speechTitle: Gnoth", screen);
		Assert.Contains("CoreUI.speechText: Who disturbs Gnoth?", screen);
		Assert.DoesNotContain("CoreUI.rightButton", screen);

		Assert.Contains("CoreUI.speechText: Ah, the new boss. Gnoth will crush heroes for you.", host.Command("EntityManager.SpeakWithActiveEntity"));
		// The second speech closes the panel and shows the unlock, which for Gnoth is free.
		string spoken = host.Command("EntityManager.SpeakWithActiveEntity");
		Assert.Contains("CoreUI.speechPanel off", spoken);
		Assert.Contains("CoreUI.freeText: Free", spoken);
		Assert.Contains("CoreUI.rightButton on", spoken);
		Assert.True(host.Find<EntityManager>().activeEntities[1].HasEntityBeenSpokenWith());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UnlockingPaysGoldOrCrystalsAndHiringCountsForReputation()
	{
		PlayerPrefs.SetString("Gold", "150");
		PlayerPrefs.SetInt("Energy", 30);
		// Odalf is marked as spoken with, so the MainButton below buys his unlock without the
		// speech steps.
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.HumanMage), 1);
		Host host = StartedGame(EntityID.OrcGladiator);

		Assert.Contains("CoreUI.unlockCost: 100", GoTo(host, 3));
		Assert.Contains("UnlockUI.characterName: Odalf", host.Command("EntityManager.MainButton"));
		// 150 gold less Odalf's 100 leaves 50; with Gnoth and Odalf hired, reputation is 2.
		Assert.Contains("CoreUI.goldAmount: 50", host.Command("GameManager.ExitPostUnlockMode"));
		Assert.True(Unlocked(host, 3));
		Assert.Equal(2, host.Find<GameManager>().GetReputation());

		Assert.Contains("CoreUI.unlockCost: 25", GoTo(host, 16));
		string bought = host.Command("EntityManager.MainButton");
		// The 25-crystal cost comes out of 30, leaving 5, and gold stays at 50.
		Assert.Contains("CoreUI.energyAmount: 5", bought);
		Assert.Contains("CoreUI.unlockPanel off", bought);
		Assert.True(Unlocked(host, 16));
		Assert.Equal(50, host.Find<LevelManager>().GetGold());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnUnlockThatCannotBeAffordedChangesNothing()
	{
		PlayerPrefs.SetString("Gold", "50");
		PlayerPrefs.SetInt("Energy", 10);
		PlayerPrefs.SetInt("Spoken" + UnlockKey(EntityID.HumanMage), 1);
		Host host = StartedGame(EntityID.OrcGladiator);

		// Odalf (100 Gold) and the cauldron (25 Crystals).
		foreach (int position in new[] { 3, 16 })
		{
			// At each position the button is disabled; pressing it anyway unlocks nothing and
			// enters no post-unlock mode.
			GoTo(host, position);
			Assert.Contains("CoreUI.mainButton [disabled]", host.Screen());
			host.Command("EntityManager.MainButton");
			Assert.False(Unlocked(host, position));
			Assert.False(host.Find<GameManager>().IsInPostUnlockMode());
		}
		Assert.Equal(50, host.Find<LevelManager>().GetGold());
		Assert.Equal(10, host.Find<GameManager>().GetEnergy());

		// Door 2 with its Gold but one hero of the three it asks for.
		PlayerPrefs.SetString("Gold", "5000");
		// With only Gnoth hired, the door shows 1 of the 3 heroes it needs, and GetGold later
		// reads the 5000 set through the pref.
		Assert.Contains("CoreUI.unlockHeroNumber: 1/3 Heroes Hired", GoTo(host, 9));
		Assert.Contains("CoreUI.mainButton [disabled]", host.Screen());
		host.Command("EntityManager.MainButton");
		Assert.False(Unlocked(host, 9));
		Assert.Equal(5000, host.Find<LevelManager>().GetGold());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SpokenAndUnlockedStateSurvivesAReload()
	{
		PlayerPrefs.SetString("Gold", "150");
		Host host = StartedGame(EntityID.OrcGladiator);
		GoTo(host, 3);
		// Two speeches and then MainButton hire Odalf for 100 of the 150 gold.
		host.Command("EntityManager.SpeakWithActiveEntity");
		host.Command("EntityManager.SpeakWithActiveEntity");
		host.Command("EntityManager.MainButton");
		host.Command("GameManager.ExitPostUnlockMode");
		Assert.Empty(Engine.exceptions);
		// Quit saves the prefs; Reload then rereads the file, so only what was written to it
		// carries into Continue.
		host.Command("quit");

		PlayerPrefs.Reload();
		Host again = Continue();
		GoTo(again, 3);
		string odalf = again.Screen();
		Assert.Contains("CoreUI.entityNameText: Odalf", odalf);
		Assert.Contains("CoreUI.mainLevel: Lvl 1", odalf);
		Assert.Contains("CoreUI.goldAmount: 50", odalf);
		// Neither panel appears, because Odalf was spoken with and hired before the quit.
		Assert.DoesNotContain("CoreUI.speechPanel", odalf);
		Assert.DoesNotContain("CoreUI.unlockPanel", odalf);
		Assert.Empty(Engine.exceptions);
	}
}
