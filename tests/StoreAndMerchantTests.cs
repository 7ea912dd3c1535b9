/*
 * Drives a started game through host commands and checks the merchant's orc-mode visits and the
 * in-app store's bundle purchases against gold, energy, saved keys, shown panels and logged
 * analytics events. Each test starts from a host built by StartedGame or Host.Start. The
 * constructor clears BillingService.approveNextPurchase so that only a test which sets it true
 * itself gets a paid purchase. AtTheMint walks to the Gold2Shop entity, enters its shop and steps
 * to the wanted item. Every test ends by checking that Engine.exceptions is empty.
 */
using System;
using Billing;
using Example;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>The merchant's visits (orc mode), and the in-app store's MTX bundles.</summary>
public class StoreAndMerchantTests : GameTest
{
	public StoreAndMerchantTests()
	{
		// xUnit builds a new instance for each test, so this reset runs before every test body; a
		// test that wants approval must set the flag inside its body, after this.
		BillingService.approveNextPurchase = false;
	}

	/// <summary>A started game standing in the Mint's shop, showing its item number itemIndex.</summary>
	static Host AtTheMint(int itemIndex)
	{
		Host host = StartedGame(EntityID.Gold2Shop);
		// The position handed to GoTo is the Mint's index in the active entity list.
		GoTo(host, host.Find<EntityManager>().activeEntities.FindIndex(e => e.entityID == EntityID.Gold2Shop));
		host.Command("EntityManager.EnterShopMode");
		// Each line steps one item forward from the item shown on entering, so itemIndex 2 presses
		// twice and itemIndex 0 not at all.
		for (int i = 0; i < itemIndex; i++) host.Command("ShopManager.CycleThroughShopItems 1");
		return host;
	}

