using UnityEngine;

public class BouncingText : MonoBehaviour {

	public float maxSize = 1.1f;
	public float minSize = 0.8f;
	public float speed = 4f;
	RectTransform rect;

	// Use this for initialization
	void Awake () {
		rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		float range = maxSize - minSize;
		// Sine shifted from -1..1 to 0..1, then scaled. With the defaults the scale swings between
		// 0.8 and 1.1 about every 1.57 seconds.
		float factor = (Mathf.Sin(Time.time * speed) + 1f) / 2f * range + minSize;
		rect.localScale = new Vector3(factor, factor, factor);

	}
}
