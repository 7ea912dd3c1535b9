using System;
using UnityEngine;

public class SaveManager : GameClass
{
	
	//SaveManager SaveInt
	public void SaveData(String saveString, int saveValue)
	{
		PlayerPrefs.SetInt (saveString, saveValue);
	}

	//SaveManager GetSaveInt
	public int GetSaveData(String saveString){
		// A key never written reads as 0, which the game treats as locked, level zero, or an empty
		// stock.
		return PlayerPrefs.GetInt(saveString);
	}

	public void SaveDataDouble(String saveString, double value)
	{
		// Doubles go in as strings because the preferences store has no double type.
		PlayerPrefs.SetString (saveString, value.ToString());
	}

	public double GetSaveDataDouble(String saveString){
		// A missing key reads as an empty string, which maps to 0 instead of failing to parse.
		if (PlayerPrefs.GetString (saveString) == String.Empty) {
			return 0;
		}
		return Convert.ToDouble (PlayerPrefs.GetString(saveString));
	}

	public void SaveDataString(String saveString, String saveValue)
	{
		PlayerPrefs.SetString (saveString, saveValue);
	}

	public String GetSaveDataString(String saveString){
		return PlayerPrefs.GetString(saveString);
	}

	public void SaveDataFloat(String saveString, float saveValue)
	{
		PlayerPrefs.SetFloat (saveString, saveValue);
	}

	public float GetSaveDataFloat(String saveString){
		return PlayerPrefs.GetFloat(saveString);
	}
}