	[Fact]
	public void MerchantComesAndHisOfferIsTakenForTwoRewards()
	{
		Host host = StartedGame(EntityID.OrcGladiator);
		GameManager gm = host.Find<GameManager>();
		MerchantObject merchant = host.Find<MerchantObject>();
		OrcUI orc = host.Find<OrcUI>();
		ShopEntity favour = host.Find<ShopManager>().merchantBonus;
		// With an interval of 5, each "wait 6" below covers one interval, which is what brings
		// each visit.
		merchant.visitInterval = 5;

		// First visit: the reward drawn is replaced by gold (1).
		Assert.Contains("Merchant: at the gate", host.Command("wait 6"));
		// The reward drawn for the visit is read from the "Reward" key and must lie in 1..6; it is
		// then overwritten with 1 so the offer shown on the tap is gold.
		int drawn = PlayerPrefs.GetInt("Reward");
		Assert.InRange(drawn, 1, 6);
		PlayerPrefs.SetInt("Reward", 1);
		// Read before the tap so it can check both the displayed amount and the exact gold gain.
		double goldReward = gm.GetOrcGoldReward();
		Assert.True(goldReward > 0);
		string offer = host.Command("MerchantObject.Tap");
		// IsInOrcMode returns a stage number: 1 once the offer is shown, 2 after taking it, 0
		// after leaving.
		Assert.Equal(1, gm.IsInOrcMode());
		Assert.Contains("OrcUI.rewardAmount: " + orc.ConvertNumberToNiceNumber(goldReward, false), offer);
		Assert.True(orc.goldPanel.gameObject.activeSelf);
		Assert.False(orc.CanShowPanel());

		double gold = host.Find<LevelManager>().GetGold();
		Assert.Contains("Merchant: away", host.Command("MerchantObject.TakeReward"));
		Assert.Equal(2, gm.IsInOrcMode());
		Assert.True(orc.secondaryPanel.gameObject.activeSelf);
		Assert.Equal(gold + goldReward, host.Find<LevelManager>().GetGold());
		// A second take in stage 2 must not pay again, so gold stays at gold + goldReward.
		host.Command("MerchantObject.TakeReward");
		Assert.Equal(gold + goldReward, host.Find<LevelManager>().GetGold());
		host.Command("MerchantObject.Leave");
		Assert.Equal(0, gm.IsInOrcMode());
		Assert.False(orc.rewardPanel.gameObject.activeSelf);

		// Second visit: the merchant's favour (6), one level up.
		Assert.Contains("Merchant: at the gate", host.Command("wait 6"));
		// Reward 6 selects the merchant's favour; the offer shows the favour item's next level,
		// and taking it raises that level by one.
		PlayerPrefs.SetInt("Reward", 6);
		int level = favour.GetItemLevel();
		offer = host.Command("MerchantObject.Tap");
		Assert.Contains("OrcUI.merchantLevel: " + (level + 1), offer);
		Assert.True(orc.merchantBonusPanel.gameObject.activeSelf);
		host.Command("MerchantObject.TakeReward");
		Assert.Equal(level + 1, favour.GetItemLevel());
		host.Command("MerchantObject.Leave");
		Assert.Equal(0, gm.IsInOrcMode());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TypedLinesPressOnlyWhatAButtonCalls()
	{
		Host host = Host.Start();
		host.Command("EntityManager.MainButton");
		// A typed line naming a method that no button calls is refused with this message, so no
		// energy is granted.
		Assert.Equal("no button calls GameManager.AddEnergy", host.Command("GameManager.AddEnergy 5000"));
		// These lines are also expected to do nothing: after quit, every key checked below reads 0
		// and the merchant panel is not out.
		foreach (string line in new[] { "GameManager.SetXPDoubled", "GameManager.SetGoldDoubled", "GameManager.RemoveAdverts",
			"SaveManager.SaveData Energy 99999", "MerchantObject.Arrive", "GameManager.SetOrcMode 1", "MerchantObject.TakeReward" })
			host.Command(line);
		host.Command("quit");

		foreach (string key in new[] { "Energy", "XPDoubled", "GoldDoubled", "AdvertsRemoved", "Reward" }) Assert.Equal(0, PlayerPrefs.GetInt(key));
		Assert.False(host.Find<MerchantObject>().IsPanelOut());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ClosedStoreRefusesAnMtxPurchase()
	{
		// Item 2 of the Mint is the Sack of Gold (MTX_Gold).
		Host host = AtTheMint(2);
		ShopUI shopUI = host.Find<ShopUI>();
		// Confirms that AtTheMint(2) landed on the MTX_Gold item before its closed-store state is
		// checked.
		Assert.Equal(ShopID.MTX_Gold, host.Find<EntityManager>().GetActiveEntityForGameClass().GetShopPointEntity().GetActiveShopItem().shopID);
		Assert.Equal("Store closed", shopUI.shopItemCostMoney.text);
		Assert.False(shopUI.shopButton.interactable);

		double gold = host.Find<LevelManager>().GetGold();
		// Both the shop button line and a direct PurchasePackage call are tried; with approval
		// off, neither changes gold, and the log must hold a start and a StoreClosed failure but
		// no completion.
		host.Command("ShopManager.PurchaseShopItem");
		host.Find<InAppManager>().PurchasePackage((int)MTXBundles.Gold);
		Assert.Equal(gold, host.Find<LevelManager>().GetGold());
		Assert.Contains("PurchaseStarted_" + (int)MTXBundles.Gold, FlurryAnalytics.loggedEvents);
		Assert.Contains("PurchaseFailed_StoreClosed", FlurryAnalytics.loggedEvents);
		Assert.DoesNotContain("PurchaseCompleted_" + (int)MTXBundles.Gold, FlurryAnalytics.loggedEvents);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PurchaseApprovedByTheTestIsDelivered()
	{
		// Item 3 of the Mint is the Pouch of Crystals (SmallEnergy, 100 crystals).
		// The test's own call: the billing stand-in pays for the next purchase.
		BillingService.approveNextPurchase = true;
		Host host = AtTheMint(3);
		ShopUI shopUI = host.Find<ShopUI>();
		GameManager gm = host.Find<GameManager>();
		// Read before buying: the delivered bundle must add exactly 100 energy and also turn
		// adverts off.
		int energy = gm.GetEnergy();
		Assert.False(gm.AdvertsRemoved());
		Assert.Equal("Buy", shopUI.shopItemCostMoney.text);
		Assert.True(shopUI.shopButton.interactable);
		host.Command("ShopManager.PurchaseShopItem");

		Assert.Equal(energy + 100, gm.GetEnergy());
		Assert.True(gm.AdvertsRemoved());
		Assert.Contains("PurchaseStarted_" + (int)MTXBundles.SmallEnergy, FlurryAnalytics.loggedEvents);
		Assert.Contains("PurchaseCompleted_" + (int)MTXBundles.SmallEnergy, FlurryAnalytics.loggedEvents);
		Assert.Empty(Engine.exceptions);
	}
}
