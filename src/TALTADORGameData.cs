/*
 * Holds game-wide static settings and references. Turning off IsTouchCapable also forces
 * IsTouchEnabled off, while reading AllowAds sets TALTADORAdmob's banner flag as a side effect.
 */
using UnityEngine;

public static class TALTADORGameData
{
	public static string AppID = string.Empty;
	public static bool IsTestMode = false;


	private static bool m_IsTouchCapable = true; 
	public static bool IsTouchCapable
	{
		get
		{
			return m_IsTouchCapable;
		}
		set
		{
			m_IsTouchCapable = value;
			if(!m_IsTouchCapable)
				IsTouchEnabled = false;
		}
	}

	public static bool IsTouchEnabled = true; 
	public static bool AllowAds
	{
		get
		{
			// A stored UnlockGame value of exactly 99 turns ads off; any other value, including
			// the 0 given for a missing key, leaves them on.
			if(PlayerPrefs.GetInt("UnlockGame") == 99)
			{
				TALTADORAdmob.EnableAdsBanner = false;
				return false;
			}
			else
			{
				TALTADORAdmob.EnableAdsBanner = true;
				
				return true;
			}
		}
	}
											
	public static int TotalCoins = 0;

	/// <summary>
	/// Sums the saved value of every level key in every chapter; TotalCoins is not changed by this.
	/// </summary>
	public static int getTotalCoins()
	{	

		int tTotalCoins=0;
		foreach(string[] lvls in TALTADORLoadScreen.ChaptersArray)
		{
			foreach (string lvl in lvls)
			{
				tTotalCoins+= PlayerPrefs.GetInt(lvl);
			}
		}
		return tTotalCoins;
	}

	public static GameObject MainPlayer{ get; set; }
	public static TALTADORCharacterController MainCharacterController{ get; set; }

	public static ENKUIContextMenuController ContextMenuController {get;set;}
	
	public static JoyStick JoystickCtrl{get;set;}
}
