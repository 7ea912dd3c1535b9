using UnityEngine;
using UnityEngine.UI;

public class MerchantObject : GameClass {
	
	private bool panelOut;
	private bool showDoubleText;
	public Transform doubleXPText;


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
	
	void Update () {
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
