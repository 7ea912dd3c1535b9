/*
 * Collects tip strings from seven zone arrays, including a zone's tips only while the door entity
 * of the same number (1 to 7) is unlocked. The current tip index is saved per entity under "TipNo"
 * + entityID. GetTip rebuilds the list on each call and clamps the index. GetNextTip advances and
 * wraps the index against the list as last built.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipPointEntity : GameEntity
{
	public string[] zone1;
	public string[] zone2;
	public string[] zone3;
	public string[] zone4;
	public string[] zone5;
	public string[] zone6;
	public string[] zone7;

	/// <summary>
	/// Rebuilt by GetTipList on each GetTip call. GetNextTip counts against whatever it held then.
	/// </summary>
	private List<string> tipList = new List<string>();

	public void SetTipNumber(int numberToSet)
	{
        // The key includes entityID, so each tip point keeps its own position, e.g. entity 4 saves
        // under "TipNo4".
        GetSaveManager().SaveData("TipNo" + entityID, numberToSet);
	}
	
	public int GetTipNumber()
	{
        return GetSaveManager().GetSaveData("TipNo" + entityID);
	}

	public override void OnReset ()
	{
		base.OnReset ();
        GetSaveManager().SaveData("TipNo" + entityID, 0);
	}

	void GetTipList()
	{
		tipList.Clear();
		AddToTipList(zone1, GetEntityManager().GetDoorEntityByNumber(1).IsEntityUnlocked());
		
		AddToTipList(zone2, GetEntityManager().GetDoorEntityByNumber(2).IsEntityUnlocked());

		AddToTipList(zone3, GetEntityManager().GetDoorEntityByNumber(3).IsEntityUnlocked());
		
		AddToTipList(zone4, GetEntityManager().GetDoorEntityByNumber(4).IsEntityUnlocked());
		
		AddToTipList(zone5, GetEntityManager().GetDoorEntityByNumber(5).IsEntityUnlocked());
		
		AddToTipList(zone6, GetEntityManager().GetDoorEntityByNumber(6).IsEntityUnlocked());

		AddToTipList(zone7, GetEntityManager().GetDoorEntityByNumber(7).IsEntityUnlocked());
	}
	
	public void GetNextTip()
	{
		// Wraps at the end. With 3 tips, index 2 becomes 3 and then 0. With an empty list the
		// index always returns to 0.
		SetTipNumber(GetTipNumber() + 1);
		
		if(GetTipNumber() >= tipList.Count)
		{
			SetTipNumber(0);	
		}

		GetUIManager().UpdatePanels();
	}
	
	public string GetTip()
	{
		GetTipList();
		
		// The list can shrink or the saved index can be stale, so an out-of-range index is reset
		// before use; with no zone open there is no tip.
		if(GetTipNumber() >= tipList.Count)
		{
			SetTipNumber(0);	
		}
		
		return tipList.Count > 0 ? tipList[GetTipNumber()] : "";
	}
	
	void AddToTipList(string[] listToAdd, bool addTip)
	{		
		// Tips keep zone order, so a saved index can point at a different tip after an earlier
		// zone unlocks.
		if(addTip)
		{
			for(int a =0; a< listToAdd.Length; a++)
			{
				tipList.Add(listToAdd[a]);	
			}
		}
	}
}
