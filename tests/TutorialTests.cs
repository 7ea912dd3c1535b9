/*
 * Plays the tutorials through the host the way a player would. The helpers press only buttons that
 * are shown and interactable, so a step that hides its button fails the test and dumps the screen.
 * Read advances the text steps of a running tutorial, while Move, Speak, Hire, Tap, Train, Pick
 * and Quest combine presses into game actions. Saves are prepared by writing PlayerPrefs keys
 * (FreePlay, GnothHiredPast) before Continue starts the game. The restore test quits, reloads
 * PlayerPrefs and starts again.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial: the main chain from New Game to free play, the side tutorials, and the restore after a reload.</summary>
public class TutorialTests : GameTest
{
	/// <summary>
	/// activeInHierarchy is false whenever any parent is inactive, so a button under a hidden panel
	/// counts as not shown.
	/// </summary>
	static bool Shown(Component c) { return c.gameObject.activeInHierarchy; }

	static bool Running(Host host, TutorialID id)
	{
		TutorialObject active = host.Find<TutorialManager>().activeTutorialObject;
		// With no active tutorial this is false for every id.
		return active != null && active.tutorialID == id;
	}

	/// <summary>Presses a button (a Type.Method line) that the screen shows.</summary>
	static void Press(Host host, string line, Component button)
	{
		Button b = button.GetComponent<Button>();
		// A component without a Button, such as a panel, only needs to be shown; the failure
		// message carries the screen so the log shows what was visible instead.
		Assert.True(Shown(button) && (b == null || b.interactable), line + ": not on screen\n" + host.Screen());
		host.Command(line);
	}

	/// <summary>Presses a shown button until done holds.</summary>
	static void PressUntil(Host host, string line, Component button, Func<bool> done)
	{
		// The check runs before each press, so nothing is pressed if done already holds. Past 1000
		// presses the test fails rather than looping forever.
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 1000, line + " never got there");
			Press(host, line, button);
		}
	}

	/// <summary>Presses the tutorial panel through the text steps of tutorial id (which must be running).</summary>
	static void Read(Host host, TutorialID id)
	{
		Assert.True(Running(host, id), "expected tutorial " + id + "\n" + host.Screen());
		// Stops when tutorial id no longer runs or when its panel hides, which leaves a step that
		// waits for a game action instead of a button.
		while (Running(host, id) && Shown(host.Find<TutorialUI>().tutorialPanel))
			host.Command("TutorialManager.ProgressTutorialByButton");
	}

	static void Move(Host host, int direction)
	{
		CoreUI core = host.Find<CoreUI>();
		// A negative direction presses the left arrow and any other value the right, and only
		// while that arrow is shown. The release and a one-second wait follow before the next
		// step.
		Press(host, "EntityManager.MoveButtonDown " + direction, direction < 0 ? core.leftButton : core.rightButton);
		host.Command("EntityManager.MoveButtonUp");
		host.Command("wait 1");
	}

	static void Speak(Host host)
	{
		GameEntity entity = host.Find<EntityManager>().GetActiveEntity();
		// The entity is captured before pressing, so the stop check stays on the one being spoken
		// to.
		PressUntil(host, "EntityManager.SpeakWithActiveEntity", host.Find<CoreUI>().speechPanel, () => entity.HasEntityBeenSpokenWith());
	}

	static void Hire(Host host)
	{
		Press(host, "EntityManager.MainButton", host.Find<CoreUI>().mainButton);
		// Hiring leaves the game in unlock mode; its panel must be shown to exit.
		Press(host, "GameManager.ExitPostUnlockMode", host.Find<UnlockUI>().mainPanel);
	}

	static void Tap(Host host, Func<bool> done)
	{
		PressUntil(host, "EntityManager.Tap", host.Find<CoreUI>().tapButton, done);
	}

	/// <summary>For each skill: taps until a level is ready, then raises the skill on the level-up screen.</summary>
	static void Train(Host host, params int[] skills)
	{
		CoreUI core = host.Find<CoreUI>();
		foreach (int skill in skills)
		{
			// A level is ready when the main level text starts with a colour tag, and tapping goes
			// on until then.
			Tap(host, () => core.mainLevel.text.StartsWith("<color"));
			Press(host, "EntityManager.MainButton", core.mainButton);
			// skill is 1-based: 1, 2 and 3 pick the first, second and third level-up button, so
			// skill 2 presses levelUpSkill2Button; any other value throws when indexing the array.
			Press(host, "EntityManager.LevelUpHeroSkill " + skill, new[] { core.levelUpSkill1Button, core.levelUpSkill2Button, core.levelUpSkill3Button }[skill - 1]);
			Press(host, "GameManager.ExitLevelUpMode", core.levelUpPanel);
		}
	}

	/// <summary>At a quest point: puts each hero in the next slot, browsing the villains with the select arrows.</summary>
	static void Pick(Host host, params EntityID[] heroes)
	{
		EntityManager em = host.Find<EntityManager>();
		QuestUI ui = host.Find<QuestUI>();
		Press(host, "EntityManager.EnterQuestMode", ui.questPointPanel);
		// Slots are 1-based and follow the order of heroes. The arrow is pressed only when the
		// preselected hero differs, and stops once it matches.
		for (int slot = 1; slot <= heroes.Length; slot++)
		{
			Press(host, "EntityManager.OpenSelectHeroForQuest " + slot, ui.questNewPanel);
			EntityID hero = heroes[slot - 1];
			if (em.GetSelectedHero().entityID != hero) PressUntil(host, "EntityManager.CycleThroughAvailableHeroes 1", ui.rightSelectButton, () => em.GetSelectedHero().entityID == hero);
			Press(host, "EntityManager.SelectHeroForQuest", ui.selectButton);
		}
	}

	/// <summary>In quest mode: the quest shows a certain win; starts it, waits it out and collects.</summary>
	static void Quest(Host host)
	{
		QuestUI ui = host.Find<QuestUI>();
		// Entry is skipped when Pick already left the game in quest mode.
		if (!host.Find<GameManager>().IsInQuestMode()) Press(host, "EntityManager.EnterQuestMode", ui.questPointPanel);
		Assert.Equal("100%", ui.questStartSuccessChance.text);
		Press(host, "EntityManager.StartQuest", ui.startButton);
		// Waits the active quest's questTime plus 2 seconds before the victory screen is expected.
		host.Command("wait " + (host.Find<EntityManager>().GetActiveEntity().GetQuestPointEntity().GetActiveQuest().questTime + 2));
		Assert.Contains("Quest Victorious", host.Screen());
		Press(host, "EntityManager.ResetQuest", ui.questCompletePanel);
	}

	static void Arrows(Host host, bool left, bool right)
	{
		CoreUI core = host.Find<CoreUI>();
		Assert.Equal(left, Shown(core.leftButton));
		Assert.Equal(right, Shown(core.rightButton));
	}

	[Fact]
	public void NewGamePlaysThroughTheMainTutorialToFreePlay()
	{
		Host host = Host.Start();
		TutorialManager tm = host.Find<TutorialManager>();
		CoreUI core = host.Find<CoreUI>();
		EntityManager em = host.Find<EntityManager>();

		Press(host, "EntityManager.MainButton", core.mainButton);
		Read(host, TutorialID.Start);
		host.Command("wait 3");
		Read(host, TutorialID.Speak);
		Speak(host);
		Read(host, TutorialID.Unlock);
		Assert.Equal("Unlock Gnoth", core.tutorialText.text);
		Assert.Contains("movingText: Tap the button to hire Gnoth", host.Screen());
		// While the unlock step runs, neither arrow may be shown.
		Arrows(host, false, false);
		Hire(host);
		Read(host, TutorialID.Tapping);
		Press(host, "EntityManager.Tap", core.tapButton);
		Assert.Equal("Tap Gnoth to earn XP", core.tutorialText.text);
		// Taps until the next tutorial becomes active.
		Tap(host, () => tm.activeTutorialObject != null);
		Read(host, TutorialID.XpPerTap);
		Press(host, "EntityManager.LevelUpTap", core.levelPerTapButton);
		Read(host, TutorialID.XPPerTapPost);
		Tap(host, () => host.Screen().Contains("movingText: Level up the Bracers"));
		Press(host, "EntityManager.LevelUpPerSec", core.levelPerSecButton);
		Read(host, TutorialID.XpPerSecPost);
		Tap(host, () => tm.activeTutorialObject != null);
		Read(host, TutorialID.Levels);
		Press(host, "EntityManager.MainButton", core.levelUpButton);
		Press(host, "EntityManager.LevelUpHeroSkill 1", core.levelUpSkill1Button);
		Read(host, TutorialID.LevelsPost);
		// After the level-up steps, the position must be 2, where the quest tutorial runs.
		Assert.Equal(2, em.entityPosition);
		Read(host, TutorialID.Quests);
		Pick(host, EntityID.Gnoth);
		Read(host, TutorialID.QuestsPost);
		Read(host, TutorialID.Train);
		Assert.Equal(1, em.entityPosition);
		Assert.Equal("Train all Gnoth's skills to Level 2", core.tutorialText.text);
		Arrows(host, false, true);

		// Quest 1: Gnoth alone. Short of 100% it can't start; with all three skills at level 2 it can.
		QuestUI quest = host.Find<QuestUI>();
		Move(host, 1);
		Press(host, "EntityManager.EnterQuestMode", quest.questPointPanel);
		// With only Gnoth's first skill raised, the chance is below 100% and the start button is
		// disabled.
		Assert.NotEqual("100%", quest.questStartSuccessChance.text);
		Assert.False(quest.startButton.interactable);
		Press(host, "EntityManager.ExitQuestMode", quest.questNewPanel);
		Move(host, -1);
		// Raises skills 2 and 3, which together with skill 1 brings all three to level 2 and makes
		// the quest a certain win.
		Train(host, 2, 3);
		Assert.Equal("Gnoth's levels are high enough, start the Quest", core.tutorialText.text);
		Assert.Contains("movingText: Start the Quest", host.Screen());
		Move(host, 1);
		Arrows(host, true, false);
		Quest(host);
		Read(host, TutorialID.QuestSuccessPost);

		// Quest 2: Odalf, hired with the quest's gold and trained once.
		Assert.Equal(3, em.entityPosition);
		Speak(host);
		Assert.Equal("Unlock Odalf", core.tutorialText.text);
		Arrows(host, true, false);
		Hire(host);
		Read(host, TutorialID.Unlock2);
		Assert.Equal("Train Odalf and start the next Quest", core.tutorialText.text);
		Train(host, 1);
		Move(host, -1);
		Pick(host, EntityID.HumanMage);
		Quest(host);
		Read(host, TutorialID.QuestSuccessPost2);

		// Quest 3: both of them, Odalf trained once more.
		Assert.Equal("Train your Villains and start the next Quest", core.tutorialText.text);
		Move(host, 1);
		Train(host, 2);
		Move(host, -1);
		Pick(host, EntityID.Gnoth, EntityID.HumanMage);
		Quest(host);
		Read(host, TutorialID.QuestSuccessPost3);

		// Behezok, hired with the quests' gold, ends it.
		Assert.Equal(5, em.entityPosition);
		Speak(host);
		Assert.Equal("Unlock Behezok", core.tutorialText.text);
		Arrows(host, false, false);
		Hire(host);
		Read(host, TutorialID.Unlock3);
		Assert.True(tm.MainTutorialCompleted());
		// Once the main tutorial is complete, the tutorial text is empty and both arrows show.
		Assert.Equal("", core.tutorialText.text);
		Arrows(host, true, true);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>A started save past the main tutorial and every tutorial but the open ones; all spoken with, the given entities unlocked.</summary>
	static Host FreePlay(TutorialID[] open, params EntityID[] unlocked)
	{
		// Every TutorialID not listed in open is marked complete, so only the open ones can start.
		foreach (TutorialID id in Enum.GetValues(typeof(TutorialID)))
			if (Array.IndexOf(open, id) < 0) PlayerPrefs.SetInt("TutorialComplete" + id, 1);
		// Every entity is marked as spoken with, so no speech step stands in the way of walking.
		foreach (EntityID id in Enum.GetValues(typeof(EntityID))) PlayerPrefs.SetInt("Spoken" + id, 1);
		foreach (EntityID id in unlocked) PlayerPrefs.SetInt(UnlockKey(id), 1);
		PlayerPrefs.SetInt("RateShown", 1);
		return Continue();
	}

	/// <summary>Walks right with the arrow until the entity is in front; no tutorial starts on the way.</summary>
	static void WalkTo(Host host, EntityID id)
	{
		EntityManager em = host.Find<EntityManager>();
		while (em.GetActiveEntity().entityID != id)
		{
			Assert.Null(host.Find<TutorialManager>().activeTutorialObject);
			Move(host, 1);
		}
	}

	[Theory]
	[InlineData(TutorialID.Shop, EntityID.XPShop, "EntityManager.EnterShopMode")]
	[InlineData(TutorialID.GoldMine, EntityID.GoldMine1, "EntityManager.EnterResourceMode")]
	[InlineData(TutorialID.EnergyMine, EntityID.EnergyMine1, "EntityManager.EnterResourceMode")]
	[InlineData(TutorialID.Drums, EntityID.Prestige, "GameManager.EnterPrestigeMode")]
	[InlineData(TutorialID.Door, EntityID.Door2, null)]
	public void ArrivingAtAnEntityStartsItsSideTutorialAndEnteringItEndsIt(TutorialID id, EntityID at, string enter)
	{
		// The same three entities are unlocked for every case.
		Host host = FreePlay(new[] { id }, EntityID.Door2, EntityID.GoldMine1, EntityID.EnergyMine1);
		WalkTo(host, at);
		// On arrival, the tutorial's first progress line must be on screen in quotes.
		Assert.Contains("TutorialUI.mainText: '" + host.Find<TutorialManager>().FindTutorialObjectByID(id).tutorialProgress[0] + "'", host.Screen());
		Read(host, id);
		// The door case has no entry line: reading its text alone must finish it.
		if (enter != null)
		{
			Assert.True(Running(host, id));
			// Prestige enters through PrestigeUI, the other shop-mode line through ShopUI, and the
			// resource lines through ResourceUI.
			Component entry = at == EntityID.Prestige ? host.Find<PrestigeUI>().shopPointPanel
				: enter.EndsWith("ShopMode") ? host.Find<ShopUI>().shopPointPanel : (Component)host.Find<ResourceUI>().resourcePointPanel;
			Press(host, enter, entry);
		}
		Assert.True(host.Find<TutorialManager>().activeTutorialObject == null && host.Find<TutorialManager>().IsTutorialComplete(id));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OpeningDoor2StartsDoorPostAndOpeningDoor4StartsEnergy()
	{
		// Gold and energy are written before the start, so the save begins with them.
		PlayerPrefs.SetString("Gold", "1000");
		PlayerPrefs.SetInt("Energy", 100);
		Host host = FreePlay(new[] { TutorialID.DoorPost, TutorialID.Energy }, EntityID.Door3,
			EntityID.OrcGladiator, EntityID.HumanMage, EntityID.ZombieNecromancer, EntityID.ElfRanger, EntityID.DwarfInventor);
		CoreUI core = host.Find<CoreUI>();
		WalkTo(host, EntityID.Door2);
		Press(host, "EntityManager.MainButton", core.mainButton);
		Read(host, TutorialID.DoorPost);
		// After DoorPost, the energy panel is still hidden; only after the Energy tutorial is it
		// shown.
		Assert.False(Shown(core.energyPanel));

		WalkTo(host, EntityID.Door4);
		Press(host, "EntityManager.MainButton", core.mainButton);
		Read(host, TutorialID.Energy);
		Assert.True(Shown(core.energyPanel));
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>A save with Gnoth hired and the main tutorial done up to lastDone, started.</summary>
	static Host GnothHiredPast(TutorialID lastDone)
	{
		// Relies on TutorialID order: every id from Start up to and including lastDone is marked
		// complete, so LevelsPost marks Start through LevelsPost.
		for (TutorialID id = TutorialID.Start; id <= lastDone; id++) PlayerPrefs.SetInt("TutorialComplete" + id, 1);
		PlayerPrefs.SetInt(UnlockKey(EntityID.OrcGladiator), 1);
		PlayerPrefs.SetInt("Spoken" + EntityID.Gnoth, 1);
		return Continue();
	}

	[Fact]
	public void RestartDuringTheQuestTutorialComesBackAtTheQuestBoard()
	{
		// A saved active id of Quests stands for a restart in the middle of that tutorial; the
		// game must come back at position 2 with it running.
		PlayerPrefs.SetInt("ActiveTutorialID", (int)TutorialID.Quests);
		Host host = GnothHiredPast(TutorialID.LevelsPost);
		Assert.Equal(2, host.Find<EntityManager>().entityPosition);
		Read(host, TutorialID.Quests);
		Pick(host, EntityID.Gnoth);
		Read(host, TutorialID.QuestsPost);
		Assert.True(Running(host, TutorialID.Train));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TutorialRunningAtQuitIsBackAfterTheNextStart()
	{
		PlayerPrefs.SetString("Gold", "100");
		Host host = GnothHiredPast(TutorialID.QuestSuccessPost);
		Move(host, 1);
		Move(host, 1);
		Speak(host);
		Hire(host);
		Assert.True(Running(host, TutorialID.Unlock2));
		host.Command("quit");

		// Reload reads back what quit saved. Right after MainButton no tutorial is active; Unlock2
		// must return within the 3-second wait, showing its first text.
		PlayerPrefs.Reload();
		host = Host.Start();
		host.Command("EntityManager.MainButton");
		Assert.Null(host.Find<TutorialManager>().activeTutorialObject);
		Assert.Contains("TutorialUI.mainText: 'Odalf the wizard joins your band.", host.Command("wait 3"));
		Read(host, TutorialID.Unlock2);
		Assert.Equal("Train Odalf and start the next Quest", host.Find<CoreUI>().tutorialText.text);
		Assert.Empty(Engine.exceptions);
	}
}
