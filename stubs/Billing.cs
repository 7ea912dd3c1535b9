// Stand-in for the platform billing service (the app store's in-app purchase host that the game
// talks to on a phone). That host can't be had here, so this stand-in answers unpaid: the store is
// closed, it knows no prices, and every purchase fails. Only a test's own call may make a purchase
// go through: a test sets BillingService.approveNextPurchase, which opens the store until the next
// Purchase, and that one purchase is paid.
using System;

namespace Billing
{
	/// <summary>Result of a purchase: the product asked for, whether it was paid, and why not.</summary>
	public delegate void PurchaseCallback(string productId, bool paid, string error);

	public static class BillingService
	{
		/// <summary>
		/// Set only by a test. While true the store is open, and the next Purchase is paid; that
		/// purchase clears it again. Nothing else in the game or the host sets it.
		/// </summary>
		public static bool approveNextPurchase;

		/// <summary>The store is open only while a test has approved the next purchase.</summary>
		public static bool IsAvailable
		{
			get { return approveNextPurchase; }
		}

		/// <summary>The localized price of a product; null, as the stand-in knows no prices.</summary>
		public static string GetPrice(string productId)
		{
			return null;
		}

		/// <summary>
		/// Answers at once: paid if a test approved it, otherwise failed with "StoreClosed".
		/// </summary>
		public static void Purchase(string productId, PurchaseCallback callback)
		{
			bool paid = approveNextPurchase;
			approveNextPurchase = false;
			if (callback != null) {
				callback(productId, paid, paid ? null : "StoreClosed");
			}
		}
	}
}
