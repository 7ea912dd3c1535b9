public class ReputationBonus : GameClass {
    public int reputationTarget;        //Reputation required to unlock the bonus
    public double reputationAmount;     //Amount that the bonus is providing (i.e 0.05 for 5%)
    public BonusType reputationBonus;   //BonusType that determines which stat to influence.

    public bool CanUnlockBonus() {
        if (GetGameManager().GetReputation() >= reputationTarget) { return true; } else { return false; }
    }

    public void UnlockBonus() {
        if (CanUnlockBonus()) {
            // Key uses only the target, so bonuses sharing a target share one unlocked flag.
            GetSaveManager().SaveData("Rep" + reputationTarget + "Unlocked", 1);
        }
    }

    public bool IsBonusUnlocked() {
        if (GetSaveManager().GetSaveData("Rep" + reputationTarget + "Unlocked") == 1) { return true; } else { return false; }
    }

    public float GetReputationPercentage(float maxLength)
    {
        // Capped at full bar: reputation 50, target 100, maxLength 200 gives 100; reputation 150
        // gives 200.
        if (((float)GetGameManager().GetReputation() / reputationTarget) >= 1f) { return maxLength; }
        return ((float)GetGameManager().GetReputation()) / reputationTarget * maxLength;
    }
}
