using UnityEngine;
using System.Collections;
using Steamworks;

/// <summary>
/// Steam achievements. Set in Awake and kept across scene loads; achievements are set only when
/// Steam started.
/// </summary>
public class TALTADORSteamwork : MonoBehaviour {

	private static TALTADORSteamwork m_Instance;
	public static TALTADORSteamwork Instance
	{
		get { return m_Instance; }
	}

	private bool m_Initialized;

	void Awake()
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);
		m_Initialized = SteamAPI.Init();
	}

	/// <summary>
	/// Sets the achievement and stores it on Steam at once.
	/// </summary>
	public void SetAchievement(string id)
	{
		if(!m_Initialized)
			return;

		SteamUserStats.SetAchievement(id);
		SteamUserStats.StoreStats();
	}

	/// <summary>
	/// Sets every achievement the saved level scores have earned, by the rules of ENKGPS: a chapter
	/// whose levels all score 90 or more, any level above 0, and each chapter's boss level (index
	/// 5) above 0.
	/// </summary>
	public void CheckAchievements()
	{
		string[] masterAchievements = new string[] {"MasterOfTheForests", "MasterOfTheCaves", "MasterOfTheWater", "MasterOfTheSpace", "MasterOfTheCastle"};
		string[] bossAchievements = new string[] {"DragonSlayer", "SpiderTerminator", "LeviathanKiller", "StarWarsHero", "KingOfTheCastle"};
		bool newHero = false;

		for(int i = 0; i < TALTADORLoadScreen.ChaptersArray.Length; i++)
		{
			bool isComplete = true;
			foreach(string lvl in TALTADORLoadScreen.ChaptersArray[i])
			{
				int lvlScore = PlayerPrefs.GetInt(lvl);

				if(lvlScore < 90)
					isComplete = false;
				if(lvlScore > 0)
					newHero = true;
			}

			if(isComplete)
				SetAchievement(masterAchievements[i]);

			if(PlayerPrefs.GetInt(TALTADORLoadScreen.ChaptersArray[i][5]) > 0)
				SetAchievement(bossAchievements[i]);
		}

		if(newHero)
			SetAchievement("NewHeroInTown");
	}
}
