using UnityEngine;


/// <summary>
/// Adds nothing to ShopPointEntity; Start and Update are empty.
/// </summary>
public class PrestigePointEntity : ShopPointEntity {


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
