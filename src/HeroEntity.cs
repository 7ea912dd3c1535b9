/*
 * Models a hero in an idle tapping game that earns XP from taps, a per-second timer and offline
 * time, then spends it on main, tap and per-second levels. All progress lives in the save manager
 * under keys built from "Hero", the entity id and a suffix. Each getter returns the stored value
 * plus one, and each level-up passes that getter's result back to its setter, which raises the
 * stored count by one. Coroutines drive idle attack animations, per-second XP (staggered by hero
 * number) and an automatic strike each second in battle mode, where a tap damages tempHealth
 * instead of giving XP. LateUpdate plays a tap squash and an upgrade bump on the holder's scale.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeroEntity : GameEntity
{
    public int heroNumber;

    public HeroClass class1;
    public HeroClass class2;
    public HeroClass class3;

    public Sprite heroIcon;
    public Sprite weapon1Icon;
    public Sprite weapon2Icon;

    public string weapon1Name;
    public string weapon2Name;

    public double attack;
    public double health;
    /// <summary>
    /// Filled in Awake in renderer order; RestoreMeshRenders reads it by the same index, so renders
    /// must keep its length and order after Awake.
    /// </summary>
    private List<Material> storedMaterials = new List<Material>();

    /// <summary>
    /// Battle health: SetHeroUp copies health into it, and DamageEntity lowers it on each battle
    /// tap.
    /// </summary>
    private double tempHealth;

    public Renderer[] renders;

    /// <summary>
    /// Smallest x scale the tap squash reaches before growing back to 1.
    /// </summary>
    public float targetScale = 0.9f;

    /// <summary>
    /// Scale change per second for both pulses; at 1, squashing from 1 to 0.9 takes about 0.1 s.
    /// </summary>
    private float shrinkSpeed = 1;

    private bool shrinking;
    private bool growing;

    /// <summary>
    /// Upgrade bump flags; while either is set, LateUpdate ignores the tap squash flags, which stay
    /// pending until the bump ends.
    /// </summary>
    private bool upgradeGrowing;
    private bool upgradeShrinking;

    /// <summary>
    /// Set for 0.04 s after each battle tap, so taps faster than that don't strike.
    /// </summary>
    private bool coolDown;

    private bool onQuest;

    public bool IsHeroOnQuest()
    {
        return onQuest;
    }

    /// <summary>
    /// The index is prestige minus one because the getter adds one to the stored value; stored 2
    /// gives prestige 3 and reads bonusAmount[2].
    /// </summary>
    public override double GetBonusAmount()
    {
        if (this.bonusAmount.Length > 0)
        {
            int heroPrestige = GetHeroPrestige();
            return this.bonusAmount[heroPrestige - 1];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// While onQuest is set, taps, per-second XP, offline XP and idle attack animations are all
    /// skipped.
    /// </summary>
    public void SetHeroOnQuest(Material newMaterial)
    {
        onQuest = true;

        UpdateMeshRenders(newMaterial);
    }

    public void SetHeroOffQuest()
    {
        onQuest = false;

        RestoreMeshRenders();
    }

    public void UpdateMeshRenders(Material newMaterial)
    {
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material = newMaterial;
        }
    }

    public void RestoreMeshRenders()
    {
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material = storedMaterials[i];
        }
    }

    /// <summary>
    /// Restarts itself forever: it waits 3 or 4 seconds (the integer Range excludes 2), then rolls
    /// 0–3, so about one wait in four plays an attack when not on a quest.
    /// </summary>
    IEnumerator AnimatorIEnumerator()
    {
        yield return new WaitForSeconds(3 + Random.Range(0, 2));

        int rnd = Random.Range(0, 4);

        if ((rnd == 0) && (!IsHeroOnQuest()))
        {
            this.activeAnimator.SetTrigger("Attack");
            PlayAnimationSound();
        }

        StartCoroutine(AnimatorIEnumerator());
    }

    /// <summary>
    /// Offline XP is seconds times the current XpPerSec; 600 s at 10 XP/s adds 6000 XP. Locked or
    /// questing heroes get nothing.
    /// </summary>
    public override void TimeOffline(double timeOffline)
    {
        if (IsEntityUnlocked() == false) { return; }

        if (IsHeroOnQuest()) { return; }

        double offlineXP = timeOffline * XpPerSec();
        AddXP(offlineXP);
    }

    /// <summary>
    /// Taken in Awake and used by SpawnTapText for every floating text.
    /// </summary>
    bl_HUDText HUDRoot;

    [SerializeField]
    private GameObject TextPrefab;

    void Awake()
    {
        HUDRoot = bl_UHTUtils.GetHUDText;
        // The original materials are recorded before any quest swap so RestoreMeshRenders can put
        // them back.
        StartCoroutine(AnimatorIEnumerator());

        //store original material
        for (int i = 0; i < renders.Length; i++)
        {
            storedMaterials.Add(renders[i].material);
        }
    }

    public double GetDamage()
    {
        return attack;
    }

    /// <summary>
    /// Started only for battle entities; each second, in battle mode, only the currently active
    /// entity strikes, then the coroutine restarts itself.
    /// </summary>
    IEnumerator BattleIEnumerator()
    {
        yield return new WaitForSeconds(1f);

        if (GetGameManager().IsInBattleMode())
        {
            if (GetActiveEntity().entityID == this.entityID)
            {
                StrikeHero();
            }
        }

        StartCoroutine(BattleIEnumerator());
    }

    /// <summary>
    /// Health bars are refreshed after the level manager's strike so they show its result.
    /// </summary>
    public void StrikeHero()
    {
        this.activeAnimator.SetTrigger("Attack");
        GetLevelManager().StrikeHero();
        PlayAnimationSound();
        GetUIManager().coreUI.UpdateHealthBars();
    }

    public double GetTempHealth()
    {
        return tempHealth;
    }

    /// <summary>
    /// Must run before battle taps, since DamageEntity only subtracts from tempHealth.
    /// </summary>
    public void SetHeroUp()
    {
        tempHealth = health;
    }

    /// <summary>
    /// Player damage comes off tempHealth; at zero or below the battle ends as a win, and the bars
    /// are refreshed either way.
    /// </summary>
    private void DamageEntity()
    {
        tempHealth -= GetLevelManager().GetPlayerDamage();

        if (tempHealth <= 0)
        {
            //exit battle mode and win
            GetLevelManager().ExitBattleModeSuccess();
        }

        GetUIManager().coreUI.UpdateHealthBars();
    }

    IEnumerator StartPerSecond()
    {
        // Offsets each hero's per-second tick by heroNumber hundredths of a second; hero 7 starts
        // after 0.07 s.
        yield return new WaitForSeconds(heroNumber / 100f); //stager timing

        StartCoroutine(PerSecond());
    }

    void Start()
    {
        if (tappable)
        {
            StartCoroutine(StartPerSecond());
        }

        if (battleEntity)
        {
            StartCoroutine(BattleIEnumerator());
        }
    }

    /// <summary>
    /// Passing GetHeroPrestige (stored plus one) to the setter raises stored prestige by one; the
    /// levels are then reset and the score recalculated.
    /// </summary>
    public void PrestigeHero()
    {
        if (CanPrestige())
        {
            SetHeroPrestige(GetHeroPrestige());

            BasicReset();
            GetGameManager().CalculateScore();
        }
    }

    /// <summary>
    /// With three bonusAmount entries, prestige 1 and 2 can still prestige and 3 is the maximum.
    /// </summary>
    public bool IsMaxPrestige()
    {
        if (GetHeroPrestige() < this.bonusAmount.Length)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool CanPrestige()
    {
        if ((GetMainLevel() >= GetMaxHeroLevel()) && (!IsMaxPrestige()))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Worked example: heroNumber 2 at prestige 3 gives (3-1)*5 + 50 + 6 = 66. Main, tap and
    /// per-second levels all share this cap.
    /// </summary>
    public int GetMaxHeroLevel()
    {
        int maxLevel = (GetHeroPrestige() - 1) * 5;
        maxLevel += 50 + (heroNumber * 3);

        return maxLevel;
    }

    IEnumerator CoolDownIEnumerator()
    {
        coolDown = true;

        yield return new WaitForSeconds(0.04f);

        coolDown = false;
    }

    /// <summary>
    /// The checks run in order: not tappable, on a quest, battle mode (strike with cooldown, then
    /// always return), locked. Only a tap that passes all of them gives XP and maybe gold.
    /// </summary>
    public override void TapEntity()
    {
        if (tappable == false) { return; }

        if (onQuest) { return; }

        if (GetGameManager().IsInBattleMode())
        {
            if (!coolDown)
            {
                GetLevelManager().MakePlayerStrike();
                DamageEntity();
                GetSoundManager().PlayAttackSounds();
                StartCoroutine(CoolDownIEnumerator());
            }

            return;
        }

        if (!IsEntityUnlocked())
        {
            return;
        }

        GetSoundManager().PlayTapSound();
        GetLevelManager().RegisterATap();

        ShrinkEntity();

        // XP doubling here adds 50% to the bonus sum rather than multiplying by two.
        float xpBonusMultiplier = 0f;
        if (GetGameManager().IsXPDoubled())
        {
            xpBonusMultiplier = 0.5f;
        }

        double xpAmount = (20 + (heroNumber * 2)) * GetModifier((GetTapLevel()), 1.35f + (0.03f * heroNumber));        
        // Bonuses are added together, not multiplied; with XP doubling and no other bonus the
        // factor is 1.5, and double mode below doubles that to 3.
        xpAmount *= (1 + xpBonusMultiplier + GetLevelManager().GetBonusAsPercentage(BonusType.Xp) + GetLevelManager().GetBonusAsPercentage(BonusType.XPPerTap));

        // Text type 2 marks double-mode XP; SpawnTapText colours types 5 and 6 and shows every
        // other type green.
        int type = 1;

        if (GetLevelManager().IsInDoubleMode())
        {
            xpAmount *= 2;
            type = 2;
        }

        AddXP(xpAmount);

        // XP is always added. A successful gold roll then gives either one crystal (energy) or
        // gold instead of the XP text, so the XP text appears only when no gold is given.
        if (GiveGoldFromTap())
        {
            // The integer roll is 0–99, so a bonus of 10 gives a 10 in 100 chance of energy
            // instead of gold.
            if (GetLevelManager().GetBonus(BonusType.EnergyFromTap) > Random.Range(0, 100))
            {
                GetGameManager().AddEnergy(1);
                SpawnTapText("1 Crystal", 6);
            }
            else
            {
                double goldAmount = GetGoldForTap(0);
                if (GetGameManager().IsGoldDoubled())
                {
                    goldAmount *= 2;
                }

                GetLevelManager().AddGold(goldAmount);
                SpawnTapText(ConvertNumberToNiceNumber(goldAmount, false) + " Gold", 5);
            }
        }
        else
        {
            SpawnTapText(ConvertNumberToNiceNumber(xpAmount, false) + " XP", type);
        }
    }

    /// <summary>
    /// The base gold from the entity manager is scaled by one plus the gold and gold-per-tap
    /// bonuses added together.
    /// </summary>
    public double GetGoldForTap(int modifier)
    {
        return GetEntityManager().GetBaseGoldPerTap(modifier) * ( 1.0f + GetLevelManager().GetBonusAsPercentage(BonusType.Gold) + GetLevelManager().GetBonusAsPercentage(BonusType.GoldPerTap)); 
    }

    /// <summary>
    /// A float roll from 0 to 50 against 1 × (1 + frequency bonus) gives about a 1 in 50 chance
    /// with no bonus and 2 in 50 with a bonus of 1. It can only succeed after the XpPerSecPost
    /// tutorial is complete.
    /// </summary>
    private bool GiveGoldFromTap()
    {
        float goldFrequency = 1;

        if ((UnityEngine.Random.Range(0.0f, 50) < (goldFrequency * (1.0f + GetLevelManager().GetBonusAsPercentage(BonusType.GoldPerTapFrequency)))) && GetTutorialManager().IsTutorialComplete(TutorialID.XpPerSecPost)) //its a 1 in valueYouWant generator!
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Stores zero for every level, so each getter then reads level 1; prestige is left untouched.
    /// </summary>
    private void BasicReset()
    {
        SetPerSecLevel(0);
        SetTapLevel(0);
        SetXP(0);
        SetMainLevel(0);
        SetSkillLevel(1, 0);
        SetSkillLevel(2, 0);
        SetSkillLevel(3, 0);
    }

    public override void OnReset()
    {
        base.OnReset();

        BasicReset();
    }

    /// <summary>
    /// Negative amounts are used to pay level costs. When this hero is active, the amount is also
    /// passed to the level manager as temporary XP.
    /// </summary>
    public void AddXP(double xpAmount)
    {
        #region Tutorial
        if (GetActiveEntity().entityID == entityID)
        {
            GetLevelManager().AddTempXP(xpAmount);
        }

        SetXP(GetXP() + xpAmount);
        // Before the tap tutorial is done, having enough XP for a tap upgrade activates it; after
        // XpPerSecPost and before Levels, enough XP for a main level activates the levels
        // tutorial.
        if (GetTutorialManager().IsTutorialComplete(TutorialID.XpPerTap))
        {
            if ((GetTutorialManager().IsTutorialComplete(TutorialID.XpPerSecPost)) && (!GetTutorialManager().IsTutorialComplete(TutorialID.Levels)))
            {
                if (GetXP() >= GetLevelUpCost(GetMainLevel()))
                {
                    GetTutorialManager().AssignActiveTutorialObject(TutorialID.Levels);
                }
            }
        }
        else
        {
            if (GetXP() >= GetLevelUpTapCost(GetTapLevel()))
            {
                GetTutorialManager().AssignActiveTutorialObject(TutorialID.XpPerTap);
            }
        }
        #endregion
    }

    /// <summary>
    /// Every call writes to the save data and refreshes the XP bars, including the many small
    /// per-second gains.
    /// </summary>
    public void SetXP(double xpAmount)
    {
        GetSaveManager().SaveDataDouble("Hero" + GetEntityID() + "XP", xpAmount);
        GetUIManager().coreUI.UpdateXPBars();
    }

    public double GetXP()
    {
        return GetSaveManager().GetSaveDataDouble("Hero" + GetEntityID() + "XP");
    }

    /// <summary>
    /// Changing the main level always triggers a reputation recalculation.
    /// </summary>
    public override void SetMainLevel(int level)
    {
        GetSaveManager().SaveData("Hero" + GetEntityID() + "MainLVL", level);
        GetGameManager().CalculateReputation();
    }

    public override int GetMainLevel()
    {
        return GetSaveManager().GetSaveData("Hero" + GetEntityID() + "MainLVL") + 1;
    }

    public void SetTapLevel(int level)
    {
        GetSaveManager().SaveData("Hero" + GetEntityID() + "TapLVL", level);
    }

    public int GetTapLevel()
    {
        return GetSaveManager().GetSaveData("Hero" + GetEntityID() + "TapLVL") + 1;
    }

    public void SetPerSecLevel(int level)
    {
        GetSaveManager().SaveData("Hero" + GetEntityID() + "PerSecLVL", level);
    }

    public int GetPerSecLevel()
    {
        return GetSaveManager().GetSaveData("Hero" + GetEntityID() + "PerSecLVL") + 1;
    }

    public void SetSkillLevel(int skillNo, int level)
    {
        GetSaveManager().SaveData("Hero" + GetEntityID() + "SkillLVL" + skillNo, level);
    }

    public int GetSkillLevel(int skillNo)
    {
        return GetSaveManager().GetSaveData("Hero" + GetEntityID() + "SkillLVL" + skillNo) + 1;
    }

    public void SetHeroPrestige(int newPrestigeLevel)
    {
        GetSaveManager().SaveData("Hero" + GetEntityID() + "Prestige", newPrestigeLevel);
    }

    public int GetHeroPrestige()
    {
        return GetSaveManager().GetSaveData("Hero" + GetEntityID() + "Prestige") + 1;
    }

    /// <summary>
    /// Cost is 10 × (200 + 20·heroNumber) × GetModifier(current main level, 1.45 +
    /// 0.027·heroNumber); for hero 2 the base is 240 and the rate is 1.504.
    /// </summary>
    public override double GetLevelUpCost(int level)
    {
        double baseCost = 200 + (heroNumber * 20);

        double cost = baseCost * GetModifier(GetMainLevel(), 1.45f + (0.027f * heroNumber));
        cost *= 10;

        return cost;
    }

    /// <summary>
    /// The skill level rises only when LevelUp succeeds, so skill and main levels advance together.
    /// </summary>
    public void LevelUpSkill(int skillNo)
    {
        if (CanLevelUp())
        {
            LevelUp();
            SetSkillLevel(skillNo, GetSkillLevel(skillNo));

            if (GetTutorialManager().IsTutorialComplete(TutorialID.LevelsPost) == false)
            {
                GetTutorialManager().AssignActiveTutorialObject(TutorialID.LevelsPost);
            }
        }
    }

    /// <summary>
    /// The cost is paid before the level is raised because it is computed from the current level;
    /// swapping the two steps would charge the next level's cost.
    /// </summary>
    public override void LevelUp()
    {
        if (CanLevelUp())
        {
            //remove our xp
            AddXP( GetLevelUpCost( GetMainLevel() ) * -1);

            SetMainLevel(GetMainLevel());

            upgradeGrowing = true;
            
            GetGameManager().CalculateScore();
        }
    }

    /// <summary>
    /// Requires the main level to be below the prestige-dependent cap and XP to cover the cost of
    /// the current level.
    /// </summary>
    public override bool CanLevelUp()
    {
        if (GetMainLevel() < GetMaxHeroLevel())
        {
            if (GetXP() >= GetLevelUpCost(GetMainLevel()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Same curve as the main level cost but with base 150 + 20·heroNumber, driven by the current
    /// tap level.
    /// </summary>
    public double GetLevelUpTapCost(int level)
    {        
        double baseCost = 150 + (heroNumber * 20);

        double cost = baseCost * GetModifier(GetTapLevel(), 1.45f + (0.027f * heroNumber));
        cost *= 10;

        return cost;
    }

    public void LevelUpHeroTap()
    {
        // Pays with negative XP first, then stores the current level to raise it by one,
        // recalculates the score and starts the upgrade bump.
        if (GetTapLevel() < GetMaxHeroLevel()) //base at level 1
        {
            if (GetXP() >= GetLevelUpTapCost(GetTapLevel()))
            {
                //remove our xp
                AddXP( GetLevelUpTapCost(GetTapLevel()) * -1);

                SetTapLevel(GetTapLevel());
                GetGameManager().CalculateScore();

                upgradeGrowing = true;

                
                if (GetTutorialManager().IsTutorialComplete(TutorialID.XpPerTap) == false)
                {
                    GetTutorialManager().ProgressSpecificTutorial(TutorialID.XpPerTap);
                }
            }
        }
    }

    /// <summary>
    /// Same curve with base 125 + 20·heroNumber, driven by the current per-second level.
    /// </summary>
    public double GetLevelUpPerSecCost(int level)
    {
        double baseCost = 125 + (heroNumber * 20);

        double cost = baseCost * GetModifier(GetPerSecLevel(), 1.45f + (0.027f * heroNumber));
        cost *= 10;

        return cost;
    }

    public void LevelUpHeroPerSec()
    {
        if (GetPerSecLevel() < GetMaxHeroLevel()) //base at level 1
        {
            if (GetXP() >= GetLevelUpPerSecCost(GetPerSecLevel()))
            {
                //remove our xp
                AddXP( GetLevelUpPerSecCost(GetPerSecLevel()) * -1);

                SetPerSecLevel(GetPerSecLevel());
                GetGameManager().CalculateScore();

                upgradeGrowing = true;



                if (GetTutorialManager().IsTutorialComplete(TutorialID.XpPerSecPost) == false)
                {
                    GetTutorialManager().AssignActiveTutorialObject(TutorialID.XpPerSecPost);
                }
            }
        }
    }

    public override string GetEntityText()
    {        
        return string.Empty; 
    }

    private void ShrinkEntity()
    {
        shrinking = true;
    }

    /// <summary>
    /// Base (15 + 2·heroNumber) grown by the per-second level, halved, then scaled by one plus the
    /// added bonuses; XP doubling again adds only 50%.
    /// </summary>
    public double XpPerSec()
    {
        float xpBonusMultiplier = 0f;
        if (GetGameManager().IsXPDoubled())
        {
            xpBonusMultiplier = 0.5f;
        }

        double xpAmount = (15 + (heroNumber * 2)) * GetModifier((GetPerSecLevel()), 1.25f + (0.03f * heroNumber));
        xpAmount /= 2;

        xpAmount *= (1 + xpBonusMultiplier + GetLevelManager().GetBonusAsPercentage(BonusType.Xp) + GetLevelManager().GetBonusAsPercentage(BonusType.XPPerSec));

        return xpAmount;
    }

    /// <summary>
    /// Runs only after the XPPerTapPost tutorial, for unlocked heroes not on a quest. The squash
    /// starts only when no pulse is running, so it never cuts into an upgrade bump.
    /// </summary>
    IEnumerator PerSecond()
    {
        yield return new WaitForSeconds(1.0f);

        if ((IsEntityUnlocked()) && (!IsHeroOnQuest()) && GetTutorialManager().IsTutorialComplete(TutorialID.XPPerTapPost))
        {
            if ((!shrinking) && (!growing) && (!upgradeShrinking) && (!upgradeGrowing))
            {
                ShrinkEntity();
            }

            int textNo = 1;
            double newSecAmount = XpPerSec();
            if (GetLevelManager().IsInDoubleMode())
            {
                newSecAmount *= 2;
                textNo = 2;
            }

            AddXP(newSecAmount);
            // All heroes gain XP each second, but only the active entity shows floating text.
            if ((GetActiveEntity() == this))
                SpawnTapText(ConvertNumberToNiceNumber(newSecAmount, false) + " XP", textNo);
        }

        StartCoroutine(PerSecond());
    }

    /// <summary>
    /// Type 6 is cyan (crystals), type 5 yellow (gold) and anything else green. Text is prefixed
    /// with "+" and given a random size of 0–11 and a random side.
    /// </summary>
    public void SpawnTapText(string tapTextAmount, int textType)
    {
        HUDTextInfo info = new HUDTextInfo(transform, "+" + tapTextAmount);

        if (textType == 6)
        {
            info.Color = Color.cyan;
        }
        else
        {
            if (textType == 5)
            {
                info.Color = Color.yellow;
            }
            else
            {
                info.Color = Color.green;
            }
        }

        info.Size = Random.Range(0, 12);
        info.Speed = Random.Range(0.8f, 0.8f);
        info.VerticalAceleration = Random.Range(-1.5f, -1.0f);
        info.VerticalPositionOffset = 2f;
        info.VerticalFactorScale = Random.Range(1.2f, 10f);
        info.Side = (Random.Range(0, 2) == 1) ? bl_Guidance.Right : bl_Guidance.Left;
        info.ExtraDelayTime = -1.0f;
        info.AnimationType = bl_HUDText.TextAnimationType.PingPong;
        info.FadeSpeed = 50;
        info.ExtraFloatSpeed = -11;

        HUDRoot.NewText(info);
    }

    /// <summary>
    /// The upgrade bump grows to 1.2 and then shrinks to 1, and takes priority over the tap squash,
    /// which goes down to targetScale and back to 1. Each end point is set exactly so frame-time
    /// overshoot can't build up.
    /// </summary>
    void LateUpdate()
    {
        if (upgradeGrowing || upgradeShrinking)
        {
            if (upgradeGrowing)
            {
                this.holder.localScale += Vector3.one * Time.deltaTime * shrinkSpeed;

                if (this.holder.transform.localScale.x > 1.2f)
                {
                    upgradeGrowing = false;
                    upgradeShrinking = true;

                    this.holder.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
            else
            {
                if (upgradeShrinking)
                {
                    this.holder.localScale -= Vector3.one * Time.deltaTime * shrinkSpeed;

                    if (this.holder.transform.localScale.x <= 1)
                    {
                        upgradeShrinking = false;
                        upgradeGrowing = false;

                        this.holder.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            }
        }
        else
        {
            if (shrinking)
            {
                holder.localScale -= Vector3.one * Time.deltaTime * shrinkSpeed;

                if (this.holder.transform.localScale.x < targetScale)
                {
                    shrinking = false;
                    growing = true;

                    this.holder.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
                }
            }
            else
            {
                if (growing)
                {
                    this.holder.localScale += Vector3.one * Time.deltaTime * shrinkSpeed;

                    if (this.holder.transform.localScale.x >= 1)
                    {
                        shrinking = false;
                        growing = false;

                        this.holder.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            }
        }
    }
}
