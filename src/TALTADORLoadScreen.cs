/*
 * Keeps static state that survives scene changes: the target LevelName, boss and scary flags, and
 * five fixed chapter lists of level scene names. Callers set LevelName and load the "LoadScreen"
 * scene. This component's Start then loads LevelName asynchronously with activation held back.
 * FixedUpdate waits for progress to reach 0.9, and after a further 0.5 s the loading overlay is
 * hidden and the scene is activated. loadNextLevel advances LevelName to the next entry of the
 * same chapter, or returns to the menu after the chapter's last level.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class TALTADORLoadScreen : MonoBehaviour {

	public float LoadingTime=2f;
	private bool startFading;
	private bool isDone ;
	public static string PreviousLevelsMenu=string.Empty;
	public static string LevelName="MainMenu2";
	
	public static float Percentage=0;
	private AsyncOperation m_Async;

	public static bool IsBossLevel=false;
	public static bool IsWinningScreen=false;

    public static int CurrentLevelIndex = 0;

    public static bool LoadComplete=false;
	public static bool IsScaryLevel=false;

	public  static string[] ForestsLevels={	"Level_15","Level_36","Level_14","Level_27","Level_31","Level_30"	};
	public  static string[] CavesLevels={	"Level_3","Level_13","Level_9","Level_11","Level_32","Level_34"	};
	public  static string[] WaterLevels={	"Level_16","Level_17","Level_18","Level_19","Level_10","Level_20"	};
	public  static string[] SpaceLevels={	"Level_35","Level_21","Level_22","Level_23","Level_24","Level_25"	};
	public  static string[] CastleLevels={	"Level_4","Level_12","Level_26","Level_28","Level_33","Level_29"	};
	
	
	/// <summary>
	/// This order fixes the index GetChapterIndex returns: Forests 0, Caves 1, Water 2, Space 3,
	/// Castle 4.
	/// </summary>
	public	 static string[][] ChaptersArray={ForestsLevels,CavesLevels,WaterLevels,SpaceLevels,CastleLevels};
	private static string nextLevelName=string.Empty;

	/// <summary>
	/// Returns the index of LevelName within its chapter, or -1, and sets nextLevelName as a side
	/// effect. nextLevelName becomes empty at a chapter's last level or an unlisted one.
	/// </summary>
	static int getLevelIndex()
	{
		nextLevelName=string.Empty;
		// Chapters are searched in ChaptersArray order and the first match wins. For example,
		// "Level_9" returns 2 with nextLevelName "Level_11", while "Level_30" returns 5 with
		// nextLevelName empty.
		foreach (string[] chapterLevels in ChaptersArray)
		{
		for(int i=0;i<chapterLevels.Length;i++)
		{
			if(LevelName==chapterLevels[i])
			{
				if(i<chapterLevels.Length-1)
				{
					nextLevelName=chapterLevels[i+1];
				}
				else
				{
					nextLevelName=string.Empty;
				}

				return	 i;
            }
		}
		}
		return -1;
	}

	public static int ChapterIndex=0;
	/// <summary>
	/// Searches for the static LevelName; the levelName argument is not consulted.
	/// </summary>
	public static int GetChapterIndex(string levelName)
	{
		for(int i=0;i<ChaptersArray.Length;i++)
		{
			for(int j=0;j<ChaptersArray[i].Length;j++)
			{
				if(TALTADORLoadScreen.LevelName==ChaptersArray[i][j])
				{
					return i;
				}
		}
		}
		return -1;
	}

	public static bool IsFirstTime=true;
	/// <summary>
	/// levelIndex is the position of the level just finished, so 4 means the level about to load is
	/// the chapter's sixth and last; this method only ever sets IsBossLevel to true, never back to
	/// false.
	/// </summary>
	public static void loadNextLevel()
	{
		int levelIndex=getLevelIndex();

		if(levelIndex==4)
		{
			TALTADORLoadScreen.IsBossLevel=true;
			}
		// After a chapter's last level, or an unlisted one, control goes back to the menu through
		// the context menu controller, and no scene is loaded here.
		if(nextLevelName==string.Empty)
		{
			TALTADORGameData.ContextMenuController.OnBackToMenuClick();
		}
		else
		{
		TALTADORLoadScreen.LevelName=nextLevelName;
		// Only "Level_36" and "Level_14", the second and third Forests levels, are flagged scary.
		if(nextLevelName=="Level_36"|| nextLevelName=="Level_14")
		{

			
		
			TALTADORLoadScreen.IsScaryLevel=true;
		}
		else
		{
			
			TALTADORLoadScreen.IsScaryLevel=false;
		}
		// Reloads the loading scene, whose Start picks up the new LevelName; timeScale is set to 1
		// so the next level runs at normal speed.
		Application.LoadLevel("LoadScreen");
		TALTADORLoadScreen.IsWinningScreen=false;
		Time.timeScale=1;
		}
        
    }

	/// <summary>
	/// Resets the per-load flags each time a loading-screen instance wakes.
	/// </summary>
	void Awake()
	{
		IsWinningScreen=false;
		LoadComplete=false;
		}
	// Use this for initialization
	IEnumerator Start () {

		// Replaces the iTweenPath.paths registry with an empty dictionary before the next level is
		// loaded.
		iTweenPath.paths=new Dictionary<string, iTweenPath>();
		ENKUILoadingCanvas.Instance.ShowLoading();

		 m_Async = Application.LoadLevelAsync( LevelName );
		
		isDone=false;
		TALTADORLoadScreen.Percentage=0;
	    // With activation held back, Unity's async load stops at progress 0.9, which is why
	    // FixedUpdate waits for 0.9 rather than 1.
	    m_Async.allowSceneActivation = false;
		
		yield return m_Async;
	}
	
	
		void FixedUpdate()
		{
			// isDone makes OnLoadComplete run once; Percentage is set only at that point, to the
			// progress reached (at least 0.9).
			if(!isDone)
			{
			if (m_Async.progress >= 0.9f)
			{
					TALTADORLoadScreen.Percentage=m_Async.progress;
				
					isDone=true;
					OnLoadComplete();
				}

				
			}
		}
		
		void OnLoadComplete()
		{
		StartCoroutine (delayedLevelActivation());

		
		}

	IEnumerator delayedLevelActivation()
	{
		yield return new WaitForSeconds (.5f);
		ENKUILoadingCanvas.Instance.HideLoading();
		
		
		// The analytics event is sent only for names containing "Level", so "MainMenu2" and
		// "cutScene_1" are not reported.
		m_Async.allowSceneActivation = true;



		if(TALTADORLoadScreen.LevelName.Contains("Level"))
		{
			TALTADORAnalytics.Instance.AddLevelEvent(TALTADORLoadScreen.LevelName);
		}

    
    
	}
}
