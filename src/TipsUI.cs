/*
 * Shows the tip panel when the active entity is a tip point, with a 1-based tip number and the tip
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsUI : GameClass 
{
	public Transform tipPanel;
	public Text tipTitleText;
	public Text tipDescText;

	public void UpdatePanel () 
	{	
		// Hides the panel first, so every early return leaves it hidden.
		TurnOffPanels();
		
		if(!CanShowPanel())
        {
            return;
        }
        if(GetActiveEntity().IsTipEntity())
        {
            tipPanel.gameObject.SetActive(true);
            // The saved tip index starts at 0, so index 0 appears as "Tip # 1".
            tipTitleText.text = "Tip # " + (GetActiveEntity().GetTipPointEntity().GetTipNumber() +1);
            tipDescText.text = GetActiveEntity().GetTipPointEntity().GetTip();
        }

	}

	void TurnOffPanels()
	{
		tipPanel.gameObject.SetActive(false);
	}
}
