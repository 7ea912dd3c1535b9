/*
 * Shows one quest zone's state on its panel, reading the quest point entity for progress and the
 * door entity for whether the zone is open. UpdatePanel rebuilds everything for the locked, not
 * started, in progress and completed cases. UpdateTime only rewrites the countdown text, and only
 * while a quest is in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestPanel : GameClass {


	public QuestPointEntity questPointEntity;
	public DoorEntity questDoor;

	public Image skill1;
	public Image skill2;
	public Image skill3;
	public Text skill1Levels;
	public Text skill2Levels;
	public Text skill3Levels;
	public Text zoneText;
	public Text descText;
	public Text rewardText;
	public Text percentageChanceText;

	public Transform goldIcon;
	public Transform energyIcon;
	public Transform lockedIcon;
	public Transform rewardPanel;


	public void UpdateTime () {
		if (questPointEntity.IsQuestInProgress()) {
			descText.text = GetGameManager().ConvertIntToTime(questPointEntity.GetQuestCountDown());
		}
	}

	public void UpdatePanel () {
		// A locked door hides the reward panel and success chance and shows the locked icon; no
		// quest data is read in that case.
		if (questDoor.IsEntityUnlocked()) {
			rewardPanel.gameObject.SetActive(true);

			Quest activeQuest = questPointEntity.GetActiveQuest();

			// Completion is checked before progress, so a quest reporting both is shown as
			// completed.
			if (questPointEntity.IsQuestCompleted()) {
				descText.text = "Return";
				zoneText.text = questPointEntity.entityName + " - Completed";

				skill1.gameObject.SetActive(false);
				skill2.gameObject.SetActive(false);
				skill3.gameObject.SetActive(false);

				percentageChanceText.gameObject.SetActive(true);
				// Success chance is computed with a null argument and shown as a whole percentage,
				// e.g. 72.6 becomes "73%".
				percentageChanceText.text = questPointEntity.CalculateSuccessChance(null).ToString("N0") + "%";
			} else if (questPointEntity.IsQuestInProgress()) {
				zoneText.text = questPointEntity.entityName + " - Active";
				descText.text = GetGameManager().ConvertIntToTime(questPointEntity.GetQuestCountDown());

				skill1.gameObject.SetActive(false);
				skill2.gameObject.SetActive(false);
				skill3.gameObject.SetActive(false);

				percentageChanceText.gameObject.SetActive(true);
				percentageChanceText.text = questPointEntity.CalculateSuccessChance(null).ToString("N0") + "%";
			} else {

				// Before a quest starts, the panel lists the three required hero class icons with
				// their goal numbers instead of the chance.
				skill1.gameObject.SetActive(true);
				skill2.gameObject.SetActive(true);
				skill3.gameObject.SetActive(true);

				skill1.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass1);
				skill2.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass2);
				skill3.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass3);

				percentageChanceText.gameObject.SetActive(false);

				skill1Levels.text = activeQuest.goal1.ToString("N0");
				skill2Levels.text = activeQuest.goal2.ToString("N0");
				skill3Levels.text = activeQuest.goal3.ToString("N0");

				zoneText.text = questPointEntity.entityName + " - Not Started";
				descText.text = string.Empty;
			}
	
			// Energy rewards get the energy icon; every other reward type gets the gold icon.
			if (activeQuest.rewardType == RewardType.Energy) {
				goldIcon.gameObject.SetActive(false);
				energyIcon.gameObject.SetActive(true);
			} else {
				goldIcon.gameObject.SetActive(true);
				energyIcon.gameObject.SetActive(false);
			}
			rewardText.text = activeQuest.GetReward();

			lockedIcon.gameObject.SetActive(false);
		} else {
			rewardPanel.gameObject.SetActive(false);
			percentageChanceText.gameObject.SetActive(false);
			zoneText.text = questPointEntity.entityName + " - Locked";
			lockedIcon.gameObject.SetActive(true);
			descText.text = "This Zone is locked";
		}
	}
}
