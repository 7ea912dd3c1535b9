/*
 * A shop location holding an array of items and a cursor, shopPosition, that the cycle buttons
 * move and the shop UI reads.
 */
using UnityEngine;

public class ShopPointEntity : GameEntity
{
	public Vector3 shopCameraOffset;
	public ShopEntity[] shopItems;
	public int shopPosition;

	public override void OnReset ()
	{
		base.OnReset ();
		shopPosition = 0;
	}

	public ShopEntity GetActiveShopItem()
	{
		//For duplicate buttons
		return shopItems[shopPosition];
	}

	//For single button
	public ShopEntity GetSelectedShopItem()
	{
		return shopItems[shopPosition];
	}

	/// <summary>
	/// A step past either end wraps: forward from the last item goes to 0, and backward from 0 goes
	/// to the last.
	/// </summary>
	public void CycleThroughAvailableShopItems(int movingModifier)
	{
		if (movingModifier > 0) {
			if (shopPosition < shopItems.Length - 1) {
				shopPosition = shopPosition + movingModifier;
			} else {
				shopPosition = 0;
			}
		} else {
			if (shopPosition > 0) {
				shopPosition = shopPosition + movingModifier;
			} else {
				shopPosition = shopItems.Length - 1;
			}
		}
		GetUIManager ().UpdatePanels ();
	}
}
