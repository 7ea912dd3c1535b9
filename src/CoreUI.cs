/*
 * Drives the main game HUD. It keeps one bool flag per major panel, and UpdatePanel picks the
 * flags from the game mode, the active entity's type and unlock state, and tutorial progress.
 * UpdatePanel clears the flags with TurnOffPanels, lets its mode branches set the ones needed,
 * then applies them all at once with UpdateAllThePanels. UpdateXPBars sizes the upgrade bars from
 * the active hero's XP and treats a bar at exactly full width as the signal to highlight a level
 * and enable its upgrade button. Gold and energy text refresh through events that are subscribed
 * only while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds scene references to panels, buttons, texts, images and bars set in the Inspector. The
/// methods use them without null checks, so every reference touched by a path that runs must be
/// assigned.
/// </summary>
public class CoreUI : GameClass
{
    [Header("Panels")]
    //Panel refererences - Parent objects for the major groupings of the UI
    public Transform tapButton;
    /// <summary>
    /// Each panel with a matching State flag below is shown or hidden only through that flag. The
    /// rest, such as unlockPanelSmall, unlockPanelBig, invadeButton, reputationPanel and
    /// levelUpCombat, are switched directly with SetActive where they are used.
    /// </summary>
    public Transform levelUpPanel, goldAndEnergyPanel, shopAndOptionsPanel, speechPanel, unlockPanel, battlePanel, unlockDetailsPanel, unlockHeroPanel, unlockDoorPanel, unlockResourcePanel, fastTravelPanel,
    battlePanelMain, inQuestPanel, battleTextPanel, unlockGoldTextPanel, experiencePotionPanel, energyPanel, questsButton, questsButton2, playerButton, empowerPanel,
    unlockPanelSmall, unlockPanelBig, invadeButton, reputationPanel, levelUpCombat;

    /// <summary>
    /// Wanted visibility for the panels above. Every flag starts false. Setting a flag has no
    /// visible effect until UpdateAllThePanels copies it onto the GameObject.
    /// </summary>
    private bool tapButtonState = false, levelUpPanelState = false, goldAndEnergyPanelState = false,
     shopAndOptionsPanelState = false, speechPanelState = false, unlockPanelState = false, battlePanelState = false, unlockDetailsPanelState = false,
     unlockHeroPanelState = false, unlockDoorPanelState = false, unlockResourcePanelState = false, fastTravelPanelState = false, battlePanelMainState = false, inQuestPanelState = false,
     battleTextPanelState = false, unlockGoldTextPanelState = false, experiencePotionPanelState = false, energyPanelState = false, questsButtonState = false, questsButton2State = false, playerButtonState = false, empowerPanelState = false;

    //UI Buttons
    [Header("Buttons")]
    public Button mainButton;
    /// <summary>
    /// These three level-up buttons are switched directly by ShowLevelUpPanels, not through state
    /// flags.
    /// </summary>
    public Transform levelUpButton, levelPerTapButton, levelPerSecButton;
    public Button leftButton, rightButton, prestigeButton;
    /// <summary>
    /// In door mode, zone1 to zone7 are enabled only when door entities 1 to 7, in that order, are
    /// unlocked.
    /// </summary>
    public Button zone1, zone2, zone3, zone4, zone5, zone6, zone7;
    /// <summary>
    /// UpdateXPBars sets their interactable flags from affordability, quest status and tutorial
    /// stage.
    /// </summary>
    public Button levelUpSkill1Button, levelUpSkill2Button, levelUpSkill3Button, levelUpWeapon1Button, levelUpWeapon2Button;
    /// <summary>
    /// Visibility flag for mainButton. UpdateAllThePanels applies it through the button's
    /// transform, and TurnOffPanels clears it.
    /// </summary>
    private bool mainButtonState = false;

    //UI Text references
    [Header("Text")]
    public Text scoreText;
    public Text totalXpText, entityNameText, speechText, speechTitle, goldAmount, energyAmount, unlockCost, unlockDesc, unlockBonus, tapLevel, perSecLevel, mainLevel;
    public Text levelUpHeroName, levelUpHeroLevel, levelUpHeroXP, levelUpWeapon1Name, levelUpWeapon2Name, levelUpSkill1Name, levelUpSkill2Name, levelUpSkill3Name, levelUpSkill1Level, levelUpSkill2Level, levelUpSkill3Level;
    public Text levelUpBonusText, unlockHeroNumber, levelUpWeapon1, levelUpWeapon2, levelUpBonusLevel, levelUpMaxLevels;
    public Text battleVillainName, xpQuantity, tutorialText, empowerName, empowerLevels, empowerPower, freeText, resourceText, xpPerSecText, reputationText, battleText;
    /// <summary>
    /// These are only shown or hidden through their GameObjects, so a Transform is enough.
    /// </summary>
    public Transform prestigeText, unlockEnergyIcon, unlockGoldIcon, resourceEnergyIcon, resourceGoldIcon;

    //UI Image references
    [Header("Icons")]
    public Image levelUpSkill1Image;
    /// <summary>
    /// fadeImage is the overlay used by FadeToClear and FadeToBlack. The other images get sprites
    /// from the active entity, its hero data or the shop.
    /// </summary>
    public Image levelUpSkill2Image, levelUpSkill3Image, unlockSkill1Image, unlockSkill2Image, unlockSkill3Image, levelUpHeroIcon, levelUpWeapon1Icon, levelUpWeapon2Icon, weapon1Icon, weapon2Icon, battleEnemyIcon, xpIcon, fadeImage, empowerIcon;

    //UI references for Progress bars
    [Header("Progress Bars")]
    public RectTransform progressBarReputation;
    /// <summary>
    /// Upgrade bars are resized through sizeDelta. The x value is the fill width from
    /// GetUpgradePercentage, and the y value is always barHeight.
    /// </summary>
    public RectTransform progressBarTap, progressBarPerSec, progressBarMainLevel, progressBarMainLevelUp, progressBarPerTapLevelUp, progressBarPerSecLevelUp;
    /// <summary>
    /// The enemy and player health bars are resized by UpdateHealthBars, with the huge modifier as
    /// full width.
    /// </summary>
    public RectTransform progressBarEnemyHealth;
    public RectTransform progressBarPlayerHealth;
    /// <summary>
    /// UpdateMiscButtons moves these two panels depending on whether adverts have been removed.
    /// </summary>
    public RectTransform goldPanel, optionsPanel;
    /// <summary>
    /// ShowLevelUpPanels moves these anchors to centre or spread the level-up buttons, and
    /// UpdatePanel moves one to shift the unlock description.
    /// </summary>
    [Header("Anchors for Panels")]
    public RectTransform perTapButtonAnchor, perSecButtonAnchor, unlockDescAnchor;
    //Bar height of the progress and health bars
    private float barHeight = 16;
    //Set Percentage modifiers for the progress bars. These are the different sizes available
    [Header("Percentage Modifiers for Sizing")]
    public float percentageModifierSmall;
    /// <summary>
    /// Full widths for bars of each size. Small is used for the HUD tap and per-second bars, mid
    /// for their level-up versions and for reputation, large for the HUD main level bar, and huge
    /// for the main level-up and health bars. A bar counts as full only when its width equals one
    /// of these exactly.
    /// </summary>
    public float percentageModifierMid, percentageModifierLarge, percentageModifierHuge;

    private int order = 0;
    /// <summary>
    /// MoveInHeroPanel, MoveInPlayerPanel and MoveOutPanels slide these panels to fixed positions.
    /// </summary>
    public MovingPanel heroPanel, playerPanel;
    /// <summary>
    /// ShowNotification expands this panel, and NotificationIEnumerator shrinks it again after four
    /// seconds.
    /// </summary>
    public ExpandableText notificationPanel;
    public Text notificationText;
    /// <summary>
    /// Assigned once in Start from bl_UHTUtils.GetHUDText.
    /// </summary>
    private bl_HUDText HUDRoot;
    [SerializeField] private GameObject TextPrefab;




    /// <summary>
    /// Formats the amount with ConvertNumberToNiceNumber and appends an XP-per-second suffix. The
    /// text only shows after UpdatePanel turns it on for an idle hero.
    /// </summary>
    public void UpdateXPPerSec(double amountOfXP)
    {
        xpPerSecText.text = ConvertNumberToNiceNumber(amountOfXP, false) + " XP PS";
    }
    /// <summary>
    /// Copies every state flag onto its GameObject in one pass. UpdatePanel calls this at both of
    /// its exits, so flags changed anywhere in that method take effect together.
    /// </summary>
    private void UpdateAllThePanels()
    {
        UpdateSpecificPanel(tapButton, tapButtonState);
        UpdateSpecificPanel(levelUpPanel, levelUpPanelState);
        UpdateSpecificPanel(goldAndEnergyPanel, goldAndEnergyPanelState);
        UpdateSpecificPanel(shopAndOptionsPanel, shopAndOptionsPanelState);
        UpdateSpecificPanel(speechPanel, speechPanelState);
        UpdateSpecificPanel(unlockPanel, unlockPanelState);
        UpdateSpecificPanel(battlePanel, battlePanelState);
        UpdateSpecificPanel(unlockDetailsPanel, unlockDetailsPanelState);
        UpdateSpecificPanel(unlockHeroPanel, unlockHeroPanelState);
        UpdateSpecificPanel(unlockDoorPanel, unlockDoorPanelState);
        UpdateSpecificPanel(unlockResourcePanel, unlockResourcePanelState);
        UpdateSpecificPanel(fastTravelPanel, fastTravelPanelState);
        UpdateSpecificPanel(battlePanelMain, battlePanelMainState);
        UpdateSpecificPanel(inQuestPanel, inQuestPanelState);
        UpdateSpecificPanel(battleTextPanel, battleTextPanelState);
        UpdateSpecificPanel(unlockGoldTextPanel, unlockGoldTextPanelState);
        UpdateSpecificPanel(experiencePotionPanel, experiencePotionPanelState);
        UpdateSpecificPanel(energyPanel, energyPanelState);
        UpdateSpecificPanel(questsButton, questsButtonState);
        UpdateSpecificPanel(questsButton2, questsButton2State);
        UpdateSpecificPanel(playerButton, playerButtonState);
        UpdateSpecificPanel(empowerPanel, empowerPanelState);
        // mainButton is a Button, not a Transform, so its transform is passed in to toggle the
        // button's GameObject.
        UpdateSpecificPanel(mainButton.transform, mainButtonState);
    }

    //Executes whether or not a panel should be on or off
    private void UpdateSpecificPanel(Transform panelToChange, bool state)
    {
        // SetActive is called only when activeSelf differs from the wanted state, so an object
        // already in that state is left alone. activeSelf is the object's own flag, so a panel
        // under an inactive parent can read true and still be hidden.
        if (state == true)
        {
            if (panelToChange.gameObject.activeSelf == false)
            {
                panelToChange.gameObject.SetActive(true);
            }
        }
        else
        {
            if (panelToChange.gameObject.activeSelf == true)
            {
                panelToChange.gameObject.SetActive(false);
            }
        }
    }
    public void FadeToClear()
    {
        // Full opacity is forced first, so the fade always runs from opaque to clear over two
        // seconds, even if an earlier fade was partway through. Passing false for ignoreTimeScale
        // makes the fade follow Time.timeScale.
        fadeImage.canvasRenderer.SetAlpha(1f);
        fadeImage.CrossFadeAlpha(0, 2f, false);
    }
    public void FadeToBlack()
    {
        // The mirror of FadeToClear: it starts fully transparent and fades to opaque over two
        // seconds.
        fadeImage.canvasRenderer.SetAlpha(0f);
        fadeImage.CrossFadeAlpha(1f, 2f, false);
    }
    private bool ShouldShowExperiencePotion()
    {
        // True only when at least one potion is in stock. A quantity of zero or below hides the
        // potion panel.
        if (GetShopManager().experiencePotion.GetItemQuantity() > 0)
        {
            return true;
        }
        return false;
    }
    public void ShowNotification(string notificationString)
    {
        notificationText.text = notificationString;
        // The running timer is stopped before a new one starts, so each notification stays up a
        // full four seconds and is not shrunk early by an earlier timer. Both calls use the string
        // form, which StopCoroutine needs to find a coroutine by name.
        StopCoroutine("NotificationIEnumerator");
        StartCoroutine("NotificationIEnumerator");
        notificationPanel.Expand();
    }
    IEnumerator NotificationIEnumerator()
    {
        yield return new WaitForSeconds(4f);
        notificationPanel.Shrink();
    }
    public void ShowBattleText(string newMessage)
    {
        // The message is set, the object is made active, and the ExpandableText on the same
        // GameObject as battleText is asked to expand. That component must be present on that
        // object.
        battleText.text = newMessage;
        battleText.gameObject.SetActive(true);
        battleText.GetComponent<ExpandableText>().Expand();
    }
    public void HideBattleText()
    {
        // Only deactivates the object. It does not call Shrink, so the next ShowBattleText expands
        // it again from whatever state it was left in.
        battleText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Uses a fixed anchored target: the hero panel enters at x 65, y 530, and MoveInPlayerPanel
    /// places the player panel at x -65, y -680.
    /// </summary>
    public void MoveInHeroPanel()
    {
        heroPanel.SetPanel(new Vector3(65f, 530f, 0f));
    }
    public void MoveInPlayerPanel()
    {
        playerPanel.SetPanel(new Vector3(-65f, -680f, 0f));
    }
    public void MoveOutPanels()
    {
        // Both panels keep their y positions and are sent 1000 units outward on x, the player
        // panel to the left and the hero panel to the right.
        playerPanel.SetPanel(new Vector3(-1000f, -680f, 0f));
        heroPanel.SetPanel(new Vector3(1000f, 530f, 0f));
    }



    /// <summary>
    /// Gets the progress bar length for an upgrade cost, based on the active hero's XP
    /// </summary>
    private float GetUpgradePercentage(double newCost, float maxLength)
    {
        // Reads XP from the active entity's hero data, so the active entity must be a hero.
        // UpdateXPBars calls this only inside its IsHeroEntity check.
        double xpAmount = GetActiveEntity().GetHeroEntity().GetXP();

        // A ratio of 1 or more returns maxLength itself, not a computed product, which lets
        // callers detect a full bar by exact equality. Example: XP 250 against a cost of 1000 with
        // maxLength 200 gives 0.25 * 200 = 50, and XP 1500 gives exactly 200.
        if ((xpAmount / newCost) >= 1)
        {
            return maxLength;
        }
        else
        {
            return (float)(xpAmount / newCost) * maxLength;
        }
    }

    private float GetHealthPercentage(double currentHP, double maxHp, float maxLength)
    {

        // Uses the same clamping as GetUpgradePercentage. Example: 30 of 120 HP on a 400-wide bar
        // gives 0.25 * 400 = 100, and full or extra health returns exactly 400.
        if ((currentHP / maxHp) >= 1)
        {
            return maxLength;
        }
        else
        {
            return (float)(currentHP / maxHp) * maxLength;
        }

    }
    /// <summary>
    /// Updates the health bars
    /// </summary>
    public void UpdateHealthBars()
    {

        // The enemy bar compares the active entity's hero temporary health with its health field,
        // so it needs a hero as the active entity. The player bar uses the level manager's health
        // pair. Both use the huge modifier as full width.
        progressBarEnemyHealth.sizeDelta = new Vector2(GetHealthPercentage(GetActiveEntity().GetHeroEntity().GetTempHealth(), GetActiveEntity().GetHeroEntity().health, percentageModifierHuge), barHeight);

        progressBarPlayerHealth.sizeDelta = new Vector2(GetHealthPercentage(GetLevelManager().GetPlayerTempHealth(), GetLevelManager().GetPlayerHealth(), percentageModifierHuge), barHeight);

    }

    /// <summary>
    /// Updates all of the Active XP bars
    /// </summary>
    public void UpdateXPBars()
    {

        // Does nothing unless the active entity is a hero. In that case the bars, labels and
        // buttons keep whatever state they last had.
        if (GetActiveEntity().IsHeroEntity())
        {
            HeroEntity activeHero = GetActiveEntity().GetHeroEntity();
            totalXpText.text = ConvertNumberToNiceNumber(activeHero.GetXP(), false) + " XP";
            levelUpHeroXP.text = ConvertNumberToNiceNumber(activeHero.GetXP(), false) + " XP";

            // Each upgrade track sizes a small HUD bar and a larger level-up bar from the same
            // cost at the current level. At the max hero level both are set to 0, so the full-bar
            // checks below fail, the buttons stay disabled and the labels stay plain.
            if (activeHero.GetTapLevel() < activeHero.GetMaxHeroLevel())
            {
                progressBarTap.sizeDelta = new Vector2(GetUpgradePercentage(activeHero.GetLevelUpTapCost(activeHero.GetTapLevel()), percentageModifierSmall), barHeight);
                progressBarPerTapLevelUp.sizeDelta = new Vector2(GetUpgradePercentage(activeHero.GetLevelUpTapCost(activeHero.GetTapLevel()), percentageModifierMid), barHeight);
            }
            else
            {
                progressBarTap.sizeDelta = new Vector2(0, barHeight);
                progressBarPerTapLevelUp.sizeDelta = new Vector2(0, barHeight);
            }
            if (activeHero.GetPerSecLevel() < activeHero.GetMaxHeroLevel())
            {
                progressBarPerSec.sizeDelta = new Vector2(GetUpgradePercentage(activeHero.GetLevelUpPerSecCost(activeHero.GetPerSecLevel()), percentageModifierSmall), barHeight);
                progressBarPerSecLevelUp.sizeDelta = new Vector2(GetUpgradePercentage(activeHero.GetLevelUpPerSecCost(activeHero.GetPerSecLevel()), percentageModifierMid), barHeight);
            }
            else
            {
                progressBarPerSec.sizeDelta = new Vector2(0, barHeight);
                progressBarPerSecLevelUp.sizeDelta = new Vector2(0, barHeight);
            }
            if (activeHero.GetMainLevel() < activeHero.GetMaxHeroLevel())
            {
                progressBarMainLevel.sizeDelta = new Vector2(GetUpgradePercentage(activeHero.GetLevelUpCost(activeHero.GetMainLevel()), percentageModifierLarge), barHeight);
                progressBarMainLevelUp.sizeDelta = new Vector2(GetUpgradePercentage(activeHero.GetLevelUpCost(activeHero.GetMainLevel()), percentageModifierHuge), barHeight);
            }
            else
            {
                progressBarMainLevel.sizeDelta = new Vector2(0, barHeight);
                progressBarMainLevelUp.sizeDelta = new Vector2(0, barHeight);
            }
            //Check to see if the main level progress bar is full, and enable or disable buttons accordingly
            if (progressBarMainLevelUp.sizeDelta.x == percentageModifierHuge)
            {
                // When the main level-up is affordable, skill buttons open by tutorial stage,
                // checked in order. After QuestSuccessPost all three are enabled. After Levels
                // only skills at exactly level 1 are enabled. Before that none are. A hero on a
                // quest gets none at any stage.
                if (!activeHero.IsHeroOnQuest())
                {
                    if (GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost))
                    {
                        levelUpSkill1Button.interactable = true;
                        levelUpSkill2Button.interactable = true;
                        levelUpSkill3Button.interactable = true;

                    }
                    else if (GetTutorialManager().IsTutorialComplete(TutorialID.Levels))
                    {
                        // At this stage a skill can be raised only from level 1. Any other level
                        // leaves its button disabled.
                        if (activeHero.GetSkillLevel(1) == 1)
                        {
                            levelUpSkill1Button.interactable = true;

                        }
                        else
                        {
                            levelUpSkill1Button.interactable = false;
                        }
                        if (activeHero.GetSkillLevel(2) == 1)
                        {
                            levelUpSkill2Button.interactable = true;
                        }
                        else
                        {
                            levelUpSkill2Button.interactable = false;
                        }
                        if (activeHero.GetSkillLevel(3) == 1)
                        {
                            levelUpSkill3Button.interactable = true;
                        }
                        else
                        {
                            levelUpSkill3Button.interactable = false;
                        }
                    }
                    else
                    {
                        levelUpSkill1Button.interactable = false;
                        levelUpSkill2Button.interactable = false;
                        levelUpSkill3Button.interactable = false;
                    }
                }
                else
                {
                    levelUpSkill1Button.interactable = false;
                    levelUpSkill2Button.interactable = false;
                    levelUpSkill3Button.interactable = false;
                }
                // Affordable skill levels are wrapped in a rich-text colour tag. The else branch
                // writes the same numbers with no tag.
                levelUpSkill1Level.text = "<color=#00FF0CFF>" + (activeHero.GetSkillLevel(1).ToString("N0") + "</color>");
                levelUpSkill2Level.text = "<color=#00FF0CFF>" + (activeHero.GetSkillLevel(2).ToString("N0") + "</color>");
                levelUpSkill3Level.text = "<color=#00FF0CFF>" + (activeHero.GetSkillLevel(3).ToString("N0") + "</color>");
            }
            else
            {
                levelUpSkill1Button.interactable = false;
                levelUpSkill2Button.interactable = false;
                levelUpSkill3Button.interactable = false;
                levelUpSkill1Level.text = activeHero.GetSkillLevel(1).ToString("N0");
                levelUpSkill2Level.text = activeHero.GetSkillLevel(2).ToString("N0");
                levelUpSkill3Level.text = activeHero.GetSkillLevel(3).ToString("N0");
            }

            // Prestige needs all three conditions: the hero can prestige, is not on a quest, and
            // the main tutorial is complete. Failing any one disables the button.
            if (activeHero.CanPrestige())
            {
                if (!activeHero.IsHeroOnQuest())
                {
                    if (GetTutorialManager().MainTutorialCompleted())
                    {
                        prestigeButton.interactable = true;
                    }
                    else
                    {
                        prestigeButton.interactable = false;
                    }
                }
                else
                {
                    prestigeButton.interactable = false;
                }
            }
            else
            {
                prestigeButton.interactable = false;
            }
            // Weapon 1 is the per-tap track. When its level-up bar is exactly full, its level is
            // highlighted, and for an idle hero the button is enabled after Train, disabled after
            // XPPerTapPost, or enabled after Unlock, checked in that order.
            if (progressBarPerTapLevelUp.sizeDelta.x == percentageModifierMid)
            {
                levelUpWeapon1.text = "<color=#00FF0CFF>" + (activeHero.GetTapLevel().ToString("N0") + "</color>");
                // If the hero is idle but none of the three tutorial stages is complete, the
                // button's interactable flag is left as it was.
                if (!activeHero.IsHeroOnQuest())
                {
                    if (GetTutorialManager().IsTutorialComplete(TutorialID.Train))
                    {
                        levelUpWeapon1Button.interactable = true;
                    }
                    else if (GetTutorialManager().IsTutorialComplete(TutorialID.XPPerTapPost))
                    {
                        levelUpWeapon1Button.interactable = false;
                    }
                    else if (GetTutorialManager().IsTutorialComplete(TutorialID.Unlock))
                    {
                        levelUpWeapon1Button.interactable = true;
                    }
                }
                else
                {
                    levelUpWeapon1Button.interactable = false;
                }
            }
            else
            {
                levelUpWeapon1Button.interactable = false;
                levelUpWeapon1.text = (activeHero.GetTapLevel().ToString("N0"));
            }
            // Weapon 2 is the per-second track and follows the same pattern: enabled after Train,
            // disabled after XpPerSecPost, enabled after XPPerTapPost. If none of these is
            // complete, the flag is left unchanged.
            if (progressBarPerSecLevelUp.sizeDelta.x == percentageModifierMid)
            {
                levelUpWeapon2.text = "<color=#00FF0CFF>" + (activeHero.GetPerSecLevel().ToString("N0") + "</color>");
                if (!activeHero.IsHeroOnQuest())
                {
                    if (GetTutorialManager().IsTutorialComplete(TutorialID.Train))
                    {
                        levelUpWeapon2Button.interactable = true;
                    }
                    else if (GetTutorialManager().IsTutorialComplete(TutorialID.XpPerSecPost))
                    {
                        levelUpWeapon2Button.interactable = false;
                    }
                    else if (GetTutorialManager().IsTutorialComplete(TutorialID.XPPerTapPost))
                    {
                        levelUpWeapon2Button.interactable = true;

                    }
                }
                else
                {
                    levelUpWeapon2Button.interactable = false;
                }
            }
            else
            {
                levelUpWeapon2Button.interactable = false;
                levelUpWeapon2.text = (activeHero.GetPerSecLevel().ToString("N0"));
            }

            // The HUD level labels use the smaller bars. The tap and per-second labels compare
            // with the small modifier and the main level with the large one, and each is
            // highlighted only when its bar is exactly full.
            if (progressBarTap.sizeDelta.x == percentageModifierSmall)
            {
                tapLevel.text = "<color=#00FF0CFF>" + (activeHero.GetTapLevel().ToString("N0") + "</color>");
            }
            else
            {
                tapLevel.text = activeHero.GetTapLevel().ToString("N0");
            }
            if (progressBarPerSec.sizeDelta.x == percentageModifierSmall)
            {
                perSecLevel.text = "<color=#00FF0CFF>" + (activeHero.GetPerSecLevel().ToString("N0") + "</color>");
            }
            else
            {
                perSecLevel.text = (activeHero.GetPerSecLevel().ToString("N0"));
            }
            if (progressBarMainLevel.sizeDelta.x == percentageModifierLarge)
            {
                mainLevel.text = ("<color=#00FF0CFF>" + "Lvl " + activeHero.GetMainLevel().ToString("N0") + "</color>");
            }
            else
            {
                mainLevel.text = ("Lvl " + activeHero.GetMainLevel().ToString("N0"));
            }
        }
    }


    void Awake()
    {
        // prestigeText starts hidden. Nothing else in this class shows it again.
        prestigeText.gameObject.SetActive(false);

    }
    void OnEnable()
    {
        // Handlers are added on enable and removed on disable as a pair, so re-enabling does not
        // register them twice and a disabled HUD gets no updates. GameManager.gameManager and its
        // levelManager must already exist when this component is enabled.
        GameManager.gameManager.levelManager.updateGold += this.UpdateGold;
        GameManager.gameManager.updateEnergy += this.UpdateEnergy;
    }

    void OnDisable()
    {
        GameManager.gameManager.levelManager.updateGold -= this.UpdateGold;
        GameManager.gameManager.updateEnergy -= this.UpdateEnergy;
    }
    void Start()
    {
        // Caches the HUD text root, then draws energy, gold, the panels and the XP bars once, so
        // the HUD is filled in before any gold or energy event fires.
        HUDRoot = bl_UHTUtils.GetHUDText;
        UpdateEnergy();
        UpdateGold();
        UpdatePanel();
        UpdateXPBars();
    }
    private void UpdateGold()
    {
        // Runs through the updateGold event and from every UpdatePanel call.
        goldAmount.text = ConvertNumberToNiceNumber(GetLevelManager().GetGold(), false);
    }

    private void UpdateEnergy()
    {
        // Runs through the updateEnergy event and once in Start.
        energyAmount.text = ConvertNumberToNiceNumber(GetGameManager().GetEnergy(), false);
    }

    /// <summary>
    /// Passing false always hides the left arrow. Passing true still hides it at position 0, and
    /// shows it anywhere else once the main tutorial is done. Before that, the tutorial stage sets
    /// a stop point. Example: after Train but before QuestSuccessPost3, position 1 hides it and
    /// position 2 shows it.
    /// </summary>
    public void ShowLeftButton(bool state)
    {
        if (state == false)
        {
            leftButton.gameObject.SetActive(state);
        }
        else if (GetEntityManager().entityPosition == 0)
        {
            leftButton.gameObject.SetActive(false);
        }
        else if (GetTutorialManager().MainTutorialCompleted())
        {
            leftButton.gameObject.SetActive(true);
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost3))
        {
            // At this stage position 5 hides the arrow, and every other non-zero position shows
            // it.
            if (GetEntityManager().entityPosition == 5)
            {
                leftButton.gameObject.SetActive(false);
            }
            else
            {
                leftButton.gameObject.SetActive(true);
            }
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.Train))
        {
            if (GetEntityManager().entityPosition == 1)
            {
                leftButton.gameObject.SetActive(false);
            }
            else
            {
                leftButton.gameObject.SetActive(true);
            }
        }
        else
        {
            // Before Train the left arrow is hidden at every position.
            leftButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The right arrow follows the same scheme. It is hidden at the last index of allEntities (9
    /// when there are 10 entities) and free everywhere else after the main tutorial. Before that it
    /// is hidden at position 5 after QuestSuccessPost3, at 3 after QuestSuccessPost, or at 2 after
    /// Train, with the stages checked in that order.
    /// </summary>
    public void ShowRightButton(bool state)
    {
        if (state == false)
        {
            rightButton.gameObject.SetActive(state);
        }
        else if (GetEntityManager().entityPosition == (GetEntityManager().allEntities.Length - 1))
        {
            rightButton.gameObject.SetActive(false);
        }
        else if (GetTutorialManager().MainTutorialCompleted())
        {
            rightButton.gameObject.SetActive(true);
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost3))
        {
            if (GetEntityManager().entityPosition == 5)
            {
                rightButton.gameObject.SetActive(false);
            }
            else
            {
                rightButton.gameObject.SetActive(true);
            }
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.QuestSuccessPost))
        {
            if (GetEntityManager().entityPosition == 3)
            {
                rightButton.gameObject.SetActive(false);
            }
            else
            {
                rightButton.gameObject.SetActive(true);
            }
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.Train))
        {
            if (GetEntityManager().entityPosition == 2)
            {
                rightButton.gameObject.SetActive(false);
            }
            else
            {
                rightButton.gameObject.SetActive(true);
            }
        }
        else
        {
            // Before Train the right arrow is hidden at every position.
            rightButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passing false hides all three buttons. Otherwise the stages are checked in the order
    /// LevelsPost, XpPerSecPost, XpPerTap. Before XpPerTap only the per-tap button shows, centred.
    /// After XpPerTap only the per-second button shows, centred. After XpPerSecPost only the main
    /// level-up button shows. After LevelsPost all three show.
    /// </summary>
    public void ShowLevelUpPanels(bool state)
    {
        if (state == false)
        {
            levelUpButton.gameObject.SetActive(false);
            levelPerTapButton.gameObject.SetActive(false);
            levelPerSecButton.gameObject.SetActive(false);

        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.LevelsPost))
        {
            levelUpButton.gameObject.SetActive(true);
            levelPerTapButton.gameObject.SetActive(true);
            levelPerSecButton.gameObject.SetActive(true);
            // The two side buttons sit 250 units either side of centre at height 310. Earlier
            // stages instead centre a single button at x 0.
            perSecButtonAnchor.anchoredPosition = new Vector3(250f, 310f, 0f);
            perTapButtonAnchor.anchoredPosition = new Vector3(-250f, 310f, 0f);
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.XpPerSecPost))
        {
            levelUpButton.gameObject.SetActive(true);
            levelPerTapButton.gameObject.SetActive(false);
            levelPerSecButton.gameObject.SetActive(false);
        }
        else if (GetTutorialManager().IsTutorialComplete(TutorialID.XpPerTap))
        {
            // This branch leaves levelUpButton alone, and the default branch touches only the
            // per-tap button and its anchor. Buttons not touched keep their earlier state, which
            // UpdatePanel sets to hidden first through TurnOffPanels.
            levelPerSecButton.gameObject.SetActive(true);
            levelPerTapButton.gameObject.SetActive(false);
            perSecButtonAnchor.anchoredPosition = new Vector3(0f, 310f, 0f);
        }
        else
        {
            levelPerTapButton.gameObject.SetActive(true);
            perTapButtonAnchor.anchoredPosition = new Vector3(0f, 310f, 0f);
        }
    }
    /// <summary>
    /// Clears every panel flag except tapButtonState. It also hides the arrows and level-up buttons
    /// directly, because flags do not drive those. UpdatePanel calls this before choosing what to
    /// show.
    /// </summary>
    private void TurnOffPanels()
    {
        levelUpPanelState = false;
        goldAndEnergyPanelState = false;
        shopAndOptionsPanelState = false;
        speechPanelState = false;
        unlockPanelState = false; battlePanelState = false;
        unlockDetailsPanelState = false; unlockHeroPanelState = false;
        unlockDoorPanelState = false; unlockResourcePanelState = false;
        fastTravelPanelState = false; battlePanelMainState = false;
        inQuestPanelState = false; battleTextPanelState = false;
        unlockGoldTextPanelState = false; experiencePotionPanelState = false;
        energyPanelState = false; questsButtonState = false; questsButton2State = false; playerButtonState = false; empowerPanelState = false;
        mainButtonState = false;
        ShowLeftButton(false);
        ShowRightButton(false);
        ShowLevelUpPanels(false);
    }
    private void MainButtonState(bool state)
    {
        // Only records the flag. The button changes at the next UpdateAllThePanels.
        mainButtonState = state;
    }

    private void LevelUpMode()
    {

        // Fills the level-up panel from the active hero: skill sprites and names per class, potion
        // icon and count, name, level, weapon names and icons, and portrait. It expects a hero as
        // the active entity, which UpdatePanel checks before calling it.
        HeroEntity activeHero = GetActiveEntity().GetHeroEntity();
        //Show the appropriate panel
        levelUpPanelState = true;
        //Get the Image skills
        levelUpSkill1Image.sprite = GetLevelManager().GetSkillSprites(activeHero.class1);
        levelUpSkill2Image.sprite = GetLevelManager().GetSkillSprites(activeHero.class2);
        levelUpSkill3Image.sprite = GetLevelManager().GetSkillSprites(activeHero.class3);
        //Print the name of all skills on this panel 
        levelUpSkill1Name.text = GetLevelManager().GetSkillNames(activeHero.class1);
        levelUpSkill2Name.text = GetLevelManager().GetSkillNames(activeHero.class2);
        levelUpSkill3Name.text = GetLevelManager().GetSkillNames(activeHero.class3);

        //Experience amount
        xpIcon.sprite = GetShopManager().experiencePotion.shopIcon;
        xpQuantity.text = GetShopManager().experiencePotion.GetItemQuantity().ToString("N0");

        //Print the hero's name, level and weapon names on this panel
        levelUpHeroName.text = activeHero.GetEntityName();
        levelUpHeroLevel.text = "Lvl " + (activeHero.GetMainLevel());
        levelUpWeapon1Name.text = activeHero.weapon1Name;
        levelUpWeapon2Name.text = activeHero.weapon2Name;

        //Get the Image for the weapons
        levelUpWeapon1Icon.sprite = activeHero.weapon1Icon;
        levelUpWeapon2Icon.sprite = activeHero.weapon2Icon;
        //Get the Image for the Hero
        levelUpHeroIcon.sprite = activeHero.heroIcon;

        //If this Hero Entity can battle, allow buttons for it
        if (activeHero.battleEntity)
        {
            // levelUpCombat is toggled directly from the hero's battleEntity flag, not through a
            // state flag.
            levelUpCombat.gameObject.SetActive(true);
        }
        else
        {
            levelUpCombat.gameObject.SetActive(false);
        }
        // At max prestige the level number is replaced with the word Max.
        if (activeHero.IsMaxPrestige())
        {
            levelUpBonusLevel.text = "Special Power - Max";
        }
        else
        {
            levelUpBonusLevel.text = "Special Power - Lvl " + (activeHero.GetHeroPrestige());
        }

        //Get the current bonus for this Hero
        levelUpBonusText.text = activeHero.GetBonusText();

        //Get the maximum level for this Hero
        levelUpMaxLevels.text = "Lvl " + activeHero.GetMaxHeroLevel().ToString("N0");

        //Disable these buttons
        ShowLeftButton(false);
        ShowRightButton(false);

        // The gold/energy and shop/options panels are hidden while the level-up panel is open.
        // UpdatePanel set them true before reaching this mode.
        goldAndEnergyPanelState = false;
        shopAndOptionsPanelState = false;

        //If there are experience potions available and the Hero is not on a quest, show the potion panel. Otherwise turn it off.
        if (ShouldShowExperiencePotion() == true)
        {
            if (activeHero.IsHeroOnQuest() == false)
            {
                experiencePotionPanelState = true;
            }
            else
            {
                experiencePotionPanelState = false;
            }
        }
        else
        {
            experiencePotionPanelState = false;
        }
    }

    public void UpdateMiscButtons()
    {
        // Sets visibility flags only, and they show at the next UpdateAllThePanels. UpdatePanel
        // calls this right after TurnOffPanels so these flags survive the reset.
        if (GetTutorialManager().IsTutorialComplete(TutorialID.Energy) == true)
        {
            energyPanelState = true;
        }
        else
        {
            energyPanelState = false;
        }

        if (GetTutorialManager().MainTutorialCompleted() == true)
        {
            questsButtonState = true;
            questsButton2State = true;
            playerButtonState = true;
        }
        else
        {
            questsButtonState = false;
            questsButton2State = false;
            playerButtonState = false;
        }

        // With adverts removed, both panels sit higher with x unchanged: gold moves from y -180 to
        // -50, and options from -230 to -110. Positions are set directly and take effect at once.
        if (GetGameManager().AdvertsRemoved() == true)
        {
            goldPanel.anchoredPosition = new Vector3(50f, -50f, 0f);
            optionsPanel.anchoredPosition = new Vector3(-290f, -110f, 0f);
        }else
        {
            goldPanel.anchoredPosition = new Vector3(50f, -180f, 0f);
            optionsPanel.anchoredPosition = new Vector3(-290f, -230f, 0f);
        }
    }

    //Determines which panel to show based on the state
    public void UpdatePanel()
    {
        //Show the instructions when not in any sort of mode and the entity has been spoken with
        if (GetGameManager().IsInAnyMode() == false)
        {
            if (GetActiveEntity().HasEntityBeenSpokenWith() == true)
            {
                tutorialText.gameObject.SetActive(true);
                tutorialText.text = GetTutorialManager().GetInstructionText();
            }
            else
            {
                tutorialText.gameObject.SetActive(false);
            }
        }
        else
        {
            tutorialText.gameObject.SetActive(false);
        }

        // Hidden by default on every refresh. Only the idle-hero branch below turns it back on.
        xpPerSecText.gameObject.SetActive(false);
        //Make sure to keep the gold and the score updated at all times
        UpdateGold();
        // Gold and score are refreshed on every call, whatever the mode.
        scoreText.text = ConvertNumberToNiceNumber(GetGameManager().GetScore(), false);

        // TurnOffPanels does not touch tapButtonState. It is set true here and again after the
        // reset, and the entity-type branches below clear it where the tap button should not show.
        tapButtonState = true;

        UpdateXPBars();

        //Show the name of the current entity on all panels
        entityNameText.text = GetActiveEntity().GetEntityName();

        // The reset must come before any panel flag is chosen below. Moving it later would wipe
        // those choices.
        TurnOffPanels();


        // Runs after the reset so the energy, quests and player flags it sets are kept.
        UpdateMiscButtons();


        tapButtonState = true;

        if (GetTutorialManager().MainTutorialCompleted())
        {
            // The reputation panel is toggled directly, shown only after the main tutorial.
            reputationPanel.gameObject.SetActive(true);
        }
        else
        {
            reputationPanel.gameObject.SetActive(false);
        }

        ReputationBonus reputationBonus = GetGameManager().GetActiveReputationBonus();
        // The invade button is set directly from the invasion state before the CanShowPanel check,
        // so it is updated even when no other panel may show.
        if (GetGameManager().IsInvaded())
        {
            invadeButton.gameObject.SetActive(true);
        }
        else
        {
            invadeButton.gameObject.SetActive(false);
        }
        // A null bonus shows an empty bar labelled Max Reputation. Otherwise the bar width comes
        // from the bonus using the mid modifier, and the label reads Claim Bonus when the bonus
        // can be unlocked, or current over target reputation.
        if (reputationBonus == null)
        {
            progressBarReputation.sizeDelta = new Vector2(0, 25);
            reputationText.text = "Max Reputation";
        }
        else
        {
            progressBarReputation.sizeDelta = new Vector2(reputationBonus.GetReputationPercentage(percentageModifierMid), 25);
            if (reputationBonus.CanUnlockBonus())
            {
                reputationText.text = "Claim Bonus";
            }
            else
            {
                // Example: reputation 1250 with a target of 2000 reads 1,250/2,000 under the N0
                // format in an English culture.
                reputationText.text = GetGameManager().GetReputation().ToString("N0") + "/" + reputationBonus.reputationTarget.ToString("N0");
            }
        }

        //Check to see if the conditions have been met to show a panel
        if (CanShowPanel() == false)
        {
            // When no panel may show, the tap and main buttons are hidden too. The flags are still
            // applied before returning, so the reset above takes effect.
            tapButtonState = false;
            MainButtonState(false);
            UpdateAllThePanels();
            return;
        }

        //Show these panels and buttons by default; the modes below turn them off again where needed
        goldAndEnergyPanelState = true;
        shopAndOptionsPanelState = true;
        // Arrows are shown here subject to position and tutorial rules. Any later
        // ShowLeftButton(false) or ShowRightButton(false) overrides this, because both call
        // SetActive at once.
        ShowLeftButton(true);
        ShowRightButton(true);

        // Before the game starts, navigation, gold and shop are hidden. Once it is no longer
        // starting, only the main button shows, titled Continue Game when door 1 is unlocked and
        // New Game otherwise. While it is starting, even that stays hidden.
        if (GetGameManager().GameStarted() == false)
        {
            ShowLeftButton(false);
            ShowRightButton(false);
            goldAndEnergyPanelState = false;
            shopAndOptionsPanelState = false;
            if (GetGameManager().GameStarting() == false)
            {
                MainButtonState(true);
                if (GetEntityManager().GetDoorEntityByNumber(1).IsEntityUnlocked() == true)
                {
                    entityNameText.text = "Continue Game";
                }
                else
                {
                    entityNameText.text = "New Game";
                }
            }
        }
        else if (GetActiveEntity().HasEntityBeenSpokenWith() == false)
        {
            // An entity not yet spoken with shows only its speech panel, with no arrows. This
            // takes priority over any unlock or mode panel.
            speechPanelState = true;

            //Find out what the active speech is and show it
            speechText.text = GetActiveEntity().GetActiveSpeech();

            //Show name of the entity
            speechTitle.text = GetActiveEntity().GetEntityName();

            //Turn off the available buttons
            ShowLeftButton(false);
            ShowRightButton(false);
        }
        //Check to see if it has been unlocked already. If has, then show the relevant panel.
        else if (GetActiveEntity().IsEntityUnlocked() == true)
        {
            // For unlocked entities, every type branch clears tapButtonState. Arrows are hidden
            // only while the matching mode is active, and quest mode also hides the gold and shop
            // panels.
            mainButton.interactable = true;

            if (GetActiveEntity().IsQuestPointEntity() == true)
            {
                if (GetGameManager().IsInQuestMode() == true)
                {
                    ShowLeftButton(false);
                    ShowRightButton(false);
                    goldAndEnergyPanelState = false;
                    shopAndOptionsPanelState = false;
                }
                tapButtonState = false;

            }
            else if (GetActiveEntity().IsShopPointEntity() == true)
            {
                if (GetGameManager().IsInShopMode() == true)
                {
                    ShowLeftButton(false);
                    ShowRightButton(false);
                }

                // Prestige mode is checked inside the shop-point branch, so it hides the arrows
                // only while a shop point is the active entity.
                if (GetGameManager().IsInPrestigeMode() == true)
                {
                    ShowLeftButton(false);
                    ShowRightButton(false);

                }
                tapButtonState = false;

            }
            else if (GetActiveEntity().IsPetEntity() == true)
            {
                if (GetGameManager().IsInPetMode() == true)
                {
                    ShowLeftButton(false);
                    ShowRightButton(false);
                }
                tapButtonState = false;

            }
            else if (GetActiveEntity().IsResourcePointEntity() == true)
            {
                if (GetGameManager().IsInResourceMode() == true)
                {
                    ShowLeftButton(false);
                    ShowRightButton(false);
                }
                tapButtonState = false;

            }
            else if (GetActiveEntity().IsTipEntity() == true)
            {
                // Tip entities only hide the tap button, and the default arrows and panels stay.
                tapButtonState = false;
            }
            else if (GetActiveEntity().IsDoorEntity() == true)
            {
                // In door mode the fast-travel panel opens, with zone buttons 1 to 7 enabled by
                // whether doors 1 to 7 are unlocked. Outside door mode only the main button shows.
                if (GetGameManager().IsInDoorMode() == true)
                {
                    ShowLeftButton(false);
                    ShowRightButton(false);

                    fastTravelPanelState = true;


                    zone1.interactable = GetEntityManager().GetDoorEntityByNumber(1).IsEntityUnlocked();
                    zone2.interactable = GetEntityManager().GetDoorEntityByNumber(2).IsEntityUnlocked();
                    zone3.interactable = GetEntityManager().GetDoorEntityByNumber(3).IsEntityUnlocked();
                    zone4.interactable = GetEntityManager().GetDoorEntityByNumber(4).IsEntityUnlocked();
                    zone5.interactable = GetEntityManager().GetDoorEntityByNumber(5).IsEntityUnlocked();
                    zone6.interactable = GetEntityManager().GetDoorEntityByNumber(6).IsEntityUnlocked();
                    zone7.interactable = GetEntityManager().GetDoorEntityByNumber(7).IsEntityUnlocked();

                }
                else
                {
                    MainButtonState(true);
                }
                tapButtonState = false;

            }
            else if (GetActiveEntity().IsHeroEntity() == true)
            {
                // For heroes, level-up mode shows either the empower preview or the full level-up
                // panel. Otherwise a hero on a quest shows the in-quest panel, and an idle hero
                // shows its weapon icons, level-up buttons and total XP, each with the main
                // button.
                if (GetGameManager().IsInLevelUpMode() == true)
                {
                    if (GetGameManager().IsInEmpowerMode() == true)
                    {
                        HeroEntity hero = GetActiveEntity().GetHeroEntity();
                        empowerPanelState = true;
                        // Empowering is previewed as a rise of 5 in max level, so a max of 50
                        // reads Max Lvl: 50 > 55. The bonus text takes bonusAmount at the index of
                        // the current prestige, so that array needs an entry for each prestige
                        // value reached here.
                        empowerLevels.text = "Max Lvl: " + hero.GetMaxHeroLevel() + " > " + (hero.GetMaxHeroLevel() + 5);
                        empowerPower.text = GetLevelManager().GetBonusText(hero.bonusType, hero.bonusAmount[hero.GetHeroPrestige()]);
                        empowerIcon.sprite = hero.heroIcon;
                        empowerName.text = hero.GetEntityName();
                        ShowLeftButton(false);
                        ShowRightButton(false);
                    }
                    else
                    {
                        LevelUpMode();
                    }

                }
                else if (GetActiveEntity().IsHeroEntity() == true)
                {
                    HeroEntity tempHero = GetActiveEntity().GetHeroEntity();
                    if (tempHero.IsHeroOnQuest() == true)
                    {
                        inQuestPanelState = true;
                        MainButtonState(true);
                    }
                    else
                    {
                        if (GetTutorialManager().MainTutorialCompleted() == true)
                        {
                            // XP per second shows only for an idle hero after the main tutorial,
                            // undoing the default hide earlier.
                            xpPerSecText.gameObject.SetActive(true);
                        }
                        weapon1Icon.sprite = tempHero.weapon1Icon;
                        weapon2Icon.sprite = tempHero.weapon2Icon;
                        ShowLevelUpPanels(true);
                        //Reenable the total XP text
                        totalXpText.gameObject.SetActive(true);
                        MainButtonState(true);
                    }
                }
            }
        }
        //If it hasn't been unlocked, show the unlock panel
        else
        {
            // For locked entities, the main button starts enabled. It is disabled only for
            // entities not unlocked by battle when CanAfford is false. Battle-unlocked entities
            // keep it enabled.
            mainButton.interactable = true;
            if (GetActiveEntity().IsEntityUnlockedByBattle() == false)
            {
                if (GetActiveEntity().CanAfford())
                {
                    mainButton.interactable = true;
                }
                else
                {
                    mainButton.interactable = false;
                }
            }

            //Check to see if the game is in battle mode. If so, then show the battle screen. Otherwise, show the unlock panel.
            if (GetGameManager().IsInBattleMode() || GetGameManager().IsInBattleModeCoolDown())
            {
                // Battle mode or its cooldown shows the main battle panel with the entity's name
                // and hero icon, and hides navigation, gold and shop. The unlock panels below are
                // not shown in this case.
                battleVillainName.text = GetActiveEntity().GetEntityName();
                battleEnemyIcon.sprite = GetActiveEntity().GetHeroEntity().heroIcon;
                battlePanelMainState = true;

                //Hide these buttons in this mode
                ShowLeftButton(false);
                ShowRightButton(false);

                goldAndEnergyPanelState = false;
                shopAndOptionsPanelState = false;
            }
            else
            {

                // Outside battle, a locked entity always shows the main button with the unlock
                // details.
                MainButtonState(true);

                //If the entity is a hero, then show the heroUnlock panel
                if (GetActiveEntity().IsHeroEntity() == true)
                {
                    // Heroes use the big unlock panel with three skill icons and the description
                    // raised to y 35. Every other type uses the small panel with the description
                    // at y -35.
                    unlockHeroPanelState = true;
                    unlockSkill1Image.sprite = GetLevelManager().GetSkillSprites(GetActiveEntity().GetHeroEntity().class1);
                    unlockSkill2Image.sprite = GetLevelManager().GetSkillSprites(GetActiveEntity().GetHeroEntity().class2);
                    unlockSkill3Image.sprite = GetLevelManager().GetSkillSprites(GetActiveEntity().GetHeroEntity().class3);
                    unlockPanelSmall.gameObject.SetActive(false);
                    unlockPanelBig.gameObject.SetActive(true);
                    unlockDescAnchor.anchoredPosition = new Vector2(0f, 35f);
                }
                //If the entity is a door, show the door unlock panel
                else
                {
                    if (GetActiveEntity().IsDoorEntity() == true)
                    {
                        unlockDoorPanelState = true;
                        // Example: 3 heroes unlocked and a door needing 5 reads 3/5 Heroes Hired.
                        // The right arrow is hidden while standing at a locked door.
                        unlockHeroNumber.text = GetEntityManager().GetUnlockedHeroCount() + "/" + GetActiveEntity().GetDoorEntity().heroNumber + " Heroes Hired";

                        ShowRightButton(false);
                    }
                    if (GetActiveEntity().IsResourcePointEntity() == true)
                    {
                        // The resource panel shows the energy or the gold icon according to the
                        // point's energy flag, and the amount returned by GetShipmentAmount(1).
                        unlockResourcePanelState = true;
                        ResourcePointEntity resourcePoint = GetActiveEntity().GetResourcePointEntity();
                        if (resourcePoint.energy == true)
                        {
                            resourceEnergyIcon.gameObject.SetActive(true);
                            resourceGoldIcon.gameObject.SetActive(false);
                        }
                        else
                        {
                            resourceEnergyIcon.gameObject.SetActive(false);
                            resourceGoldIcon.gameObject.SetActive(true);
                        }
                        resourceText.text = ConvertNumberToNiceNumber(resourcePoint.GetShipmentAmount(1), false);
                    }
                    //Everything else uses the small unlock panel.
                    unlockPanelSmall.gameObject.SetActive(true);
                    unlockPanelBig.gameObject.SetActive(false);
                    unlockDescAnchor.anchoredPosition = new Vector2(0f, -35f);

                }
                //Turn on the panel overall
                unlockDetailsPanelState = true;
                // This is set true here and then settled by the battle check below, which swaps it
                // with the battle and battle-text panels for battle-unlocked entities.
                unlockPanelState = true;

                if (GetActiveEntity().IsEntityUnlockedByBattle() == true)
                {
                    // Battle-unlocked entities show the battle panels in place of the unlock panel
                    // and its gold text. All others show the unlock panel with its gold text.
                    unlockPanelState = false;
                    battlePanelState = true;
                    battleTextPanelState = true;
                    unlockGoldTextPanelState = false;

                }
                else
                {
                    unlockPanelState = true;
                    battlePanelState = false;
                    battleTextPanelState = false;
                    unlockGoldTextPanelState = true;
                }



                //Get the description and print it out
                unlockBonus.text = GetActiveEntity().GetBonusText();
                unlockDesc.text = GetActiveEntity().GetEntityDesc();

                //Get the cost and print it out 
                if (GetActiveEntity().IsPermUnlocked() == true)
                {
                    // A permanent unlock shows Free, with no icon and an empty cost. The next
                    // branch does the same for a cost of 0. Otherwise the formatted cost shows
                    // beside the energy or the gold icon, chosen by costsEnergy.
                    freeText.text = "Free";
                    unlockEnergyIcon.gameObject.SetActive(false);
                    unlockGoldIcon.gameObject.SetActive(false);
                    unlockCost.text = string.Empty;
                }
                else if (GetActiveEntity().GetCost() == 0)
                {
                    freeText.text = "Free";
                    unlockEnergyIcon.gameObject.SetActive(false);
                    unlockGoldIcon.gameObject.SetActive(false);
                    unlockCost.text = string.Empty;

                }
                else
                {
                    freeText.text = string.Empty;
                    unlockCost.text = ConvertNumberToNiceNumber(GetActiveEntity().GetCost(), false);
                    if (GetActiveEntity().costsEnergy == true)
                    {
                        unlockEnergyIcon.gameObject.SetActive(true);
                        unlockGoldIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        unlockGoldIcon.gameObject.SetActive(true);
                        unlockEnergyIcon.gameObject.SetActive(false);
                    }
                }
            }

        }
        // Applies every flag chosen above in one pass, which is the only point where the flagged
        // panels change on this path.
        UpdateAllThePanels();
    }





}
