/*
 * A MonoBehaviour base that gives subclasses shortcuts to the managers held on the static
 * GameManager.gameManager instance. It also decides whether a panel may be shown from the game's
 * current modes, and turns numbers into short display text. Each accessor reads the static field
 * at the moment it is called, so it returns whatever instance is assigned there then.
 */
using UnityEngine;

public class GameClass : MonoBehaviour 
{
	// Class Methods ///////////////////////////////
	
	public bool IsInAndroidMode()
	{	
		// Returns true whatever the platform; no check is made here.
		return true;
	}	
	
	public bool IsAmazonBuild()
	{
		// The flag is read straight from the shared GameManager instance on every call.
		if(GameManager.gameManager.amazonBuild)
		{
			return true;
		}
		
		return false;
	}
		
	public bool CanShowPanel()
	{		
		// IsInOrcMode returns a number rather than a bool: 1 and 2 block the panel, and any other
		// value lets the later checks run.
		if(GetGameManager().IsInOrcMode() == 1 || GetGameManager().IsInOrcMode() == 2)
		{
			return false;
		}		
		
		// Each mode check below is a veto with an early return, so the order does not change the
		// result. Blocking a new mode means adding another check before the final return.
		if(GetGameManager().IsInReputationMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInResetMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInOptionsMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInPlayerMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInRateMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInQuickQuestMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInTutorialMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInPostUnlockMode())
		{
			return false;
		}
		
		if(GetGameManager().IsInDefenderMode())
		{
			return false;
		}
		
		// Reached only when the orc check and all nine bool mode checks come back clear.
		return true;		
	}
	
	// Access ///////////////////////////////
	
	public ShopManager GetShopManager()
	{
		return GameManager.gameManager.shopManager;
	}
	
	public GameManager GetGameManager()
	{
		return GameManager.gameManager;
	}
	
	public SaveManager GetSaveManager()
	{
		return GameManager.gameManager.saveManager;
	}
	
	public CameraManager GetCameraManager()
	{
		return GameManager.gameManager.cameraManager;
	}
	
	public EntityManager GetEntityManager()
	{
		return GameManager.gameManager.entityManager;
	}
	
	public LevelManager GetLevelManager()
	{
		return GameManager.gameManager.levelManager;
	}
	
	public UIManager GetUIManager()
	{
		return GameManager.gameManager.uiManager;
	}
	
	public SoundManager GetSoundManager()
	{
		return GameManager.gameManager.soundManager;
	}
	
	public GameEntity GetActiveEntity()
	{
		// Unlike the other accessors, this one asks EntityManager for a value instead of returning
		// a stored field.
		return GetEntityManager().GetActiveEntityForGameClass();
	}
	
	public TutorialManager GetTutorialManager()
	{
		return GameManager.gameManager.tutorialManager;
	}
	
	public DefenderManager GetDefenderManager()
	{
		return GameManager.gameManager.defenderManager;
	}
	
	public Flurry GetFlurryManager()
	{
		return GameManager.gameManager.flurry;
	}
	
	
	// Other
	private string GetDecimalPoints(int number)
	{
		// Picks the format for the scaled number: below 10 it gets one decimal (3.45 gives "3.5"),
		// and 10 or more gets none (123.4 gives "123"). The N formats also add the current
		// culture's group separators.
		if(number < 10)
		{
			return "N1";
		}
		else
		{
			return "N0";
		}
	}
	
