/*
 * Scrolls the trail texture sideways, moving its offset by scrollSpeed each second.
 */
using UnityEngine;

public class humanMissileTail : MonoBehaviour
{

    public TrailRenderer tail;
    public float scrollSpeed = 0.5f;

    void Update()
    {
        float offset = Time.time * scrollSpeed;
        tail.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
