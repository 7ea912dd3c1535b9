/*
 * Runs a chain of scripted tutorials, each a TutorialObject whose tutorialProgress strings are its
 * steps. Only one is active at a time. Its ID is saved under "ActiveTutorialID" (0 meaning none)
 * so ReassignObject can restore it, but the step index is kept only in memory. ProgressTutorial
 * advances the step. CheckToCompleteTutorial then records completion once past the last step,
 * clears the active tutorial and may assign the next one or move the view. SetTutorialMode
 * switches the game in or out of tutorial mode from the current step's text. Completion flags,
 * saved per ID, drive the predicates and GetInstructionText.
 */
using UnityEngine;

public class TutorialManager: GameClass {

    public TutorialObject[] tutorialObjects;
    public TutorialObject activeTutorialObject;

    /// <summary>
    /// Index into the active tutorial's steps. Not saved, so a restored tutorial restarts from
    /// whatever value is held, 0 on a fresh start.
    /// </summary>
    private int progress;
		
	void Start () 
    {
	
	}

    public void ReassignObject()
    {
		// A saved 0 means no tutorial was active, so nothing is reassigned.
		if(GetSaveManager().GetSaveData("ActiveTutorialID") != 0)
		{
        	AssignActiveTutorialObject((TutorialID)GetSaveManager().GetSaveData("ActiveTutorialID"));
		}
    }

	/// <summary>
	/// Linear search returning the first match, or null when no object has that ID.
	/// </summary>
	public TutorialObject FindTutorialObjectByID(TutorialID tutorialIDToCheck)
	{
		for(int a = 0; a< tutorialObjects.Length; a++)
		{
			if(tutorialObjects[a].tutorialID == tutorialIDToCheck)
			{
				return tutorialObjects[a];
			}
		}

		return null;
	}

	public bool IsaQuestTutorial()
	{
		// True once LevelsPost is done while Quests or QuestsPost is still incomplete.
		if(IsTutorialComplete(TutorialID.LevelsPost))
		{
			if(!IsTutorialComplete(TutorialID.Quests))			
			{
				return true;
			}

			if(!IsTutorialComplete(TutorialID.QuestsPost))			
			{
				return true;
			}
		}

		return false;
	}

    public bool IsaWizardTutorial()
    {
        // True in the window after QuestSuccessPost is done and before Unlock2 is.
        if(IsTutorialComplete(TutorialID.QuestSuccessPost) && !IsTutorialComplete(TutorialID.Unlock2))
        {
            return true;
        }

        return false;
		
    }
	
    public bool IsaDemonTutorial()
    {
        // True in the window after QuestSuccessPost3 is done and before Unlock3 is.
        if(IsTutorialComplete(TutorialID.QuestSuccessPost3) && !IsTutorialComplete(TutorialID.Unlock3))
        {
            return true;
        }

        return false;
		
    }

    public void AssignActiveTutorialObject(TutorialID tutorialIDToAssign)
    {
        // Ignored while another tutorial is active, and then the ID is not saved either. An ID
        // with no matching object stores null but still saves the ID.
        if( activeTutorialObject == null)
        {            
            activeTutorialObject = FindTutorialObjectByID(tutorialIDToAssign);
            GetSaveManager().SaveData("ActiveTutorialID", (int)tutorialIDToAssign);

            SetTutorialMode();
        }
    }

    public int GetTutorialProgress()
    {
        return progress;
    }

    public void SetTutorialProgress(int newProgress)
    {
        progress = newProgress;
    }

    public void ProgressSpecificTutorial(TutorialID tutorialIDToCheck)
    {
        if(activeTutorialObject != null)
        {
            // Advances only when the given ID is the active tutorial, so an event tied to one
            // tutorial cannot push a different one forward.
            if(tutorialIDToCheck == activeTutorialObject.tutorialID)
            {
                ProgressTutorial();   
            }
        }
    }



