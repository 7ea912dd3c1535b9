/*
 * Builds the whole Main scene in code, as the game logic would find it in a loaded level. Build
 * creates the GameManager and wires every manager into its fields, then fills in tutorials, skill
 * names, reputation bonuses, the street of entities with their shops and quests, the defence, the
 * UI tree and the scenery. The two static lists are shared by all helpers during one Build: Entity
 * appends each entity to world and prefabs, the attacker and wave helpers add to prefabs, and the
 * last step hands every prefab to Engine.MakeAsset. The order of steps matters: BuildUI reads the
 * doors and quest points that BuildWorld stored on the EntityManager, and BuildScenery sizes the
 * ground from world.Count. Host checks Buttons before it invokes any typed Type.Method, so only
 * names in that set can be pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// Holds a scene's lighting presets (LightAndSky is plain data, so it needs a component to live on).
	/// </summary>
	public class SkyPresets : MonoBehaviour
	{
		/// <summary>
		/// Filled by BuildScenery with two presets, Day and Night, which share the one Sun light
		/// and differ in skybox, fog and ambient colour.
		/// </summary>
		public LightAndSky[] presets;
	}

	/// <summary>
	/// The Main scene as plain data: the managers, the UI, the street of entity prefabs, the defence and
	/// the scenery. Art is blank; every number and word the game logic reads is set here.
	/// </summary>
	public static class MainScene
	{
		/// <summary>
		/// The street's entities, in the order Entity made them. Its order becomes
		/// EntityManager.allEntities, its count decides whether a new entity is the first (offset
		/// zero), and BuildScenery sizes the ground from it.
		/// </summary>
		static List<GameEntity> world;
		/// <summary>
		/// Root objects that Build hands to Engine.MakeAsset once every builder has run: each
		/// entity, attacker and wave. Shop items, quests and gates are made under these roots
		/// instead of being added here.
		/// </summary>
		static List<GameObject> prefabs;

		/// <summary>
		/// The methods that the scene's buttons and tapped objects call (their OnClick lists), as
		/// Type.Method. Nothing else can be pressed.
		/// </summary>
		public static readonly HashSet<string> Buttons = new HashSet<string>
		{
			// The main, tap, arrow and speech buttons; the level-up panel.
			"EntityManager.MainButton", "EntityManager.Tap", "EntityManager.MoveButtonDown", "EntityManager.MoveButtonUp",
			"EntityManager.SpeakWithActiveEntity", "EntityManager.LevelUpEntity", "EntityManager.LevelUpTap",
			"EntityManager.LevelUpPerSec", "EntityManager.LevelUpHeroSkill", "EntityManager.PrestigeHero",
			"GameManager.ExitLevelUpMode", "GameManager.EnterEmpowerMode", "GameManager.ExitEmpowerMode",
			"GameManager.ExitPostUnlockMode", "TutorialManager.ProgressTutorialByButton",
			// Quests, the quick-quest board, the fast travel doors, tips, mines, shops and the pet.
			"EntityManager.EnterQuestMode", "EntityManager.ExitQuestMode", "EntityManager.OpenSelectHeroForQuest",
			"EntityManager.CycleThroughAvailableHeroes", "EntityManager.SelectHeroForQuest", "EntityManager.StartQuest",
			"EntityManager.ResetQuest", "GameManager.EnterQuickQuestMode", "GameManager.ExitQuickQuestMode",
			"EntityManager.MoveDirectlyToQuest", "EntityManager.MoveDirectlyToDoor", "GameManager.ExitDoorMode",
			"EntityManager.GetNextTip", "EntityManager.EnterResourceMode", "EntityManager.ExitResourceMode",
			"EntityManager.CollectResources", "EntityManager.EnterShopMode", "EntityManager.ExitShopMode",
			"EntityManager.EnterPetMode", "EntityManager.ExitPetMode", "ShopManager.CycleThroughShopItems",
			"ShopManager.PurchaseShopItem", "ShopManager.UseExperiencePotion", "ShopManager.UseQuickQuestPotion",
			"ShopManager.UseQuestSwapPotion",
			// Prestige, options, player, reputation and rate panels.
			"GameManager.EnterPrestigeMode", "GameManager.ExitPrestigeMode", "PrestigeUI.EnterInfoMode",
			"PrestigeUI.ExitInfoMode", "PrestigeUI.EnterConfirmMode", "PrestigeUI.ExitConfirmMode",
			"GameManager.EnterOptionsMode", "GameManager.ExitOptionsMode", "OptionsUI.EnterNewsMode",
			"OptionsUI.ExitNewsMode", "SoundManager.ToggleMusic", "SoundManager.ToggleSound",
			"GameManager.EnterPlayerMode", "GameManager.ExitPlayerMode", "GameManager.EnterReputationMode",
			"GameManager.ExitReputationMode", "GameManager.ClaimReputationBonus", "GameManager.RateGame",
			"GameManager.ExitRateMode",
			// The merchant and the defence.
			"MerchantObject.Tap", "MerchantObject.TakeReward", "MerchantObject.Leave",
			"DefenderManager.OpenDefence", "DefenderManager.CloseDefence", "DefenderManager.OpenSelectHero",
			"DefenderManager.CycleHeroes", "DefenderManager.SelectHero", "DefenderManager.CloseSelectHero",
			"DefenderManager.Defend", "DefenderManager.Finish",
		};

		/// <summary>Makes every object of the scene; call between Engine.BeginScene and Engine.EndScene.</summary>
		public static void Build()
		{
			// Both lists are replaced on each Build, so a second load of Main starts an empty
			// street instead of adding to the old one.
			world = new List<GameEntity>();
			prefabs = new List<GameObject>();

			// The GameManager is made first, so its Awake sets GameManager.gameManager before the others.
			GameManager gm = Add<GameManager>("GameManager", null);
			// The GameManager's own object is passed as the parent of every manager below, so all
			// the managers sit under it.
			Transform managers = gm.transform;
			// Each manager is stored straight into its GameManager field as it is made. No field
			// is left for the game to look up.
			gm.saveManager = Add<SaveManager>("SaveManager", managers);
			gm.entityManager = Add<EntityManager>("EntityManager", managers);
			gm.levelManager = Add<LevelManager>("LevelManager", managers);
			gm.uiManager = Add<UIManager>("UIManager", managers);
			gm.cameraManager = Add<CameraManager>("CameraManager", managers);
			// The camera holder is the object that CameraManager sits on: EntityManager turns it and
			// CameraManager eases it.
			gm.cameraManager.cameraHolder = gm.cameraManager.transform;
			// SoundManager's object is made bare, so its AudioSource can be attached before
			// SoundManager itself.
			GameObject soundObject = Obj("SoundManager", managers);
			soundObject.AddComponent<AudioSource>();
			gm.soundManager = soundObject.AddComponent<SoundManager>();
			gm.tutorialManager = Add<TutorialManager>("TutorialManager", managers);
			gm.shopManager = Add<ShopManager>("ShopManager", managers);
			gm.defenderManager = Add<DefenderManager>("DefenderManager", managers);
			gm.flurry = Add<Flurry>("Flurry", managers);
			gm.gameCenter = Add<GameCenter>("GameCenter", managers);
			gm.inApp = Add<InAppManager>("InAppManager", managers);

			// These managers get their data first. The street has to come before the UI, because
			// the quick-quest panels read entityManager.questPoints and doors, and before the
			// scenery, which reads world.Count.
			BuildSound(gm.soundManager);
			BuildTutorials(gm.tutorialManager);
			BuildLevels(gm.levelManager);
			// The reputation bonuses get their own holder object under the managers. The array
			// BuildReputation returns is what GameManager keeps.
			gm.reputationBonuses = BuildReputation(Obj("ReputationBonuses", managers).transform);

			BuildWorld(gm.entityManager, gm.shopManager);
			BuildDefence(gm.defenderManager);
			BuildUI(gm);
			BuildScenery();

			// Handed over only here, after BuildWorld and BuildDefence have added every entity,
			// attacker and wave. Until this point each prefab is built like any other scene
			// object.
			foreach (GameObject prefab in prefabs) Engine.MakeAsset(prefab);
		}

		// Managers ////////////////////////////////////////////////////////////////////////////////

		static void BuildSound(SoundManager sound)
		{
			// Both sources are children of the SoundManager object, separate from the AudioSource
			// on that object itself.
			sound.mainSoundAudioSource = Add<AudioSource>("EffectsSource", sound.transform);
			sound.tapAudioSource = Add<AudioSource>("TapSource", sound.transform);
			// Two orc-entry clips and three attack clips, each loaded by name as an asset.
			sound.orkEntersSound = new[] { Asset<AudioClip>("OrcEnters1"), Asset<AudioClip>("OrcEnters2") };
			sound.attackSounds = new[] { Asset<AudioClip>("Attack1"), Asset<AudioClip>("Attack2"), Asset<AudioClip>("Attack3") };
		}

		/// <summary>
		/// One TutorialObject per TutorialID. A step with text shows in the tutorial panel and is passed
		/// with its button; an empty step lets the player act until the game moves the tutorial on
		/// (ProgressSpecificTutorial: speaking, unlocking a hero, a tap, the sword, the level-up screen,
		/// the quest board, a shop, a mine, the drums).
		/// </summary>
		static void BuildTutorials(TutorialManager tm)
		{
			// Collected in call order, which becomes the order of tutorialObjects.
			List<TutorialObject> list = new List<TutorialObject>();
			Tutorial(list, tm, TutorialID.Start,
				"Welcome, Boss. The heroes are gone and the town is yours for the taking.",
				"Every villain needs minions. Let's go and find some.");
			// A text followed by an empty step: the player reads the text, then plays until the
			// game moves this tutorial on. Tutorials with one text and no empty step (Train,
			// Unlock2, Unlock3, Door, DoorPost, Energy) have nothing left to wait for after their
			// button.
			Tutorial(list, tm, TutorialID.Speak, "That's Gnoth, an orc gladiator. Hear what he has to say.", "");
			Tutorial(list, tm, TutorialID.Unlock, "Gnoth will work for free. Hire him.", "");
			Tutorial(list, tm, TutorialID.Tapping, "Villains grow stronger with XP. Tap Gnoth to earn XP.", "");
			Tutorial(list, tm, TutorialID.XpPerTap, "Gnoth has enough XP for a better Sword. A better Sword earns more XP per tap.", "");
			Tutorial(list, tm, TutorialID.XPPerTapPost,
				"Well done! Each tap now earns more XP.",
				"Villains also earn XP by themselves every second, and better Bracers earn more.");
			Tutorial(list, tm, TutorialID.XpPerSecPost,
				"Gnoth now earns more XP every second, even while you are away.",
				"From now on your taps will sometimes find Gold.");
			Tutorial(list, tm, TutorialID.Levels, "Gnoth has enough XP to gain a Level. Open his Level Up screen.", "");
			Tutorial(list, tm, TutorialID.LevelsPost,
				"Each Level raises one of Gnoth's skills. Skills decide who wins Quests.",
				"Let's find Gnoth a Quest.");
			Tutorial(list, tm, TutorialID.Quests, "This is the Quest board. Quests earn Gold and XP. Take a look.", "");
			Tutorial(list, tm, TutorialID.QuestsPost,
				"Gnoth is on the team, but this Quest needs better skills.",
				"Back to Gnoth for some training.");
			// The single step of Train matches the first tutorial quest, which asks for Strength,
			// Intimidation and Constitution at level 2.
			Tutorial(list, tm, TutorialID.Train, "Level up Gnoth until all his skills reach Level 2, then start the Quest.");
			Tutorial(list, tm, TutorialID.QuestSuccessPost,
				"Victory! The Quest paid well.",
				"Spend the Gold to hire another villain.");
			Tutorial(list, tm, TutorialID.Unlock2, "Odalf the wizard joins your band. Train him for the next Quest.");
			Tutorial(list, tm, TutorialID.QuestSuccessPost2,
				"Another triumph for evil!",
				"Bigger Quests need more than one villain.");
			Tutorial(list, tm, TutorialID.QuestSuccessPost3,
				"Your band is getting famous. A demon has come to town.",
				"Behezok wants to join you, for a price.");
			Tutorial(list, tm, TutorialID.Unlock3, "Behezok joins you. The town is yours to explore!");
			Tutorial(list, tm, TutorialID.Shop, "The Training Hall sells upgrades that help every villain.", "");
			Tutorial(list, tm, TutorialID.GoldMine, "A gold mine sends shipments of Gold over time.", "");
			Tutorial(list, tm, TutorialID.EnergyMine, "This mine digs up Crystals, the rarest currency.", "");
			Tutorial(list, tm, TutorialID.Gold, "The Mint turns Crystals into Gold.", "");
			Tutorial(list, tm, TutorialID.Potions, "Potions give XP, and speed up or swap Quests.", "");
			Tutorial(list, tm, TutorialID.Drums, "The War Drums start your conquest over, stronger. They cost Score.", "");
			Tutorial(list, tm, TutorialID.Door, "Doors lead to new zones. Hire enough villains and pay to open them.");
			Tutorial(list, tm, TutorialID.DoorPost, "A new zone! Open a door to travel quickly between zones.");
			Tutorial(list, tm, TutorialID.Energy, "Your Crystals now show at the top. Spend them wisely.");
			tm.tutorialObjects = list.ToArray();
		}

		static void Tutorial(List<TutorialObject> list, TutorialManager tm, TutorialID id, params string[] steps)
		{
			// Each TutorialObject is named after its TutorialID member and made under the
			// TutorialManager's object.
			TutorialObject tutorial = Add<TutorialObject>(id.ToString(), tm.transform);
			tutorial.tutorialID = id;
			tutorial.tutorialProgress = steps;
			list.Add(tutorial);
		}

		static void BuildLevels(LevelManager lm)
		{
			// The entry at index i is read as the name of skill (HeroClass)i, and index 0 is left
			// empty. Skills that quests and heroes use must keep their place in this array.
			string[] names = {
				"", "Magic", "Necromancy", "Summoning", "Archery", "Strength", "Constitution", "Invention",
				"Stealth", "Alchemy", "Mining", "Stealing", "Reverence", "Grave Digging", "Dexterity", "Intimidation",
				"Beast Control", "Intelligence", "Natural Mastery", "Sniping", "Vicious", "Reanimation", "Insanity",
				"Assassination" };
			lm.skillNames = names;
			// One sprite per skill name, so skillSprites and skillNames always have the same
			// length (24).
			lm.skillSprites = new Sprite[names.Length];
			// Each icon name is the HeroClass member whose value is i, followed by "Icon". If no
			// member has that value, the enum's ToString gives the number, so a value of 30 would
			// ask for "30Icon".
			for (int i = 0; i < names.Length; i++) lm.skillSprites[i] = Asset<Sprite>(((HeroClass)i) + "Icon");
			lm.activeQuestSayings = new[] {
				"Charge!", "Is that a dragon?", "Who packed the torches?", "Left! No, your other left!",
				"I smell treasure.", "Boss will be proud of us." };
			lm.playerBaseDamage = 10;
			lm.playerBaseHealth = 100;
		}

		/// <summary>In order of reputationTarget (the sum of the heroes' levels); targets are distinct, since they key the save.</summary>
		static ReputationBonus[] BuildReputation(Transform parent)
		{
			// The targets rise strictly from 10 to 200. The unit of each amount depends on its
			// bonus type: fractions such as 0.05 or 0.1 for the rate bonuses, and whole amounts
			// such as 500 for Score or 1800 for MinesLength.
			return new[] {
				Reputation(parent, 10, BonusType.XPPerTap, 0.05),
				Reputation(parent, 20, BonusType.XPPerSec, 0.05),
				Reputation(parent, 35, BonusType.GoldPerQuest, 0.1),
				Reputation(parent, 50, BonusType.Damage, 0.1),
				Reputation(parent, 75, BonusType.Score, 500),
				Reputation(parent, 100, BonusType.SuccessChanceQuest, 0.05),
				Reputation(parent, 150, BonusType.MinesLength, 1800),
				Reputation(parent, 200, BonusType.EnergyFromTap, 0.02) };
		}

		static ReputationBonus Reputation(Transform parent, int target, BonusType type, double amount)
		{
			// The object is named from its target, e.g. Reputation75, so the distinct targets also
			// give distinct names.
			ReputationBonus bonus = Add<ReputationBonus>("Reputation" + target, parent);
			bonus.reputationTarget = target;
			bonus.reputationBonus = type;
			bonus.reputationAmount = amount;
			return bonus;
		}

		// The street ///////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The entities in walking order. Fixed by the tutorial: the title (door 1) at 0, Gnoth at 1,
		/// the tutorial quest point at 2, Odalf at 3 and Behezok at 5.
		/// </summary>
		static void BuildWorld(EntityManager em, ShopManager shop)
		{
			// Both arrays are indexed by zone number and slot 0 is left null. Doors fill 1 to 7
			// and quest points fill 1 to 6, which the quick-quest panels in BuildUI read as
			// doors[zone] and points[zone].
			DoorEntity[] doors = new DoorEntity[8];
			QuestPointEntity[] points = new QuestPointEntity[7];

			// Zone 1
			doors[1] = Door(1, EntityID.Door1, "Village Gate", "The road into town.", 0, 0, false);
			// Gnoth costs 0, so the tutorial's first hire is free. His bonusStep of 5 gives the
			// bonus table 5, 10, 15, 20, 25, with attack 5 and health 50.
			Hero(EntityID.OrcGladiator, "Gnoth", 0, HeroClass.Strength, HeroClass.Intimidation, HeroClass.Constitution,
				"Sword", "Bracers", 0, BonusType.GoldPerQuest, 5, 5, 50, "An orc gladiator who fights for coin, or for fun.",
				"Who disturbs Gnoth?", "Ah, the new boss. Gnoth will crush heroes for you.");
			points[1] = Zone1QuestPoint();
			Hero(EntityID.HumanMage, "Odalf", 1, HeroClass.Magic, HeroClass.Intelligence, HeroClass.Alchemy,
				"Staff", "Robes", 100, BonusType.XPPerSec, 5, 6, 40, "A wizard thrown out of the academy for his experiments.",
				"Odalf knows many spells.", "Most of them even work. Hire me, boss.");
			// Six entries per table, the first of them 0. Shipments run from 500 to 8000 Gold and
			// the upgrade costs from 2000 to 100000.
			Mine(EntityID.GoldMine1, "Gold Mine", "Sends shipments of Gold.", 2000, false,
				new double[] { 0, 500, 1000, 2000, 4000, 8000 }, new double[] { 0, 2000, 5000, 15000, 40000, 100000 });
			Hero(EntityID.ZombieNecromancer, "Behezok", 2, HeroClass.Necromancy, HeroClass.Summoning, HeroClass.Insanity,
				"Scythe", "Amulet", 500, BonusType.Gold, 5, 8, 60, "A demon from below who wants a taste of the world above.",
				"Behezok has waited a thousand years for a boss like you.");
			// World index 6 is the signpost. Index 4 is the gold mine, between Odalf (3) and
			// Behezok (5).
			Tips();
			// Each lambda receives the shop point's transform and builds one item under it.
			// FillShop runs them in the listed order, which is also the order of shopItems.
			ShopPoint(EntityID.XPShop, "Training Hall", "Upgrades for every villain.", shop,
				s => Upgrade(s, ShopID.Shop_PerTap, "Whetstone", "Every tap earns more XP.", 500, BonusType.XPPerTap),
				s => Upgrade(s, ShopID.Shop_PerSec, "Hourglass", "Villains earn more XP every second.", 500, BonusType.XPPerSec),
				s => Upgrade(s, ShopID.Shop_QuestGold, "Treasure Map", "Quests pay more Gold.", 1000, BonusType.GoldPerQuest),
				s => Upgrade(s, ShopID.Shop_GoldMine, "Pickaxe", "The gold mine sends bigger shipments.", 2000, BonusType.GoldMinePercentage));
			// Besides its place in the shop, each potion is stored on a ShopManager field, so the
			// potion methods reach it without searching the shop.
			ShopPoint(EntityID.PotionShop, "Apothecary", "Potions for villains in a hurry.", shop,
				s => shop.experiencePotion = Consumable(s, ShopID.Shop_ExperiencePotion, "Experience Potion", "One level's worth of XP for a villain.", 1000),
				s => shop.quickQuestPotion = Consumable(s, ShopID.Shop_QuestSpeedPotion, "Quick Quest Potion", "Takes an hour off a Quest.", 1500),
				s => shop.questSwapPotion = Consumable(s, ShopID.Shop_QuestSwapPotion, "Quest Swap Potion", "Swaps a Quest for another.", 500));

			// Zone 2
			doors[2] = Door(2, EntityID.Door2, "Wolfwood Gate", "The way to the Wolfwood.", 3, 1000, false);
			// Krull's cost is 0, but he is a battle entity, which the zone 2 tip describes as one
			// who must be beaten before he joins.
			HeroEntity krull = Hero(EntityID.OrcWarrior, "Krull", 3, HeroClass.Vicious, HeroClass.BeastControl, HeroClass.Dexterity,
				"Axe", "Shield", 0, BonusType.GoldPerTap, 10, 8, 200, "An orc warlord. He joins whoever beats him.",
				"You want Krull? Beat Krull first!");
			krull.battleEntity = true;
			points[2] = QuestPoint(2, EntityID.Quests2, "Wolfwood Camp");
			// This mine sets energy, so its shipments (5 up to 25) are read as Crystals. Its price
			// is 10000.
			Mine(EntityID.EnergyMine1, "Crystal Mine", "Digs up Crystals.", 10000, true,
				new double[] { 0, 5, 8, 12, 18, 25 }, new double[] { 0, 20000, 60000, 150000, 400000, 1000000 });
			ShopPoint(EntityID.Gold2Shop, "Mint", "Gold, for a price.", shop,
				s => Consumable(s, ShopID.Shop_GoldSmall, "Small Pile of Gold", "", 0).costsEnergy = true,
				s => Consumable(s, ShopID.Shop_GoldMed, "Medium Pile of Gold", "", 0).costsEnergy = true,
				s => Mtx(s, ShopID.MTX_Gold, MTXBundles.Gold, ShopType.None, "Sack of Gold", ""),
				s => Mtx(s, ShopID.MTX_SmallEnergy, MTXBundles.SmallEnergy, ShopType.None, "Pouch of Crystals", "100 Crystals."),
				s => Mtx(s, ShopID.MTX_MidEnergy, MTXBundles.MidEnergy, ShopType.None, "Bag of Crystals", "550 Crystals."),
				s => Mtx(s, ShopID.MTX_LargeEnergy, MTXBundles.LargeEnergy, ShopType.None, "Chest of Crystals", "1200 Crystals."),
				s => Mtx(s, ShopID.MTX_HugeEnergy, MTXBundles.HugeEnergy, ShopType.None, "Vault of Crystals", "3000 Crystals."),
				s => Mtx(s, ShopID.MTX_XPDoubler, MTXBundles.XPDoubler, ShopType.Unlock, "XP Doubler", "Half as much XP again, for ever."),
				s => Mtx(s, ShopID.MTX_GoldDoubler, MTXBundles.GoldDoubler, ShopType.Unlock, "Gold Doubler", "Twice the Gold, for ever."));
			// The two Armoury upgrades use BonusType.None. The War Banner costs 20 with
			// costsEnergy set, while the Skull Mask costs 5000 without it.
			ShopPoint(EntityID.WeaponShop, "Armoury", "Arms and armour for the boss.", shop,
				s => Upgrade(s, ShopID.Shop_Attack, "Battle Axe", "The boss hits harder.", 1000, BonusType.None),
				s => Upgrade(s, ShopID.Shop_Armour, "Iron Plate", "The boss takes more hits.", 1000, BonusType.None),
				s => Unlock(s, ShopID.Shop_Mask1, "Skull Mask", "+10% Gold.", 5000, BonusType.Gold, 10),
				s => Unlock(s, ShopID.Shop_Flag1, "War Banner", "+10% XP per tap.", 20, BonusType.XPPerTap, 10).costsEnergy = true);
			// The war drums are an entity on the street too (index 15). ShopManager also keeps
			// them as prestigePoint.
			shop.prestigePoint = PrestigePoint();
			// The pet comes right after the drums, at world index 16.
			Pet();

			// Zones 3 to 7
			doors[3] = Door(3, EntityID.Door3, "Elven Arch", "The way to the elven glade.", 4, 10000, false);
			Hero(EntityID.ElfRanger, "Sylvara", 4, HeroClass.Archery, HeroClass.NaturalMastery, HeroClass.Sniping,
				"Bow", "Cloak", 20000, BonusType.GoldPerTapFrequency, 10, 12, 80, "An elf who prefers targets that scream.",
				"My arrows never miss. Mostly.");
			points[3] = QuestPoint(3, EntityID.Quests3, "Elven Glade");
			// Door 4 is the Crystal door: 100, with costsEnergy set, between the Gold prices 10000
			// and 1000000.
			doors[4] = Door(4, EntityID.Door4, "Mountain Door", "Only Crystals open it.", 5, 100, true);
			Hero(EntityID.DwarfInventor, "Brom", 5, HeroClass.Invention, HeroClass.Mining, HeroClass.Constitution,
				"Hammer", "Goggles", 200000, BonusType.SuccessChanceQuest, 2, 15, 150, "A dwarf whose inventions explode on purpose.",
				"Brom builds things. Big, loud things.");
			points[4] = QuestPoint(4, EntityID.Quests4, "Dwarf Hold");
			doors[5] = Door(5, EntityID.Door5, "Shadow Gate", "The way to the shadow market.", 6, 1000000, false);
			Hero(EntityID.ElfRogue, "Vex", 6, HeroClass.Stealth, HeroClass.Stealing, HeroClass.Assassination,
				"Daggers", "Boots", 2000000, BonusType.EnergyFromTap, 1, 20, 90, "A thief who steals for the joy of it.",
				"Your purse is safe with me, boss.");
			points[5] = QuestPoint(5, EntityID.Quests5, "Shadow Market");
			doors[6] = Door(6, EntityID.Door6, "Abbey Gate", "The way to the ruined abbey.", 7, 10000000, false);
			Hero(EntityID.HumanCleric, "Morwen", 7, HeroClass.Reverence, HeroClass.GraveDigging, HeroClass.Reanimation,
				"Mace", "Censer", 20000000, BonusType.Damage, 10, 25, 200, "A fallen priestess who raises the dead.",
				"The dead answer my prayers now.");
			points[6] = QuestPoint(6, EntityID.Quests6, "Abbey Ruins");
			// Door 7 has no quest point after it, so points stops at 6 while doors reaches 7. Grub
			// is the last of the 31 entities.
			doors[7] = Door(7, EntityID.Door7, "Dark Portal", "Where the street ends.", 8, 100000000, false);
			Hero(EntityID.OrcShaman, "Grub", 8, HeroClass.Magic, HeroClass.Insanity, HeroClass.BeastControl,
				"Totem", "Mask", 200000000, BonusType.Xp, 10, 30, 250, "An orc shaman who talks to spirits, and to himself.",
				"The spirits say you are a good boss.");

			// The array keeps world's order, which is the walking order the tutorial relies on
			// (door 1 at 0, Gnoth at 1, the inn at 2).
			em.allEntities = world.ToArray();
			em.doors = doors;
			em.questPoints = points;
			// One entry per number of heroes unlocked (nine heroes), with room to spare.
			em.goldPerTap = new double[] { 0, 5, 15, 40, 100, 250, 600, 1500, 4000, 10000, 25000, 60000 };

			// Made under the ShopManager and not under a shop point, so no FillShop collects it
			// into a shop's items. It is reached only through shop.merchantBonus.
			ShopEntity merchantBonus = Add<ShopEntity>("MerchantBonus", shop.transform);
			merchantBonus.shopID = ShopID.MerchantBonus;
			merchantBonus.shopType = ShopType.Upgrade;
			merchantBonus.shopItemName = "Merchant's Favour";
			merchantBonus.shopItemDesc = "The merchant's gifts raise all XP.";
			merchantBonus.bonusType = BonusType.Xp;
			merchantBonus.itemPower = 100;
			// Unlike the shop upgrades, whose power grows by 1.1 per level, this one grows by
			// 1.05. Its price grows by 1.5, the same as theirs.
			merchantBonus.itemPowerModifier = 1.05f;
			merchantBonus.upgradeModifier = 1.5f;
			shop.merchantBonus = merchantBonus;
		}

		/// <summary>A prefab with entity T, spaced 10 units after the one before it.</summary>
		static T Entity<T>(EntityID id, string name, string desc, double cost) where T : GameEntity
		{
			// An entity has no parent, so each one is a root object that Build later hands to
			// MakeAsset.
			T entity = Add<T>(name, null);
			entity.entityID = id;
			entity.entityName = name;
			entity.entityDesc = desc;
			entity.cost = cost;
			// The first entity gets a zero offset and every later one 10 units along x. Whether it
			// is first depends on world.Count, so it must be read before the Add to world below.
			entity.mainOffset = world.Count == 0 ? Vector3.zero : new Vector3(10f, 0f, 0f);
			// Every entity shares the same camera view: 4 up, 10 back, tilted 15 degrees down.
			entity.cameraOffset = new Vector3(0f, 4f, -10f);
			entity.cameraRotation = new Vector3(15f, 0f, 0f);
			world.Add(entity);
			// Added to both lists: to world for allEntities and to prefabs for the asset step at
			// the end of Build.
			prefabs.Add(entity.gameObject);
			return entity;
		}

		static HeroEntity Hero(EntityID id, string name, int number, HeroClass class1, HeroClass class2, HeroClass class3,
			string weapon1, string weapon2, double cost, BonusType bonus, double bonusStep, double attack, double health,
			string desc, params string[] speech)
		{
			// Hero only adds hero data on top of Entity, so the hero also lands in world and
			// prefabs.
			HeroEntity hero = Entity<HeroEntity>(id, name, desc, cost);
			hero.heroNumber = number;
			hero.class1 = class1;
			hero.class2 = class2;
			hero.class3 = class3;
			hero.weapon1Name = weapon1;
			hero.weapon2Name = weapon2;
			hero.attack = attack;
			hero.health = health;
			hero.tappable = true;
			// The bonus table is five steps, so Brom's bonusStep of 2 gives 2, 4, 6, 8, 10 and
			// Krull's 10 gives 10 up to 50.
			hero.bonusType = bonus;
			// One bonus per prestige level: empowering a hero moves it to the next.
			hero.bonusAmount = new[] { bonusStep, bonusStep * 2, bonusStep * 3, bonusStep * 4, bonusStep * 5 };
			hero.speech = speech;
			// Icon names come from the strings given, e.g. "GnothIcon", "SwordIcon" and
			// "BracersIcon" for Gnoth.
			hero.heroIcon = Asset<Sprite>(name + "Icon");
			hero.weapon1Icon = Asset<Sprite>(weapon1 + "Icon");
			hero.weapon2Icon = Asset<Sprite>(weapon2 + "Icon");
			// The Model child is the hero's holder, and the Animator goes on that child, not on
			// the entity's root.
			hero.holder = Obj("Model", hero.transform).transform;
			hero.activeAnimator = hero.holder.gameObject.AddComponent<Animator>();
			return hero;
		}

		/// <summary>A door needs heroNumber heroes hired; DoorUnlock raises its gate when it is open.</summary>
		static DoorEntity Door(int number, EntityID id, string name, string desc, int heroes, double cost, bool crystals)
		{
			// The door's price and whether it is paid in Crystals are set on the DoorEntity. The
			// gate child below holds the door number.
			DoorEntity door = Entity<DoorEntity>(id, name, desc, cost);
			door.heroNumber = heroes;
			door.costsEnergy = crystals;
			// The gate is a child of the door entity, and its own child "Door" is the transform it
			// moves.
			DoorUnlock gate = Add<DoorUnlock>("Gate", door.transform);
			gate.doorNumber = number;
			gate.door = Obj("Door", gate.transform).transform;
			return door;
		}

		static void Mine(EntityID id, string name, string desc, double cost, bool crystals, double[] shipments, double[] upgrades)
		{
			// A mine is an ordinary entity whose shipment and upgrade tables are indexed the same
			// way, six entries each here.
			ResourcePointEntity mine = Entity<ResourcePointEntity>(id, name, desc, cost);
			mine.energy = crystals;
			mine.shipmentAmount = shipments;
			mine.upgradeCost = upgrades;
			mine.resourceCameraOffset = new Vector3(0f, -1f, 3f);
		}

		static void Tips()
		{
			// The signpost is free and unlocked from the start, so it never has to be bought.
			TipPointEntity tips = Entity<TipPointEntity>(EntityID.Tips, "Signpost", "Tips for the road.", 0);
			tips.unlockAtStart = true;
			// Tips are kept per zone, zone1 to zone7. Zone 1 has three and zone 2 has two; the
			// rest have one each.
			tips.zone1 = new[] {
				"Tap a villain to earn XP.",
				"Villains away on a Quest can't be tapped.",
				"Each Level raises a skill. Skills win Quests." };
			tips.zone2 = new[] { "Battle villains must be beaten before they join.", "Crystals buy the best upgrades." };
			tips.zone3 = new[] { "Mines keep working while you are away." };
			tips.zone4 = new[] { "Empower a villain at the level cap to raise the cap." };
			tips.zone5 = new[] { "Reputation grows with your villains' levels." };
			tips.zone6 = new[] { "The War Drums trade Score for a stronger start." };
			tips.zone7 = new[] { "You have seen the whole land. Now rule it." };
		}

		static void ShopPoint(EntityID id, string name, string desc, ShopManager shop, params System.Action<Transform>[] items)
		{
			// Shop points cost 0. FillShop marks them unlocked from the start.
			ShopPointEntity point = Entity<ShopPointEntity>(id, name, desc, 0);
			FillShop(point, items);
		}

		static void FillShop(ShopPointEntity point, System.Action<Transform>[] items)
		{
			point.unlockAtStart = true;
			point.shopCameraOffset = new Vector3(0f, -1f, 3f);
			foreach (System.Action<Transform> item in items) item(point.transform);
			// Collected after every item lambda has run, from the point's direct children only, in
			// their child order.
			point.shopItems = point.GetComponentsInChildrenOf<ShopEntity>();
		}

		static ShopEntity Item(Transform shop, ShopID id, ShopType type, string name, string desc, double cost)
		{
			ShopEntity item = Add<ShopEntity>(name, shop);
			item.shopID = id;
			item.shopType = type;
			item.shopItemName = name;
			item.shopItemDesc = desc;
			// The icon name is the ShopID member plus "Icon", e.g. "Shop_PerTapIcon".
			item.shopIcon = Asset<Sprite>(id + "Icon");
			item.cost = cost;
			return item;
		}

		/// <summary>Level 1 gives +0%, and each level 10% more than the last; the price rises by half each level.</summary>
		static ShopEntity Upgrade(Transform shop, ShopID id, string name, string desc, double cost, BonusType bonus)
		{
			// The cost given is the first price. With a cost of 500, a rise of half each level
			// gives 500, 750, 1125.
			ShopEntity item = Item(shop, id, ShopType.Upgrade, name, desc, cost);
			item.bonusType = bonus;
			item.itemPower = 100;
			item.itemPowerModifier = 1.1f;
			item.upgradeModifier = 1.5f;
			// Unlock items and upgrades set reset, while Drum items leave it unset. Consumable and
			// Mtx items leave it unset too.
			item.reset = true;
			return item;
		}

		static ShopEntity Unlock(Transform shop, ShopID id, string name, string desc, double cost, BonusType bonus, double power)
		{
			// The power is used as given (10 for the mask and banner), with no per-level
			// modifiers.
			ShopEntity item = Item(shop, id, ShopType.Unlock, name, desc, cost);
			item.bonusType = bonus;
			item.itemPower = power;
			item.reset = true;
			return item;
		}

		static ShopEntity Consumable(Transform shop, ShopID id, string name, string desc, double cost)
		{
			return Item(shop, id, ShopType.Consumable, name, desc, cost);
		}

		static ShopEntity Mtx(Transform shop, ShopID id, MTXBundles bundle, ShopType type, string name, string desc)
		{
			// The cost is always 0 here; what the item gives is named by its bundle.
			ShopEntity item = Item(shop, id, type, name, desc, 0);
			item.mtx = true;
			item.mtxBundles = bundle;
			return item;
		}

		static PrestigePointEntity PrestigePoint()
		{
			// The drums are a prestige point filled like a shop, with their five items as direct
			// children.
			PrestigePointEntity drums = Entity<PrestigePointEntity>(EntityID.Prestige, "War Drums",
				"Beat the drums to start the conquest over, stronger.", 0);
			FillShop(drums, new System.Action<Transform>[] {
				s => Drum(s, ShopID.Prestige_Item1, "Drum of Haste", "+25% XP per tap, for every run.", 10000, BonusType.XPPerTap, 25),
				s => Drum(s, ShopID.Prestige_Item2, "Drum of Greed", "+25% Gold, for every run.", 20000, BonusType.Gold, 25),
				s => Drum(s, ShopID.Prestige_Item3, "Drum of Fortune", "+50% Gold from Quests, for every run.", 40000, BonusType.GoldPerQuest, 50),
				s => Drum(s, ShopID.Prestige_Item4, "Drum of Toil", "+50% XP per second, for every run.", 80000, BonusType.XPPerSec, 50),
				s => Drum(s, ShopID.Prestige_Item5, "Drum of War", "+50% Damage, for every run.", 160000, BonusType.Damage, 50) });
			return drums;
		}

		/// <summary>A prestige item: paid with Score, and buying it resets the run.</summary>
		static void Drum(Transform shop, ShopID id, string name, string desc, double score, BonusType bonus, double power)
		{
			// The cost field holds the Score price: 10000 doubling up to 160000 over the five
			// drums.
			ShopEntity item = Item(shop, id, ShopType.Unlock, name, desc, score);
			item.prestige = true;
			item.bonusType = bonus;
			item.itemPower = power;
		}

		static void Pet()
		{
			// The pet costs 25 and sets costsEnergy, so the price is 25 Crystals.
			PetEntity pet = Entity<PetEntity>(EntityID.OrcBeastmaster, "Cauldron", "A living cauldron. It bites.", 25);
			pet.costsEnergy = true;
			CauldronPet cauldron = Add<CauldronPet>("CauldronPet", pet.transform);
			// The cauldron uses an Animation component, while the heroes and attackers use
			// Animator.
			cauldron.cauldronAnimator = cauldron.gameObject.AddComponent<Animation>();
		}

		// Quests //////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The tutorial's quest point. Its tutorial quests are won as the tutorial asks: the first needs
		/// all of Gnoth's skills at level 2, the second Odalf trained once, the third both of them.
		/// </summary>
		static QuestPointEntity Zone1QuestPoint()
		{
			// Zone 1's quest point, built separately from zones 2 to 6, with tutorial quests and a
			// start count of 2.
			QuestPointEntity point = QuestPointPrefab(1, EntityID.Quests1, "Crossroads Inn");
			Transform t = point.transform;
			// The three tutorial quests take 30, 60 and 90 seconds. The first two need one hero
			// and the third needs two, matching Gnoth alone, then Odalf, then both.
			point.tutorialQuests = new[] {
				Quest(t, QuestID.Zone1Tutorial1, "Training Grounds", "Show the village guards who's boss.", 30, 1, RewardType.Gold, 150,
					HeroClass.Strength, 2, HeroClass.Intimidation, 2, HeroClass.Constitution, 2),
				Quest(t, QuestID.Zone1Tutorial2, "Wizard's Errand", "Fetch a spellbook from the old tower.", 60, 1, RewardType.Gold, 250,
					HeroClass.Magic, 2, HeroClass.Intelligence, 1, HeroClass.Alchemy, 1),
				Quest(t, QuestID.Zone1Tutorial3, "The Old Crypt", "Rob the crypt of the village's founder.", 90, 2, RewardType.Gold, 300,
					HeroClass.Strength, 2, HeroClass.Magic, 2, HeroClass.Intelligence, 2) };
			// Goblins and sheep are the same Quest objects in startQuests and in quests; they are
			// not copies.
			Quest goblins = Quest(t, QuestID.Zone1Quest1, "Goblin Raid", "Chase the goblins off your turf.", 300, 2, RewardType.Gold, 800,
				HeroClass.Strength, 3, HeroClass.Magic, 3, HeroClass.Necromancy, 2);
			Quest sheep = Quest(t, QuestID.Zone1Quest2, "Lost Sheep", "Find the farmer's sheep. Keep them.", 300, 1, RewardType.Gold, 500,
				HeroClass.Intimidation, 3, HeroClass.Constitution, 3, HeroClass.Strength, 3);
			point.startQuests = new[] { goblins, sheep };
			// Zone 1 starts with two quests on offer, while zones 2 to 6 set one.
			point.startQuestNumber = 2;
			point.quests = new[] {
				goblins, sheep,
				Quest(t, QuestID.Zone1Quest3, "Haunted Well", "Something shiny lies at the bottom.", 900, 2, RewardType.Energy, 3,
					HeroClass.Necromancy, 3, HeroClass.Summoning, 3, HeroClass.Alchemy, 2),
				Quest(t, QuestID.Zone1Quest4, "Bandit King", "There is only room for one king of thieves.", 1800, 3, RewardType.Gold, 3000,
					HeroClass.Strength, 4, HeroClass.Magic, 4, HeroClass.Insanity, 3),
				Quest(t, QuestID.Zone1Quest5, "Witch Hunt", "Hunt the witch before she hunts you.", 1200, 2, RewardType.Gold, 1500,
					HeroClass.Intelligence, 4, HeroClass.Summoning, 3, HeroClass.Intimidation, 3) };
			return point;
		}

		/// <summary>
		/// Indexed by zone, with four titles each for zones 2 to 6. Slots 0 and 1 stay null because
		/// zone 1's quests are written out in Zone1QuestPoint.
		/// </summary>
		static readonly string[][] zoneQuestTitles = {
			null, null,
			new[] { "Wolf Pack", "Troll Bridge", "Crystal Cave", "Merchant Caravan" },
			new[] { "Elven Grove", "Haunted Mill", "Sapphire Vein", "Ranger Outpost" },
			new[] { "Dwarf Forge", "Deep Tunnels", "Gem Hoard", "Iron Keep" },
			new[] { "Thieves' Guild", "Night Market", "Moonstone Vault", "Silent Tower" },
			new[] { "Holy Abbey", "Old Graveyard", "Relic Crypt", "Bishop's Palace" } };

		/// <summary>
		/// Zones 2 to 6: four quests each, on the skills of the zone's hero and one from the zones
		/// before; the third pays Crystals. The first two are the start quests.
		/// </summary>
		static QuestPointEntity QuestPoint(int zone, EntityID id, string name)
		{
			QuestPointEntity point = QuestPointPrefab(zone, id, name);
			HeroClass[] zoneClasses = ZoneHeroClasses(zone);
			// Skills from earlier zones, picked by the third goal below.
			HeroClass[] earlier = { HeroClass.Strength, HeroClass.Magic, HeroClass.Necromancy, HeroClass.Vicious, HeroClass.Archery, HeroClass.Invention };
			List<Quest> quests = new List<Quest>();
			for (int i = 0; i < 4; i++)
			{
				// The QuestID is found by name, e.g. zone 3 and i 0 give "Zone3Quest1". A zone
				// whose name has no matching member makes Enum.Parse throw.
				QuestID questID = (QuestID)System.Enum.Parse(typeof(QuestID), "Zone" + zone + "Quest" + (i + 1));
				bool crystals = i == 2;
				// The third quest (i 2) pays Crystals, 5 per zone, so zone 3 pays 15. The others
				// pay Gold: zone 3 and i 1 give 2000 × 5 × 2 = 20000.
				double reward = crystals ? 5 * zone : 2000 * System.Math.Pow(5, zone - 2) * (i + 1);
				// The time is 300 × (i + 2) × zone, so zone 2 runs from 1200 to 3000. The first
				// two quests need two heroes and the last two need three.
				quests.Add(Quest(point.transform, questID, zoneQuestTitles[zone][i], "A job in " + name + ".", 300 * (i + 2) * zone,
					i < 2 ? 2 : 3, crystals ? RewardType.Energy : RewardType.Gold, reward,
					zoneClasses[i % 3], 2 + 2 * zone + i, zoneClasses[(i + 1) % 3], 1 + 2 * zone + i,
					earlier[(i + zone) % (zone - 1)], 2 * zone + i));
			}
			point.quests = quests.ToArray();
			point.startQuests = new[] { quests[0], quests[1] };
			// Only one of the two start quests is on offer at first here, while zone 1 offers
			// both.
			point.startQuestNumber = 1;
			// An empty array, not null, so code that reads tutorialQuests can loop over it in
			// every zone.
			point.tutorialQuests = new Quest[0];
			return point;
		}

		static HeroClass[] ZoneHeroClasses(int zone)
		{
			switch (zone)
			{
			case 2: return new[] { HeroClass.Vicious, HeroClass.BeastControl, HeroClass.Dexterity };
			case 3: return new[] { HeroClass.Archery, HeroClass.NaturalMastery, HeroClass.Sniping };
			case 4: return new[] { HeroClass.Invention, HeroClass.Mining, HeroClass.Constitution };
			case 5: return new[] { HeroClass.Stealth, HeroClass.Stealing, HeroClass.Assassination };
			// Zone 6 falls to the default, as would any zone outside 2 to 5.
			default: return new[] { HeroClass.Reverence, HeroClass.GraveDigging, HeroClass.Reanimation };
			}
		}

		static QuestPointEntity QuestPointPrefab(int zone, EntityID id, string name)
		{
			// Quest points are free entities, and their description is built from the zone number,
			// e.g. "Quests of zone 3."
			QuestPointEntity point = Entity<QuestPointEntity>(id, name, "Quests of zone " + zone + ".", 0);
			point.questPointNumber = zone;
			point.unlockAtStart = true;
			point.questCameraOffset = new Vector3(0f, -1f, 3f);
			return point;
		}

		static Quest Quest(Transform point, QuestID id, string title, string desc, int seconds, int heroes, RewardType reward, double amount,
			HeroClass class1, int goal1, HeroClass class2, int goal2, HeroClass class3, int goal3)
		{
			// Each quest is a child of its quest point, named after its QuestID member.
			Quest quest = Add<Quest>(id.ToString(), point);
			quest.questID = id;
			quest.questTitle = title;
			quest.questDesc = desc;
			quest.questTime = seconds;
			quest.numberOfHeroes = heroes;
			quest.rewardType = reward;
			quest.rewardAmount = amount;
			quest.questClass1 = class1;
			quest.goal1 = goal1;
			quest.questClass2 = class2;
			quest.goal2 = goal2;
			quest.questClass3 = class3;
			quest.goal3 = goal3;
			return quest;
		}

		// The defence //////////////////////////////////////////////////////////////////////////////

		static void BuildDefence(DefenderManager dm)
		{
			// The attackers spawn 30 units out (point 1) and advance to 15 (2) and 5 (3), a column each.
			Transform[] points = new Transform[9];
			for (int i = 0; i < 9; i++)
			{
				// The name is built from row and column, e.g. i 4 gives "AttackerPoint2b".
				points[i] = Obj("AttackerPoint" + (i / 3 + 1) + "abc"[i % 3], dm.transform).transform;
				// The columns sit at x −2, 0 and 2, so i 7 lies at (0, 0, 5).
				points[i].position = new Vector3(2f * (i % 3) - 2f, 0f, i < 3 ? 30f : i < 6 ? 15f : 5f);
			}
			dm.attackerPoint1a = points[0]; dm.attackerPoint1b = points[1]; dm.attackerPoint1c = points[2];
			dm.attackerPoint2a = points[3]; dm.attackerPoint2b = points[4]; dm.attackerPoint2c = points[5];
			dm.attackerPoint3a = points[6]; dm.attackerPoint3b = points[7]; dm.attackerPoint3c = points[8];
			// Attackers are root prefabs shared by the waves below.
			Attacker knight = AttackerPrefab("Knight");
			Attacker archer = AttackerPrefab("Elf Archer");
			Attacker axeman = AttackerPrefab("Dwarf Axeman");
			Attacker paladin = AttackerPrefab("Paladin");
			// Scouts have attack and armour modifiers of 0.5, Patrol 1, and Heroes 1.5 attack and
			// 2 armour.
			Wave scouts = WavePrefab("Scouts", 0.5, 0.5, archer, archer, knight);
			Wave patrol = WavePrefab("Patrol", 1, 1, knight, axeman, archer);
			Wave heroes = WavePrefab("Heroes", 1.5, 2, paladin, knight, axeman);

			// The Raid has two waves and the Siege three. Scouts and Patrol are the same wave
			// objects in both battles.
			Battle raid = Add<Battle>("Raid", dm.transform);
			raid.waves = new[] { scouts, patrol };
			// Each battle gets its own damage and health arrays, with equal values, so a change to
			// one array does not touch the other.
			raid.waveDamage = new double[] { 2, 5, 12, 30 };
			raid.waveHealth = new double[] { 40, 120, 400, 1200 };
			Battle siege = Add<Battle>("Siege", dm.transform);
			siege.waves = new[] { scouts, patrol, heroes };
			siege.waveDamage = new double[] { 2, 5, 12, 30 };
			siege.waveHealth = new double[] { 40, 120, 400, 1200 };
			dm.battles = new[] { raid, siege };
			// Indexed by the invasion's strength (the invasions won so far).
			dm.goldRewards = new double[] { 500, 2000, 10000, 50000 };
			// Four entries each, like goldRewards, indexed by the same strength. Potions come only
			// from the third strength on.
			dm.crystalRewards = new double[] { 2, 5, 10, 20 };
			dm.potionRewards = new double[] { 0, 0, 1, 2 };
		}

		static Attacker AttackerPrefab(string name)
		{
			// Attackers have no parent and are turned into assets together with the entities.
			Attacker attacker = Add<Attacker>(name, null);
			attacker.animator = attacker.gameObject.AddComponent<Animator>();
			attacker.attackerIcon = Asset<Sprite>(name + "Icon");
			prefabs.Add(attacker.gameObject);
			return attacker;
		}

		static Wave WavePrefab(string name, double attack, double armour, Attacker a, Attacker b, Attacker c)
		{
			Wave wave = Add<Wave>(name, null);
			wave.attackModifier = attack;
			wave.armourModifier = armour;
			wave.attacker1 = a;
			wave.attacker2 = b;
			wave.attacker3 = c;
			prefabs.Add(wave.gameObject);
			return wave;
		}

		// The UI ///////////////////////////////////////////////////////////////////////////////////

		static void BuildUI(GameManager gm)
		{
			// A root object named "UI". Host's scene loading finds it by exactly that name and the
			// absence of a parent, and walks it for the screen, so neither can change.
			Transform ui = Obj("UI", null).transform;
			UIManager uim = gm.uiManager;
			// The HUD text object is where Host reads the floating texts after each frame.
			Add<bl_HUDText>("HUDText", ui);

			// In the layouts, Host's screen listing leaves out the objects whose names end in
			// Anchor or contain progressBar, unless they have children.
			CoreUI core = uim.coreUI = Add<CoreUI>("CoreUI", ui);
			Layout(core, @"
				. : tapButton goldAndEnergyPanel shopAndOptionsPanel speechPanel levelUpPanel empowerPanel unlockDetailsPanel unlockPanel battlePanel battlePanelMain fastTravelPanel inQuestPanel entityNameText tutorialText totalXpText xpPerSecText levelUpButton levelPerTapButton levelPerSecButton mainButton leftButton rightButton battleText notificationPanel heroPanel playerPanel prestigeText fadeImage
				goldAndEnergyPanel : goldPanel energyPanel scoreText reputationPanel
				goldPanel : goldAmount
				energyPanel : energyAmount
				reputationPanel : reputationText progressBarReputation
				shopAndOptionsPanel : optionsPanel questsButton questsButton2 playerButton invadeButton
				speechPanel : speechTitle speechText
				levelUpPanel : levelUpHeroName levelUpHeroLevel levelUpHeroXP levelUpHeroIcon levelUpMaxLevels levelUpBonusLevel levelUpBonusText progressBarMainLevelUp levelUpWeapon1Button levelUpWeapon2Button levelUpSkill1Button levelUpSkill2Button levelUpSkill3Button prestigeButton levelUpCombat experiencePotionPanel
				levelUpWeapon1Button : levelUpWeapon1Name levelUpWeapon1 levelUpWeapon1Icon progressBarPerTapLevelUp
				levelUpWeapon2Button : levelUpWeapon2Name levelUpWeapon2 levelUpWeapon2Icon progressBarPerSecLevelUp
				levelUpSkill1Button : levelUpSkill1Name levelUpSkill1Level levelUpSkill1Image
				levelUpSkill2Button : levelUpSkill2Name levelUpSkill2Level levelUpSkill2Image
				levelUpSkill3Button : levelUpSkill3Name levelUpSkill3Level levelUpSkill3Image
				experiencePotionPanel : xpIcon xpQuantity
				empowerPanel : empowerName empowerIcon empowerLevels empowerPower
				unlockDetailsPanel : unlockDescAnchor unlockPanelSmall unlockPanelBig unlockHeroPanel unlockDoorPanel unlockResourcePanel
				unlockDescAnchor : unlockDesc unlockBonus
				unlockHeroPanel : unlockSkill1Image unlockSkill2Image unlockSkill3Image
				unlockDoorPanel : unlockHeroNumber
				unlockResourcePanel : resourceText resourceGoldIcon resourceEnergyIcon
				unlockPanel : unlockGoldTextPanel
				unlockGoldTextPanel : freeText unlockCost unlockGoldIcon unlockEnergyIcon
				battlePanel : battleTextPanel
				battlePanelMain : battleVillainName battleEnemyIcon progressBarEnemyHealth progressBarPlayerHealth
				fastTravelPanel : zone1 zone2 zone3 zone4 zone5 zone6 zone7
				levelUpButton : mainLevel progressBarMainLevel
				levelPerTapButton : tapLevel weapon1Icon progressBarTap
				levelPerSecButton : perSecLevel weapon2Icon progressBarPerSec
				notificationPanel : notificationText");
			// Distinct widths: CoreUI tells a full bar by its width.
			core.percentageModifierSmall = 100;
			core.percentageModifierMid = 200;
			core.percentageModifierLarge = 300;
			core.percentageModifierHuge = 400;
			// The sliding panels start off screen, where MoveOutPanels and the defence send them.
			core.heroPanel.transform.localPosition = new Vector3(1000f, 530f, 0f);
			// The hero and player panels start at x ±1000. That is outside the 500 that Host's
			// on-screen test allows for a MovingPanel, so the panels count as hidden until moved
			// in.
			core.playerPanel.transform.localPosition = new Vector3(-1000f, -680f, 0f);
			// A scale of zero counts as hidden in Host's snapshot, which treats scales under 0.01
			// as not shown.
			core.notificationPanel.mainRect = (RectTransform)core.notificationPanel.transform;
			core.notificationPanel.transform.localScale = Vector3.zero;
			// The battle text grows through ExpandableText and starts switched off.
			ExpandableText battleExpand = core.battleText.gameObject.AddComponent<ExpandableText>();
			battleExpand.mainRect = (RectTransform)core.battleText.transform;
			core.battleText.gameObject.SetActive(false);
			core.tutorialText.gameObject.AddComponent<BouncingText>();

			QuestUI quest = uim.questUI = Add<QuestUI>("QuestUI", ui);
			Layout(quest, @"
				. : questPointPanel questDescPanel selectedHero questNewPanel questActivePanel questSelectPanel questCompletePanel activeQuestPanel
				questPointPanel : questPointStartText questPointStartButton questStartTime
				questDescPanel : questTitle questDesc questSkill1Name questGoal1Icon questGoal1Levels questSkill2Name questGoal2Icon questGoal2Levels questSkill3Name questGoal3Icon questGoal3Levels questStartSuccessChance rewardStartAmount questStartGoldIcon questStartEnergyIcon
				questNewPanel : questHeroButtonHolder startButton questSwapPanel
				questHeroButtonHolder : questHeroButton1 questHeroButton2 questHeroButton3
				questHeroButton1 : questHero1Name questHero1Icon questHero1XP
				questHeroButton2 : questHero2Name questHero2Icon questHero2XP
				questHeroButton3 : questHero3Name questHero3Icon questHero3XP
				questSwapPanel : questSwapText questSwapIcon
				questActivePanel : questCountDown activeQuestChat questActiveSuccessChance rewardActiveAmount activeQuestGoldIcon activeQuestEnergyIcon questQuickPanel
				questQuickPanel : questQuickText questQuickIcon
				questSelectPanel : questSelectedHeroName assignedText questSelectGoal1Name questSelectGoal1Icon questSelectGoal1Levels questSelectGoal2Name questSelectGoal2Icon questSelectGoal2Levels questSelectGoal3Name questSelectGoal3Icon questSelectGoal3Levels questSelectSuccessChance leftSelectButton rightSelectButton selectButton
				selectButton : selectText
				selectedHero : selectedHeroName selectedHeroIcon selectedHeroSkill1 selectedHeroSkillIcon1 selectedHeroSkill2 selectedHeroSkillIcon2 selectedHeroSkill3 selectedHeroSkillIcon3 selectedSkillChance
				questCompletePanel : questSuccessText questSuccessDesc questSuccessPanel questFailurePanel questCompleteSuccessChance rewardCompleteAmount questCompleteGoldIcon questCompleteEnergyIcon questCompleteGoal1Name questCompleteGoal1Icon questCompleteGoal1Levels questCompleteGoal2Name questCompleteGoal2Icon questCompleteGoal2Levels questCompleteGoal3Name questCompleteGoal3Icon questCompleteGoal3Levels questCompleteHero1Icon questCompleteHero2Icon questCompleteHero3Icon collectText
				activeQuestPanel : activeHeroes");

			ResourceUI resource = uim.resourceUI = Add<ResourceUI>("ResourceUI", ui);
			Layout(resource, @"
				. : resourcePointPanel resourcePanel
				resourcePointPanel : resourceNamePoint
				resourcePanel : resourceName resourceDesc resourceCountDown resourceAmount goldIcon energyIcon collectButton resourceUpgradeText resourceAmountUpgrade costText goldPanel upgradeButton
				goldPanel : resourceUpgradeCost goldIcon2 energyIcon2");

			ShopUI shopUI = uim.shopUI = Add<ShopUI>("ShopUI", ui);
			Layout(shopUI, @"
				. : shopPointPanel shopPanel
				shopPointPanel : shopName
				shopPanel : shopItemName shopIcon shopItemDesc shopItemDesc2 shopItemUpgradeLevel shopAmountPanel shopButton
				shopAmountPanel : shopItemAmount
				shopButton : shopItemCostCurrency shopItemCostMoney shopGoldPanel shopEnergyPanel");

			// Several names repeat those of ShopUI. Host keys each object by its identity and not
			// by its name, so its diffs keep the two apart.
			PrestigeUI prestige = uim.prestigeUI = Add<PrestigeUI>("PrestigeUI", ui);
			Layout(prestige, @"
				. : shopPointPanel shopPanel shopPanelConfirm shopPanelInformation
				shopPanel : shopItemName shopItemDesc shopIcon shopItemScoreCost prestigeButton
				prestigeButton : prestigeText
				shopPanelConfirm : shopItemNameConfirmed shopItemDescConfirmed shopIconConfirm");

			TipsUI tips = uim.tipsUI = Add<TipsUI>("TipsUI", ui);
			Layout(tips, "tipPanel : tipTitleText tipDescText");

			TutorialUI tutorial = uim.tutorialUI = Add<TutorialUI>("TutorialUI", ui);
			Layout(tutorial, "tutorialPanel : mainText");

			UnlockUI unlock = uim.unlockUI = Add<UnlockUI>("UnlockUI", ui);
			Layout(unlock, "mainPanel : characterName characterIcon bonusDesc skill1Name skill1Icon skill2Name skill2Icon skill3Name skill3Icon oldLuckyTap newLuckyTap");

			PlayerUI player = uim.playerUI = Add<PlayerUI>("PlayerUI", ui);
			Layout(player, @"
				mainPanel : prestigeLevel attackText armourText potion1 potion1NameText potion1Text potion2 potion2NameText potion2Text potion3 potion3NameText potion3Text merchantBonusLevel merchantBonusText");
			// As many entries as the prestige point has items.
			player.prestigeItems = Row<Image>("prestigeItem", 5, player.mainPanel);
			player.prestigeButtons = Row<Button>("prestigeButton", 5, player.mainPanel);

			ReputationUI reputation = uim.reputationUI = Add<ReputationUI>("ReputationUI", ui);
			Layout(reputation, @"
				. : mainPanel confirmPanel
				mainPanel : reputationAmount currentBonusDesc currentBonusAmount progressBarReputation xpPerSecText xpPerTapText damageText scoreText goldQuestText mineLengthText crystalPerTapText successChanceText
				confirmPanel : confirmDesc confirmBonusDesc");
			// The reputation bar's full amount and height.
			reputation.maxBarAmount = 400;
			reputation.barHeight = 25;

			OptionsUI options = uim.optionsUI = Add<OptionsUI>("OptionsUI", ui);
			Layout(options, @"
				. : optionsPanel newsPanel
				optionsPanel : backgroundPanel musicButton soundButton rankButton twitterButton facebookButton restoreButton
				musicButton : musicText
				soundButton : soundText");

			QuickQuestUI quick = uim.quickQuestUI = Add<QuickQuestUI>("QuickQuestUI", ui);
			Layout(quick, "mainPanel : zone1Panel zone2Panel zone3Panel zone4Panel zone5Panel zone6Panel");
			// The panels in zone order. The loop reads questPoints and doors at 1 to 6, which
			// BuildWorld has already filled, so BuildUI must run after it.
			QuestPanel[] zonePanels = { quick.zone1Panel, quick.zone2Panel, quick.zone3Panel, quick.zone4Panel, quick.zone5Panel, quick.zone6Panel };
			for (int zone = 1; zone <= 6; zone++)
			{
				QuestPanel panel = zonePanels[zone - 1];
				panel.questPointEntity = gm.entityManager.questPoints[zone];
				panel.questDoor = gm.entityManager.doors[zone];
				// The same layout is made under each of the six panels.
				Layout(panel, @"
					. : zoneText descText lockedIcon skill1 skill2 skill3 percentageChanceText rewardPanel
					skill1 : skill1Levels
					skill2 : skill2Levels
					skill3 : skill3Levels
					rewardPanel : rewardText goldIcon energyIcon");
			}

			RateUI rate = uim.rateUI = Add<RateUI>("RateUI", ui);
			Layout(rate, ". : mainPanel");

			OrcUI orc = uim.orcUI = Add<OrcUI>("OrcUI", ui);
			Layout(orc, @"
				. : mainPanel secondaryPanel rewardPanel
				rewardPanel : rewardAmount goldPanel energyPanel potionPanel merchantBonusPanel
				potionPanel : potionIcon potionName potionDesc potionAmount
				merchantBonusPanel : merchantName merchantLevel merchantBonus");

			DefenderUI defender = uim.defenderUI = Add<DefenderUI>("DefenderUI", ui);
			Layout(defender, @"
				. : startPanel selectPanel activePanel rewardPanel victoryPanel defeatPanel attackersPanel defendersPanel
				startPanel : totalAttack totalAttackPerSec totalArmour hero2Icon hero2Name hero3Icon hero3Name
				selectPanel : selectedHero selectHeroName selectHeroAttack selectHeroArmour assignedText selectButton
				selectedHero : selectedHeroName selectedHeroAttack selectedHeroArmour selectedHeroIcon
				selectButton : selectText
				rewardPanel : reward1 reward2 reward3 potionIcon
				reward1 : rewardAmount1
				reward2 : rewardAmount2
				reward3 : rewardAmount3
				attackersPanel : waveNumber attackerIcon1 attackerIcon2 attackerIcon3 attackersHealthProgressBar
				defendersPanel : defenderIcon1 defenderIcon2 defendersHealthProgressBar");
			// The full size of the defence bars.
			defender.progressBarSize = 400;
			// Both defence panels start at x ±1000, outside the on-screen range Host uses for
			// MovingPanels.
			defender.attackersPanel.transform.localPosition = new Vector3(-1000f, 500f, 0f);
			defender.defendersPanel.transform.localPosition = new Vector3(1000f, -660f, 0f);

			// The tutorial's hints, one per textID.
			string[] hints = {
				"Tap the button to hire Gnoth", "Level up the Sword", "Level up the Bracers",
				"Pick a skill to level up", "Pick Gnoth for the Quest", "Start the Quest" };
			// Text IDs start at 1, so id 1 gets hints[0], "Tap the button to hire Gnoth", and id 6
			// gets "Start the Quest".
			for (int id = 1; id <= hints.Length; id++)
			{
				OnScreenText hint = Add<OnScreenText>("OnScreenText" + id, ui);
				hint.textID = id;
				// The hint's words sit on a child Text named movingText, which the hint moves.
				Text hintText = Add<Text>("movingText", hint.transform);
				hintText.text = hints[id - 1];
				hint.movingText = hintText.transform;
			}

			// The merchant slides in over the town; his sign tells of double XP.
			MerchantObject merchant = gm.merchant = Add<MerchantObject>("Merchant", ui);
			Text doubleText = Add<Text>("doubleXPText", merchant.transform);
			doubleText.text = "Double XP!";
			merchant.doubleXPText = doubleText.transform;
			// He starts 3 units along x from the UI root.
			merchant.transform.localPosition = new Vector3(3f, 0f, 0f);
		}

		// Scenery //////////////////////////////////////////////////////////////////////////////////

		static void BuildScenery()
		{
			Transform scenery = Obj("Scenery", null).transform;
			// The ground that the street stands on, fifty units a side beyond its entities.
			NavMesh.groundMin = new Vector3(-50f, 0f, -50f);
			// With 31 entities the ground runs in x from −50 to 10 × 31 + 50 = 360.
			NavMesh.groundMax = new Vector3(10f * world.Count + 50f, 0f, 50f);

			// The townsfolk carry an Animator, a NavMeshAgent and the bot script.
			GameObject townsfolk = Obj("Townsfolk", scenery);
			townsfolk.AddComponent<Animator>();
			townsfolk.AddComponent<NavMeshAgent>();
			townsfolk.AddComponent<bl_RandomBot>();

			// Each missile's trail is a separate object made under Scenery, not under the missile.
			Add<elfMissileTail>("ElfArrow", scenery).tail = Add<TrailRenderer>("Trail", scenery);
			Add<humanMissileTail>("HumanBolt", scenery).tail = Add<TrailRenderer>("Trail", scenery);

			Light sun = Add<Light>("Sun", scenery);
			SkyPresets sky = Add<SkyPresets>("Lighting", scenery);
			sky.presets = new[] {
				new LightAndSky { m_Name = "Day", m_Light = sun, m_Skybox = Asset<Material>("DaySky"),
					m_FogColor = new Color(0.8f, 0.85f, 0.9f), m_AmbientLight = new Color(0.6f, 0.6f, 0.6f) },
				new LightAndSky { m_Name = "Night", m_Light = sun, m_Skybox = Asset<Material>("NightSky"),
					m_FogColor = new Color(0.1f, 0.1f, 0.2f), m_AmbientLight = new Color(0.2f, 0.2f, 0.3f) } };
		}

		/// <summary>
		/// An extension method that looks only at direct children, not grandchildren, and keeps
		/// their child order. This is why an item made deeper under a shop would not be collected.
		/// </summary>
		static T[] GetComponentsInChildrenOf<T>(this Component root) where T : Component
		{
			List<T> found = new List<T>();
			foreach (Transform child in root.transform)
			{
				T component = child.GetComponent<T>();
				if (component != null) found.Add(component);
			}
			return found.ToArray();
		}
	}
}
