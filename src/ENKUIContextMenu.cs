/*
 * Drives the in-game pause menu and scene navigation. Awake scales every menu GUITexture to the
 * screen width. In Update, Escape either steps back through the menu scenes or, during play,
 * freezes time and shows the menu. Static helpers called from elsewhere, such as ENKUIButton's
 * back button, move to the next level, the levels menu or the previous menu. Each scene switch
 * goes through the LoadScreen scene with the target held in TALTADORLoadScreen.LevelName, and
 * IsWinningScreen is cleared after the load call.
 */
using UnityEngine;

public class ENKUIContextMenu : MonoBehaviour {
	public GameObject MenuSoundOffButton;
	public GameObject MenuSoundOnButton;
	public GameObject MenuPlayButton;
	public GameObject MenuReplayButton;
	public GameObject MenuLevelsButton;
	public GameObject MenuBackground;

	private void Awake(){
		Application.targetFrameRate=30;
		// Both axes use the width ratio, so buttons keep their shape, and the float divisor forces
		// float division. On a screen 2510 wide the ratio is 2, so an inset at x 10 sized 100 by
		// 50 becomes x 20 sized 200 by 100.
		float xRat = Screen.width / 1255.0f;
		float yRat = xRat;
		
		MenuSoundOffButton.guiTexture.pixelInset = new Rect(xRat * MenuSoundOffButton.guiTexture.pixelInset.x, yRat * MenuSoundOffButton.guiTexture.pixelInset.y, xRat * MenuSoundOffButton.guiTexture.pixelInset.width, yRat * MenuSoundOffButton.guiTexture.pixelInset.height);
		MenuSoundOnButton.guiTexture.pixelInset = new Rect(xRat * MenuSoundOnButton.guiTexture.pixelInset.x, yRat * MenuSoundOnButton.guiTexture.pixelInset.y, xRat * MenuSoundOnButton.guiTexture.pixelInset.width, yRat * MenuSoundOnButton.guiTexture.pixelInset.height);
		MenuPlayButton.guiTexture.pixelInset = new Rect(xRat * MenuPlayButton.guiTexture.pixelInset.x, yRat * MenuPlayButton.guiTexture.pixelInset.y, xRat * MenuPlayButton.guiTexture.pixelInset.width, yRat * MenuPlayButton.guiTexture.pixelInset.height);
		MenuReplayButton.guiTexture.pixelInset = new Rect(xRat * MenuReplayButton.guiTexture.pixelInset.x, yRat * MenuReplayButton.guiTexture.pixelInset.y, xRat * MenuReplayButton.guiTexture.pixelInset.width, yRat * MenuReplayButton.guiTexture.pixelInset.height);
		MenuLevelsButton.guiTexture.pixelInset = new Rect(xRat * MenuLevelsButton.guiTexture.pixelInset.x, yRat * MenuLevelsButton.guiTexture.pixelInset.y, xRat * MenuLevelsButton.guiTexture.pixelInset.width, yRat * MenuLevelsButton.guiTexture.pixelInset.height);
		MenuBackground.guiTexture.pixelInset = new Rect(xRat * MenuBackground.guiTexture.pixelInset.x, yRat * MenuBackground.guiTexture.pixelInset.y, xRat * MenuBackground.guiTexture.pixelInset.width, yRat * MenuBackground.guiTexture.pixelInset.height);
	}

	// Use this for initialization
	void Start () {
	
	}

	public void onShowContextMenu(){
		// Only one of the two sound buttons is shown, chosen by whether the audio listener is
		// currently paused.
		if(AudioListener.pause){
			MenuSoundOffButton.SetActive(true);
		}else{
			MenuSoundOnButton.SetActive(true);
		}
		MenuPlayButton.SetActive(true);
		MenuReplayButton.SetActive(true);
		MenuLevelsButton.SetActive(true);
		MenuBackground.SetActive(true);
	}

	public void onHideContextMenu(){
		MenuSoundOffButton.SetActive(false);
		MenuSoundOnButton.SetActive(false);
		MenuPlayButton.SetActive(false);
		MenuReplayButton.SetActive(false);
		MenuLevelsButton.SetActive(false);
		MenuBackground.SetActive(false);
	}

