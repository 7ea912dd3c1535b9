/*
 * Drives the defender-mode screens from the defender manager's state. UpdatePanels is the main
 * entry: it hides every panel, refreshes the reward row, and then turns on the panels for each
 * mode the manager reports. Hero slots 2 and 3 hold entity IDs, and an ID of 0 means the slot is
 * empty and gets the quest UI's placeholder icon. The attacker and defender panels are slid in or
 * out through MovingPanel, and UpdateHealthBars resizes the two health bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenderUI : GameClass {

	public Transform startPanel, selectPanel, selectedHero, activePanel;

	public RectTransform rewardPanel;

	public Transform defeatPanel, victoryPanel;

	public Button selectButton;

	public Text assignedText, selectText;

	public Text selectedHeroName, selectedHeroAttack, selectedHeroArmour, selectHeroName, selectHeroAttack, selectHeroArmour;

	public Image selectedHeroIcon;

	public Image hero2Icon, hero3Icon;

	public Text totalAttack, totalAttackPerSec, totalArmour, hero2Name, hero3Name;

	public Text waveNumber;

	public RectTransform attackersHealthProgressBar, defendersHealthProgressBar;

	/// <summary>
	/// Passed to the defender manager, which returns each health bar's width on this scale.
	/// </summary>
	public float progressBarSize;

	public MovingPanel attackersPanel, defendersPanel;

	public Image attackerIcon1, attackerIcon2, attackerIcon3;

	public Image defenderIcon1, defenderIcon2;

	public RectTransform reward1, reward2, reward3;

	public Text rewardAmount1, rewardAmount2, rewardAmount3;

	public Image potionIcon;

	/// <summary>
	/// Attacker icons come from the active attack, and defender icons come from hero slots 2 and 3.
	/// </summary>
	public void UpdateIcons(){
		attackerIcon1.sprite = GetDefenderManager().activeAttack1.GetIcon1();
		attackerIcon2.sprite = GetDefenderManager().activeAttack1.GetIcon2();
		attackerIcon3.sprite = GetDefenderManager().activeAttack1.GetIcon3();

		if(GetDefenderManager().GetDefenderHero(2) != 0){
			// Slot 2 feeds defenderIcon2 and slot 3 feeds defenderIcon1, so the on-screen order is
			// reversed.
			defenderIcon2.sprite = GetEntityManager().FindEntityByID(GetDefenderManager().GetDefenderHero(2)).GetHeroEntity().heroIcon;
		}else{
			defenderIcon2.sprite = GetUIManager().questUI.noHeroIcon;
		}

		if(GetDefenderManager().GetDefenderHero(3) != 0){
			defenderIcon1.sprite = GetEntityManager().FindEntityByID(GetDefenderManager().GetDefenderHero(3)).GetHeroEntity().heroIcon;
		}else{
			defenderIcon1.sprite = GetUIManager().questUI.noHeroIcon;
		}
	}

	public void MoveInAttackersPanel(){
		attackersPanel.SetPanel(new Vector3(0f, 500f, 0f));
		UpdateIcons();
		// The wave index starts at zero, so currentWave 0 shows "Wave 1".
		waveNumber.text = "Wave " + (1 + GetDefenderManager().currentWave).ToString("N0");
	}

	public void MoveInDefendersPanel(){
		defendersPanel.SetPanel(new Vector3(0f, -660f, 0f));
	}

	/// <summary>
	/// The x of -1000 is the target to the left, while moving in uses x 0 at the same height.
	/// </summary>
	public void MoveOutAttackersPanel(){
		attackersPanel.SetPanel(new Vector3(-1000f, 500f, 0f));
	}

	/// <summary>
	/// Moving out targets x 1000, to the right, while moving in uses x 0.
	/// </summary>
	public void MoveOutDefendersPanel(){
		defendersPanel.SetPanel(new Vector3(1000f, -660f, 0f));
	}
	
	public void UpdateHealthBars(){
		// Only the width changes; the height stays 16.
		attackersHealthProgressBar.sizeDelta = new Vector2(GetDefenderManager().GetAttackersHealthPercentage(progressBarSize), 16f);
		defendersHealthProgressBar.sizeDelta = new Vector2(GetDefenderManager().GetDefendersHealthPercentage(progressBarSize), 16f);
	}

	/// <summary>
	/// Every panel starts hidden, so UpdatePanels only has to switch on what the current mode
	/// needs.
	/// </summary>
	private void TurnOffPanels(){
		startPanel.gameObject.SetActive(false);
		selectPanel.gameObject.SetActive(false);
		selectedHero.gameObject.SetActive(false);
		activePanel.gameObject.SetActive(false);
		defeatPanel.gameObject.SetActive(false);
		rewardPanel.gameObject.SetActive(false);
		victoryPanel.gameObject.SetActive(false);
	}

	public void UpdateRewards(){

		// With a modifier of 2 or more, three rewards show and the outer two sit at x ±150. Below
		// 2, the third is hidden and the first two close in to ±100.
		if(GetDefenderManager().GetModifier() >= 2){
			reward1.anchoredPosition = new Vector3(-150f, -525f, 0f);
			reward2.anchoredPosition = new Vector3(150f, -525f, 0f);
			reward3.gameObject.SetActive(true);
		}else{
			reward1.anchoredPosition = new Vector3(-100f, -525f, 0f);
			reward2.anchoredPosition = new Vector3(100f, -525f, 0f);
			reward3.gameObject.SetActive(false);
		}

		// All three amounts are written, even when the third reward is hidden.
		rewardAmount1.text = ConvertNumberToNiceNumber(GetDefenderManager().GetReward1Amount(), false);
		rewardAmount2.text = ConvertNumberToNiceNumber(GetDefenderManager().GetReward2Amount(), false);
		rewardAmount3.text = ConvertNumberToNiceNumber(GetDefenderManager().GetReward3Amount(), false);

		potionIcon.sprite = GetDefenderManager().GetRewardPotionType().shopIcon;
	}

	public void UpdatePanels(){
		TurnOffPanels();

		UpdateRewards();

		// The reward row was refreshed before this check, so it stays current even outside
		// defender mode.
		if(!GetGameManager().IsInDefenderMode())
			return;

		// These mode checks are separate ifs, so panels from several modes would show together if
		// the manager reported more than one.
		if(GetDefenderManager().InDefendActiveMode()){
			activePanel.gameObject.SetActive(true);
		}

		if(GetDefenderManager().InDefendPostMode()){
			rewardPanel.gameObject.SetActive(true);
			// After a fight the reward panel sits at y 450; on the start screen it moves up to y
			// 605.
			rewardPanel.anchoredPosition = new Vector3(0f, 450f, 0f);

			if(GetDefenderManager().Victorious()){
				victoryPanel.gameObject.SetActive(true);
			}else{
				defeatPanel.gameObject.SetActive(true);
			}
		}

		if(GetDefenderManager().InDefendStartMode()){
			startPanel.gameObject.SetActive(true);
			rewardPanel.gameObject.SetActive(true);
			rewardPanel.anchoredPosition = new Vector3(0f, 605f, 0f);
			totalAttack.text = ConvertNumberToNiceNumber(GetLevelManager().GetPlayerDamage(), false);
			totalAttackPerSec.text = ConvertNumberToNiceNumber(GetDefenderManager().GetDamagePerSec(), false);
			totalArmour.text = ConvertNumberToNiceNumber(GetDefenderManager().GetTotalArmour(), false);

			// An empty slot shows the placeholder icon and the label "Select", so it reads as a
			// prompt to pick a hero.
			if(GetDefenderManager().GetDefenderHero(2) != 0){
				HeroEntity hero = GetEntityManager().FindEntityByID(GetDefenderManager().GetDefenderHero(2)).GetHeroEntity();

				hero2Icon.sprite = hero.heroIcon;
				hero2Name.text = hero.entityName;
			}else{
				hero2Icon.sprite = GetUIManager().questUI.noHeroIcon;
				hero2Name.text = "Select";
			}

			if(GetDefenderManager().GetDefenderHero(3) != 0){
				HeroEntity hero = GetEntityManager().FindEntityByID(GetDefenderManager().GetDefenderHero(3)).GetHeroEntity();
				
				hero3Icon.sprite = hero.heroIcon;
				hero3Name.text = hero.entityName;
			}else{
				hero3Icon.sprite = GetUIManager().questUI.noHeroIcon;
				hero3Name.text = "Select";
			}
		}

		if(GetDefenderManager().InDefendSelectMode()){
			selectPanel.gameObject.SetActive(true);

			//Previous Hero
			if(GetDefenderManager().GetDefenderHero(GetDefenderManager().GetHeroNo()) != 0){

				// The hero already in the slot being edited is shown only if the lookup returns a
				// hero; otherwise selectedHero stays hidden from TurnOffPanels.
				HeroEntity hero = GetEntityManager().FindEntityByID(GetDefenderManager().GetDefenderHero(GetDefenderManager().GetHeroNo())).GetHeroEntity();

				if(hero != null){
					selectedHero.gameObject.SetActive(true);
					selectedHeroName.text = hero.GetEntityName();
					selectedHeroAttack.text = "+" + hero.attack.ToString("N0");
					selectedHeroArmour.text = "+" + hero.health.ToString("N0");
					selectedHeroIcon.sprite = hero.heroIcon;
				}
			}

			//New Hero
			selectHeroName.text = GetDefenderManager().GetSelectedHero().GetEntityName();
			// The candidate hero's stats are always filled in, whatever the slot holds.
			selectHeroAttack.text = "+" + GetDefenderManager().GetSelectedHero().attack.ToString("N0");
			selectHeroArmour.text = "+" + GetDefenderManager().GetSelectedHero().health.ToString("N0");

			// If the candidate is already in this slot, the button becomes a red Deselect and
			// stays usable.
			if(GetDefenderManager().GetSelectedHero().entityID == (EntityID) GetDefenderManager().GetDefenderHero(GetDefenderManager().GetHeroNo())){
				assignedText.text = "Currently Selected";
				selectText.text = "<color=#FF0000FF>Deselect</color>";
				selectButton.interactable = true;
			}else{
				// A hero on a quest is blocked first, then a hero already in another slot of this
				// defence. Any other hero can be selected.
				if(GetDefenderManager().GetSelectedHero().IsHeroOnQuest()){
					assignedText.text = "Already on Quest";
					selectButton.interactable = false;
				}else if(GetDefenderManager().IsHeroOnThisDefence(GetDefenderManager().GetSelectedHero())){
					assignedText.text = "Already Assigned";
					selectButton.interactable = false;
				}else{
					assignedText.text = string.Empty;
					selectButton.interactable = true;
				}
				selectText.text = "Select";
			}
		}
	}
}
