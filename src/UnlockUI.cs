/*
 * While the game is in post-unlock mode, fills a panel about the active entity's hero: name, icon,
 * three skill names and icons looked up from its class fields, bonus text, and a pair of
 * gold-per-tap figures. Outside that mode it hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockUI : GameClass 
{
    public Transform mainPanel;
    public Text characterName;
    public Image characterIcon;
    public Text skill1Name;
    public Text skill2Name;
    public Text skill3Name;
    public Image skill1Icon;
    public Image skill2Icon;
    public Image skill3Icon;
    public Text bonusDesc;
    public Text oldLuckyTap;
    public Text newLuckyTap;

    public void HidePanel()
    {
        mainPanel.gameObject.SetActive(false);
    }

    public void UpdatePanels()
    {
        if(GetGameManager().IsInPostUnlockMode())
        {
            mainPanel.gameObject.SetActive(true);
            // In this mode the active entity is read as a hero; every field below comes from it.
            HeroEntity activeHero = GetActiveEntity().GetHeroEntity();

            // Each skill slot is looked up from the matching class field, so slot order follows
            // class1 to class3.
            skill1Icon.sprite = GetLevelManager().GetSkillSprites(activeHero.class1);
            skill2Icon.sprite = GetLevelManager().GetSkillSprites(activeHero.class2);
            skill3Icon.sprite = GetLevelManager().GetSkillSprites(activeHero.class3);

            skill1Name.text = GetLevelManager().GetSkillNames(activeHero.class1);
            skill2Name.text = GetLevelManager().GetSkillNames(activeHero.class2);
            skill3Name.text = GetLevelManager().GetSkillNames(activeHero.class3);

            characterName.text = activeHero.GetEntityName();
            characterIcon.sprite = activeHero.heroIcon;

            bonusDesc.text = activeHero.GetBonusText();

            // Arguments -1 and 0 produce the figures labelled old and new. "N0" adds group
            // separators and rounds away decimals, e.g. 12345.6 becomes "12,346" in an English
            // culture.
            oldLuckyTap.text = GetEntityManager().GetBaseGoldPerTap(-1).ToString("N0");
            newLuckyTap.text = GetEntityManager().GetBaseGoldPerTap(0).ToString("N0");
        }
        else
        {
            HidePanel();
        }
    }
	
}
