/*
 * Runs one quest point: it picks the active quest, holds up to three hero slots, counts the quest
 * down once a second, rolls for success when the countdown ends, and pays rewards on reset. Almost
 * all state lives in the save manager under keys ending in questPointNumber. This covers the quest
 * IDs, hero slots, countdown, flags and positions. Quests come from tutorialQuests in order, then
 * at random from startQuests until startQuestNumber have succeeded, then at random from quests.
 * StartQuest sets the progress flag and countdown, and the coroutine calls QuestCompleted at zero.
 * ResetQuest(false) then pays out, clears the slots and flags, and draws the next quest.
 */
using UnityEngine;

using System.Collections; 
using System.Collections.Generic;
public class QuestPointEntity : GameEntity {
	public Vector3 questCameraOffset;
	/// <summary>
	/// Suffix for every save key of this point, so two points sharing a number would overwrite each
	/// other's state.
	/// </summary>
	public int questPointNumber;
	public Quest[] quests;
	public Quest[] startQuests;
	public Quest[] tutorialQuests;
	public int startQuestNumber;
	/// <summary>
	/// Slot (1 to 3) that SetHeroToQuest writes and that GetHeroesSkillLevel leaves out when
	/// previewing a candidate hero.
	/// </summary>
	private int heroNo;

