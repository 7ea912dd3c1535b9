using UnityEngine;
using UnityEngine.UI;

public class MerchantObject : GameClass {
	
	private bool panelOut;
	private bool showDoubleText;
	public Transform doubleXPText;
	// Seconds of play between the merchant's visits, counted once the game is started and the main
	// tutorial done.
	public float visitInterval = 300;
	private float visitTimer;


	public void SetPanel(bool isPanelOut, bool shouldDoubleText) {
		// The entry sound plays only when the panel goes from hidden to shown, not on repeated
		// show calls.
		if (!panelOut && isPanelOut) {
			GetSoundManager().PlayOrcEntersSounds ();
		}
		panelOut = isPanelOut;
		showDoubleText = shouldDoubleText;

		GetEntityManager().ShowWizards();
	}

	public bool IsPanelOut() {
		return panelOut;
	}

	/// <summary>
	/// The merchant comes with a reward drawn from 1 to 6, saved as "Reward" for OrcUI.
	/// </summary>
	public void Arrive() {
		GetSaveManager().SaveData("Reward", Random.Range(1, 7));
		SetPanel(true, GetLevelManager().IsInDoubleMode());
	}

	/// <summary>
	/// A tap on the merchant opens the offer.
	/// </summary>
	public void Tap() {
		if (!panelOut || GetGameManager().IsInOrcMode() != 0 || !CanShowPanel()) {
			return;
		}
		GetSoundManager().PlayButtonSound();
		GetUIManager().orcUI.UpdateReward();
		GetGameManager().SetOrcMode(1);
	}

	/// <summary>
	/// Gives what OrcUI shows for the saved "Reward", then shows the secondary panel; the merchant
	/// goes.
	/// </summary>
	public void TakeReward() {
		if (GetGameManager().IsInOrcMode() != 1) {
			return;
		}
		int reward = GetSaveManager().GetSaveData("Reward");
		if (reward == 1) {
			GetLevelManager().AddGold(GetGameManager().GetOrcGoldReward());
		} else if (reward == 2) {
			GetGameManager().AddEnergy(10);
		} else if (reward == 3) {
			ShopEntity item = GetShopManager().experiencePotion;
			item.SetItemQuantity(item.GetItemQuantity() + 2);
		} else if (reward == 4) {
			ShopEntity item = GetShopManager().quickQuestPotion;
			item.SetItemQuantity(item.GetItemQuantity() + 1);
		} else if (reward == 5) {
			ShopEntity item = GetShopManager().questSwapPotion;
			item.SetItemQuantity(item.GetItemQuantity() + 1);
		} else if (reward == 6) {
			ShopEntity item = GetShopManager().merchantBonus;
			// Writing the one-based level back stores the next level.
			item.SetItemLevel(item.GetItemLevel());
		}
		GetSoundManager().PlayPurchaseSound();
		SetPanel(false, false);
		GetGameManager().SetOrcMode(2);
	}

	/// <summary>
	/// Leaves the offer, or closes the panel after taking it; the merchant goes and the reward is
	/// cleared.
	/// </summary>
	public void Leave() {
		GetSaveManager().SaveData("Reward", 0);
		SetPanel(false, false);
		GetGameManager().SetOrcMode(0);
	}

	/// <summary>
	/// Counts play time while the merchant is away and no offer is open; keeps the double XP text
	/// current while he is out.
	/// </summary>
	void UpdateVisit() {
		if (panelOut) {
			showDoubleText = GetLevelManager().IsInDoubleMode();
			return;
		}
		if (!GetGameManager().GameStarted() || GetGameManager().IsInOrcMode() != 0 || !GetTutorialManager().MainTutorialCompleted()) {
			return;
		}
		visitTimer += Time.deltaTime;
		if (visitTimer >= visitInterval) {
			visitTimer = 0;
			Arrive();
		}
	}
	
	void Update () {
		UpdateVisit();
		doubleXPText.gameObject.SetActive (showDoubleText);
		if (panelOut) {
			// Slides in four times faster than it slides out, easing toward zero then toward x =
			// 3.
			transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (0, 0, 0), Time.deltaTime * 4);
		} else {
			transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (3, 0, 0), Time.deltaTime);
		}
	}
}
