//Name
public enum EntityID
{
    /// <summary>
    /// None is value 0, the default of any unset EntityID; every later member counts up by one in
    /// declaration order, so DwarfArcher is 1, OrcGladiator 17, Quests1 22 and Door1 28, and
    /// inserting a member before the end renumbers all that follow.
    /// </summary>
    None,
    DwarfArcher,
    DwarfInventor,
    DwarfWarrior,
    ZombieArcher,
    ZombieWarrior,
    ZombieNecromancer,
    ElfRogue,
    ElfMage,
    ElfRanger,
    HumanWarrior,
    HumanMage,
    HumanCleric,
    HumanRanger,
    OrcBeastmaster,
    OrcMystic,
    OrcShaman,
    OrcGladiator,
    OrcWarrior,
    OrcNecromancer,
    OrcAssassin,
    OrcInventor,
    Quests1,
    Quests2,
    Quests3,
    Quests4,
    Quests5,
    Quests6,
    Door1,
    Door2,
    Door3,
    Door4,
    Door5,
    Door6,
    GoldMine1,
    GoldMine2,
    GoldMine3,
    EnergyMine1,
    EnergyMine2,
    XPShop,
    WeaponShop,
    GoldShop,
    PotionShop,
    EnergyShop,
    ScoreShop,
    Tips,
    Prestige,
    /// <summary>
    /// Door7 (47) and Gold2Shop (48) come after Prestige (46), not beside the other doors and
    /// shops; moving them up the list would change their numbers and those of the members they
    /// pass.
    /// </summary>
    Door7,
    Gold2Shop,
    /// <summary>
    /// Gnoth and Odalf add no new values: Gnoth equals OrcGladiator (17) and Odalf equals Quests1
    /// (22), so each pair compares equal, and which of the two names ToString gives for such a
    /// value is not defined.
    /// </summary>
    Gnoth = OrcGladiator,
    Odalf = Quests1,
}

public enum TutorialID
{
    /// <summary>
    /// None (0) is the default; the steps are numbered in the order listed, so comparing two
    /// TutorialID values with &lt; or &gt; follows this order.
    /// </summary>
    None,
    Start,
    Speak,
    Unlock,
    Tapping,
    XpPerTap,
    XPPerTapPost,
    XpPerSecPost,
    Levels,
    LevelsPost,
    Quests,
    QuestsPost,
    Train,
    QuestSuccessPost,
    Unlock2,
    QuestSuccessPost2,
    QuestSuccessPost3,
    Unlock3,
    Shop,
    GoldMine,
    EnergyMine,
    Gold,
    Potions,
    Drums,
    Door,
    DoorPost,
    Energy
}

public enum BonusType
{
    /// <summary>
    /// None (0) is the default, which stands for no bonus.
    /// </summary>
    None,
    Xp,
    XPPerTap,
    XPPerSec,
    Gold,
    GoldPerTap,
    GoldPerTapFrequency,
    GoldPerQuest,
    EnergyFromTap,
    GoldMinePercentage,
    GoldMineLength,
    EnergyMine,
    EnergyMineLength,
    MinesPercentage,
    MinesLength,
    SuccessChanceQuest,
    Damage,
    Score
}

public enum MTXBundles
{
    None,
    XPDoubler,
    GoldDoubler,
    SmallEnergy,
    MidEnergy,
    LargeEnergy,
    HugeEnergy,
    Gold
}

public enum HeroClass
{
    None,
    Magic,
    Necromancy,
    Summoning,
    Archery,
    Strength,
    Constitution,
    Invention,
    Stealth,
    Alchemy,
    Mining,
    Stealing,
    Reverence,
    GraveDigging,
    Dexterity,
    Intimidation,
    BeastControl,
    Intelligence,
    NaturalMastery,
    Sniping,
    Vicious,
    Reanimation,
    Insanity,
    Assassination
}

public enum HeroRace
{
    None,
    Human,
    Dwarf,
    Elf,
    Orc,
    Zombie
}

public enum HeroType
{
    None,
    Warrior,
    Archer,
    Mage,
    Inventor
}

