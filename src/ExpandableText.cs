/*
 * Grows or shrinks a UI rect by easing its scale every frame toward a target of full size or zero.
 */
using UnityEngine;

public class ExpandableText : MonoBehaviour {


	public RectTransform mainRect;
	Vector3 targetScale = new Vector3(0f, 0f, 0f);

	public void Expand() {
		mainRect.localScale = new Vector3(0, 0, 0);
		targetScale = new Vector3(1, 1, 1);
	}

	public void Shrink() {
		mainRect.localScale = new Vector3(1, 1, 1);
		targetScale = new Vector3(0, 0, 0);
	}

	void Update() {
		// Each frame closes 4 × deltaTime of the remaining gap, so the scale slows as it nears the
		// target.
		mainRect.localScale = Vector3.Lerp(mainRect.localScale, targetScale, Time.deltaTime * 4);
	}
}
