/*
 * Sends named analytics events through the FlurryAnalytics plugin, one method per event. Some
 * methods add an argument to the event name, so each value gets its own event.
 */
using UnityEngine;
using Prime31;

public class Flurry : GameClass {

	public void LogShowRatingPanel() {
		FlurryAnalytics.logEvent("ShowRatingPanel");
	}

	public void LogClickedToRate() {
		FlurryAnalytics.logEvent("PressedRate");
	}

	public void LogClickedToMoreGoldNow() {
		FlurryAnalytics.logEvent("MoreGoldNow");
	}

	public void LogClickedToClickerTown() {
		FlurryAnalytics.logEvent("ClickerTown");
	}

	public void LogTutorialProgress(string progress) {
		// The name carries the progress text, e.g. "Tutorial_" plus the given progress string.
		FlurryAnalytics.logEvent("Tutorial_" + progress);
	}

	public void LogPurchaseStarted(int id) {
		// The purchase ID becomes part of the name, e.g. ID 7 gives "PurchaseStarted_7".
		FlurryAnalytics.logEvent("PurchaseStarted_" + id);
	}

	public void LogPurchaseFailed(string error) {
		FlurryAnalytics.logEvent("PurchaseFailed_" + error);
	}

	public void LogPurchaseComplete(int id) {
		FlurryAnalytics.logEvent("PurchaseCompleted_" + id);
	}

	public void LogStartedWatchingAdvert() {
		FlurryAnalytics.logEvent("PressedAdvert");
	}

	public void LogUnlocked(string entityName) {
		// No separator is added here, unlike the purchase events, so the name runs straight on
		// after "Unlocked".
		FlurryAnalytics.logEvent("Unlocked" + entityName);
	}

	public void LogPrestige(int level) {
		FlurryAnalytics.logEvent("Prestige" + level);
	}

	public void LogQuestComplete() {
		FlurryAnalytics.logEvent("QuestComplete");
	}
}
