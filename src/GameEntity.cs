using UnityEngine;

/// <summary>
/// Base of every entity along the street. Unlock, speech and visit state live in the save manager
/// under the entityID's enum name, so a prefab in EntityManager.allEntities and its spawned copy
/// read the same state.
/// </summary>
public class GameEntity : GameClass {

	public EntityID entityID;
	public string entityName;
	public string entityDesc;
	public double cost;
	public bool costsEnergy;
	public bool battleEntity;
	public bool tappable;
	public bool unlockAtStart;
	public BonusType bonusType;
	public double[] bonusAmount;
	public string[] speech;

	public Vector3 mainOffset;
	public Vector3 positionOffset;
	public Vector3 entityRotation;
	public Vector3 cameraRotation;
	public Vector3 cameraOffset;

	public Transform holder;
	public Animator activeAnimator;

	public AudioClip selectionSound;
	public AudioClip animationSound;

	/// <summary>
	/// Pays GetCost in crystals or gold, as costsEnergy says, then stores the unlock. An entity
	/// unlocked by battle pays nothing: winning its battle is what calls this.
	/// </summary>
	public virtual void UnlockEntity() {
		if(CanAfford()) {
			if(!IsEntityUnlockedByBattle()) {
				if(costsEnergy) {
					GetGameManager().AddEnergy((int)GetCost() * -1);
				} else {
					GetLevelManager().AddGold(GetCost() * -1);
				}
			}

			GetSaveManager().SaveData(EntityID.GetName(typeof(EntityID), entityID), 1);
			PlayAnimationSound();

			if(IsHeroEntity()) {
				GetGameManager().CalculateReputation();
				GetTutorialManager().ProgressSpecificTutorial(TutorialID.Unlock);
				if(GetTutorialManager().IsaWizardTutorial()) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Unlock2);
				} else if(GetTutorialManager().IsaDemonTutorial()) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Unlock3);
				}
			}

			GetFlurryManager().LogUnlocked(entityName);

			GetGameManager().CalculateScore();
		}
	}

	public bool IsEntityUnlocked() {
		if(GetSaveManager().GetSaveData(EntityID.GetName(typeof(EntityID), entityID)) == 1) {
			return true;
		}
		return false;
	}

	public bool IsEntityUnlockedByBattle() {
		return battleEntity;
	}

	/// <summary>
	/// An entity that was unlocked before a prestige reset is free to unlock again.
	/// </summary>
	public bool IsPermUnlocked() {
		if(GetSaveManager().GetSaveData("PermUnlocked" + entityID) == 1) {
			return true;
		}
		return false;
	}

	public double GetCost() {
		if(IsPermUnlocked()) {
			return 0;
		}
		return cost;
	}

	public bool CanAfford() {
		if(IsEntityUnlockedByBattle()) {
			return true;
		}
		// A door opens only once as many heroes are hired as its panel asks for.
		if(IsDoorEntity() && GetEntityManager().GetUnlockedHeroCount() < GetDoorEntity().heroNumber) {
			return false;
		}
		if(costsEnergy) {
			return GetGameManager().GetEnergy() >= (int)GetCost();
		}
		return GetLevelManager().GetGold() >= GetCost();
	}

	public virtual double GetBonusAmount() {
		if(bonusAmount.Length > 0) {
			return bonusAmount[0];
		}
		return 0;
	}

	public virtual void TimeOffline(double timeOffline) {
	}

	public virtual void TapEntity() {
	}

	/// <summary>
	/// Locks the entity again for the new run, remembering that it was unlocked so that it is free
	/// the next time. Speech and visits are kept.
	/// </summary>
	public virtual void OnReset() {
		if(IsEntityUnlocked() && !unlockAtStart) {
			GetSaveManager().SaveData("PermUnlocked" + entityID, 1);
			GetSaveManager().SaveData(EntityID.GetName(typeof(EntityID), entityID), 0);
		}
		GetSaveManager().SaveData("MainLVL" + entityID, 0);
	}

	/// <summary>
	/// Stored zero-based and read plus one, so SetMainLevel(GetMainLevel()) advances it by one.
	/// </summary>
	public virtual void SetMainLevel(int level) {
		GetSaveManager().SaveData("MainLVL" + entityID, level);
	}

	public virtual int GetMainLevel() {
		return GetSaveManager().GetSaveData("MainLVL" + entityID) + 1;
	}

	public virtual double GetLevelUpCost(int level) {
		return 0;
	}

	public virtual void LevelUp() {
	}

	public virtual bool CanLevelUp() {
		return false;
	}

	public virtual string GetEntityText() {
		return string.Empty;
	}

	// Speech

	public bool HasEntityBeenSpokenWith() {
		if(speech.Length == 0 || GetSaveManager().GetSaveData("Spoken" + entityID) == 1) {
			return true;
		}
		return false;
	}

	public string GetActiveSpeech() {
		return speech[GetSaveManager().GetSaveData("Speech" + entityID)];
	}

	/// <summary>
	/// Moves on to the next line. After the last one the entity has been spoken with.
	/// </summary>
	public void IncreaseSpeechProgress() {
		if(HasEntityBeenSpokenWith()) {
			return;
		}
		int progress = GetSaveManager().GetSaveData("Speech" + entityID) + 1;
		GetSaveManager().SaveData("Speech" + entityID, progress);
		if(progress >= speech.Length) {
			GetSaveManager().SaveData("Spoken" + entityID, 1);
			GetTutorialManager().ProgressSpecificTutorial(TutorialID.Speak);
		}
	}

	public void SetVisit() {
		GetSaveManager().SaveData("Visited" + entityID, 1);
	}

	public bool HasVisited() {
		if(GetSaveManager().GetSaveData("Visited" + entityID) == 1) {
			return true;
		}
		return false;
	}

	// Sounds

	public void PlayAnimationSound() {
		GetSoundManager().PlaySoundSpecific(GetSoundManager().mainSoundAudioSource, animationSound);
	}

	public void PlaySelectionSound() {
		GetSoundManager().PlaySoundSpecific(GetSoundManager().mainSoundAudioSource, selectionSound);
	}

	// Values

	public int GetEntityID() {
		return (int)entityID;
	}

	/// <summary>
	/// The same rule as ShopEntity.GetModifier: level 1 or less gives 1, and each level above
	/// multiplies by newModifier.
	/// </summary>
	public double GetModifier(int numberToCheck, float newModifier) {
		double newNumber = 1;
		for(int i = 1; i < numberToCheck; i++) {
			newNumber *= newModifier;
		}
		return newNumber;
	}

	public Vector3 GetCameraOffset() {
		return cameraOffset;
	}

	public double GetPerSecAmount() {
		if(IsHeroEntity() && IsEntityUnlocked() && !GetHeroEntity().IsHeroOnQuest()) {
			return GetHeroEntity().XpPerSec();
		}
		return 0;
	}

	public double GetTapAmount() {
		if(IsHeroEntity() && IsEntityUnlocked()) {
			HeroEntity hero = GetHeroEntity();
			return (20 + (hero.heroNumber * 2)) * GetModifier(hero.GetTapLevel(), 1.35f + (0.03f * hero.heroNumber));
		}
		return 0;
	}

	public string GetEntityName() {
		return entityName;
	}

	public string GetEntityDesc() {
		return entityDesc;
	}

	public string GetBonusText() {
		return GetLevelManager().GetBonusText(bonusType, GetBonusAmount());
	}

	// Kinds

	public bool IsDoorEntity() {
		return GetDoorEntity() != null;
	}

	public DoorEntity GetDoorEntity() {
		return GetComponent<DoorEntity>();
	}

	public bool IsHeroEntity() {
		return GetHeroEntity() != null;
	}

	public HeroEntity GetHeroEntity() {
		return GetComponent<HeroEntity>();
	}

	public bool IsPetEntity() {
		return GetPetEntity() != null;
	}

	public PetEntity GetPetEntity() {
		return GetComponent<PetEntity>();
	}

	public bool IsPrestigePointEntity() {
		return GetPrestigePointEntity() != null;
	}

	public PrestigePointEntity GetPrestigePointEntity() {
		return GetComponent<PrestigePointEntity>();
	}

	public bool IsQuestPointEntity() {
		return GetQuestPointEntity() != null;
	}

	public QuestPointEntity GetQuestPointEntity() {
		return GetComponent<QuestPointEntity>();
	}

	public bool IsResourcePointEntity() {
		return GetResourcePointEntity() != null;
	}

	public ResourcePointEntity GetResourcePointEntity() {
		return GetComponent<ResourcePointEntity>();
	}

	public bool IsShopPointEntity() {
		return GetShopPointEntity() != null;
	}

	public ShopPointEntity GetShopPointEntity() {
		return GetComponent<ShopPointEntity>();
	}

	public bool IsTipEntity() {
		return GetTipPointEntity() != null;
	}

	public TipPointEntity GetTipPointEntity() {
		return GetComponent<TipPointEntity>();
	}
}
