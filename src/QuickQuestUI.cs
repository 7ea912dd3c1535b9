/*
 * Shows the quick quest panel of six zones when quick quest mode is on, outside tutorial mode. It
 * also refreshes each zone's timer about once a second while that mode is on.
 */
using UnityEngine;
using System.Collections;

public class QuickQuestUI : GameClass {
	public Transform mainPanel;

	public QuestPanel zone1Panel;
	public QuestPanel zone2Panel;
	public QuestPanel zone3Panel;
	public QuestPanel zone4Panel;
	public QuestPanel zone5Panel;
	public QuestPanel zone6Panel;

	void Start() {
		StartCoroutine(UpdateQuestIEnumerator());
	}

	IEnumerator UpdateQuestIEnumerator() {
		yield return new WaitForSeconds(1f);

		if(GetGameManager().IsInQuickQuestMode()) {
			zone1Panel.UpdateTime();
			zone2Panel.UpdateTime();
			zone3Panel.UpdateTime();
			zone4Panel.UpdateTime();
			zone5Panel.UpdateTime();
			zone6Panel.UpdateTime();
		}

		// Each pass starts a fresh copy of the coroutine after it runs, which keeps the one-second
		// tick going for as long as the component lives.
		StartCoroutine(UpdateQuestIEnumerator());
	}

	public void UpdatePanel() {
		if(GetGameManager().IsInQuickQuestMode()) {
			if(GetGameManager().IsInTutorialMode()) {
				this.mainPanel.gameObject.SetActive(false);
			} else {
				this.mainPanel.gameObject.SetActive(true);

				zone1Panel.UpdatePanel();
				zone2Panel.UpdatePanel();
				zone3Panel.UpdatePanel();
				zone4Panel.UpdatePanel();
				zone5Panel.UpdatePanel();
				zone6Panel.UpdatePanel();
			}
		} else {
			this.mainPanel.gameObject.SetActive(false);
		}
	}
}
