/*
 * Shows the tutorial panel with the current step text only while the game is in tutorial mode and
 * not in post-unlock mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : GameClass 
{
	public Text mainText;
	public Transform tutorialPanel;
	
	public void UpdatePanel () 
	{	
		if(GetGameManager().IsInTutorialMode() )
		{
			// In post-unlock mode this panel gives way to UnlockUI, which shows its own panel
			// then.
			if(!GetGameManager().IsInPostUnlockMode())
			{
				tutorialPanel.gameObject.SetActive(true);
				mainText.text = GetTutorialManager().GetTutorialText();
			}
			else
			{
				tutorialPanel.gameObject.SetActive(false);
                
			}
		}
		else
		{
			tutorialPanel.gameObject.SetActive(false);
		}
	}
}
