using UnityEngine;

public class Quest : GameClass {
	

	// Start Quest Number ID
	public QuestID questID;
	// The MainTitle of the Quest
	public string questTitle;
	// short description of the quest
	public string questDesc;
	// time of quest in hours
	public int questTime;
	// First Hero Class Type
	public HeroClass questClass1;
	// Second Hero Class Type
	public HeroClass questClass2;
	// Third Hero Class Type
	public HeroClass questClass3;
	// First Score Goal
	public int goal1;
	// Second Score Goal
	public int goal2;
	// Third Score Goal
	public int goal3;
	// the type of reward to get
	public RewardType rewardType;
	// the amount of the reward
	public double rewardAmount;
	// tell me how many heroes the quests will have
	public int numberOfHeroes;

    public string GetReward () {
		return ConvertNumberToNiceNumber(GetTotalReward(), false);
	}
    /// <summary>
    /// Energy rewards are returned unchanged; gold rewards are scaled by the bonuses.
    /// </summary>
    public double GetTotalReward () {
		double totalReward = 0;

		if (rewardType == RewardType.Energy) {
			return rewardAmount;
		}

		// The two gold bonuses are added together, not multiplied. For example, 100 gold with 0.2
		// and 0.3 bonuses gives 100 * 1.5 = 150, or 300 when gold is doubled.
		totalReward = rewardAmount * (1 + GetLevelManager().GetBonusAsPercentage(BonusType.GoldPerQuest) + GetLevelManager().GetBonusAsPercentage(BonusType.Gold));

		if (GetGameManager().IsGoldDoubled()) {
			totalReward *= 2;
		}

		return totalReward;
	}
}
