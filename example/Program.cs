using System;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for one level. It builds the scenes when the game loads them,
/// loads the level through the loading screen, plays it with the keyboard and prints what the
/// game's own code did.
/// </summary>
public static class Program
{
	public static int Main()
	{
		StandIn.SceneBuilder = name => {
			if (name == "LoadScreen") Scenes.LoadScreen();
			else if (name == "Level_15") Scenes.Level15();
		};
		Scenes.Persistent();
		StandIn.Frame();
		TALTADORLoadScreen.LevelName = "Level_15";
		Application.LoadLevel("LoadScreen");
		int frames = 0;
		while (Application.loadedLevelName != "Level_15" && frames++ < 300) StandIn.Frame();
		Console.WriteLine("Loaded " + Application.loadedLevelName + " after " + frames + " frames");

		// The hero selection shows first; the player presses Go.
		StandIn.Frame(5);
		TALTADORGameData.ContextMenuController.OnGoButtonClicked();

		TALTADORCharacterController player = TALTADORGameData.MainCharacterController;
		GameObject enemy = GameObject.Find("Enemy");
		StandIn.Press(KeyCode.RightArrow);
		for (int i = 0; i < 300 && player.transform.position.x < 5.5f; i++) StandIn.Frame();
		Console.WriteLine("Player at x=" + player.transform.position.x.ToString("F1") + ", score " + TALTADORGameData.ContextMenuController.Score);

		// The attack: the X key. The animator controller would enter the attack state and its clip
		// would swing the sword's collider in, so the host does both.
		StandIn.Release(KeyCode.RightArrow);
		StandIn.Press(KeyCode.X);
		StandIn.Frame();
		player.anim.Play("KnightAttackAnim_1");
		StandIn.Frame();
		player.GetComponentInChildren<TALTADORPlayerWeapon>().collider.enabled = true;
		StandIn.Release(KeyCode.X);
		StandIn.Frame(90);
		Console.WriteLine(enemy == null ? "Enemy killed" : "Enemy still alive");

		player.anim.Play("Idle");
		player.GetComponentInChildren<TALTADORPlayerWeapon>().collider.enabled = false;
		StandIn.Press(KeyCode.RightArrow);
		for (int i = 0; i < 3000 && !TALTADORGameData.ContextMenuController.WinningUI.activeSelf; i++) {
			StandIn.Frame();
			// The count-up is paced by a real-time stopwatch.
			System.Threading.Thread.Sleep(1);
		}
		Console.WriteLine("Level finished: " + TALTADORLoadScreen.IsWinningScreen + ", best score saved " + PlayerPrefs.GetInt("Level_15"));
		return PlayerPrefs.GetInt("Level_15") > 0 ? 0 : 1;
	}
}