	public string ConvertNumberToNiceNumber(double newNumber, bool isLong)
	{
		string niceNumberString = string.Empty;		
		bool negative = false;
		
		// The sign is stripped so the thresholds compare magnitude only, and it is put back at the
		// end.
		if(newNumber < 0)
		{
			newNumber = newNumber * -1;
			negative = true;
		}
		
		double convertedNumber = 0;
		
		// Thresholds fall by factors of 1000 and the first match wins. Anything at or above 1e45
		// stays in this branch, so 5e48 scales to 5000 and formats as "5,000 Quat".
		if(newNumber >= 1e45)
		{
			convertedNumber = newNumber / 1e45;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Quattuordecillion";
			else niceNumberString = niceNumberString + " Quat";
		}
		else if(newNumber >= 1e42)
		{			
			convertedNumber = newNumber / 1e42;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Tredecillion";
			else niceNumberString = niceNumberString + " Tred";
		}
		else if(newNumber >= 1e39)
		{
			convertedNumber = newNumber / 1e39;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Duodecillion";
			else niceNumberString = niceNumberString + " Duo";
		}
		else if(newNumber >= 1e36)
		{
			convertedNumber = newNumber / 1e36;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Undecillion";
			else niceNumberString = niceNumberString + " Unde";
		}
		else if(newNumber >= 1e33)
		{
			convertedNumber = newNumber / 1e33;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Decillion";
			else niceNumberString = niceNumberString + " Dec";
		}
		else if(newNumber >= 1e30)
		{
			convertedNumber = newNumber / 1e30;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Nonillion";
			else niceNumberString = niceNumberString + " Non";
		}
		else if(newNumber >= 1e27)
		{
			convertedNumber = newNumber / 1e27;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Octillion";
			else niceNumberString = niceNumberString + " Oct";
		}
		else if(newNumber >= 1e24)
		{
			convertedNumber = newNumber / 1e24;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Septillion";
			else niceNumberString = niceNumberString + " Sept";
		}
		else if(newNumber >= 1e21)
		{
			convertedNumber = newNumber / 1e21;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Sextillion";
			else niceNumberString = niceNumberString + " Sext";
		}
		else if(newNumber >= 1e18)
		{
			convertedNumber = newNumber / 1e18;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Quintillion";
			else niceNumberString = niceNumberString + " Quint";
		}
		else if(newNumber >= 1e15)
		{
			convertedNumber = newNumber / 1e15;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Quadrillion";
			else niceNumberString = niceNumberString + " Quad";
		}
		else if(newNumber >= 1e12)
		{
			convertedNumber = newNumber / 1e12;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Trillion";
			else niceNumberString = niceNumberString + " Trill";
		}
		else if(newNumber >= 1e9)
		{
			convertedNumber = newNumber / 1e9;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Billion";
			else niceNumberString = niceNumberString + " Bill";
		}
		else if(newNumber >= 1e6)
		{
			// Worked case: 2.5e6 scales to 2.5, which truncates to 2, below 10, so N1 gives "2.5
			// Million" or "2.5 Mill". Rounding can pass 10: 9.96e6 truncates to 9, so N1 gives
			// "10.0 Mill".
			convertedNumber = newNumber / 1e6;
			niceNumberString = convertedNumber.ToString(GetDecimalPoints((int)convertedNumber));
			if(isLong) niceNumberString = niceNumberString + " Million";
			else niceNumberString = niceNumberString + " Mill";
		}
		else
		{
			// Below a million the value is shown in full and rounded to a whole number, so
			// 999999.6 becomes "1,000,000" with no suffix.
			niceNumberString = newNumber.ToString("N0");
		}
		
		// The minus sign is added in front of any suffixed text, so -2.5e6 becomes "-2.5 Mill".
		if(negative) niceNumberString = "-" + niceNumberString;
		
		return niceNumberString;		
	}
		
	public string AddOrdinal (int num)
	{
		// Zero and negatives get no suffix: 0 gives "0" and -1 gives "-1".
		if (num <= 0) return num.ToString ();

		// Any number ending in 11, 12 or 13 takes "th" even though its last digit is 1, 2 or 3, so
		// 112 gives "112th".
		switch (num % 100)
		{
		case 11:
		case 12:
		case 13:
			return num + "th";
		}
			
		// Otherwise the last digit picks the suffix: 21 gives "21st", 102 gives "102nd", 24 gives
		// "24th".
		switch (num % 10)
		{
		case 1:
			return num + "st";
		case 2:
			return num + "nd";
		case 3:
			return num + "rd";
		default:
			return num + "th";
		}
	}
}
