/*
 * Sends Unity Analytics custom events for level starts, losses, unavailable videos, level
 * completions, and character and chapter choices. Each public method builds a fresh parameter
 * dictionary with its own key names and passes it, with a fixed event name, to
 * UnityAnalytics.CustomEvent. Awake publishes the object as the static Instance and keeps it
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class TALTADORAnalytics : MonoBehaviour {

	/// <summary>
	/// Public per-platform project id strings, serialized with the component and empty by default.
	/// </summary>
	public string ProjectIdAndroid 	= string.Empty;	
	public string ProjectIdIOS 		= string.Empty;
	public string ProjectIdWP8 		= string.Empty;
	public string ProjectIdBlackberry 	= string.Empty;
	public string ProjectIDWindowsStore 	= string.Empty;
	
	private static TALTADORAnalytics m_Instance;
	public static TALTADORAnalytics Instance
	{
		get{ return m_Instance; }
		
	}
	
	/// <summary>
	/// Setting Instance in Awake lets scripts whose Start runs in the same scene load find it
	/// already assigned.
	/// </summary>
	void Awake () 
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}

	public void AddLevelEvent(string levelName)
	{
		// A new dictionary on each call means Add never meets a key left over from an earlier
		// event.
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		addEventParams.Add ("LevelName", levelName);
		

		UnityAnalytics.CustomEvent("Level", addEventParams);
		
	}
	
	public void AddLostEvent(string levelName)
	{
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		addEventParams.Add ("LevelName", levelName);
		
		
		UnityAnalytics.CustomEvent("LostInLevel", addEventParams);
		
	}
	
	public void AddVideoUnavailableEvent(string videoType)
	{
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		// The parameter key here, NoVideoAvailable, differs from the event name, UnAvailableVideo.
		addEventParams.Add ("NoVideoAvailable", videoType);
		
		
		UnityAnalytics.CustomEvent("UnAvailableVideo", addEventParams);
	}
	
	
	/// <summary>
	/// This is the only event with two parameters, and its level key is LevelCompleteName rather
	/// than the LevelName used by Level and LostInLevel.
	/// </summary>
	public void AddLevelCompleteEvent(string levelName, int coinsCount)
	{
		
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		addEventParams.Add ("LevelCompleteName", levelName);
		addEventParams.Add ("CoinsCount", coinsCount);
		
		
		UnityAnalytics.CustomEvent("LevelComplete", addEventParams);
		
	}


	public void AddCharacterUnlockEvent(string characterName)
	{
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		addEventParams.Add ("UnlockedCharacterName", characterName);
		
		
		UnityAnalytics.CustomEvent("UnlockedCharacter", addEventParams);
		
	}
	
	public void AddSelectedCharacter(string characterName)
	{
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		addEventParams.Add ("SelectedCharacterName", characterName);
		
		
		UnityAnalytics.CustomEvent("SelectedCharacter", addEventParams);
		
	}
	
	public void AddChapterUnlockEvent(string chapterName)
	{
		Dictionary<string,object> addEventParams = new Dictionary<string,object>();
		
		addEventParams.Add ("UnlockedChapterName", chapterName);
		
		
		UnityAnalytics.CustomEvent("UnlockedChapter", addEventParams);
		
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
