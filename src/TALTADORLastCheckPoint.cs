using UnityEngine;
using System.Collections;

/// <summary>
/// Checkpoint trigger. The player, or the spaceship in space levels, entering it records it in the
/// statics, which outlive the reload after a death; the camera then restarts the level there.
/// Replay is true while there is no checkpoint to restart from (a new level, a replay from the
/// start, back to the menu).
/// </summary>
public class TALTADORLastCheckPoint : MonoBehaviour {

	public static bool Replay = true;
	public static string LevelName = string.Empty;
	public static Vector3 CheckPointPosition = Vector3.zero;
	public static bool IsSpaceLevel = false;
	/// <summary>
	/// Name of the spaceship's camera pivot, found again with GameObject.Find after the reload.
	/// </summary>
	public static string SpaceCameraPivot = string.Empty;
	public static float SpaceCameraPivotDistance = 0;

	/// <summary>
	/// Forgets the last checkpoint.
	/// </summary>
	public static void ResetChecks()
	{
		LevelName = string.Empty;
		CheckPointPosition = Vector3.zero;
		IsSpaceLevel = false;
		SpaceCameraPivot = string.Empty;
		SpaceCameraPivotDistance = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			IsSpaceLevel = false;
		}
		else if(other.gameObject.tag == "Spaceship")
		{
			// The pivot is recorded with how far along its path it was, so the ship resumes there.
			GameObject pivot = (TALTADORGameData.MainCharacterController as TALTADORSpaceShipController).CameraPivot;
			IsSpaceLevel = true;
			SpaceCameraPivot = pivot.name;
			SpaceCameraPivotDistance = pivot.GetComponent<ENKITweenSpeedAdjust>().CurrentDistance;
		}
		else
		{
			return;
		}

		LevelName = TALTADORLoadScreen.LevelName;
		CheckPointPosition = transform.position;
		Replay = false;
	}
}
