/*
 * Glides a UI panel's anchored position toward a target each frame. The target starts at the
 * panel's own position and is changed through SetPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingPanel : GameClass {

	private RectTransform mainRect;
	public Vector3 targetPosition;
	
	void Start () {
		mainRect = GetComponent<RectTransform>();
		targetPosition = mainRect.anchoredPosition;
	}
	
	public void SetPanel(Vector3 newTargetPosition) {
		targetPosition = newTargetPosition;
	}
	
	
	void Update () {
        // Each frame closes deltaTime times 5 of the remaining gap, about 8% at 60 fps, so the
        // panel slows as it nears the target.
        mainRect.anchoredPosition = Vector3.Lerp(mainRect.anchoredPosition, targetPosition, Time.deltaTime * 5);
    }
}
