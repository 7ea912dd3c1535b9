/*
 * Scrolls the trail texture sideways. The offset is Time.time × scrollSpeed, so at 0.5 it reaches
 * 1 after two seconds.
 */
using UnityEngine;

public class elfMissileTail : MonoBehaviour {

    public TrailRenderer tail;
    public float scrollSpeed=0.5f;
   

     void Update () {
         float offset = Time.time * scrollSpeed;
         tail.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
     }


 }