    /// <summary>
    /// Empty unless the game has started and the main tutorial is unfinished. Milestones are tested
    /// from latest to earliest, so the most advanced completed one picks the text. For example,
    /// with Train done and any Gnoth skill still at level 1, the result is "Train all Gnoth's
    /// skills to Level 2".
    /// </summary>
    public string GetInstructionText()
    {
        string txt = string.Empty;

        if(GetGameManager().GameStarted())
        {
            if(!MainTutorialCompleted())
            {
				if(IsTutorialComplete(TutorialID.QuestSuccessPost3))
				{
					txt += "Unlock Behezok";
				}
				else
				if(IsTutorialComplete(TutorialID.QuestSuccessPost2))
				{

                    QuestPointEntity OdalfQuest = GetEntityManager().FindEntityByID(EntityID.Odalf).GetQuestPointEntity();

                    // Completed is tested before in-progress, so a finished quest asks for a
                    // return even if both flags hold.
                    if(OdalfQuest.IsQuestCompleted())
                    {
                        txt += "Return to the Quest";
                    }
                    else if (OdalfQuest.IsQuestInProgress())
                    {
                        txt += "Wait for the Quest to finish";
                    }
                    else 
                    {
                        txt += "Train your Villains and start the next Quest";
                    }

				}
				else
				if(IsTutorialComplete(TutorialID.Unlock2))
				{
                    QuestPointEntity OdalfQuest = GetEntityManager().FindEntityByID(EntityID.Odalf).GetQuestPointEntity();

                    if(OdalfQuest.IsQuestCompleted())
                    {
                        txt += "Return to the Quest";
                    }
                    else if (OdalfQuest.IsQuestInProgress())
                    {
                        txt += "Wait for the Quest to finish";
                    }
                    else 
                    {
                        txt += "Train Odalf and start the next Quest";
                    }

				}
				else
				if(IsTutorialComplete(TutorialID.QuestSuccessPost))
				{
					txt += "Unlock Odalf";
				}
				else	
				if(IsTutorialComplete(TutorialID.Train))
                {
                    HeroEntity gnoth = GetEntityManager().FindEntityByID(EntityID.Gnoth).GetHeroEntity();

                    // Any one of skills 1 to 3 still at level 1 keeps this instruction.
                    if(gnoth.GetSkillLevel(1) == 1 || gnoth.GetSkillLevel(2) == 1 || gnoth.GetSkillLevel(3) == 1)
                    {
                        txt += "Train all Gnoth's skills to Level 2";
                    }
                    else
                    {
                        QuestPointEntity OdalfQuest = GetEntityManager().FindEntityByID(EntityID.Odalf).GetQuestPointEntity();

                        if(OdalfQuest.IsQuestCompleted())
                        {
                            txt += "Return to the Quest";
                        }
                        else if (OdalfQuest.IsQuestInProgress())
                        {
                            txt += "Wait for the Quest to finish";
                        }
                        else 
                        {
                            txt += "Gnoth's levels are high enough, start the Quest";
                        }
                    }
				}
				else
				if(IsTutorialComplete(TutorialID.Quests))
                {
                    txt += "Assign Gnoth to this Quest";
				}
				else
				if(IsTutorialComplete(TutorialID.XpPerSecPost))
                {
                    HeroEntity gnoth = GetEntityManager().FindEntityByID(EntityID.Gnoth).GetHeroEntity();

                    // Tests whether current XP covers the cost at Gnoth's current main level.
                    if(gnoth.GetXP() >= gnoth.GetLevelUpCost(gnoth.GetMainLevel()))
                    {
                        txt += "Level Up one of Gnoth's skills";
                    }
                    else
                    {
                        txt += "Earn XP to level up Gnoth's Skills";
                    }
				}
				else
				if(IsTutorialComplete(TutorialID.XPPerTapPost))
                {
                    HeroEntity gnoth = GetEntityManager().FindEntityByID(EntityID.Gnoth).GetHeroEntity();

                    // Same test against the per-second upgrade cost at its current level.
                    if(gnoth.GetXP() >= gnoth.GetLevelUpPerSecCost(gnoth.GetPerSecLevel()))
                    {
                        txt += "Level Up Gnoth's Bracers";
                    }
                    else
                    {
                        txt += "Earn XP to level up Gnoth's Bracers";
                    }
				}
				else
				if(IsTutorialComplete(TutorialID.Tapping))
                {
                    HeroEntity gnoth = GetEntityManager().FindEntityByID(EntityID.Gnoth).GetHeroEntity();

                    // Same test against the tap upgrade cost at its current level.
                    if(gnoth.GetXP() >= gnoth.GetLevelUpTapCost(gnoth.GetTapLevel()))
                    {
                        txt += "Level Up Gnoth's Sword";
                    }
                    else
                    {
                        txt += "Tap Gnoth to earn XP";
                    }
				}
				else
				if(IsTutorialComplete(TutorialID.Speak))
                {
                    txt += "Unlock Gnoth";
				}
            }
        }

        return txt;
    }

    public string GetTutorialText()
    {
        // Empty when no tutorial is active or the index has run past the last step. Otherwise the
        // step is wrapped in single quotes.
        if(activeTutorialObject != null && GetTutorialProgress() < activeTutorialObject.tutorialProgress.Length)
        {            
            return "'" + activeTutorialObject.tutorialProgress[GetTutorialProgress()] + "'";
        }
        
        
        return string.Empty;
    }

