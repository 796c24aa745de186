using UnityEngine;
using System.Collections;

/// <summary>
/// Ends the level: keeps the level's score as its best and loads the next level. Bosses call
/// LevelComplete when they die; the player entering the trigger does the same.
/// </summary>
public class TALTADORLevelCompleteTrigger : MonoBehaviour {

	private bool m_Done;

	/// <summary>
	/// Runs once. loadNextLevel moves LevelName on, so a second call would save under the next
	/// level's name and skip it.
	/// </summary>
	public void LevelComplete()
	{
		if(m_Done)
			return;
		m_Done = true;

		// Same rule as the winning platform: a missing key reads as 0, the higher score is kept.
		int savedScore = PlayerPrefs.GetInt(TALTADORLoadScreen.LevelName);
		PlayerPrefs.SetInt(TALTADORLoadScreen.LevelName, Mathf.Max(TALTADORGameData.ContextMenuController.Score, savedScore));
		PlayerPrefs.Save();

		// As the menu's next level button does: the next level starts from zero and without a
		// checkpoint.
		TALTADORGameData.ContextMenuController.Score = 0;
		TALTADORLastCheckPoint.Replay = true;

		TALTADORLoadScreen.loadNextLevel();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			LevelComplete();
		}
	}
}
