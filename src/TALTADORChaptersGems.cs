using UnityEngine;

public class TALTADORChaptersGems : MonoBehaviour
{
	//This script activates the gems that were caught when displaying chapters in the menu

	public int ChapterIndex = -1; //index of the chapter we're checking
	/// <summary>
	/// Gems are matched by position to the chapter's level list, so Gems needs at least as many
	/// entries as that list.
	/// </summary>
	public GameObject[] Gems; //the 3 gems corresponding to this chaper caught in various levels
	
	void Start ()
	{
		string[] levels = new string[0];
		// Chapter index 0 to 4 picks the level list; any other value leaves the list empty and no
		// gem is shown.
		switch(ChapterIndex) {
		case 0:
			levels = TALTADORLoadScreen.ForestsLevels;
			break;
		case 1:
			levels = TALTADORLoadScreen.CavesLevels;
			break;
		case 2:
			levels = TALTADORLoadScreen.WaterLevels;
			break;
		case 3:
			levels = TALTADORLoadScreen.SpaceLevels;
			break;
		case 4:
			levels = TALTADORLoadScreen.CastleLevels;
			break;
		default:
			break;
		}
		
		//if a the gem was caught in a certain level, we activate the correspondent gem object
		int pos = 0;
		foreach(string level in levels) {
			// A level counts as having its gem when its PlayerPrefs value is above 0; a key that
			// was never saved reads as 0.
			int result = PlayerPrefs.GetInt(level);
			if(result > 0) {
				Gems[pos].SetActive(true);
			}
			pos++;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