public enum QuestID
{
    /// <summary>
    /// Values run on without gaps across zones, with each zone's tutorials after its quests:
    /// Zone1Quest8 is 8, Zone1Tutorial1 to 4 are 9 to 12, Zone2Quest1 is 13, Zone2Tutorial1 is 24,
    /// Zone3Quest1 is 25 and Zone6Quest21 is 95.
    /// </summary>
    None,
    Zone1Quest1,
    Zone1Quest2,
    Zone1Quest3,
    Zone1Quest4,
    Zone1Quest5,
    Zone1Quest6,
    Zone1Quest7,
    Zone1Quest8,
    Zone1Tutorial1,
    Zone1Tutorial2,
    Zone1Tutorial3,
    Zone1Tutorial4,
    Zone2Quest1,
    Zone2Quest2,
    Zone2Quest3,
    Zone2Quest4,
    Zone2Quest5,
    Zone2Quest6,
    Zone2Quest7,
    Zone2Quest8,
    Zone2Quest9,
    Zone2Quest10,
    Zone2Quest11,
    Zone2Tutorial1,
    Zone3Quest1,
    Zone3Quest2,
    Zone3Quest3,
    Zone3Quest4,
    Zone3Quest5,
    Zone3Quest6,
    Zone3Quest7,
    Zone3Quest8,
    Zone3Quest9,
    Zone3Quest10,
    Zone3Quest11,
    Zone3Quest12,
    Zone3Quest13,
    Zone3Quest14,
    Zone3Quest15,
    Zone3Quest16,
    Zone4Quest1,
    Zone4Quest2,
    Zone4Quest3,
    Zone4Quest4,
    Zone4Quest5,
    Zone4Quest6,
    Zone4Quest7,
    Zone4Quest8,
    Zone4Quest9,
    Zone4Quest10,
    Zone4Quest11,
    Zone4Quest12,
    Zone4Quest13,
    Zone4Quest14,
    Zone4Quest15,
    Zone4Quest16,
    Zone5Quest1,
    Zone5Quest2,
    Zone5Quest3,
    Zone5Quest4,
    Zone5Quest5,
    Zone5Quest6,
    Zone5Quest7,
    Zone5Quest8,
    Zone5Quest9,
    Zone5Quest10,
    Zone5Quest11,
    Zone5Quest12,
    Zone5Quest13,
    Zone5Quest14,
    Zone5Quest15,
    Zone5Quest16,
    Zone5Quest17,
    Zone5Quest18,
    Zone6Quest1,
    Zone6Quest2,
    Zone6Quest3,
    Zone6Quest4,
    Zone6Quest5,
    Zone6Quest6,
    Zone6Quest7,
    Zone6Quest8,
    Zone6Quest9,
    Zone6Quest10,
    Zone6Quest11,
    Zone6Quest12,
    Zone6Quest13,
    Zone6Quest14,
    Zone6Quest15,
    Zone6Quest16,
    Zone6Quest17,
    Zone6Quest18,
    Zone6Quest19,
    Zone6Quest20,
    Zone6Quest21
}

public enum RewardType
{
    None,
    Gold,
    Energy
}

public enum ShopID
{
    /// <summary>
    /// Shop_PerTap to Shop_Flag3 are 1 to 17, the MTX_ entries 18 to 24, Prestige_Item1 to 11 are
    /// 25 to 35 and MerchantBonus is 36; the blank lines do not affect the numbering.
    /// </summary>
    None,
    Shop_PerTap,
    Shop_PerSec,
    Shop_Attack,
    Shop_Armour,
    Shop_QuestGold,
    Shop_GoldMine,
    Shop_ExperiencePotion,
    Shop_QuestSpeedPotion,
    Shop_QuestSwapPotion,
    Shop_GoldSmall,
    Shop_GoldMed,
    Shop_Mask1,
    Shop_Flag1,
    Shop_Mask2,
    Shop_Flag2,
    Shop_Mask3,
    Shop_Flag3,
    /// <summary>
    /// These seven share their endings with the members of MTXBundles from XPDoubler to Gold, but
    /// they are a separate type with other numbers, so a value needs an explicit mapping to go from
    /// one enum to the other.
    /// </summary>
    MTX_XPDoubler,
    MTX_GoldDoubler,
    MTX_SmallEnergy,
    MTX_MidEnergy,
    MTX_LargeEnergy,
    MTX_HugeEnergy,
    MTX_Gold,

    Prestige_Item1,
    Prestige_Item2,
    Prestige_Item3,
    Prestige_Item4,
    Prestige_Item5,
    Prestige_Item6,
    Prestige_Item7,
    Prestige_Item8,
    Prestige_Item9,
    Prestige_Item10,
    Prestige_Item11,

    MerchantBonus
}

public enum ShopType
{
    /// <summary>
    /// None (0) is the default, so an unset ShopType is none of the three kinds.
    /// </summary>
    None,
    Upgrade,
    Unlock,
    Consumable
}


//GuidanceFrame
public enum bl_Guidance
{
    /// <summary>
    /// The four straight directions come first, then the four diagonals.
    /// </summary>
    Up,     //0
    Down,   //1
    Left,   //2
    Right,  //3
    LeftUp, //4
    RightUp,//5
    LeftDown,//6
    RightDown,//7
}