	public static void onNextLevel(){
		// Level indexes go up to 5, the boss level. From 4 the index becomes 5, IsBossLevel is set
		// and entry 5 of the world's array loads. From 5 it becomes 6, and control goes back to
		// the levels menu.
		TALTADORLoadScreen.CurrentLevelIndex++;
		if(TALTADORLoadScreen.CurrentLevelIndex==5)TALTADORLoadScreen.IsBossLevel=true;
		if(TALTADORLoadScreen.CurrentLevelIndex>5){
			onBackToLevelsMenu();
			return;
		}
		// The world is picked by which word the previous levels-menu scene name contains, and the
		// first match wins. If none matches, LevelName is left unchanged.
		if(TALTADORLoadScreen.PreviousLevelsMenu.Contains("Forests")){
			TALTADORLoadScreen.LevelName = TALTADORLoadScreen.ForestsLevels[TALTADORLoadScreen.CurrentLevelIndex];
		}else  if(TALTADORLoadScreen.PreviousLevelsMenu.Contains("Caves")){
			TALTADORLoadScreen.LevelName = TALTADORLoadScreen.CavesLevels[TALTADORLoadScreen.CurrentLevelIndex];
		}else if(TALTADORLoadScreen.PreviousLevelsMenu.Contains("Castle")){
			TALTADORLoadScreen.LevelName = TALTADORLoadScreen.CastleLevels[TALTADORLoadScreen.CurrentLevelIndex];
		}else if(TALTADORLoadScreen.PreviousLevelsMenu.Contains("Space")){
			TALTADORLoadScreen.LevelName = TALTADORLoadScreen.SpaceLevels[TALTADORLoadScreen.CurrentLevelIndex];
		}else if(TALTADORLoadScreen.PreviousLevelsMenu.Contains("Water")){
			TALTADORLoadScreen.LevelName = TALTADORLoadScreen.WaterLevels[TALTADORLoadScreen.CurrentLevelIndex];
		}
		Application.LoadLevel("LoadScreen");
		TALTADORLoadScreen.IsWinningScreen=false;
		// Restores normal time, which Escape set to 0 to pause the game.
		Time.timeScale=1;
	}

	public static void onBackToLevelsMenu(){
		TALTADORLoadScreen.LevelName = "MainMenu2";
		Application.LoadLevelAsync("LoadScreen");
		TALTADORLoadScreen.IsWinningScreen=false;
		Time.timeScale=1;
	}

	public static void OnBackButton(){
		// The exact Levels_Menu test must come first, because that name also contains Menu. Any
		// other name containing Menu, MainMenu2 included, goes to Levels_Menu; other names do
		// nothing.
		if(TALTADORLoadScreen.LevelName=="Levels_Menu"){
			TALTADORLoadScreen.LevelName = "MainMenu2";
			Application.LoadLevel("LoadScreen");
			TALTADORLoadScreen.IsWinningScreen=false;
		}
		else if(TALTADORLoadScreen.LevelName.Contains("Menu")){
			TALTADORLoadScreen.LevelName = "Levels_Menu";
			Application.LoadLevel("LoadScreen");
			TALTADORLoadScreen.IsWinningScreen=false;
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)){
			// On the main menu, Escape is ignored.
			if(TALTADORLoadScreen.LevelName=="MainMenu2"){
				
			}else if(TALTADORLoadScreen.LevelName=="Levels_Menu"){
				TALTADORLoadScreen.LevelName = "MainMenu2";
				Application.LoadLevel("LoadScreen");
				TALTADORLoadScreen.IsWinningScreen=false;
				// Disabling this component stops further Escape presses from starting another load
				// before the scene changes.
				enabled = false;
				
			}else if(TALTADORLoadScreen.LevelName.Contains("Menu")){
				TALTADORLoadScreen.LevelName = "Levels_Menu";
				Application.LoadLevel("LoadScreen");
				enabled = false;
				TALTADORLoadScreen.IsWinningScreen=false;
			}else{
				Time.timeScale=0;
				onShowContextMenu();
			}
		}
	}
}