    public void ProgressTutorial()
    {
        // Order matters. For a 3-step tutorial at step 2, progress becomes 3, completion resets it
        // to 0 and may assign the next tutorial, and SetTutorialMode then reads step 0 of
        // whichever tutorial is now active.
        SetTutorialProgress(GetTutorialProgress() + 1);
        CheckToCompleteTutorial();
        SetTutorialMode();
    }

    public void SetTutorialMode()
    {
        if(activeTutorialObject != null)
        {
            // An empty step keeps the tutorial assigned but takes the game out of tutorial mode
            // until something advances it.
            if(activeTutorialObject.tutorialProgress[GetTutorialProgress()] != string.Empty)
            {
                GetGameManager().EnterTutorialMode();
            }
            else
            {
                GetGameManager().ExitTutorialMode();
            }
        }
        else
        {
            GetGameManager().ExitTutorialMode();
        }
    }

    public void ProgressTutorialByButton()
    {
        ProgressTutorial();
		
    }

    public bool IsTutorialComplete(TutorialID tutorialIDToCheck)
    {
        // The enum converts to its name in the key, e.g. "TutorialCompleteSpeak". Only a stored 1
        // counts as complete.
        if(GetSaveManager().GetSaveData("TutorialComplete" + tutorialIDToCheck) == 1)
        {
            return true;
        }

        return false;
    }

    public bool MainTutorialCompleted()
    {
        // Unlock3 being complete is what marks the whole main tutorial as done.
        if(IsTutorialComplete(TutorialID.Unlock3))
        {
            return true;
        }

        return false;
    }

    public void CompleteAllMainTutorials()
    {
        // Sets the completion flag of each listed tutorial. It leaves the active tutorial and
        // "ActiveTutorialID" as they are.
        for(int a =0; a < tutorialObjects.Length; a++)
        {
            GetSaveManager().SaveData("TutorialComplete" + tutorialObjects[a].tutorialID, 1);
        }
    }

    public void CheckToCompleteTutorial()
    {
        // Reached when the index passes the last step. For 4 steps, progress 4 completes the
        // tutorial.
        if(GetTutorialProgress() >= activeTutorialObject.tutorialProgress.Length)
        {
            GetSaveManager().SaveData("TutorialComplete" + activeTutorialObject.tutorialID, 1);            
            GetFlurryManager().LogTutorialProgress(activeTutorialObject.name);

            // The ID is kept before the object is cleared, because the chaining below needs it.
            TutorialID tutorialComplete = activeTutorialObject.tutorialID;

            activeTutorialObject = null;
            SetTutorialProgress(0);

            // Clearing the active object and the saved ID first lets AssignActiveTutorialObject,
            // which only assigns when none is active, take over and save the next ID.
            GetSaveManager().SaveData("ActiveTutorialID", 0);
            
            if(tutorialComplete == TutorialID.Start)
            {
                GetGameManager().StartGame();
            }
            else
            if(tutorialComplete == TutorialID.Speak)
            {
                AssignActiveTutorialObject(TutorialID.Unlock);
            }
            else
            if(tutorialComplete == TutorialID.Unlock)
            {
                AssignActiveTutorialObject(TutorialID.Tapping);
            }
            else
            if(tutorialComplete == TutorialID.XpPerTap)
            {
                GetGameManager().ExitLevelUpMode();
                AssignActiveTutorialObject(TutorialID.XPPerTapPost);
            }
            else
            if(tutorialComplete == TutorialID.XpPerSecPost)
            {
                GetGameManager().ExitLevelUpMode();
            }
            else 
            if(tutorialComplete == TutorialID.LevelsPost)
            {
                GetGameManager().ExitLevelUpMode();
                // entityPosition must be set before MoveToEntity, which moves to the stored
                // position.
                GetEntityManager().entityPosition = 2;
                GetEntityManager().MoveToEntity();
                AssignActiveTutorialObject(TutorialID.Quests);
            }
            else
            if(tutorialComplete == TutorialID.QuestsPost)
            {
                GetEntityManager().entityPosition = 1;
                GetEntityManager().MoveToEntity();
                AssignActiveTutorialObject(TutorialID.Train);
            }
            else
            if(tutorialComplete == TutorialID.QuestSuccessPost)
            {
                GetGameManager().ExitQuestMode();
                GetEntityManager().entityPosition = 3;
                GetEntityManager().MoveToEntity();
            }
			else
            if(tutorialComplete == TutorialID.QuestSuccessPost3)
            {
                GetGameManager().ExitQuestMode();
                GetEntityManager().entityPosition = 5;
                GetEntityManager().MoveToEntity();
            }
        }

    }
}


/// <summary>
/// One tutorial: its ID and ordered step texts. An empty string marks a step that runs outside
/// tutorial mode.
/// </summary>
public class TutorialObject : GameClass
{       
    public TutorialID tutorialID;
    public string[] tutorialProgress;
}
