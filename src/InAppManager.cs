/*
 * Sells the bundles through BillingService and delivers the paid ones. Each bundle's product id is
 * built from its enum name. PurchasePackage hands PurchaseFinished to the billing service as the
 * callback, and that callback maps the id back to a bundle, grants it through DeliverPackage, then
 * logs the purchase as complete. Flurry logging brackets each attempt: started first, then failed
 * or complete.
 */
using UnityEngine;
using Billing;

/// <summary>
/// The in-app store: hands MTX bundles to the billing service and delivers the ones that are paid.
/// </summary>
public class InAppManager : GameClass
{
	// Crystals given by each energy bundle.
	public int smallEnergyAmount = 100;
	public int midEnergyAmount = 550;
	public int largeEnergyAmount = 1200;
	public int hugeEnergyAmount = 3000;

	public bool IsStoreOpen()
	{
		return BillingService.IsAvailable;
	}

	public string GetPackagePrice(MTXBundles bundle)
	{
		if (!IsStoreOpen ()) {
			return "Store closed";
		}
		// GetPrice may answer null, and in that case the button shows Buy instead of a price.
		string price = BillingService.GetPrice (GetProductId (bundle));
		if (price == null) {
			return "Buy";
		}
		return price;
	}

	public void PurchasePackage(int bundle)
	{
		GetFlurryManager ().LogPurchaseStarted (bundle);
		if (!IsStoreOpen ()) {
			GetFlurryManager ().LogPurchaseFailed ("StoreClosed");
			return;
		}
		// The result arrives later through PurchaseFinished, which also logs any failure.
		BillingService.Purchase (GetProductId ((MTXBundles)bundle), PurchaseFinished);
	}

	void PurchaseFinished(string productId, bool paid, string error)
	{
		MTXBundles bundle = GetBundle (productId);
		// An id that matches no bundle from 1 to Gold counts as an unpaid purchase, so nothing is
		// granted.
		if (!paid || bundle == MTXBundles.None) {
			GetFlurryManager ().LogPurchaseFailed (error);
			return;
		}
		DeliverPackage (bundle);
		GetFlurryManager ().LogPurchaseComplete ((int)bundle);
	}

	void DeliverPackage(MTXBundles bundle)
	{
		switch (bundle) {
		case MTXBundles.XPDoubler:
			GetGameManager ().SetXPDoubled ();
			break;
		case MTXBundles.GoldDoubler:
			GetGameManager ().SetGoldDoubled ();
			break;
		case MTXBundles.SmallEnergy:
			GetGameManager ().AddEnergy (smallEnergyAmount);
			break;
		case MTXBundles.MidEnergy:
			GetGameManager ().AddEnergy (midEnergyAmount);
			break;
		case MTXBundles.LargeEnergy:
			GetGameManager ().AddEnergy (largeEnergyAmount);
			break;
		case MTXBundles.HugeEnergy:
			GetGameManager ().AddEnergy (hugeEnergyAmount);
			break;
		case MTXBundles.Gold:
			GetLevelManager ().AddGold (GetGameManager ().GetGoldPackLarge ());
			break;
		}
		// Any purchase also removes the adverts.
		GetGameManager ().RemoveAdverts ();
		GetSoundManager ().PlayPurchaseSound ();
		GetUIManager ().UpdatePanels ();
	}

	string GetProductId(MTXBundles bundle)
	{
		// For example, SmallEnergy becomes mtx.smallenergy; GetBundle reverses this by rebuilding
		// every id and comparing.
		return "mtx." + bundle.ToString ().ToLower ();
	}

	MTXBundles GetBundle(string productId)
	{
		for (int i = 1; i <= (int)MTXBundles.Gold; i++) {
			if (GetProductId ((MTXBundles)i) == productId) {
				return (MTXBundles)i;
			}
		}
		return MTXBundles.None;
	}
}
