/*
 * Drives a level-select button. On Start it reads the saved gem score for LevelName from
 * PlayerPrefs. It locks the button unless the previous level in the same chapter has a nonzero
 * saved score, the level is a chapter's first, or the "UnlockGame" pref equals 99. It then shows
 * up to three gem objects by score threshold. A click invokes OnClickEvents and, after 0.4 s,
 * writes the level name and flags into TALTADORLoadScreen's statics before loading the
 * "LoadScreen" scene, which reads them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class TALTADORLevelResults : MonoBehaviour {
	public bool IsLevelGems=true;
	public string LevelName;
	public string ChapterName;

	private GameObject LeftGem;
	private GameObject RightGem;
	private GameObject TopGem;
	public UnityEvent OnClickEvents;

	public GameObject LevelLock;
	public bool IsBossLevel;
	public bool IsScaryLevel;
	public bool m_IsFirstLevel;
	
	/// <summary>
	/// Returns the name just before levelName in names, or an empty string when levelName is first
	/// in the array (index 0) or absent (index stays -1).
	/// </summary>
	public static string getPreviousLevelName(string[] names,string levelName)
	{
		int index=-1;
		for(int i=0;i<names.Length;i++)
		{
			if(names[i]==levelName)
			{
				index=i;
				break;
			}
		}
		
		if(index>0)
		{
			return names[index-1];
		}
		return string.Empty;
	}
	/// <summary>
	/// ChapterName picks the chapter list by substring, tested in the order Forests, Caves, Castle,
	/// Space, Water, and 0 is returned if none match. For example, "Level_14" in a Forests chapter
	/// gives previous "Level_36", so the result is PlayerPrefs.GetInt("Level_36"), which is 0 when
	/// nothing was saved.
	/// </summary>
	public int getPreviousLevelScore(string currentLevelName)
	{
        int index = 0;
        if (ChapterName.Contains("Forests"))
        {
            index = PlayerPrefs.GetInt(getPreviousLevelName(TALTADORLoadScreen.ForestsLevels, currentLevelName));
        }
        else if (ChapterName.Contains("Caves"))
        {
            index = PlayerPrefs.GetInt(getPreviousLevelName(TALTADORLoadScreen.CavesLevels, currentLevelName));
        }
        else if (ChapterName.Contains("Castle"))
        {
            index = PlayerPrefs.GetInt(getPreviousLevelName(TALTADORLoadScreen.CastleLevels, currentLevelName));
        }
        else if (ChapterName.Contains("Space"))
        {
            index = PlayerPrefs.GetInt(getPreviousLevelName(TALTADORLoadScreen.SpaceLevels, currentLevelName));
        }
        else if (ChapterName.Contains("Water"))
        {
            index = PlayerPrefs.GetInt(getPreviousLevelName(TALTADORLoadScreen.WaterLevels, currentLevelName));
        }
        return index;
	}

	/// <summary>
	/// True for element 0 of any chapter array, or when m_IsFirstLevel is set; such levels are
	/// never locked by Start.
	/// </summary>
	private bool IsFirstLevel()
	{
		if (LevelName == TALTADORLoadScreen.ForestsLevels [0] || LevelName == TALTADORLoadScreen.CavesLevels [0] || LevelName == TALTADORLoadScreen.WaterLevels [0] || LevelName == TALTADORLoadScreen.SpaceLevels [0] || LevelName == TALTADORLoadScreen.CastleLevels [0] || m_IsFirstLevel) {
			return true;		
				}
		return false;
	}
	void Start () {


        int gems = PlayerPrefs.GetInt(LevelName);
        // Child objects named LeftGem, RightGem and TopGem must exist, since Transform.Find
        // returns null and .gameObject would then throw.
        LeftGem = transform.Find("LeftGem").gameObject;
        RightGem = transform.Find("RightGem").gameObject;
        TopGem = transform.Find("TopGem").gameObject;

        // With LevelLock assigned, a locked level shows the overlay and Start returns early, so no
        // gems are shown. Without it, the Button component is disabled instead and gem display
        // still runs, so a Button must then be present.
        if (getPreviousLevelScore (LevelName) == 0 && !IsFirstLevel() && PlayerPrefs.GetInt("UnlockGame") != 99)
        {
            if (LevelLock != null)
            {

                LevelLock.SetActive(true);
                return;
            }
            else
                GetComponent<Button>().interactable = false;
        }
        else
        {
            if (LevelLock != null)
            {
                LevelLock.SetActive(false);
            }
            else
                GetComponent<Button>().interactable = true;
        }

        // Thresholds: 0 or 1 shows nothing, 2–49 shows the left gem, 50–89 adds the right, and 90
        // or more adds the top; for example, gems = 75 shows left and right.
        if (gems > 1) { 
            LeftGem.SetActive(true); 
        }
        if (gems >= 50) { 
            RightGem.SetActive(true); 
        }
        if (gems >= 90)
        { 
            TopGem.SetActive(true); 
        }
    
	}

	public void OnLoadLevelClick()
	{
        if (OnClickEvents != null)
        {

                OnClickEvents.Invoke();
            
         }
        Input.multiTouchEnabled = true;
        
        StartCoroutine(delayLevelLoad());
      
        
	}

    IEnumerator delayLevelLoad() { 
        
        yield return new WaitForSeconds(.4f);
        
        // The first Forests level loads "cutScene_1" instead of its own scene name. IsFirstTime is
        // cleared for every level started from this button.
        if (LevelName == TALTADORLoadScreen.ForestsLevels[0]) {
            TALTADORLoadScreen.LevelName = "cutScene_1";
        } else
        {
            TALTADORLoadScreen.LevelName = LevelName;
        }
        TALTADORLoadScreen.IsBossLevel = IsBossLevel;
        TALTADORLoadScreen.IsScaryLevel = IsScaryLevel;
        TALTADORLoadScreen.IsFirstTime =false;
        Application.LoadLevelAsync("LoadScreen");
    }

    // Update is called once per frame
    void Update () {
	
	}
}