	/// <summary>
	/// Passing true skips all rewards and progression; both paths then record the last quest, clear
	/// the saved state and draw a new quest.
	/// </summary>
	public void ResetQuest(bool resetQuest)
	{
		if (!resetQuest)
		{
			if (WasQuestSuccessful())
			{
				if (GetActiveQuest().rewardType == RewardType.Gold)
				{
					GetLevelManager().AddGold(GetActiveQuest().GetTotalReward());
				}
				else if (GetActiveQuest().rewardType == RewardType.Energy)
				{
					GetGameManager().AddEnergy((int)GetActiveQuest().GetTotalReward());
				}

				// Each filled slot gets XP from the entity manager, based on the quest's questTime
				// and that hero's own XpPerSec.
				if (GetQuestHero(1) != 0)
				{
					GetEntityManager().FindEntityByID(GetQuestHero(1)).GetHeroEntity().AddXP(GetEntityManager().GetQuestXPReward(GetActiveQuest().questTime, GetEntityManager().FindEntityByID(GetQuestHero(1)).GetHeroEntity().XpPerSec()));
				}
				if (GetQuestHero(2) != 0)
				{
					GetEntityManager().FindEntityByID(GetQuestHero(2)).GetHeroEntity().AddXP(GetEntityManager().GetQuestXPReward(GetActiveQuest().questTime, GetEntityManager().FindEntityByID(GetQuestHero(2)).GetHeroEntity().XpPerSec()));
				}
				if (GetQuestHero(3) != 0)
				{
					GetEntityManager().FindEntityByID(GetQuestHero(3)).GetHeroEntity().AddXP(GetEntityManager().GetQuestXPReward(GetActiveQuest().questTime, GetEntityManager().FindEntityByID(GetQuestHero(3)).GetHeroEntity().XpPerSec()));
				}

				// Only a successful quest advances a position, tutorial first and start quests
				// after. After a failure the same tutorial quest is drawn again, because
				// GetNewQuest indexes tutorialQuests by the unchanged position.
				if (!IsQuestTutorialComplete())
				{
					SetTutorialPosition(GetTutorialPosition() + 1);
				}
				else if (!StartQuestsCompleted())
				{
					SetStartQuestsPosition(GetStartQuestsPosition() + 1);
				}

				// Only the first unfinished tutorial step of the three is shown, and quest mode is
				// exited before it is assigned.
				if (!GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost))
				{
					GetEntityManager().ExitQuestMode();
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.QuestSuccessPost);
				}
				else if (!GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost2))
				{
					GetEntityManager().ExitQuestMode();
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.QuestSuccessPost2);
				}
				else if (!GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost3))
				{
					GetEntityManager().ExitQuestMode();
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.QuestSuccessPost3);
				}
			}
		}
		// Must run before GetNewQuest, because the draw leaves out the quest stored here, so the
		// finished quest cannot come straight back.
		SetLastQuestID((int)GetActiveQuest().questID);
		// Zero marks an empty slot and a cleared flag, as GetQuestHero and the flag checks read
		// it.
		GetSaveManager().SaveData("QuestHero" + questPointNumber + "No" + 1, 0);
		GetSaveManager().SaveData("QuestHero" + questPointNumber + "No" + 2, 0);
		GetSaveManager().SaveData("QuestHero" + questPointNumber + "No" + 3, 0);
		GetSaveManager().SaveData("QuestCompleted" + questPointNumber, 0);
		GetSaveManager().SaveData("QuestProgress" + questPointNumber, 0);
		GetSaveManager().SaveData("QuestSuccess" + questPointNumber, 0);
		// The return value is dropped; the call is made to store the new quest ID.
		GetNewQuest();
		GetEntityManager().UpdateHeroesOnQuests();

		GetUIManager().UpdatePanels();
	}

	public bool StartQuestsCompleted()
	{
		// The position counts successful start quests, so it reaches startQuestNumber only after
		// that many successes.
		if (GetStartQuestsPosition() >= startQuestNumber)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts the one-second tick loop, which keeps itself going by restarting after each tick.
	/// </summary>
	void Start()
	{
		StartCoroutine(QuestCountDownIEnumerator());
	}

	public void SetQuestCountDown(int countDown)
	{
		GetSaveManager().SaveData("QuestCountDown" + questPointNumber, countDown);
	}

	public int GetQuestCountDown()
	{
		return GetSaveManager().GetSaveData("QuestCountDown" + questPointNumber);
	}

	public void SetTutorialPosition(int position)
	{
		GetSaveManager().SaveData("QuestTutorial" + questPointNumber, position);
	}

	public int GetTutorialPosition()
	{
		return GetSaveManager().GetSaveData("QuestTutorial" + questPointNumber);
	}

	public void SetStartQuestsPosition(int position)
	{
		GetSaveManager().SaveData("StartQuest" + questPointNumber, position);
	}

	public int GetStartQuestsPosition()
	{
		return GetSaveManager().GetSaveData("StartQuest" + questPointNumber);
	}

	public bool IsQuestTutorialComplete()
	{
		// With three tutorial quests, positions 0 to 2 pick a tutorial quest and position 3 or
		// more means done.
		if (GetTutorialPosition() >= tutorialQuests.Length)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// The cast drops the fraction, so 2.9 removes 2 seconds. The result is clamped at 0;
	/// completion itself waits for the next tick.
	/// </summary>
	public void ReduceQuestTime (double timeToReduce)
	{
		if (IsEntityUnlocked())
		{
			SetQuestCountDown (GetQuestCountDown() - (int)timeToReduce);
			if (GetQuestCountDown () < 0) {
				SetQuestCountDown (0);
			}
		}
	}

	/// <summary>
	/// Same as ReduceQuestTime for time spent away. A quest that ran out offline completes on the
	/// first tick after start.
	/// </summary>
	public override void TimeOffline (double timeOffline)
	{
		if (IsEntityUnlocked())
		{
			SetQuestCountDown (GetQuestCountDown() - (int)timeOffline);
			if (GetQuestCountDown () < 0) {
				SetQuestCountDown (0);
			}
		}
	}

	/// <summary>
	/// Each tick waits one second and counts down only while a quest is in progress. The chat
	/// refreshes on multiples of five, and only when this point is the active entity.
	/// QuestCompleted clears the progress flag, so it fires once per quest.
	/// </summary>
	IEnumerator QuestCountDownIEnumerator()
	{
		yield return new WaitForSeconds(1f);
		if (IsQuestInProgress())
		{
			if (GetQuestCountDown() > 0)
			{
				SetQuestCountDown(GetQuestCountDown()-1);
				if (GetQuestCountDown() % 5 == 0 && entityID == GetActiveEntity().entityID)
				{
					GetUIManager().questUI.UpdateActiveQuestChat(GetLevelManager().GetRandomActiveQuestSaying());
				}
			}

			if (GetQuestCountDown() == 0)
			{
				QuestCompleted();
			}
		}
		GetUIManager().questUI.UpdateQuestCountDown();
		// Each run starts a fresh coroutine and then ends, so one tick loop is live at a time.
		RestartCountDown();
	}

	private void RestartCountDown()
	{
		StartCoroutine(QuestCountDownIEnumerator());
	}

	/// <summary>
	/// Each of the three class goals adds up to 30, giving at most 90. The candidate hero, if
	/// given, stands in for slot heroNo. Example: goals fully met, fully met and half met give 75;
	/// a bonus of 10 makes 85.
	/// </summary>
	public float CalculateSuccessChance(HeroEntity heroEntityToAdd = null)
	{
		float percentage = 0f;
		percentage += GetPercentageChanceFromLevels (GetHeroesSkillLevel (GetActiveQuest ().questClass1, heroEntityToAdd), GetActiveQuest().goal1);
		percentage += GetPercentageChanceFromLevels (GetHeroesSkillLevel (GetActiveQuest().questClass2, heroEntityToAdd), GetActiveQuest().goal2);
		percentage += GetPercentageChanceFromLevels (GetHeroesSkillLevel (GetActiveQuest().questClass3, heroEntityToAdd), GetActiveQuest().goal3);

		// Exact equality holds only when all three goals are fully met, and then a full score is
		// treated as certain success.
		if (percentage == 90f)
		{
			percentage = 100f;
		} 

		if (percentage < 100f)
		{
			percentage += (float)GetLevelManager().GetBonus(BonusType.SuccessChanceQuest);
		}
		if (percentage > 100f)
		{
			percentage = 100f;
		}

		return percentage;
	}

	/// <summary>
	/// The hero's level is capped at the goal, so 12 against a goal of 8 scores 30 and 4 against 8
	/// scores 15.
	/// </summary>
	public float GetPercentageChanceFromLevels(float heroSkillLevel, float questSkillLevel)
	{
		if (heroSkillLevel > questSkillLevel)
		{
			heroSkillLevel = questSkillLevel;
		}

		return heroSkillLevel / questSkillLevel * 30f;
	}

	/// <summary>
	/// Adds the matching class skill of every filled slot. With a candidate given and heroNo 2,
	/// slots 1 and 3 count together with the candidate, which previews a swap.
	/// </summary>
	public int GetHeroesSkillLevel(HeroClass heroClass, HeroEntity heroEntityToAdd = null)
	{
		int skill = 0;
		bool isHeroEntityFound = false;

		if (heroEntityToAdd != null)
		{
			skill += GetIndividualHeroSkillLevel (heroEntityToAdd, heroClass);
			isHeroEntityFound = true;
		}

		if (GetQuestHero (1) != 0)
		{
			// False only when a candidate was given and this is the slot it replaces.
			if (((isHeroEntityFound == true) && (heroNo == 1)) == false)
			{
				skill += GetIndividualHeroSkillLevel(GetEntityManager().FindEntityByID(GetQuestHero(1)).GetHeroEntity(), heroClass);
			}
		}

		if (GetQuestHero (2) != 0)
		{
			if (((isHeroEntityFound == true) && (heroNo == 2)) == false)
			{
				skill += GetIndividualHeroSkillLevel(GetEntityManager().FindEntityByID(GetQuestHero(2)).GetHeroEntity(), heroClass);
			}
		}

		if (GetQuestHero (3) != 0)
		{
			if (((isHeroEntityFound == true) && (heroNo == 3)) == false)
			{	
				skill += GetIndividualHeroSkillLevel(GetEntityManager().FindEntityByID(GetQuestHero(3)).GetHeroEntity(), heroClass);
			}
		}

		return skill;

	}

	public bool IsHeroOnThisQuest(HeroEntity heroEntityToCheck)
	{
		if (GetQuestHero (1) == (int)heroEntityToCheck.entityID) {
			return true;
		} 
		if (GetQuestHero (2) == (int)heroEntityToCheck.entityID) {
			return true;
		} 
		if (GetQuestHero (3) == (int)heroEntityToCheck.entityID) {
			return true;
		} 
		return false;
	}

	/// <summary>
	/// The classes are checked in order 1, 2, 3, and the first match gives that class's skill
	/// level. A null hero or no matching class gives 0.
	/// </summary>
	public int GetIndividualHeroSkillLevel(HeroEntity heroEntityToCheck,HeroClass heroClassToCheck)
	{
		if (heroEntityToCheck != null)
		{
			if (heroEntityToCheck.class1 == heroClassToCheck)
			{
				return heroEntityToCheck.GetSkillLevel(1);
			}
			else if (heroEntityToCheck.class2 == heroClassToCheck)
			{
				return heroEntityToCheck.GetSkillLevel(2);
			}
			else if (heroEntityToCheck.class3 == heroClassToCheck)
			{
				return heroEntityToCheck.GetSkillLevel(3);
			}
		}
		return 0;
	}

	/// <summary>
	/// Writes to slot heroNo, so SetHeroNo has to pick the slot first; a null hero empties the
	/// slot.
	/// </summary>
	public void SetHeroToQuest(HeroEntity heroToSet)
	{
		if (heroToSet == null)
		{
			GetSaveManager().SaveData("QuestHero" + questPointNumber + "No" + heroNo, 0);
		}
		else
		{
			GetSaveManager().SaveData("QuestHero" + questPointNumber + "No" + heroNo, (int)heroToSet.entityID);
		}

	}

	public void SetHeroByNumber(int slotNumber, int heroID)
	{
		GetSaveManager().SaveData("QuestHero" + questPointNumber + "No" +  slotNumber, heroID);
	}

	/// <summary>
	/// Returns the stored entity ID, with 0 meaning an empty slot.
	/// </summary>
	public int GetQuestHero(int heroNoToCheck)
	{
		return GetSaveManager().GetSaveData("QuestHero" + questPointNumber + "No" + heroNoToCheck);
	}

	public void SetHeroNo (int newHeroNo)
	{
		heroNo = newHeroNo;
	}

	public int GetHeroNo()
	{
		return heroNo;
	}
		
	/// <summary>
	/// Searches only quests. A stored ID of 0, or one not found there, falls through to
	/// GetNewQuest, which draws and stores a new ID.
	/// </summary>
	public Quest GetActiveQuest()
	{
		int questID = GetQuestID ();
		if (questID != 0)
		{
			for (int p = 0; p < quests.Length; p++)
			{
				if (questID  == (int) quests [p].questID)
				{
					return quests [p];
				}
			}
		}
		return GetNewQuest ();
	}

	public Quest GetNewQuest()
	{
		if (!IsQuestTutorialComplete()) 
		{
			SetQuestID((int)tutorialQuests[GetTutorialPosition()].questID);
			return tutorialQuests[GetTutorialPosition()];
		}

		Quest[] questList = quests;
		if (!StartQuestsCompleted())
		{
			questList = startQuests;
		}
		return GetNewQuest (questList);
	}

	/// <summary>
	/// Leaves out the last quest and picks uniformly among the rest, since the integer Random.Range
	/// excludes its upper bound. If every entry matches the last ID, the list is empty and indexing
	/// it throws ArgumentOutOfRangeException.
	/// </summary>
	public Quest GetNewQuest(Quest[] questList)
	{
		List<Quest> questListToReturn = new List<Quest> ();

		for (int p = 0; p < questList.Length; p++)
		{
			if ((int)questList[p].questID != GetLastQuestID())
			{
				questListToReturn.Add (questList[p]);
			}
		}
		Quest quest = questListToReturn[Random.Range (0, questListToReturn.Count)];
		SetQuestID ((int)quest.questID);
		return quest;
	}

	public void SetLastQuestID(int questID)
	{
		GetSaveManager().SaveData("LastQuestID" + questPointNumber, questID);
	}

	public int GetLastQuestID()
	{
		return GetSaveManager().GetSaveData("LastQuestID" + questPointNumber);
	}

	public void SetQuestID(int questID)
	{
		GetSaveManager().SaveData("QuestID" + questPointNumber, questID);
	}

	public int GetQuestID()
	{
		return GetSaveManager().GetSaveData("QuestID" + questPointNumber);
	}

	/// <summary>
	/// The flag is 1 from StartQuest until QuestCompleted, which clears it and ends the countdown.
	/// </summary>
	public bool IsQuestInProgress()
	{
		if (GetSaveManager().GetSaveData("QuestProgress" + questPointNumber) == 1)
		{
			return true;
		}
		return false;
	}

	public bool IsQuestCompleted()
	{
		if (GetSaveManager().GetSaveData("QuestCompleted" + questPointNumber) == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The count must match exactly: a quest needing two heroes cannot start with three slots
	/// filled.
	/// </summary>
	public bool CanStartQuest()
	{
		int heroes = 0;
		if (GetQuestHero (1) != 0)
		{
			heroes += 1;
		}
		if (GetQuestHero (2) != 0)
		{
			heroes += 1;
		}
		if (GetQuestHero (3) != 0)
		{
			heroes += 1;
		}

		if (GetActiveQuest().numberOfHeroes == heroes)
		{
			return true;
		}
		return false;
	}
			
	/// <summary>
	/// The positions are zeroed before ResetQuest(true), so the redraw starts at the first tutorial
	/// quest and pays no reward.
	/// </summary>
	public override void OnReset()
	{
		base.OnReset ();
		SetTutorialPosition (0);
		SetStartQuestsPosition (0);
		ResetQuest (true);
	}

	/// <summary>
	/// Marks the quest completed, clears progress and rolls once for success. Only the success flag
	/// is saved here; rewards wait for ResetQuest(false).
	/// </summary>
	public void QuestCompleted()
	{
		GetFlurryManager().LogQuestComplete();
		GetSaveManager().SaveData("QuestCompleted" + questPointNumber, 1);
		GetSaveManager().SaveData("QuestProgress" + questPointNumber, 0);

		GetUIManager().coreUI.ShowNotification("Quest Complete\n" + entityName);

		float successChance = CalculateSuccessChance (null);
		// The extra 10 is added only when some skill matches. Random.Range(int, int) excludes its
		// upper bound, so the roll is 0..99. For example, a chance of 55 becomes 65, and rolls
		// 0..64 succeed.
		if (successChance > 0f)
		{
			successChance += 10f;
		}

		// A chance of 100 or more skips the roll.
		if (successChance >= 100f)
		{
			GetSaveManager().SaveData("QuestSuccess" + questPointNumber, 1);
			GetUIManager().UpdatePanels();
		}
		else
		{
			int random = Random.Range(0,100);
			if (random < successChance)
			{
				GetSaveManager().SaveData("QuestSuccess" + questPointNumber, 1);
			}
			GetUIManager().UpdatePanels();
		}
	}

	public bool WasQuestSuccessful()
	{
		if (GetSaveManager().GetSaveData("QuestSuccess" + questPointNumber) == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs the exact hero count and no running quest. The countdown starts at the quest's
	/// questTime, and each hero in a slot is taken off other quest points.
	/// </summary>
	public void StartQuest()
	{
		if (CanStartQuest())
		{
			if (!IsQuestInProgress())
			{
				GetSoundManager().PlayBattleStartSound();
				GetSaveManager().SaveData("QuestProgress" + questPointNumber, 1);

				GetSaveManager().SaveData("QuestCountDown" + questPointNumber, GetActiveQuest().questTime);

				GetUIManager().questUI.UpdateActiveQuestChat(GetLevelManager().GetRandomActiveQuestSaying());

				GetUIManager().UpdatePanels();

				GetEntityManager().UpdateHeroesOnQuests();

				if (GetQuestHero(1) != 0)
				{
					GetEntityManager().RemoveHeroFromOtherQuestPoints(GetEntityManager().FindEntityByID(GetQuestHero(1)).GetHeroEntity());
				}

				if (GetQuestHero(2) != 0)
				{
					GetEntityManager().RemoveHeroFromOtherQuestPoints(GetEntityManager().FindEntityByID(GetQuestHero(2)).GetHeroEntity());
				}

				if (GetQuestHero(3) != 0)
				{
					GetEntityManager().RemoveHeroFromOtherQuestPoints(GetEntityManager().FindEntityByID(GetQuestHero(3)).GetHeroEntity());
				}
				GetUIManager().questUI.BuildActiveHeroes();
			}
		}
	}
}
