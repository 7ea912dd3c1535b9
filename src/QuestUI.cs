/*
 * Drives the quest screen for the quest point entity held by the active entity. UpdatePanel first
 * hides the main state panels, then shows the one that matches the quest state and game mode, and
 * fills in titles, goals, success chances, rewards, hero slots and potion counts.
 * BuildActiveHeroes spawns display copies of the assigned heroes under activeHeroes and switches
 * to battle music. HideActiveHeroes destroys those copies and requests the main music. Hero slots
 * are numbered 1 to 3, and a stored hero ID of 0 means the slot is empty. UpdateQuestCountDown
 * refreshes only the timer text, separately from UpdatePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestUI : GameClass {
	public Transform questPointPanel;

	public Transform questNewPanel;
	public Transform questActivePanel;
	public Transform questSelectPanel;
	public Transform questDescPanel;
	public Transform questCompletePanel;

	/// <summary>
	/// Battle view for a quest in progress. Awake, BuildActiveHeroes and HideActiveHeroes toggle
	/// it, and TurnOffPanels does not touch it.
	/// </summary>
	public Transform activeQuestPanel;

	public Transform questSuccessPanel;
	public Transform questFailurePanel;

	public Transform questStartGoldIcon;
	public Transform questStartEnergyIcon;
	public Transform questCompleteGoldIcon;
	public Transform questCompleteEnergyIcon;
	public Transform activeQuestGoldIcon;
	public Transform activeQuestEnergyIcon;

	/// <summary>
	/// Shown in select mode when the slot being edited already holds a hero. TurnOffPanels hides it
	/// on every update.
	/// </summary>
	public Transform selectedHero;
	/// <summary>
	/// Parent of the display copies made by PlaceQuestHero. DestroyActiveHeroes clears its
	/// children.
	/// </summary>
	public Transform activeHeroes;

	public RectTransform questSwapPanel;
	public RectTransform questQuickPanel;
	/// <summary>
	/// Hero slot buttons 1 to 3. UpdatePanel shows, hides and positions them to match the quest's
	/// numberOfHeroes, and resizes questHeroButtonHolder to fit them.
	/// </summary>
	public RectTransform questHeroButton1;
	public RectTransform questHeroButton2;
	public RectTransform questHeroButton3;
	public RectTransform questHeroButtonHolder;

	public Transform leftSelectButton;
	public Transform rightSelectButton;

	public Button startButton;
	public Button selectButton;

	public Text questTitle;
	public Text questDesc;
	public Text questGoal1Levels;
	public Text questGoal2Levels;
	public Text questGoal3Levels;
	public Text questCountDown;
	public Text activeQuestChat;
	public Text questStartSuccessChance;
	public Text questActiveSuccessChance;
	public Text questPointStartButton;
	public Text questPointStartText;
	public Text questStartTime;

	public Text questSelectGoal1Levels;
	public Text questSelectGoal2Levels;
	public Text questSelectGoal3Levels;

	public Text questSelectGoal1Name;
	public Text questSelectGoal2Name;
	public Text questSelectGoal3Name;

	public Text questSelectSuccessChance;
	public Text questCompleteSuccessChance;
	public Text questSelectedHeroName;
	public Text selectText;

	public Text rewardStartAmount;
	public Text rewardActiveAmount;
	public Text rewardCompleteAmount;

	public Text questSuccessText;
	public Text questSuccessDesc;
	public Text questCompleteGoal1Levels;
	public Text questCompleteGoal2Levels;
	public Text questCompleteGoal3Levels;

	public Text questCompleteGoal1Name;
	public Text questCompleteGoal2Name;
	public Text questCompleteGoal3Name;

	public Text collectText;

	public Text questHero1Name;
	public Text questHero2Name;
	public Text questHero3Name;
	public Text questSkill1Name;
	public Text questSkill2Name;
	public Text questSkill3Name;
	public Text questHero1XP;
	public Text questHero2XP;
	public Text questHero3XP;

	public Text questSwapText;
	public Text questQuickText;

	public Text selectedHeroName;
	public Text selectedHeroSkill1;
	public Text selectedHeroSkill2;
	public Text selectedHeroSkill3;
	public Text selectedSkillChance;
	public Text assignedText;

	public Image selectedHeroIcon;
	public Image selectedHeroSkillIcon1;
	public Image selectedHeroSkillIcon2;
	public Image selectedHeroSkillIcon3;
	public Image questSwapIcon;
	public Image questQuickIcon;
	
	public Image questGoal1Icon;
	public Image questGoal2Icon;
	public Image questGoal3Icon;

	public Image questSelectGoal1Icon;
	public Image questSelectGoal2Icon;
	public Image questSelectGoal3Icon;
	
	public Image questCompleteGoal1Icon;
	public Image questCompleteGoal2Icon;
	public Image questCompleteGoal3Icon;

	public Image questCompleteHero1Icon;
	public Image questCompleteHero2Icon;
	public Image questCompleteHero3Icon;
	
	public Image questHero1Icon;
	public Image questHero2Icon;
	public Image questHero3Icon;

	public RenderTexture[] questImages;

	/// <summary>
	/// Sprite for a hero slot whose stored hero ID is 0.
	/// </summary>
	public Sprite noHeroIcon;

	/// <summary>
	/// The battle view starts hidden and only BuildActiveHeroes turns it on.
	/// </summary>
	void Awake() {
		activeQuestPanel.gameObject.SetActive(false);
	}
		
	public void UpdateActiveQuestChat(string newChat) {
		// Wraps the line in single quotes, so Onward is shown as 'Onward'.
		activeQuestChat.text = "'" + newChat + "'";
	}

	bool ShouldShowQuestSwapPotion() {
		// True only when at least one swap potion is owned, so a quantity of 0 hides the swap
		// panel in UpdatePanel.
		if(GetShopManager().questSwapPotion.GetItemQuantity() > 0) {
			return true;
		}
		return false;
	}

	bool ShouldShowQuestQuickPotion() {
		if(GetShopManager().quickQuestPotion.GetItemQuantity() > 0) {
			return true;
		}
		return false;
	}

	public void UpdateQuestCountDown() {
		// The null check comes first, so the later calls on the quest point are skipped when the
		// active entity has none. The text changes only while quest mode is on and a quest is
		// running.
		if(GetActiveEntity().GetQuestPointEntity() != null && GetGameManager().IsInQuestMode() && GetActiveEntity().GetQuestPointEntity().IsQuestInProgress()) {
			questCountDown.text = GetGameManager().ConvertIntToTime(GetActiveEntity().GetQuestPointEntity().GetQuestCountDown());
		}
	}

	/// <summary>
	/// UpdatePanel calls this in the completed, not-started and non-quest-mode states, so it
	/// requests the main music on each of those refreshes.
	/// </summary>
	public void HideActiveHeroes() {
		DestroyActiveHeroes();

		this.activeQuestPanel.gameObject.SetActive(false);

		GetSoundManager().ChangeToMainMusic();
	}
	
	public void BuildActiveHeroes() {
		// Nothing happens unless quest mode is on, the active entity is a quest point and its
		// quest is in progress.
		if(GetGameManager().IsInQuestMode()) {
			if(GetActiveEntity().IsQuestPointEntity()) {
				if(GetActiveEntity().GetQuestPointEntity().IsQuestInProgress()) {
					this.activeQuestPanel.gameObject.SetActive(true);

					GetSoundManager().ChangeToBattleMusic();

					// Old copies are cleared before new ones are placed, so repeated calls do not
					// stack duplicate heroes.
					DestroyActiveHeroes();

					Quest quest = GetActiveEntity().GetQuestPointEntity().GetActiveQuest();

					// Depth of each hero along local z, set per slot from numberOfHeroes. With
					// three heroes the slots sit at 2.05, -0.2 and -2.45. With two they sit at
					// 1.05 and -1.45. A lone hero sits at -0.2.
					float offset = 0;
					
					// A slot value of 0 means no hero is assigned, so that slot is skipped.
					if(GetActiveEntity().GetQuestPointEntity().GetQuestHero(1) != 0) {
						if(quest.numberOfHeroes == 1) {
							offset = -0.2f;
						} else if(quest.numberOfHeroes == 2) {
							offset = 1.05f;
						} else if(quest.numberOfHeroes == 3) {
							offset = 2.05f;
						}

						PlaceQuestHero(GetEntityManager().FindEntityByID(GetActiveEntity().GetQuestPointEntity().GetQuestHero(1)).GetHeroEntity(), offset);
					}

					if(GetActiveEntity().GetQuestPointEntity().GetQuestHero(2) != 0) {
						if(quest.numberOfHeroes == 2) {
							offset = -1.45f;
						} else if(quest.numberOfHeroes == 3) {
							offset = -0.2f;
						}

						PlaceQuestHero(GetEntityManager().FindEntityByID(GetActiveEntity().GetQuestPointEntity().GetQuestHero(2)).GetHeroEntity(), offset);
					}

					if(GetActiveEntity().GetQuestPointEntity().GetQuestHero(3) != 0) {
						// Slot 3 always uses the back depth, whatever numberOfHeroes is.
						offset = -2.45f;
						PlaceQuestHero(GetEntityManager().FindEntityByID(GetActiveEntity().GetQuestPointEntity().GetQuestHero(3)).GetHeroEntity(),offset);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clones the hero's GameObject as a display-only figure. It returns the clone, or null when
	/// heroToPlace is null, in which case nothing is spawned.
	/// </summary>
	public GameObject PlaceQuestHero(HeroEntity heroToPlace, float zPosition) {
		if(heroToPlace != null) {
			GameObject heroCopy = Instantiate(heroToPlace.gameObject, new Vector3(0, 0, 0), Quaternion.identity);

			// The animator is reached through GameEntity, so its speed has to be set before that
			// component is destroyed below.
			heroCopy.GetComponent<GameEntity>().activeAnimator.SetFloat("Speed", 0.2f);

			// The clone is parented first, so the scale, position and rotation that follow are
			// local to activeHeroes. Its z comes from the offset chosen in BuildActiveHeroes.
			heroCopy.transform.parent = activeHeroes;
			heroCopy.transform.localScale = new Vector3(1,1,1);
			heroCopy.transform.localPosition = new Vector3(0, 0.2f, zPosition);
			heroCopy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

			// Removing GameEntity strips the entity behaviour from the copy. Unity carries out
			// Destroy at the end of the frame.
			Destroy(heroCopy.GetComponent<GameEntity>());

			return heroCopy;
		}
		return null;
	}

	public void DestroyActiveHeroes() {
		// Destroys each child of activeHeroes. Unity removes them at the end of the frame, so they
		// stay in the hierarchy until then.
		for(int i = 0; i < 10; i++) {
			foreach(Transform child in activeHeroes) {
				Destroy(child.gameObject);
			}
		}
	}

	public void UpdatePanel() {
		// Hiding first means only the panel chosen below stays visible. If CanShowPanel fails, the
		// method returns with all of them hidden.
		TurnOffPanels();

		if(!CanShowPanel()) {
			return;
		}

		UpdateQuestCountDown();

		if(GetActiveEntity().GetQuestPointEntity() != null) {
			QuestPointEntity currentQuestPoint = GetActiveEntity().GetQuestPointEntity();

			Quest activeQuest = currentQuestPoint.GetActiveQuest();

			questTitle.text = activeQuest.questTitle;
			questDesc.text = activeQuest.questDesc;

			questGoal1Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass1);
			questGoal2Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass2);
			questGoal3Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass3);

			questSelectGoal1Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass1);
			questSelectGoal2Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass2);
			questSelectGoal3Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass3);

			questSelectGoal1Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass1);
			questSelectGoal2Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass2);
			questSelectGoal3Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass3);

			// Shows the value from GetHeroesSkillLevel for the goal's skill against the goal,
			// formatted as level/goal, for example 12/20.
			questGoal1Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass1)+"/"+activeQuest.goal1;
			questGoal2Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass2)+"/"+activeQuest.goal2;
			questGoal3Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass3)+"/"+activeQuest.goal3;

			questSkill1Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass1);
			questSkill2Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass2);
			questSkill3Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass3);

			// Switches gold and energy icons together on the start, complete and active views. Any
			// other reward type leaves the icons as they were.
			if(activeQuest.rewardType == RewardType.Gold) {
				questStartGoldIcon.gameObject.SetActive(true);
				questStartEnergyIcon.gameObject.SetActive(false);
				questCompleteGoldIcon.gameObject.SetActive(true);
				questCompleteEnergyIcon.gameObject.SetActive(false);
				activeQuestGoldIcon.gameObject.SetActive(true);
				activeQuestEnergyIcon.gameObject.SetActive(false);
			} else if(activeQuest.rewardType == RewardType.Energy) {
				questStartGoldIcon.gameObject.SetActive(false);
				questStartEnergyIcon.gameObject.SetActive(true);
				questCompleteGoldIcon.gameObject.SetActive(false);
				questCompleteEnergyIcon.gameObject.SetActive(true);
				activeQuestGoldIcon.gameObject.SetActive(false);
				activeQuestEnergyIcon.gameObject.SetActive(true);
			}

			// N0 rounds to a whole number with group separators, so a chance of 87.6 shows as 88%.
			questStartSuccessChance.text = currentQuestPoint.CalculateSuccessChance().ToString("N0")+"%";
			questActiveSuccessChance.text = currentQuestPoint.CalculateSuccessChance().ToString("N0")+"%";
			questCompleteSuccessChance.text = currentQuestPoint.CalculateSuccessChance().ToString("N0")+"%";

			rewardStartAmount.text = activeQuest.GetReward();
			rewardActiveAmount.text = activeQuest.GetReward();
			rewardCompleteAmount.text = "+"+activeQuest.GetReward();

			// Until the QuestSuccessPost tutorial step is complete, a quest that CanStartQuest
			// allows still needs a chance of at least 100. For example, 95 leaves Start disabled.
			// After that step, any startable quest enables the button.
			if(currentQuestPoint.CanStartQuest()) {
				if(!GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost)) {
					if(currentQuestPoint.CalculateSuccessChance() >= 100) {
						startButton.interactable = true;
					} else {
						startButton.interactable = false;
					}
				} else {
					startButton.interactable = true;
				}
			} else {
				startButton.interactable = false;
			}

			// A filled slot shows the hero's icon, name and XP reward. An empty slot shows
			// noHeroIcon and the word Select. The XP and completion icon keep their previous
			// values in the empty case.
			if(currentQuestPoint.GetQuestHero(1) != 0) {
				HeroEntity heroEntity1 = GetEntityManager().FindEntityByID(currentQuestPoint.GetQuestHero(1)).GetHeroEntity();

				questHero1Icon.sprite = heroEntity1.heroIcon;
				questHero1Name.text = heroEntity1.entityName;

				questCompleteHero1Icon.sprite = heroEntity1.heroIcon;
				// The XP reward is computed from the quest's length and the hero's XpPerSec, then
				// formatted by ConvertNumberToNiceNumber.
				questHero1XP.text = "+"+ConvertNumberToNiceNumber(GetEntityManager().GetQuestXPReward(activeQuest.questTime, heroEntity1.XpPerSec()), false)+" XP";
			} else {
				questHero1Icon.sprite = noHeroIcon;
				questHero1Name.text = "Select";
			}

			if(currentQuestPoint.GetQuestHero(2) != 0) {
				HeroEntity heroEntity2 = GetEntityManager().FindEntityByID(currentQuestPoint.GetQuestHero(2)).GetHeroEntity();

				questHero2Icon.sprite = heroEntity2.heroIcon;
				questHero2Name.text = heroEntity2.entityName;

				questCompleteHero2Icon.sprite = heroEntity2.heroIcon;
				questHero2XP.text = "+"+ConvertNumberToNiceNumber(GetEntityManager().GetQuestXPReward(activeQuest.questTime, heroEntity2.XpPerSec()), false)+" XP";
			} else {
				questHero2Icon.sprite = noHeroIcon;
				questHero2Name.text = "Select";
			}

			if(currentQuestPoint.GetQuestHero(3) != 0) {
				HeroEntity heroEntity3 = GetEntityManager().FindEntityByID(currentQuestPoint.GetQuestHero(3)).GetHeroEntity();

				questHero3Icon.sprite = heroEntity3.heroIcon;
				questHero3Name.text = heroEntity3.entityName;

				questCompleteHero3Icon.sprite = heroEntity3.heroIcon;
				questHero3XP.text = "+"+ConvertNumberToNiceNumber(GetEntityManager().GetQuestXPReward(activeQuest.questTime, heroEntity3.XpPerSec()), false)+" XP";
			} else {
				questHero3Icon.sprite = noHeroIcon;
				questHero3Name.text = "Select";
			}

			// Lays out the slot buttons for the quest size. Any value of 3 or more uses the
			// three-slot layout, and anything below 2 uses one slot.
			if(activeQuest.numberOfHeroes >= 3) {
				questCompleteHero1Icon.gameObject.SetActive(true);
				questCompleteHero2Icon.gameObject.SetActive(true);
				questCompleteHero3Icon.gameObject.SetActive(true);
				questHeroButton3.gameObject.SetActive(true);
				questHeroButton2.gameObject.SetActive(true);

				// Three buttons spaced 160 apart and centred on 0, with the holder widened to 550.
				questHeroButton1.anchoredPosition = new Vector3(-160, 50, 0);
				questHeroButton2.anchoredPosition = new Vector3(0, 50, 0);
				questHeroButton3.anchoredPosition = new Vector3(160, 50, 0);

				questHeroButtonHolder.sizeDelta = new Vector2(550, 390);
			} else if(activeQuest.numberOfHeroes >= 2) {
				questCompleteHero1Icon.gameObject.SetActive(true);
				questCompleteHero2Icon.gameObject.SetActive(true);
				questCompleteHero3Icon.gameObject.SetActive(false);
				questHeroButton2.gameObject.SetActive(true);
				questHeroButton3.gameObject.SetActive(false);

				// Two buttons at -80 and 80 inside a holder 390 wide.
				questHeroButton1.anchoredPosition = new Vector3(-80, 50, 0);
				questHeroButton2.anchoredPosition = new Vector3(80, 50, 0);

				questHeroButtonHolder.sizeDelta = new Vector2(390, 390);
			} else {
				questCompleteHero2Icon.gameObject.SetActive(false);
				questCompleteHero3Icon.gameObject.SetActive(false);
				questHeroButton2.gameObject.SetActive(false);
				questHeroButton3.gameObject.SetActive(false);

				// A single centred button inside a holder 230 wide.
				questHeroButton1.anchoredPosition = new Vector3(0, 50, 0);

				questHeroButtonHolder.sizeDelta = new Vector2(230, 390);
			}

			// Each potion panel appears only while its quantity is above zero, showing the count
			// and the shop icon.
			if(ShouldShowQuestSwapPotion()) {
				questSwapPanel.gameObject.SetActive(true);

				questSwapText.text = GetShopManager().questSwapPotion.GetItemQuantity().ToString("N0");
				questSwapIcon.sprite = GetShopManager().questSwapPotion.shopIcon;
			} else {
				questSwapPanel.gameObject.SetActive(false);
			}

			if(ShouldShowQuestQuickPotion()) {
				questQuickPanel.gameObject.SetActive(true);

				questQuickText.text = GetShopManager().quickQuestPotion.GetItemQuantity().ToString("N0");
				questQuickIcon.sprite = GetShopManager().quickQuestPotion.shopIcon;
			} else {
				questQuickPanel.gameObject.SetActive(false);
			}

			// Chooses the visible panel. In quest mode the description panel is shown and the
			// quest state picks the rest. Outside quest mode only the quest point panel is shown.
			if(GetGameManager().IsInQuestMode()) {
				this.questDescPanel.gameObject.SetActive(true);

				if(currentQuestPoint.IsQuestCompleted()) {
					this.questCompletePanel.gameObject.SetActive(true);

					questCompleteGoal1Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass1);
					questCompleteGoal2Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass2);
					questCompleteGoal3Icon.sprite = GetLevelManager().GetSkillSprites(activeQuest.questClass3);

					questCompleteGoal1Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass1)+"/"+activeQuest.goal1;
					questCompleteGoal2Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass2)+"/"+activeQuest.goal2;
					questCompleteGoal3Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass3)+"/"+activeQuest.goal3;

					questCompleteGoal1Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass1);
					questCompleteGoal2Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass2);
					questCompleteGoal3Name.text = GetLevelManager().GetSkillNames(activeQuest.questClass3);

					// Success and failure set different text, panel, button label and sound. Each
					// refresh that reaches this branch plays the sound again.
					if(currentQuestPoint.WasQuestSuccessful()) {
						questSuccessText.text = "<color=#05AA00FF>Quest Victorious</color>";
						questSuccessDesc.text = "'We did it boss, another triumph for evil!'";
						questSuccessPanel.gameObject.SetActive(true);
						questFailurePanel.gameObject.SetActive(false);
						collectText.text = "Collect";

						GetSoundManager().PlayBattleVictorySound();
					} else {
						questSuccessText.text = "<color=#D00000FF>Quest Failed</color>";
						questSuccessDesc.text = "'We're sorry boss, we'll do better next time.'";
						questSuccessPanel.gameObject.SetActive(false);
						questFailurePanel.gameObject.SetActive(true);
						collectText.text = "Continue";

						GetSoundManager().PlayBattleDefeatSound();
					}

					HideActiveHeroes();
				} else if(currentQuestPoint.IsQuestInProgress()) {
					this.questActivePanel.gameObject.SetActive(true);
				} else {
					HideActiveHeroes();
					
					if(GetGameManager().IsInQuestSelectMode()) {
						// GetHeroNo gives the slot being edited. If that slot already holds a
						// hero, its details replace the description panel.
						if(GetActiveEntity().GetQuestPointEntity().GetQuestHero(GetActiveEntity().GetQuestPointEntity().GetHeroNo()) != 0) {
							HeroEntity heroEntity = GetEntityManager().FindEntityByID(GetActiveEntity().GetQuestPointEntity().GetQuestHero(GetActiveEntity().GetQuestPointEntity().GetHeroNo())).GetHeroEntity();

							if(heroEntity != null) {
								this.questDescPanel.gameObject.SetActive(false);
								this.selectedHero.gameObject.SetActive(true);

								selectedHeroName.text = heroEntity.GetEntityName();
								selectedHeroSkill1.text = heroEntity.GetSkillLevel(1).ToString("N0");
								selectedHeroSkill2.text = heroEntity.GetSkillLevel(2).ToString("N0");
								selectedHeroSkill3.text = heroEntity.GetSkillLevel(3).ToString("N0");
								selectedSkillChance.text = currentQuestPoint.CalculateSuccessChance().ToString("N0")+"%";
								selectedHeroIcon.sprite = heroEntity.heroIcon;

								selectedHeroSkillIcon1.sprite = GetLevelManager().GetSkillSprites(heroEntity.class1);
								selectedHeroSkillIcon2.sprite = GetLevelManager().GetSkillSprites(heroEntity.class2);
								selectedHeroSkillIcon3.sprite = GetLevelManager().GetSkillSprites(heroEntity.class3);
							}
						}

						// These totals pass the hero currently browsed in the entity manager,
						// whereas the goal texts above are computed from the quest point alone.
						questSelectGoal1Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass1, GetEntityManager().GetSelectedHero())+"/"+activeQuest.goal1;
						questSelectGoal2Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass2, GetEntityManager().GetSelectedHero())+"/"+activeQuest.goal2;
						questSelectGoal3Levels.text = currentQuestPoint.GetHeroesSkillLevel(activeQuest.questClass3, GetEntityManager().GetSelectedHero())+"/"+activeQuest.goal3;

						questSelectedHeroName.text = GetEntityManager().GetSelectedHero().entityName;
						questSelectSuccessChance.text = currentQuestPoint.CalculateSuccessChance(GetEntityManager().GetSelectedHero()).ToString("N0")+"%";

						this.questSelectPanel.gameObject.SetActive(true);

						// With only one available hero there is nothing to browse, so both arrows
						// are hidden.
						if(GetEntityManager().GetAvailableHeroCount() == 1) {
							leftSelectButton.gameObject.SetActive(false);
							rightSelectButton.gameObject.SetActive(false);
						} else {
							leftSelectButton.gameObject.SetActive(true);
							rightSelectButton.gameObject.SetActive(true);
						}

						// Browsing the hero already in this slot offers Deselect. Otherwise the
						// checks run in order: on a quest, then already in another slot of this
						// quest. The first match disables Select with its message.
						if((int)GetEntityManager().GetSelectedHero().entityID == currentQuestPoint.GetQuestHero(currentQuestPoint.GetHeroNo())) {
							assignedText.text = "Currently Selected";
							selectText.text = "<color=#FF0000FF>Deselect</color>";
							selectButton.interactable = true;
						}else {
							if(GetEntityManager().GetSelectedHero().IsHeroOnQuest() == true) {
								assignedText.text = "Already on Quest";
								selectButton.interactable = false;
							} else if(currentQuestPoint.IsHeroOnThisQuest(GetEntityManager().GetSelectedHero())) {
								assignedText.text = "Already Assigned";
								selectButton.interactable = false;
							} else {
								assignedText.text = "";
								selectButton.interactable = true;
							}

							selectText.text = "Select";
						}
					} else {
						this.questNewPanel.gameObject.SetActive(true);
					}

				}
			} else {
				// Outside quest mode the hero copies are cleared and only the quest point summary
				// panel is shown.
				HideActiveHeroes();

				this.questPointPanel.gameObject.SetActive(true);
			}

			// Set after the panel choice, whichever mode is active.
			questStartTime.text = GetGameManager().ConvertIntToTime(activeQuest.questTime);

			// The labels follow the quest state, with completed checked before in progress.
			if(currentQuestPoint.IsQuestCompleted()) {
				questPointStartButton.text = "Complete Quest";
				questPointStartText.text = "Quest Completed";
			} else if(currentQuestPoint.IsQuestInProgress()) {
				questPointStartButton.text = "View Quest";
				questPointStartText.text = "Quest In Progress";
			} else {
				questPointStartButton.text = "Start Quest";
				questPointStartText.text = "No Quest In Progress";
			}
		}
	}

	/// <summary>
	/// Hides the main state panels. It leaves activeQuestPanel and the success and failure panels
	/// alone, because the battle view and the completed branch drive those.
	/// </summary>
	void TurnOffPanels() {
		questCompletePanel.gameObject.SetActive(false);
		questSelectPanel.gameObject.SetActive(false);
		questActivePanel.gameObject.SetActive(false);
		questNewPanel.gameObject.SetActive(false);

		questPointPanel.gameObject.SetActive(false);
		questDescPanel.gameObject.SetActive(false);
		selectedHero.gameObject.SetActive(false);
	}
}
