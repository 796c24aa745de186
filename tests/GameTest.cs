using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from a clean engine, with PlayerPrefs saved in a fresh temp folder and the
/// game's own statics back at their start values.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		StandIn.Reset();
		StandIn.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		TALTADORLoadScreen.LevelName = "Level_15";
		TALTADORLastCheckPoint.ResetChecks();
		TALTADORLastCheckPoint.Replay = true;
	}

	/// <summary>The persistent objects and a level built by the scene builder, with Go pressed.</summary>
	protected static TALTADORCharacterController StartLevel(System.Action build)
	{
		Scenes.Persistent();
		build();
		StandIn.Frame(3);
		TALTADORGameData.ContextMenuController.OnGoButtonClicked();
		return TALTADORGameData.MainCharacterController;
	}
}
