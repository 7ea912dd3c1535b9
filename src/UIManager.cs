/*
 * Keeps a reference to each UI script of the scene so that callers, such as the store after a
 * purchase, can refresh every panel with one UpdatePanels call.
 */
using UnityEngine;

/// <summary>
/// Holds the scene's UI scripts and refreshes them all together.
/// </summary>
public class UIManager : GameClass {

	public CoreUI coreUI;
	public QuestUI questUI;
	public ResourceUI resourceUI;
	public ShopUI shopUI;
	public PrestigeUI prestigeUI;
	public TipsUI tipsUI;
	public TutorialUI tutorialUI;
	public UnlockUI unlockUI;
	public PlayerUI playerUI;
	public ReputationUI reputationUI;
	public OptionsUI optionsUI;
	public QuickQuestUI quickQuestUI;
	public RateUI rateUI;
	public OrcUI orcUI;
	public DefenderUI defenderUI;

	/// <summary>
	/// Calls each panel in a fixed order; a field left null would throw here and stop the panels
	/// after it.
	/// </summary>
	public void UpdatePanels() {
		coreUI.UpdatePanel();
		questUI.UpdatePanel();
		resourceUI.UpdatePanel();
		shopUI.UpdatePanel();
		prestigeUI.UpdatePanel();
		tipsUI.UpdatePanel();
		tutorialUI.UpdatePanel();
		unlockUI.UpdatePanels();
		playerUI.UpdatePanels();
		reputationUI.UpdatePanels();
		optionsUI.UpdatePanel();
		quickQuestUI.UpdatePanel();
		rateUI.UpdatePanel();
		orcUI.UpdatePanel();
		defenderUI.UpdatePanels();
	}
}
