/*
 * Keeps the runtime copies of every game entity in one list and lets the player step left and
 * right through them, moving the camera and refreshing the UI panels after each step.
 * InitializeManager builds activeEntities in the same order as allEntities, so an index can read
 * either array. Most other methods rely on that, and on entityPosition being the index of the
 * current entity. Button handlers act on the current entity and change game modes through the game
 * manager. A coroutine repeats steps while a move button is held and speeds up slightly with each
 * repeat. Quest-slot helpers build and browse a list of heroes that can be placed on a quest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntityManager : GameClass {
	
	/// <summary>
	/// Templates that are cloned at start; clone a sits at index a of activeEntities.
	/// </summary>
	public GameEntity[] allEntities;

	public List<GameEntity> activeEntities = new List<GameEntity>();

	public DoorEntity[] doors;
	public QuestPointEntity[] questPoints;
	public Camera questEntitySelectCamera;

	/// <summary>
	/// Index into activeEntities of the entity the camera is on.
	/// </summary>
	public int entityPosition;

	/// <summary>
	/// True while a move button is held; several checks clear it to stop the repeat.
	/// </summary>
	bool moving = false;
	int movingModifier = 0;

	/// <summary>
	/// Length of one step in seconds. Each step waits half of it before the sound and half after.
	/// </summary>
	float timeToMove;

	public List<HeroEntity> availableHeroes = new List<HeroEntity>();

	public List<Transform> availableHeroIcons = new List<Transform>();

	/// <summary>
	/// Index into availableHeroes; the select camera sits at this index times 20 on x.
	/// </summary>
	public int entityQuestSelectPosition;

	public double[] goldPerTap;

	public Material shadowTexture;


	public delegate void UpdateWizard(int entityID);
	public event UpdateWizard updateWizard;

	public delegate void UpdateDoor();
	public event UpdateDoor updateDoor;


	/// <summary>
	/// False for the first half of a step, so presses during that time are ignored.
	/// </summary>
	bool canMove = true;


	/// <summary>
	/// A quest's XP is three times its per-second rate over its length, e.g. 600 × 2 × 3 = 3600.
	/// </summary>
	public double GetQuestXPReward(double questTime, double xpPerSec) {
		return questTime * xpPerSec * 3;
	}


	public void UpdateOfflineTime(double offlineTime) {
		for(int a = 0; a < activeEntities.Count; a++) {
			activeEntities[a].TimeOffline(offlineTime);
		}
	}

	/// <summary>
	/// Sums bonuses only from unlocked entities whose bonus type matches; gives 0 when none match.
	/// </summary>
	public double GetBonus(BonusType bonusType) {
		double amount = 0;
		
		for(int a = 0; a < allEntities.Length; a++) {
			if(allEntities[a].bonusType == bonusType) {
				if(allEntities[a].IsEntityUnlocked()) {
					amount += allEntities[a].GetBonusAmount();
				}
			}
		}	
		return amount;
	}


	/// <summary>
	/// For example, an unlocked hero with tap level 5, per-sec level 4, main level 10 and prestige
	/// 1 scores 10 + 8 + 100 + 3000 = 3118. An unlocked resource point at level 2 adds 6000.
	/// </summary>
	public double GetScore() {
		double score = 0;

		for(int a = 0; a < allEntities.Length; a++) {
			if(allEntities[a].IsHeroEntity()) {
				if(allEntities[a].IsEntityUnlocked()) {
					score += (allEntities[a].GetHeroEntity().GetTapLevel() * 2);
					score += (allEntities[a].GetHeroEntity().GetPerSecLevel() * 2);
					score += (allEntities[a].GetMainLevel() * 10);
					score += (allEntities[a].GetHeroEntity().GetHeroPrestige() * 3000);
				}
			}
			if(allEntities[a].IsResourcePointEntity()) {
				if(allEntities[a].IsEntityUnlocked()) {
					score += (allEntities[a].GetResourcePointEntity().GetMainLevel() * 3000);
				}
			}
		}

		return score;
	}

	public void GetNextTip() {
		if(GetActiveEntity().IsTipEntity()) {
			GetActiveEntity().PlaySelectionSound();
				GetActiveEntity().GetTipPointEntity().GetNextTip();
		}
	}


	/// <summary>
	/// The same number indexes both doors and questPoints. The method returns early unless that
	/// door is unlocked and the quest has been visited. If no active entity matches, entityPosition
	/// is left unchanged.
	/// </summary>
	public void MoveDirectlyToQuest(int questNumber) {
		QuestPointEntity questEntity = GetQuestPointEntityByNumber(questNumber);
		DoorEntity doorEntity = GetDoorEntityByNumber(questNumber);

		if(!doorEntity.IsEntityUnlocked()) return;
		if(!questEntity.HasVisited()) return;

		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].entityID == questEntity.entityID) entityPosition = a;
		}
		
		// Snaps the camera holder to the target at once; MoveToEntity below then moves the camera
		// again with any mode offset.
		GetCameraManager().cameraHolder.transform.position = new Vector3(GetActiveEntity().transform.position.x, 0, GetActiveEntity().transform.position.z) + GetActiveEntity().GetCameraOffset();
		GetCameraManager().transform.eulerAngles = GetActiveEntity().cameraRotation;
		GetGameManager().ExitQuickQuestMode();
		MoveToEntity();
		ShowWizards();
		

    }


	/// <summary>
	/// Jumps straight to an unlocked door in the same way as MoveDirectlyToQuest, but leaves door
	/// mode instead of quick-quest mode.
	/// </summary>
	public void MoveDirectlyToDoor(int doorNumber) {
		DoorEntity doorEntity = GetDoorEntityByNumber(doorNumber);
		if(!doorEntity.IsEntityUnlocked()) return;

		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].entityID == doorEntity.entityID) entityPosition = a;
		}

		GetCameraManager().cameraHolder.transform.position = new Vector3(GetActiveEntity().transform.position.x, 0, GetActiveEntity().transform.position.z) + GetActiveEntity().GetCameraOffset();
		GetCameraManager().transform.eulerAngles = GetActiveEntity().cameraRotation;	

		GetGameManager().ExitDoorMode();
		
		MoveToEntity();

		ShowWizards();
		
		
    }

	public DoorEntity GetDoorEntityByNumber(int number) {
		return doors[number];
	}

	public QuestPointEntity GetQuestPointEntityByNumber(int number) {
		return questPoints[number];
	}

	/// <summary>
	/// The table is indexed by unlocked hero count plus modifier, e.g. 3 heroes with modifier 1
	/// read goldPerTap[4]. With no heroes the result is 0 whatever the modifier.
	/// </summary>
	public double GetBaseGoldPerTap(int modifier) {
		if(GetUnlockedHeroCount() == 0) {
			return 0;
		} else {
			return goldPerTap[GetUnlockedHeroCount() + modifier];
		}
   	}

	public void CollectResources() {
		if(GetActiveEntity().IsResourcePointEntity()) {
			GetActiveEntity().GetResourcePointEntity().CollectResource();
		}
	}

	/// <summary>
	/// The first press at position 0 starts the game. After that, an unlocked hero opens level-up
	/// and an unlocked door opens door mode. A locked battle entity starts a battle unless one is
	/// running, and any other locked entity is asked to unlock.
	/// </summary>
	public void MainButton() {

		if(GetEntityManager().entityPosition == 0 && !GetGameManager().GameStarted()) {
			GetGameManager().StartGame();
		} else {
			if(GetActiveEntity().IsEntityUnlocked()) {
				if(GetActiveEntity().IsHeroEntity()) {
					GetGameManager().EnterLevelUpMode();
					GetUIManager().UpdatePanels();
				}

				if(GetActiveEntity().IsDoorEntity()) {
					GetGameManager().EnterDoorMode();
				}
				
			} else {
				if(GetActiveEntity().battleEntity) {
					if(!GetGameManager().IsInBattleMode()) {
						GetLevelManager().EnterBattleMode();
					}
				} else {
					GetActiveEntity().UnlockEntity();
					// Unlock state is checked again after the call, because the call may leave the
					// entity locked.
					if(GetActiveEntity().IsEntityUnlocked() && GetActiveEntity().IsHeroEntity()) {
						GetGameManager().EnterPostUnlockMode();
					}
					GetUIManager().UpdatePanels();
				}
			}
		}
	}

	public void PrestigeHero() {
		GetActiveEntity().GetHeroEntity().PrestigeHero();
		// Back to the level-up panel, which shows the new cap and power.
		GetGameManager().ExitEmpowerMode();
	}

	public int GetUnlockedHeroCount() {
		int unlocked = 0;
		for(int a = 0; a < allEntities.Length; a++) {
			if(allEntities[a].IsEntityUnlocked()) {
				if(allEntities[a].IsHeroEntity()) {
					unlocked++;
				}
			}
		}
		return unlocked;
	}

	/// <summary>
	/// Adds exactly the cost of the next level to the active hero.
	/// </summary>
	public void GiveExperience() {
		GetActiveEntity().GetHeroEntity().AddXP(GetActiveEntity().GetHeroEntity().GetLevelUpCost(GetActiveEntity().GetHeroEntity().GetMainLevel() + 1));
	}

	public void ReduceQuestTime() {
		GetActiveEntity().GetQuestPointEntity().ReduceQuestTime(3600);
	}

	public void ResetQuest() {
		GetActiveEntity().GetQuestPointEntity().ResetQuest(false);
	}


	/// <summary>
	/// Linear search by numeric ID over the templates; returns null when no ID matches.
	/// </summary>
	public GameEntity FindEntityByID(int entityID) {
		for(int a = 0; a < allEntities.Length; a++) {
			if((int)allEntities[a].entityID == entityID) {
				return allEntities[a];
			}
		}
		return null;
	}

	public GameEntity FindEntityByID(EntityID entityID) {
		return FindEntityByID((int)entityID);
	}


	/// <summary>
	/// Lists the hero now in slot heroNo first. Selection mode is entered, and the slot remembered,
	/// only when at least one hero is listed.
	/// </summary>
	public void OpenSelectHeroForQuest(int heroNo) {

		HeroEntity slotHeroEntity = null;

		if(FindEntityByID(GetActiveEntity().GetQuestPointEntity().GetQuestHero(heroNo)) != null) {
			slotHeroEntity = FindEntityByID(GetActiveEntity().GetQuestPointEntity().GetQuestHero(heroNo)).GetHeroEntity();
		}

		GenerateAvailableHeroList(slotHeroEntity);
		if(GetAvailableHeroCount() != 0) {
			GetGameManager().EnterQuestSelectMode();
			GetActiveEntity().GetQuestPointEntity().SetHeroNo(heroNo);
		}
		GetUIManager().UpdatePanels();
	}

	public void SelectHeroForQuest() {
		// Choosing the hero already in the slot clears the slot, so selection works as a toggle.
		if((int)GetSelectedHero().entityID == GetActiveEntity().GetQuestPointEntity().GetQuestHero(GetActiveEntity().GetQuestPointEntity().GetHeroNo())) {
			GetActiveEntity().GetQuestPointEntity().SetHeroToQuest(null);
		} else {
			GetActiveEntity().GetQuestPointEntity().SetHeroToQuest(availableHeroes[entityQuestSelectPosition]);
		}
		// Until the QuestsPost tutorial is complete, this also leaves quest mode and points the
		// tutorial at QuestsPost.
		if(!GetTutorialManager().IsTutorialComplete(TutorialID.QuestsPost)) {
			GetGameManager().ExitQuestSelectMode();
			GetEntityManager().ExitQuestMode();
			GetTutorialManager().AssignActiveTutorialObject(TutorialID.QuestsPost);
		}
		GetGameManager().ExitQuestSelectMode();
		GetUIManager().UpdatePanels();
	}

	public int GetAvailableHeroCount() {
		return availableHeroes.Count;
	}

	public HeroEntity GetSelectedHero() {
		return availableHeroes[entityQuestSelectPosition];
	}

	
	/// <summary>
	/// Wraps at both ends: a positive step from the last hero goes to 0, and a negative step from 0
	/// goes to the last hero.
	/// </summary>
	public void CycleThroughAvailableHeroes(int movingModifier) {


		if(movingModifier > 0) {
			if(entityQuestSelectPosition < availableHeroes.Count - 1) {
				entityQuestSelectPosition += movingModifier;
			} else {
				entityQuestSelectPosition = 0;
			}
		} else {
			if(entityQuestSelectPosition > 0) {
				entityQuestSelectPosition += movingModifier;
			} else {
				entityQuestSelectPosition = availableHeroes.Count - 1;
			}
		}

		// Icons are laid out 20 units apart on x, so this frames the selected icon.
		questEntitySelectCamera.transform.position = new Vector3(entityQuestSelectPosition * 20, questEntitySelectCamera.transform.position.y, questEntitySelectCamera.transform.position.z);

		
		GetUIManager().UpdatePanels();
	}


	
	/// <summary>
	/// Checks slots 1 to 3 of each quest point that is in progress or completed. Quest points that
	/// are idle don't count.
	/// </summary>
	public bool IsHeroInAQuest(HeroEntity heroEntityToCheck) {
		for(int a = 0; a < allEntities.Length; a++) {
			if(allEntities[a].IsQuestPointEntity()) {
				if(allEntities[a].GetQuestPointEntity().IsQuestInProgress() || allEntities[a].GetQuestPointEntity().IsQuestCompleted()) {
				
					if(allEntities[a].GetQuestPointEntity().GetQuestHero(1) == (int)heroEntityToCheck.entityID) return true;
					if(allEntities[a].GetQuestPointEntity().GetQuestHero(2) == (int)heroEntityToCheck.entityID) return true;
					if(allEntities[a].GetQuestPointEntity().GetQuestHero(3) == (int)heroEntityToCheck.entityID) return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sets any slot holding this hero to 0, but only on unlocked quest points whose quest is
	/// neither running nor completed.
	/// </summary>
	public void RemoveHeroFromOtherQuestPoints(HeroEntity heroToCheck) {
		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].IsQuestPointEntity()) {
				if(allEntities[a].IsEntityUnlocked()) {
					if(allEntities[a].GetQuestPointEntity().IsQuestInProgress() == false && allEntities[a].GetQuestPointEntity().IsQuestCompleted() == false) {
						if(allEntities[a].GetQuestPointEntity().GetQuestHero(1) == (int)heroToCheck.entityID) allEntities[a].GetQuestPointEntity().SetHeroByNumber(1, 0);
						if(allEntities[a].GetQuestPointEntity().GetQuestHero(2) == (int)heroToCheck.entityID) allEntities[a].GetQuestPointEntity().SetHeroByNumber(2, 0);
						if(allEntities[a].GetQuestPointEntity().GetQuestHero(3) == (int)heroToCheck.entityID) allEntities[a].GetQuestPointEntity().SetHeroByNumber(3, 0);
					}
				}
			}
		}
	}


	/// <summary>
	/// Heroes that are on a quest get shadowTexture; all other heroes are reset.
	/// </summary>
	public void UpdateHeroesOnQuests() {
		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].IsHeroEntity()) {
				if(IsHeroInAQuest(allEntities[a].GetHeroEntity())) {
					activeEntities[a].GetHeroEntity().SetHeroOnQuest(shadowTexture);
				} else {
					activeEntities[a].GetHeroEntity().SetHeroOffQuest();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch each time. It resets the selection to 0, destroys the
	/// previous icons, adds the slot's current hero first and then every other unlocked hero.
	/// </summary>
	public void GenerateAvailableHeroList(HeroEntity entityInSlot) {
		entityQuestSelectPosition = 0;

		questEntitySelectCamera.transform.position = new Vector3(entityQuestSelectPosition * 20, questEntitySelectCamera.transform.position.y, questEntitySelectCamera.transform.position.z);
		
		availableHeroes.Clear();
		
		for(int a = 0; a < availableHeroIcons.Count; a++) {
			Destroy(availableHeroIcons[a].gameObject);
		}
		
		availableHeroIcons.Clear();


		if(entityInSlot != null) availableHeroes.Add(entityInSlot);

		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].IsHeroEntity()) {
				if(allEntities[a].IsEntityUnlocked()) {
					if(entityInSlot != null) {
						if(allEntities[a].entityID != entityInSlot.entityID) {
							availableHeroes.Add(activeEntities[a].GetHeroEntity());
						}
					} else {
						availableHeroes.Add(activeEntities[a].GetHeroEntity());
					}
				}
			}
		}
		
		float widthOffset = 0;
		for(int a = 0; a < availableHeroes.Count; a++) {
			// Clones are placed at y -500, away from the main scene, one every 20 units on x.
			GameObject newGO = Instantiate(availableHeroes[a].gameObject, new Vector3(widthOffset, -500, 0), Quaternion.identity);
			// Removing the GameEntity component leaves the clone as a display-only model.
			Destroy(newGO.GetComponent<GameEntity>());
			widthOffset += 20;
			availableHeroIcons.Add(newGO.transform);	
			newGO.transform.localRotation = Quaternion.identity;
		}
		
		
	}

	public void LevelUpHeroSkill(int skillNo) {
		if(GetActiveEntity().GetHeroEntity().CanLevelUp()) {
			GetActiveEntity().GetHeroEntity().LevelUpSkill(skillNo);
			GetUIManager().UpdatePanels();
		}
	}

	public void SpeakWithActiveEntity() {
		GetActiveEntity().IncreaseSpeechProgress();
		GetUIManager().UpdatePanels();
	}

	public double GetTotalSecondValue() {
		double perSecAmount = 0;

		for(int a = 0; a < activeEntities.Count; a++) {
			perSecAmount += activeEntities[a].GetPerSecAmount();
		}

		return perSecAmount;
	}

	/// <summary>
	/// Returns the largest tap amount, or 0 when the list is empty or no amount is above 0.
	/// </summary>
	public double GetHighestTapValue() {
		double tapAmount = 0;

		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].GetTapAmount() > tapAmount) {
				tapAmount = activeEntities[a].GetTapAmount();
			}
		}

		return tapAmount;
	}

	public double TotalLevels() {
		double amount = 0;
		for(int a = 0; a < activeEntities.Count; a++) {
			amount += activeEntities[a].GetMainLevel();
		}
		return amount;
	}

	public void Tap() {
		if(GetActiveEntity() != null) {
			GetActiveEntity().TapEntity();
		}
	}


	public GameEntity GetActiveEntityForGameClass() {
		return activeEntities[entityPosition];
	}

	public void StartQuest() {
		if(GetActiveEntity().IsQuestPointEntity()) {
			GetActiveEntity().GetQuestPointEntity().StartQuest();
		}
	}

	/// <summary>
	/// Steps by movingModifier only if the result stays inside the list; at either end the position
	/// stays put. With a modifier of 0 nothing moves, which lets Start use this just to show the
	/// current entity.
	/// </summary>
	public void SwitchEntity() {
		if(movingModifier > 0) {
			if(entityPosition < activeEntities.Count - 1) {
				entityPosition += movingModifier;
			}
		} else {
			if(entityPosition > 0) {
				entityPosition += movingModifier;
			}
		}

		// Auto-repeat stops at the first entity and at any entity that hasn't been spoken with
		// yet.
		if(entityPosition == 0) moving = false;
		if(!activeEntities[entityPosition].HasEntityBeenSpokenWith()) moving = false;

		MoveToEntity();
		ShowWizards();
	}

	public void ShowWizards() {
		// Raised with the new entity's ID after every move. Nothing happens when there are no
		// subscribers.
		if(updateWizard != null) updateWizard((int)GetActiveEntity().entityID);
	}

	/// <summary>
	/// Takes one step at once and then starts the repeat coroutine. Any coroutine already running
	/// is stopped first, so only one chain runs.
	/// </summary>
	public void MoveButtonDown(int modifier) {
		if(canMove) {
			GetSoundManager().PlayButtonSound();
			moving = true;
			movingModifier = modifier;
			timeToMove = 0.75f;
			StopCoroutine("MoveEntityIEnumerator");
			SwitchEntity();
			StartCoroutine("MoveEntityIEnumerator");
		}
	}

	public void MoveButtonUp() {
		moving = false;
	}

	/// <summary>
	/// Each pass blocks input for half a step, plays the selection sound (not for heroes on a
	/// quest), and waits the other half. timeToMove then drops by 1% while it is above 0.6, e.g.
	/// 0.75 falls below 0.6 after 23 repeats. The coroutine restarts itself while moving stays
	/// true.
	/// </summary>
	IEnumerator MoveEntityIEnumerator() {
		canMove = false;
		yield return new WaitForSeconds(timeToMove / 2);
		canMove = true;
		if(GetActiveEntity().IsHeroEntity()) {
			if(!GetActiveEntity().GetHeroEntity().IsHeroOnQuest()) GetActiveEntity().PlaySelectionSound();
		} else {
			GetActiveEntity().PlaySelectionSound();
		}
		yield return new WaitForSeconds(timeToMove / 2);

		if(timeToMove > 0.6f) {
			timeToMove *= 0.99f;
		}

		GetActiveEntity().SetVisit();

		// Repeat stops at a locked door.
		if(GetActiveEntity().IsDoorEntity() && !GetActiveEntity().IsEntityUnlocked()) moving = false;


		// During the main tutorial, these checks stop repeated moves in one direction unless the
		// player is at the position that tutorial stage expects.
		if(!GetTutorialManager().MainTutorialCompleted()) {
			if(GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost) && !GetTutorialManager().IsTutorialComplete(TutorialID.Unlock3)) {
				if(GetEntityManager().entityPosition != 3) {
					if(movingModifier < 0) moving = false;
				}
			}
			if(GetTutorialManager().IsTutorialComplete(TutorialID.Train) == true && !GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost)) {
				if(GetEntityManager().entityPosition != 2) {
					if(movingModifier < 0) moving = false;
				}
			}

			if(GetTutorialManager().IsTutorialComplete(TutorialID.Train) == true) {
				if(GetEntityManager().entityPosition != 1) {
					if(movingModifier > 0) moving = false;
				}
			}

		}



		if(moving) {
			SwitchEntity();
			StartCoroutine("MoveEntityIEnumerator");
		}

	}


	public void EnterResourceMode() {
		GetGameManager().EnterResourceMode();
		MoveToEntity();
	}

	public void ExitResourceMode() {
		GetGameManager().ExitResourceMode();
		MoveToEntity();
	}

	public void EnterShopMode() {
		GetGameManager().EnterShopMode();
		MoveToEntity();
	}


	public void ExitShopMode() {
		GetGameManager().ExitShopMode();
		MoveToEntity();
	}


	public void EnterQuestMode() {
		GetGameManager().EnterQuestMode();
		MoveToEntity();
	}


	public void ExitQuestMode() {
		GetGameManager().ExitQuestMode();
		MoveToEntity();
	}

	public void EnterPetMode() {
		GetGameManager().EnterPetMode();
		MoveToEntity();
	}

	public void ExitPetMode() {
		GetGameManager().ExitPetMode();
		MoveToEntity();
	}

	/// <summary>
	/// Recomputes the camera target for the current entity. A mode-specific offset is added only
	/// when the entity type matches the current mode. Temp XP is reset and tutorials are checked on
	/// every move.
	/// </summary>
	public void MoveToEntity() {
		Vector3 extraOffset = new Vector3(0, 0, 0);

		// Reaching the last index stops auto-repeat.
		if(entityPosition == allEntities.Length - 1) moving = false;

		GetLevelManager().ResetTempXP();


		if(GetActiveEntity().IsQuestPointEntity()) {
			if(GetGameManager().IsInQuestMode()) {
				extraOffset = GetActiveEntity().GetComponent<QuestPointEntity>().questCameraOffset;
			}
		}

		if(GetActiveEntity().IsShopPointEntity()) {
			if(GetGameManager().IsInShopMode()) {
				extraOffset = GetActiveEntity().GetComponent<ShopPointEntity>().shopCameraOffset;
			}
		}

		if(GetActiveEntity().IsPrestigePointEntity()) {
			if(GetGameManager().IsInPrestigeMode()) {
				extraOffset = GetActiveEntity().GetComponent<PrestigePointEntity>().shopCameraOffset;
			}
		}

		if(GetActiveEntity().IsResourcePointEntity()) {
			if(GetGameManager().IsInResourceMode()) {
				extraOffset = GetActiveEntity().GetComponent<ResourcePointEntity>().resourceCameraOffset;
			}
		}

		CheckTutorial();

		GetCameraManager().MoveMainCamera(new Vector3(GetActiveEntity().transform.position.x, 0, GetActiveEntity().transform.position.z) + GetActiveEntity().GetCameraOffset() + extraOffset, GetActiveEntity().cameraRotation);


		GetUIManager().UpdatePanels();
	}

	/// <summary>
	/// For OrcGladiator, Speak is offered before Unlock. The other tutorials are assigned only
	/// after the main tutorial is complete, each one while it is still unfinished.
	/// </summary>
	public void CheckTutorial() {

		if(GetActiveEntity().entityID == EntityID.OrcGladiator) {
			if(!GetTutorialManager().IsTutorialComplete(TutorialID.Speak)) {
				GetTutorialManager().AssignActiveTutorialObject(TutorialID.Speak);
			} else if(!GetTutorialManager().IsTutorialComplete(TutorialID.Unlock)) {
				GetTutorialManager().AssignActiveTutorialObject(TutorialID.Unlock);
			}
		}


		if(GetTutorialManager().MainTutorialCompleted()) {
			if(GetActiveEntity().entityID == EntityID.XPShop) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.Shop)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Shop);
				}
			}
			if(GetActiveEntity().entityID == EntityID.GoldMine1) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.GoldMine)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.GoldMine);
				}
			}
			if(GetActiveEntity().entityID == EntityID.EnergyMine1) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.EnergyMine)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.EnergyMine);
				}
			}
			if(GetActiveEntity().entityID == EntityID.Gold2Shop) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.Gold)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Gold);
				}
			}
			if(GetActiveEntity().entityID == EntityID.PotionShop) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.Potions)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Potions);
				}
			}
			if(GetActiveEntity().entityID == EntityID.Prestige) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.Drums)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Drums);
				}
			}
			if(GetActiveEntity().entityID == EntityID.Door2) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.Door)) {
					GetTutorialManager().AssignActiveTutorialObject(TutorialID.Door);
				}
			}
		}
	}

	public void LevelUpEntity() {
		GetActiveEntity().LevelUp();
		GetUIManager().UpdatePanels();
	}


	public void LevelUpPerSec() {
		GetActiveEntity().GetHeroEntity().LevelUpHeroPerSec();
		GetUIManager().UpdatePanels();
	}

	public void LevelUpTap() {
		GetActiveEntity().GetHeroEntity().LevelUpHeroTap();
		GetUIManager().UpdatePanels();
	}

	/// <summary>
	/// InitializeManager must run first because activeEntities is empty until it does. SwitchEntity
	/// then shows the entity at entityPosition without stepping.
	/// </summary>
	void Start() {
		InitializeManager(); 
		SwitchEntity();
		GetShopManager().CreateShopEntityList(allEntities);

		UpdateHeroesOnQuests();

		GetGameManager().CalculateTimeOffline();

    }

	public void OpenDoor() {
		if(updateDoor != null) updateDoor();
	}

	/// <summary>
	/// Positions add up: each clone sits at its own positionOffset plus the sum of mainOffset for
	/// all templates up to and including its own. For example, two mainOffsets of (0,0,10) put the
	/// second clone at z 20 plus its positionOffset.
	/// </summary>
	public void InitializeManager() {
	
		if(GetSaveManager().GetSaveData("InitialiseEntityManager") == 0) {
			GetSaveManager().SaveData("InitialiseEntityManager", 1);
		}
		
		Vector3 offset = new Vector3(0, 0, 0);


		for(int a = 0; a < allEntities.Length; a++) {
			offset += allEntities[a].mainOffset;
			GameObject newEntity = Instantiate(allEntities[a].gameObject, allEntities[a].positionOffset + offset, Quaternion.identity);
			GameEntity entity = newEntity.GetComponent<GameEntity>();
			activeEntities.Add(entity);
			// Entities flagged to unlock at start are unlocked here if they aren't already.
			if(entity.unlockAtStart) {
				if(!entity.IsEntityUnlocked()) {
					entity.UnlockEntity();
				}
			}
			newEntity.transform.localRotation = Quaternion.Euler(allEntities[a].entityRotation);
		}

		
		GetUIManager().UpdatePanels();



    }


	public bool UnlockedAllEntities() {
		if(GetUnlockedEntityCount() == GetTotalEntityCount()) return true;
		return false;
	}



	public int GetUnlockedEntityCount() {
		int entityCount = 0;

		for(int a = 0; a < activeEntities.Count; a++) {
			if(activeEntities[a].IsEntityUnlocked()) {
				entityCount++;
			}
		}
		return entityCount;
	}

	/// <summary>
	/// Counts each entry, so the result equals activeEntities.Count.
	/// </summary>
	public int GetTotalEntityCount() {
		int entityCount = 0;

		for(int a = 0; a < activeEntities.Count; a++) {
			entityCount++;
			
		}
		return entityCount;
	}

	/// <summary>
	/// Resets every active entity and then refreshes which heroes are shaded as being on a quest.
	/// </summary>
	public void Reset() {
		for(int a = 0; a < activeEntities.Count; a++) {
			activeEntities[a].OnReset();
		}
		UpdateHeroesOnQuests();
	}
	
}
