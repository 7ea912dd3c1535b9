/*
 * Fills the player screen from the shop, game and level managers. UpdatePanels hides the main
 * panel first and shows and fills it only in player mode outside the tutorial. It sets the
 * prestige level, three potion slots (icon, quantity, name), the armour and damage stats and the
 * merchant bonus. It also sets an icon and button for each prestige item, with each button enabled
 * only when its item is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : GameClass
{
    public Transform mainPanel;

    //Prestige Panel
    public Image[] prestigeItems;
    /// <summary>
    /// Index-aligned with prestigeItems and with the prestige point's shopItems, so both arrays
    /// need at least as many entries as shopItems or the loop throws.
    /// </summary>
    public Button[] prestigeButtons;
    public Image potion1;
    public Image potion2;
    public Image potion3;
    public Text prestigeLevel;
    public Text potion1Text;
    public Text potion2Text;
    public Text potion3Text;
    public Text potion1NameText;
    public Text potion2NameText;
    public Text potion3NameText;
    public Text merchantBonusLevel;
    public Text merchantBonusText;
    public Text attackText;
    public Text armourText;

    private void TurnOffPanels() {
        mainPanel.gameObject.SetActive(false);
    }

    public void UpdatePanels() {
        // Hiding first means any path that doesn't reach SetActive(true) ends with the panel
        // hidden.
        TurnOffPanels();
        if (GetGameManager().IsInPlayerMode()) {
            // Tutorial mode wins over player mode: the panel stays hidden and none of the text is
            // refreshed.
            if (GetGameManager().IsInTutorialMode()) {
                mainPanel.gameObject.SetActive(false);
            } else {
                mainPanel.gameObject.SetActive(true);

                PrestigePointEntity prestigeEntity = GetShopManager().prestigePoint;

                // "N0" adds group separators and drops decimals; under en-US, 12345 gives "Level
                // 12,345".
                prestigeLevel.text = "Level " + GetGameManager().GetPrestigeLevel().ToString("N0");
                ShopEntity experiencePotion = GetShopManager().experiencePotion;
                ShopEntity quickQuestPotion = GetShopManager().quickQuestPotion;
                ShopEntity questSwapPotion = GetShopManager().questSwapPotion;

                // Slot mapping is fixed: 1 is the experience potion, 2 quick quest, 3 quest swap.
                potion1.sprite = experiencePotion.shopIcon;
                potion2.sprite = quickQuestPotion.shopIcon;
                potion3.sprite = questSwapPotion.shopIcon;

                potion1Text.text = experiencePotion.GetItemQuantity().ToString("N0");
                potion2Text.text = quickQuestPotion.GetItemQuantity().ToString("N0");
                potion3Text.text = questSwapPotion.GetItemQuantity().ToString("N0");

                potion1NameText.text = experiencePotion.shopItemName;
                potion2NameText.text = quickQuestPotion.shopItemName;
                potion3NameText.text = questSwapPotion.shopItemName;

                //Stats
                armourText.text = "Armour: " + ConvertNumberToNiceNumber(GetLevelManager().GetPlayerHealth(), false);
                // The armour label shows the level manager's player health value, and both stats
                // go through ConvertNumberToNiceNumber with false.
                attackText.text = "Damage: " + ConvertNumberToNiceNumber(GetLevelManager().GetPlayerDamage(), false);
                merchantBonusLevel.text = "Lvl " + GetShopManager().merchantBonus.GetItemLevel().ToString("N0");

                ShopEntity merchant = GetShopManager().merchantBonus;

                // The bonus text is built from the merchant bonus's bonus type and the power
                // returned by GetItemPower(0).
                merchantBonusText.text = GetLevelManager().GetBonusText(merchant.bonusType, merchant.GetItemPower(0));

                // The loop runs over shopItems' length, not the UI arrays' lengths.
                for (int i = 0; i < prestigeEntity.shopItems.Length; i++) {
                    prestigeItems[i].sprite = prestigeEntity.shopItems[i].shopIcon;
                    // Locked items still get their icon, but their buttons can't be pressed.
                    prestigeButtons[i].interactable = prestigeEntity.shopItems[i].IsUnlocked();
                }
            }            
        }
    }
}
