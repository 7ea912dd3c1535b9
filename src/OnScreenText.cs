/*
 * Shows or hides a hint object, movingText, according to tutorial progress. Each frame, while the
 * main tutorial is incomplete, Update asks ShouldShow whether the condition picked by textID holds
 * and switches the object to match. Enabling or disabling this component hides the object first,
 * so it stays hidden until the next Update finds the condition true.
 */
using UnityEngine;

public class OnScreenText : GameClass {


	/// <summary>
	/// Picks the condition that ShouldShow checks; any value other than 1 to 6 never shows the
	/// text.
	/// </summary>
	public int textID;
	public Transform movingText;


    void OnDisable() {
        movingText.gameObject.SetActive(false);
    }
    void OnEnable() {
        movingText.gameObject.SetActive(false);
    }
    public bool ShouldShow () {
		bool showIt = false;

		if (textID == 1) {
			if ( GetTutorialManager().IsTutorialComplete(TutorialID.Speak) &&
				 !GetTutorialManager().IsTutorialComplete(TutorialID.Unlock)) {
				showIt = true;
			}
		} else if (textID == 2) {
			if ( GetTutorialManager().activeTutorialObject != null &&
				 GetTutorialManager().activeTutorialObject.tutorialID == TutorialID.XpPerTap) {
				showIt = true;
			}
		} else if (textID == 3) {
			if ( GetTutorialManager().IsTutorialComplete(TutorialID.XPPerTapPost) &&
				 !GetTutorialManager().IsTutorialComplete(TutorialID.XpPerSecPost)) {
				// Gnoth is looked up as the player hero; this throws if that entity is absent or
				// not a hero.
				HeroEntity playerHero = GetEntityManager().FindEntityByID(EntityID.Gnoth).GetHeroEntity();
				// Shows once the hero's XP covers the cost of the next per-second level, e.g. 120
				// XP against a cost of 100 shows it, 80 XP does not.
				if (playerHero.GetXP() >= playerHero.GetLevelUpPerSecCost(playerHero.GetPerSecLevel())) {
					showIt = true;
				}
			}
		} else if (textID == 4) {
			if ( GetTutorialManager().IsTutorialComplete(TutorialID.Levels) &&
				 !GetTutorialManager().IsTutorialComplete(TutorialID.LevelsPost)) {
				showIt = true;
			}
		} else if (textID == 5) {
			if ( GetTutorialManager().IsTutorialComplete(TutorialID.Quests) &&
				 !GetTutorialManager().IsTutorialComplete(TutorialID.QuestsPost)) {
				showIt = true;
			}
		} else if (textID == 6) {
			if ( GetTutorialManager().IsTutorialComplete(TutorialID.Train) &&
				 !GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost)) {
				HeroEntity playerHero = GetEntityManager().FindEntityByID(EntityID.Gnoth).GetHeroEntity();
				int[] skillLevels = new int[] {playerHero.GetSkillLevel(1), playerHero.GetSkillLevel(2), playerHero.GetSkillLevel(3)};
				// The text appears only after all three skills have left level 1.
				if (skillLevels[0] == 1 ||
					skillLevels[1] == 1 ||
					skillLevels[2] == 1) {
					// She still has skills set to 1
				} else {
					showIt = true;
				}
			}
		}

		return showIt;
	}
    void Update() {
        // Once the main tutorial is complete, the object keeps whatever state it last had.
        if (!GetTutorialManager().MainTutorialCompleted()) {
			if (ShouldShow()) {
				if (!movingText.gameObject.activeSelf) {
					movingText.gameObject.SetActive(true);
				}
			} else {
				if (movingText.gameObject.activeSelf) {
					movingText.gameObject.SetActive(false);
				}
			}
		}
    }
}
