using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the game's state: the managers every GameClass reaches, the screen modes, crystals, score,
/// reputation, the prestige reset and the time spent offline.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager gameManager;

	public ShopManager shopManager;
	public SaveManager saveManager;
	public CameraManager cameraManager;
	public EntityManager entityManager;
	public LevelManager levelManager;
	public UIManager uiManager;
	public SoundManager soundManager;
	public TutorialManager tutorialManager;
	public DefenderManager defenderManager;
	public Flurry flurry;
	public GameCenter gameCenter;
	public InAppManager inApp;
	public bool amazonBuild;

	/// <summary>
	/// Kept in order of reputationTarget, so the first one not yet claimed is the next tier.
	/// </summary>
	public ReputationBonus[] reputationBonuses;

	public MerchantObject merchant;

	public delegate void UpdateEnergy();
	public event UpdateEnergy updateEnergy;

	private bool gameStarted;
	private bool gameStarting;

	private double score;
	private int reputation;

	private bool doorMode, levelUpMode, petMode, postUnlockMode, questMode, questSelectMode, resourceMode, shopMode, tutorialMode;
	private bool optionsMode, rateMode, playerMode, reputationMode, quickQuestMode, prestigeMode, empowerMode, resetMode;
	private bool defenderMode, battleMode, battleModeCoolDown;
	private int orcMode;

	void Awake() {
		gameManager = this;
	}

	void Start() {
		CalculateReputation();
		StartCoroutine(PerSecondIEnumerator());
	}

	/// <summary>
	/// Once a second: the time is saved for offline progress, the XP per second line is refreshed
	/// and, once the main tutorial is done, the rate prompt opens the first time.
	/// </summary>
	IEnumerator PerSecondIEnumerator() {
		yield return new WaitForSeconds(1f);
		SaveTime();
		uiManager.coreUI.UpdateXPPerSec(entityManager.GetTotalSecondValue());
		if(gameStarted && tutorialManager.MainTutorialCompleted() && saveManager.GetSaveData("RateShown") == 0 && !IsInAnyMode()) {
			saveManager.SaveData("RateShown", 1);
			flurry.LogShowRatingPanel();
			EnterRateMode();
		}
		StartCoroutine(PerSecondIEnumerator());
	}

	void OnApplicationPause(bool paused) {
		if(paused) {
			SaveTime();
		} else {
			CalculateTimeOffline();
		}
	}

	void OnApplicationQuit() {
		SaveTime();
	}

	// Title and start

	public bool GameStarted() {
		return gameStarted;
	}

	public bool GameStarting() {
		return gameStarting;
	}

	/// <summary>
	/// A new game first plays the Start tutorial, whose completion calls this again. Then the screen
	/// fades out, door 1 is opened (the sign of a started save), the saved tutorial is restored and
	/// the camera comes to the first hero, or to the quest board during the quest tutorial.
	/// </summary>
	public void StartGame() {
		if(!tutorialManager.IsTutorialComplete(TutorialID.Start)) {
			tutorialManager.AssignActiveTutorialObject(TutorialID.Start);
			return;
		}
		if(gameStarted || gameStarting) {
			return;
		}
		gameStarting = true;
		uiManager.coreUI.FadeToBlack();
		uiManager.UpdatePanels();
		StartCoroutine(StartGameIEnumerator());
	}

	IEnumerator StartGameIEnumerator() {
		yield return new WaitForSeconds(2f);
		DoorEntity firstDoor = entityManager.GetDoorEntityByNumber(1);
		if(!firstDoor.IsEntityUnlocked()) {
			firstDoor.UnlockEntity();
		}
		gameStarted = true;
		gameStarting = false;
		tutorialManager.ReassignObject();
		entityManager.entityPosition = tutorialManager.IsaQuestTutorial() ? 2 : 1;
		entityManager.MoveToEntity();
		uiManager.coreUI.FadeToClear();
	}

	// Modes

	private void ModeChanged() {
		uiManager.UpdatePanels();
	}

	public bool IsInAnyMode() {
		return doorMode || levelUpMode || petMode || postUnlockMode || questMode || questSelectMode || resourceMode || shopMode || tutorialMode
			|| optionsMode || rateMode || playerMode || reputationMode || quickQuestMode || prestigeMode || empowerMode || resetMode
			|| defenderMode || battleMode || battleModeCoolDown || orcMode != 0;
	}

	public bool IsInDoorMode() {
		return doorMode;
	}

	public void EnterDoorMode() {
		doorMode = true;
		ModeChanged();
	}

	public void ExitDoorMode() {
		doorMode = false;
		ModeChanged();
	}

	public bool IsInLevelUpMode() {
		return levelUpMode;
	}

	public void EnterLevelUpMode() {
		levelUpMode = true;
		tutorialManager.ProgressSpecificTutorial(TutorialID.Levels);
		ModeChanged();
	}

	public void ExitLevelUpMode() {
		levelUpMode = false;
		empowerMode = false;
		ModeChanged();
	}

	public bool IsInEmpowerMode() {
		return empowerMode;
	}

	public void EnterEmpowerMode() {
		empowerMode = true;
		ModeChanged();
	}

	public void ExitEmpowerMode() {
		empowerMode = false;
		ModeChanged();
	}

	public bool IsInPetMode() {
		return petMode;
	}

	public void EnterPetMode() {
		petMode = true;
		ModeChanged();
	}

	public void ExitPetMode() {
		petMode = false;
		ModeChanged();
	}

	public bool IsInPostUnlockMode() {
		return postUnlockMode;
	}

	public void EnterPostUnlockMode() {
		postUnlockMode = true;
		ModeChanged();
	}

	public void ExitPostUnlockMode() {
		postUnlockMode = false;
		ModeChanged();
	}

	public bool IsInQuestMode() {
		return questMode;
	}

	public void EnterQuestMode() {
		questMode = true;
		tutorialManager.ProgressSpecificTutorial(TutorialID.Quests);
		ModeChanged();
	}

	public void ExitQuestMode() {
		questMode = false;
		questSelectMode = false;
		ModeChanged();
	}

	public bool IsInQuestSelectMode() {
		return questSelectMode;
	}

	public void EnterQuestSelectMode() {
		questSelectMode = true;
		ModeChanged();
	}

	public void ExitQuestSelectMode() {
		questSelectMode = false;
		ModeChanged();
	}

	public bool IsInResourceMode() {
		return resourceMode;
	}

	public void EnterResourceMode() {
		resourceMode = true;
		tutorialManager.ProgressSpecificTutorial(TutorialID.GoldMine);
		tutorialManager.ProgressSpecificTutorial(TutorialID.EnergyMine);
		ModeChanged();
	}

	public void ExitResourceMode() {
		resourceMode = false;
		ModeChanged();
	}

	public bool IsInShopMode() {
		return shopMode;
	}

	public void EnterShopMode() {
		shopMode = true;
		tutorialManager.ProgressSpecificTutorial(TutorialID.Shop);
		tutorialManager.ProgressSpecificTutorial(TutorialID.Gold);
		tutorialManager.ProgressSpecificTutorial(TutorialID.Potions);
		ModeChanged();
	}

	public void ExitShopMode() {
		shopMode = false;
		ModeChanged();
	}

	public bool IsInPrestigeMode() {
		return prestigeMode;
	}

	/// <summary>
	/// Entered from the prestige point as shop mode is from a shop point; the camera takes the
	/// prestige point's offset.
	/// </summary>
	public void EnterPrestigeMode() {
		prestigeMode = true;
		tutorialManager.ProgressSpecificTutorial(TutorialID.Drums);
		entityManager.MoveToEntity();
	}

	public void ExitPrestigeMode() {
		prestigeMode = false;
		uiManager.prestigeUI.ResetPrestigeUI();
		entityManager.MoveToEntity();
	}

	public bool IsInTutorialMode() {
		return tutorialMode;
	}

	public void EnterTutorialMode() {
		tutorialMode = true;
		ModeChanged();
	}

	public void ExitTutorialMode() {
		tutorialMode = false;
		ModeChanged();
	}

	public bool IsInOptionsMode() {
		return optionsMode;
	}

	public void EnterOptionsMode() {
		optionsMode = true;
		ModeChanged();
	}

	public void ExitOptionsMode() {
		optionsMode = false;
		ModeChanged();
	}

	public bool IsInRateMode() {
		return rateMode;
	}

	public void EnterRateMode() {
		rateMode = true;
		ModeChanged();
	}

	public void ExitRateMode() {
		rateMode = false;
		ModeChanged();
	}

	/// <summary>
	/// The rate prompt's rate button.
	/// </summary>
	public void RateGame() {
		flurry.LogClickedToRate();
		ExitRateMode();
	}

	public bool IsInPlayerMode() {
		return playerMode;
	}

	public void EnterPlayerMode() {
		playerMode = true;
		ModeChanged();
	}

	public void ExitPlayerMode() {
		playerMode = false;
		ModeChanged();
	}

	public bool IsInReputationMode() {
		return reputationMode;
	}

	public void EnterReputationMode() {
		reputationMode = true;
		ModeChanged();
	}

	public void ExitReputationMode() {
		reputationMode = false;
		ModeChanged();
	}

	/// <summary>
	/// The reputation panel's claim button.
	/// </summary>
	public void ClaimReputationBonus() {
		ReputationBonus bonus = GetActiveReputationBonus();
		if(bonus != null) {
			bonus.UnlockBonus();
			CalculateScore();
		}
		ModeChanged();
	}

	public bool IsInQuickQuestMode() {
		return quickQuestMode;
	}

	public void EnterQuickQuestMode() {
		quickQuestMode = true;
		ModeChanged();
	}

	public void ExitQuickQuestMode() {
		quickQuestMode = false;
		ModeChanged();
	}

	public bool IsInResetMode() {
		return resetMode;
	}

	public bool IsInDefenderMode() {
		return defenderMode;
	}

	public void EnterDefenderMode() {
		defenderMode = true;
		ModeChanged();
	}

	public void ExitDefenderMode() {
		defenderMode = false;
		ModeChanged();
	}

	public bool IsInBattleMode() {
		return battleMode;
	}

	public void EnterBattleMode() {
		battleMode = true;
		ModeChanged();
	}

	public void ExitBattleMode() {
		battleMode = false;
		ModeChanged();
	}

	public bool IsInBattleModeCoolDown() {
		return battleModeCoolDown;
	}

	public void EnterBattleModeCoolDown() {
		battleModeCoolDown = true;
		ModeChanged();
	}

	public void ExitBattleModeCoolDown() {
		battleModeCoolDown = false;
		ModeChanged();
	}

	/// <summary>
	/// 0 is none, 1 is OrcUI's main panel and 2 its secondary panel.
	/// </summary>
	public int IsInOrcMode() {
		return orcMode;
	}

	public void SetOrcMode(int newOrcMode) {
		orcMode = newOrcMode;
		ModeChanged();
	}

	public bool IsInvaded() {
		return defenderManager.IsInvaded();
	}

	// Crystals

	public void AddEnergy(int amount) {
		saveManager.SaveData("Energy", GetEnergy() + amount);
		if(updateEnergy != null) updateEnergy();
	}

	public int GetEnergy() {
		return saveManager.GetSaveData("Energy");
	}

	// Score

	public void CalculateScore() {
		score = entityManager.GetScore() + shopManager.GetScore() + GetReputationBonus(BonusType.Score);
		gameCenter.ReportScore((long)score);
	}

	public double GetScore() {
		return score;
	}

	// Reputation

	/// <summary>
	/// The sum of the unlocked heroes' main levels.
	/// </summary>
	public void CalculateReputation() {
		int newReputation = 0;
		for(int a = 0; a < entityManager.allEntities.Length; a++) {
			if(entityManager.allEntities[a].IsHeroEntity() && entityManager.allEntities[a].IsEntityUnlocked()) {
				newReputation += entityManager.allEntities[a].GetMainLevel();
			}
		}
		reputation = newReputation;
	}

	public int GetReputation() {
		return reputation;
	}

	public ReputationBonus GetActiveReputationBonus() {
		for(int a = 0; a < reputationBonuses.Length; a++) {
			if(!reputationBonuses[a].IsBonusUnlocked()) {
				return reputationBonuses[a];
			}
		}
		return null;
	}

	/// <summary>
	/// A bonus in the units that the panels show: a reputationAmount of 0.05 is 5 (percent) for the
	/// percentage kinds, while the flat kinds (score, crystals, mine seconds) stay as they are.
	/// </summary>
	public double GetReputationAmount(ReputationBonus bonus) {
		if(levelManager.IsPercentageBonus(bonus.reputationBonus)) {
			return bonus.reputationAmount * 100;
		}
		return bonus.reputationAmount;
	}

	public double GetReputationBonus(BonusType bonusType) {
		double amount = 0;
		for(int a = 0; a < reputationBonuses.Length; a++) {
			if(reputationBonuses[a].reputationBonus == bonusType && reputationBonuses[a].IsBonusUnlocked()) {
				amount += GetReputationAmount(reputationBonuses[a]);
			}
		}
		return amount;
	}

	// Prestige

	/// <summary>
	/// Starts the run again: heroes, mines, quests and the shop items flagged reset go back to the
	/// start, gold goes to zero and the prestige level rises. Crystals, tutorials and items not
	/// flagged reset are kept, and entities unlocked before are free to unlock again.
	/// </summary>
	public void Reset() {
		resetMode = true;
		prestigeMode = false;
		uiManager.prestigeUI.ResetPrestigeUI();
		uiManager.coreUI.FadeToBlack();

		entityManager.Reset();
		shopManager.ResetShopItems();
		levelManager.AddGold(levelManager.GetGold() * -1);
		entityManager.GetDoorEntityByNumber(1).UnlockEntity();

		saveManager.SaveData("PrestigeLevel", saveManager.GetSaveData("PrestigeLevel") + 1);
		flurry.LogPrestige(GetPrestigeLevel());

		CalculateReputation();
		CalculateScore();
		ModeChanged();
		StartCoroutine(ResetIEnumerator());
	}

	IEnumerator ResetIEnumerator() {
		yield return new WaitForSeconds(2f);
		resetMode = false;
		entityManager.entityPosition = 1;
		entityManager.MoveToEntity();
		uiManager.coreUI.FadeToClear();
	}

	public int GetPrestigeLevel() {
		return saveManager.GetSaveData("PrestigeLevel") + 1;
	}

	// Gold packs and rewards grow with the gold per tap of the heroes unlocked so far.

	public double GetGoldPackSmall() {
		return entityManager.GetBaseGoldPerTap(0) * 100;
	}

	public double GetGoldPackMedium() {
		return entityManager.GetBaseGoldPerTap(0) * 500;
	}

	public double GetGoldPackLarge() {
		return entityManager.GetBaseGoldPerTap(0) * 2000;
	}

	public double GetOrcGoldReward() {
		return entityManager.GetBaseGoldPerTap(0) * 250;
	}

	// Purchases

	public bool IsGoldDoubled() {
		return saveManager.GetSaveData("GoldDoubled") == 1;
	}

	public void SetGoldDoubled() {
		saveManager.SaveData("GoldDoubled", 1);
	}

	public bool IsXPDoubled() {
		return saveManager.GetSaveData("XPDoubled") == 1;
	}

	public void SetXPDoubled() {
		saveManager.SaveData("XPDoubled", 1);
	}

	public bool AdvertsRemoved() {
		return saveManager.GetSaveData("AdvertsRemoved") == 1;
	}

	public void RemoveAdverts() {
		saveManager.SaveData("AdvertsRemoved", 1);
	}

	// Offline time

	private void SaveTime() {
		saveManager.SaveDataString("LastTime", DateTime.UtcNow.ToBinary().ToString());
	}

	/// <summary>
	/// Hands the seconds since the time last saved to the entities, then saves the time anew.
	/// </summary>
	public void CalculateTimeOffline() {
		string lastTime = saveManager.GetSaveDataString("LastTime");
		if(lastTime != string.Empty) {
			double seconds = (DateTime.UtcNow - DateTime.FromBinary(Convert.ToInt64(lastTime))).TotalSeconds;
			if(seconds > 0) {
				entityManager.UpdateOfflineTime(seconds);
			}
		}
		SaveTime();
	}

	/// <summary>
	/// A duration as the panels show it: "1h 05m 09s", "5m 09s" or "9s".
	/// </summary>
	public string ConvertIntToTime(int seconds) {
		int hours = seconds / 3600;
		int minutes = (seconds % 3600) / 60;
		int rest = seconds % 60;
		if(hours > 0) {
			return hours + "h " + minutes.ToString("00") + "m " + rest.ToString("00") + "s";
		}
		if(minutes > 0) {
			return minutes + "m " + rest.ToString("00") + "s";
		}
		return rest + "s";
	}
}
