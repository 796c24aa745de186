/*
 * Decides which achievements a player has earned from the per-level scores saved in PlayerPrefs.
 * Level keys come from TALTADORLoadScreen.ChaptersArray, and achievement ids are looked up by name
 * in m_Keys before being passed to UnlockAchievement. Separate helpers authenticate the local
 * Social user and then open the leaderboard or achievements UI, or report an achievement at full
 * progress. Each helper acts only inside the sign-in callback. The single instance is published
 * through the static Instance once Start runs, and the object persists across scene loads.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class ENKGPS : MonoBehaviour {
	
	/// <summary>
	/// Maps achievement names such as "MasterOfTheCaves" to ids; indexing it with a name it does
	/// not hold throws KeyNotFoundException.
	/// </summary>
	private readonly Dictionary<string, string> m_Keys = new Dictionary<string, string>();


	// Use this for initialization
	void Start () 
	{
		// Keeping the object across scene loads lets Instance keep pointing at it after the first
		// scene is left.
		DontDestroyOnLoad(gameObject);
		m_Instance = this;
	}

	private void InvitationReceived(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept)
	{

	}
	
	private void MatchReceived(GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch match, bool shouldAutoLaunch)
	{

	}

	#region Achievement Checks

	public void CheckAchievements ()
	{
		
	}
	
	public void PostLeaderboardScore()
	{
	}


	/// <summary>
	/// A chapter counts as mastered only when every level key in ChaptersArray[0] holds a score of
	/// at least 90. PlayerPrefs gives 0 for an unsaved level, so any unplayed level blocks it.
	/// Scores 95, 90 and 89 fail on the 89, while an empty chapter passes.
	/// </summary>
	private void checkMasterOfTheForests()
	{
		bool isComplete = true;
		
		foreach(string lvl in TALTADORLoadScreen.ChaptersArray[0])
		{
			int lvlScore= PlayerPrefs.GetInt(lvl);
			
			if(lvlScore < 90)
				isComplete = false;
		}
		
		if(isComplete)
			UnlockAchievement(m_Keys["MasterOfTheForests"]);
	}
	
	/// <summary>
	/// Same test as the forests check, applied to ChaptersArray[1]; the next three checks use
	/// indexes 2, 3 and 4.
	/// </summary>
	private void checkMasterOfTheCaves()
	{
		bool isComplete = true;
		
		foreach(string lvl in TALTADORLoadScreen.ChaptersArray[1])
		{
			int lvlScore= PlayerPrefs.GetInt(lvl);
			
			if(lvlScore < 90)
				isComplete = false;
		}
		
		if(isComplete)
			UnlockAchievement(m_Keys["MasterOfTheCaves"]);
	}
	
	private void checkMasterOfTheWater()
	{
		bool isComplete = true;
		
		foreach(string lvl in TALTADORLoadScreen.ChaptersArray[2])
		{
			int lvlScore= PlayerPrefs.GetInt(lvl);
			
			if(lvlScore < 90)
				isComplete = false;
		}
		
		if(isComplete)
			UnlockAchievement(m_Keys["MasterOfTheWater"]);
	}
	
	private void checkMasterOfTheSpace()
	{
		bool isComplete = true;
		
		foreach(string lvl in TALTADORLoadScreen.ChaptersArray[3])
		{
			int lvlScore= PlayerPrefs.GetInt(lvl);
			
			if(lvlScore < 90)
				isComplete = false;
		}
		
		if(isComplete)
			UnlockAchievement(m_Keys["MasterOfTheSpace"]);
	}
	
	private void checkMasterOfTheCastle()
	{
		bool isComplete = true;
		
		foreach(string lvl in TALTADORLoadScreen.ChaptersArray[4])
		{
			int lvlScore= PlayerPrefs.GetInt(lvl);
			
			if(lvlScore < 90)
				isComplete = false;
		}
		
		if(isComplete)
			UnlockAchievement(m_Keys["MasterOfTheCastle"]);
	}
	
	
	/// <summary>
	/// Unlocks on the first saved score above zero in any chapter and returns at once, so the
	/// remaining levels are not read.
	/// </summary>
	private void checkNewHeroAchievement()
	{
		
		foreach(string[] lvlSet in TALTADORLoadScreen.ChaptersArray)
		{
			foreach (string lvl in lvlSet)
			{
				int tLevelScore = PlayerPrefs.GetInt(lvl);
				
				if(tLevelScore > 0)
				{
					UnlockAchievement(m_Keys["NewHeroInTown"]);
					return;
				}
			}
		}
		
		return;
	}
	
	public void CheckMeetingAchievements()
	{
		
	}
	
	private void CheckBossAchievements()
	{
		// The order must match ChaptersArray, whose entry 5 is read as the boss level. That needs
		// at most five chapters of six or more levels each. Every scored boss unlocks its own.
		string[] bossAchievements = new string[] {m_Keys["DragonSlayer"], m_Keys["SpiderTerminator"], m_Keys["LeviathanKiller"], m_Keys["StarWarsHero"], m_Keys["KingOfTheCastle"]};
		for (int i = 0; i < TALTADORLoadScreen.ChaptersArray.Length; i++) 
		{
			int bossScore = PlayerPrefs.GetInt(TALTADORLoadScreen.ChaptersArray[i][5]);
			
			// Any score above zero counts, so merely finishing the boss level is enough.
			if(bossScore > 0)
			{
				UnlockAchievement(bossAchievements[i]);
			}
		}
		
	}

	#endregion
	
	
	/// <summary>
	/// Authenticate reports through its callback, so the leaderboard UI opens only after a
	/// successful sign-in, not when this method returns.
	/// </summary>
	private void signInToLeaderboard()
	{
		Social.localUser.Authenticate((bool success) =>
		           {
			            if(success)
			            {
				            Debug.Log("GPS: User Logged in");
							Social.ShowLeaderboardUI();
						            
			            }
			            else
			            {
				            Debug.Log("GPS: Error Logging in");
			            }
		    	});
	}

	private void signInToAchievements()
	{
		Social.localUser.Authenticate((bool success) =>
		                              {
			if(success)
			{
				Debug.Log("GPS: User Logged in");
				Social.ShowAchievementsUI();
				
			}
			else
			{
				Debug.Log("GPS: Error Logging in");
			}
		});
	}
	
	/// <summary>
	/// Progress 100 marks the achievement as fully achieved. The report is sent only after
	/// authentication succeeds and logs its own result.
	/// </summary>
	private void signInToReport(string id)
	{
		Social.localUser.Authenticate((bool success) =>
		    {
			    if(success)
			    {
				    Social.ReportProgress(id, 100.0f, (bool aSuccess) =>
		          	{
			           	if(aSuccess)
			           	{
				           	Debug.Log("GPS: Achievement Unlocked");
						            
			            }
		            	else
		            	{
			            	Debug.Log("GPS: Error Achievement");
		            	}
		        	});
			            
			    }
			    else
				{
				    Debug.Log("GPS: Error Logging in");
			    }
		    });
	}

	#region Leaderboard and Achievement
	public void ShowLeaderboard()
	{

	}
	
	public void ShowAchievements()
	{

	}
	
	private void UnlockAchievement(string id)
	{
	}
	

	/// <summary>
	/// Stays null until Start has run on an ENKGPS object.
	/// </summary>
	public static ENKGPS Instance{get{return m_Instance;}}
	private static ENKGPS m_Instance;
	
	#endregion
	// Update is called once per frame
	void Update () 
	{
	
	}
}
