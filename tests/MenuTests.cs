/*
 * Drives the menus and level flow through a frame-stepped game loop. Each test builds its scene
 * from the helpers below, feeds keys, mouse clicks and frames through StandIn, then checks menu
 * state, PlayerPrefs, the static load-screen fields and the captured log. The constructor and
 * Dispose bracket every test: one hooks Application's log callback into the log list, the other
 * unhooks it and restores the statics the tests change. Restart keeps StandIn's data path across a
 * reset, so whatever was saved is read back on the next start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>Menus and level flow (J25-J33): the main menu, level select, loading, the in-level and legacy menus, the winning platform.</summary>
public class MenuTests : GameTest, IDisposable
{
	/// <summary>
	/// Each entry is "type: text"; for example, the quit call shows up as "Log: Application.Quit",
	/// which J25 looks for.
	/// </summary>
	readonly List<string> log = new List<string>();
	/// <summary>
	/// Counts how often Level15's scene builder built "Level_15"; J28 expects 2 after a replay.
	/// </summary>
	int builds;

	public MenuTests()
	{
		// xUnit creates a new instance for each test, so every test starts with an empty log.
		Application.RegisterLogCallback((text, stack, type) => log.Add(type + ": " + text));
	}

	/// <summary>Puts back the statics these tests change.</summary>
	public void Dispose()
	{
		// Without this, later tests would keep appending to this finished test's list.
		Application.RegisterLogCallback(null);
		// These are the values each test in this class starts from: touch on, first-time load,
		// chapter 0, no boss, scary or winning flag, no previous levels menu, full volumes and no
		// prices.
		TALTADORGameData.IsTouchEnabled = true;
		TALTADORLoadScreen.IsFirstTime = true;
		TALTADORLoadScreen.ChapterIndex = 0;
		TALTADORLoadScreen.IsBossLevel = TALTADORLoadScreen.IsScaryLevel = TALTADORLoadScreen.IsWinningScreen = false;
		TALTADORLoadScreen.PreviousLevelsMenu = string.Empty;
		TALTADORDontDestroy.MusicVolume = TALTADORDontDestroy.SfxVolume = 1f;
		TALTADORInAppPurchase.ProductsPrices.Clear();
	}

	// ---- scenes ----

	/// <summary>Gives each empty GameObject and Component field a blank child, as the scene wires them.</summary>
	static T Fill<T>(T c, params Type[] parts) where T : Component
	{
		// GetFields with no flags returns only public fields, so private wiring is left untouched.
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			// Fields the caller set before Fill are kept; MainMenu relies on this for
			// ChaptersScrollSnap.
			if (f.GetValue(c) != null) continue;
			// A GameObject field gets a child named after the field, carrying the extra parts
			// types (LegacyMenu passes GUITexture). A Component field gets a bare child with only
			// that component added.
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, Scenes.Make(f.Name, c.transform, parts));
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, Scenes.Make(f.Name, c.transform).AddComponent(f.FieldType));
		}
		// Returning c lets callers wrap a fresh AddComponent call, as in LevelButton.
		return c;
	}

	/// <summary>The "MainMenu2" canvas: blank panels, the level panels of five chapters, the five-page chapter carousel.</summary>
	static ENKUIMainMenuController MainMenu()
	{
		// The CanvasGroup is where the back test reads blocksRaycasts while the panels animate.
		GameObject canvas = Scenes.Make("MainMenu", null, typeof(CanvasGroup));
		ENKUIMainMenuController m = canvas.AddComponent<ENKUIMainMenuController>();
		GameObject carousel = Scenes.Make("Chapters", canvas.transform);
		Transform pages = Scenes.Make("Pages", carousel.transform).transform;
		// The pages sit 400 apart, so the snapped container's x is -400 times the page index; page
		// 2 gives the -800 checked in the carousel test.
		for (int i = 0; i < 5; i++) Scenes.Make("Chapter" + i, pages).transform.localPosition = new Vector3(400f * i, 0f, 0f);
		carousel.AddComponent<ScrollRect>().content = pages;
		// Set before Fill so Fill leaves it alone.
		m.ChaptersScrollSnap = carousel.AddComponent<HorizontalScrollSnap>();
		m.ChaptersScrollSnap.ScreensContainer = pages;
		Fill(m);
		// Fill makes MsgBoxBuyText a bare GameObject, so the Text it needs is added here.
		m.MsgBoxBuyText.AddComponent<Text>();
		// Starts hidden so J25 can see Escape open it and close it again.
		m.EndGameMessageBox.SetActive(false);
		// The panels are numbered from 1, so PanelLevels_Chapter1 is the first child and the one
		// the back test watches.
		for (int i = 1; i <= 5; i++) Scenes.Make("PanelLevels_Chapter" + i, m.LevelsPanels.transform);
		// The listeners are wired here by hand, so setting a toggle or slider value in a test
		// reaches the controller's handlers.
		m.TouchToggleButton.onValueChanged.AddListener(on => m.OnInputToggleChanged());
		m.MusicSlider.onValueChanged.AddListener(v => m.OnMusicVolumeChanged());
		m.SfxSlider.onValueChanged.AddListener(v => m.OnSfxVolumeChanged());
		return m;
	}

	/// <summary>A level-select button: its three gems (hidden) and its lock.</summary>
	static TALTADORLevelResults LevelButton(string level)
	{
		// The gems start hidden, so any gem a test finds active was turned on by
		// TALTADORLevelResults.
		GameObject b = Scenes.Make(level, null, typeof(Button));
		foreach (string gem in new[] { "LeftGem", "RightGem", "TopGem" }) Scenes.Make(gem, b.transform).SetActive(false);
		// Fill runs after the gems exist and gives the button its LevelLock child.
		TALTADORLevelResults r = Fill(b.AddComponent<TALTADORLevelResults>());
		r.LevelName = level;
		r.ChapterName = "Forests";
		return r;
	}

	/// <summary>
	/// Transform.Find returns null for a missing child, so a misspelt name throws here rather than
	/// reading as hidden.
	/// </summary>
	static bool Shown(Component c, string child) { return c.transform.Find(child).gameObject.activeSelf; }

	/// <summary>A carousel's focus zone (ENKUIScaler) with one "UIButton" item in it, whose button carries T.</summary>
	static T Focused<T>(ENKUIMainMenuController mainMenu) where T : Component
	{
		// The item box overlaps this zone at the origin; the kinematic Rigidbody lets the zone
		// take part in physics contacts without being moved.
		GameObject zone = Scenes.Box("FocusZone", Vector3.zero, Vector3.one, true);
		zone.AddComponent<Rigidbody>().isKinematic = true;
		ENKUIScaler s = zone.AddComponent<ENKUIScaler>();
		s.mainMenu = mainMenu;
		// With a factor of 2, the submit test expects the focused item to grow past 1.2.
		s.ScaleFactor = new Vector3(2f, 2f, 2f);
		s.DisableAllOnStart = true;
		s.Container = Scenes.Make("Items");
		s.CharacterSelectionObject = Scenes.Make("HeroSelection");
		s.CharacterInfoObject = Scenes.Make("HeroInfo");
		s.CharacterInfoObject.SetActive(false);
		GameObject item = Scenes.Box("Item", Vector3.zero, Vector3.one);
		item.tag = "UIButton";
		// worldPositionStays keeps the item at the origin, inside the zone, after it moves under
		// Container.
		item.transform.SetParent(s.Container.transform, true);
		// The button sits under the tagged item, so the returned component's transform.parent is
		// the item the scaler grows.
		return Scenes.Make("Button", item.transform, typeof(Button), typeof(T)).GetComponent<T>();
	}

	/// <summary>"Level_15" loaded by the scene builder: Scenes.Level15 with its enemy off and a lose effect on the camera.</summary>
	TALTADORCharacterController Level15()
	{
		// Only "Level_15" is built; each build bumps builds, turns the Enemy off and gives the
		// camera controller a lose effect with an Animator and a SpriteRenderer.
		StandIn.SceneBuilder = n => {
			if (n != "Level_15") return;
			builds++;
			Scenes.Level15();
			GameObject.Find("Enemy").SetActive(false);
			Camera.main.GetComponent<TALTADORCameraController>().EffectObject = Scenes.Make("LoseEffect", null, typeof(Animator), typeof(SpriteRenderer));
		};
		// One frame is stepped before the load is requested.
		return StartLevel(() => { StandIn.Frame(); Application.LoadLevel("Level_15"); });
	}

	/// <summary>A legacy menu (ENKUIContextMenu), its six buttons GUITextures, hidden.</summary>
	static ENKUIContextMenu LegacyMenu()
	{
		// Unity puts off Awake on an inactive object until it becomes active, so ENKUIContextMenu
		// only starts after Fill has given it its buttons and they have been hidden.
		GameObject go = new GameObject("LegacyMenu");
		go.SetActive(false);
		ENKUIContextMenu m = Fill(go.AddComponent<ENKUIContextMenu>(), typeof(GUITexture));
		foreach (Transform t in go.transform) t.gameObject.SetActive(false);
		go.SetActive(true);
		return m;
	}

	static GameObject MenuCamera()
	{
		// The MainCamera tag makes this camera Camera.main; at z -10 it faces the buttons at z 0,
		// so Click can project them onto the screen.
		GameObject cam = Scenes.Make("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		return cam;
	}

	static ENKUIButton Button3D(float x)
	{
		// Unit boxes; the 3D-button test spaces them 1.5 apart so that each click lands on one box
		// only.
		return Scenes.Box("Button3D", new Vector3(x, 0f, 0f), Vector3.one).AddComponent<ENKUIButton>();
	}

	// ---- input ----

	static void Tap(KeyCode key)
	{
		// Down and up fall in separate frames, so code that reads a key press and code that reads
		// its release each see one.
		StandIn.Press(key);
		StandIn.Frame();
		StandIn.Release(key);
		StandIn.Frame();
	}

	static void Click(ENKUIButton b)
	{
		// The mouse is held for one frame over the button's screen point, then released on the
		// next.
		StandIn.MousePosition = Camera.main.WorldToScreenPoint(b.transform.position);
		StandIn.MouseButton = true;
		StandIn.Frame();
		StandIn.MouseButton = false;
		StandIn.Frame();
	}

	/// <summary>Game and PlayerPrefs start again from what was saved.</summary>
	static void Restart()
	{
		// StandIn.Reset clears the data path too, so it is copied first and put back.
		string path = StandIn.DataPath;
		StandIn.Reset();
		StandIn.DataPath = path;
	}

	/// <summary>Frames until done; the podium counts in real time (one step per 50 ms), so each frame takes 51 ms once it counts.</summary>
	static void Run(TALTADORCharacterController player, Func<bool> done)
	{
		// 800 frames cap a condition that never comes true. The sleep runs only while
		// AlwaysStandHack is set, so counting to 10 spends at least ten 51 ms frames.
		for (int i = 0; i < 800 && !done(); i++)
		{
			StandIn.Frame();
			if (player.AlwaysStandHack) Thread.Sleep(51);
		}
	}

	// ---- J25 main menu ----

	[Fact]
	public void J25_BackStepsOutOfEachStateAndOnTheMainScreenOpensThenClosesTheExitPrompt()
	{
		ENKUIMainMenuController menu = MainMenu();
		StandIn.Frame();
		// from and to are paired by index: for example, Back from MessageBoxState lands on
		// ChaptersState, and from ChaptersState on MainState.
		string[] from = { "LevelsState", "CreditsState", "MessageBoxState", "SettingsState", "LeaderboardState", "ChaptersState" };
		string[] to = { "ChaptersState", "MainState", "ChaptersState", "MainState", "MainState", "MainState" };
		for (int i = 0; i < from.Length; i++)
		{
			menu.SetCurrentState(from[i]);
			// Five frames let each state switch settle before Escape is read.
			StandIn.Frame(5);
			Tap(KeyCode.Escape);
			Assert.Equal(to[i], menu.CurrentState);
		}
		for (int f = 0; f < 24; f++)
		{
			StandIn.Frame(); // the back button stays hidden on the main screen
			Assert.False(menu.BackButtonObject.activeSelf);
		}
		// On MainState the first Escape opens the exit prompt and the second closes it; the quit
		// is only reached through OnExitGameClicked.
		Tap(KeyCode.Escape);
		Assert.True(menu.EndGameMessageBox.activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(menu.EndGameMessageBox.activeSelf);
		menu.OnExitGameClicked();
		Assert.Contains("Log: Application.Quit", log);
	}

	[Fact]
	public void BackWaitsForTheFadeThenLocksTapsAndHidesTheLevelPanelsAfterTheirAnimation()
	{
		ENKUIMainMenuController menu = MainMenu();
		StandIn.Frame();
		menu.SetCurrentState("LevelsState");
		// The fade screen's controller is in its fade state during a transition.
		menu.FadeScreenAnimator.Play("FadeAnim");
		// While the fade animation plays, Escape is ignored and the state stays LevelsState.
		Tap(KeyCode.Escape);
		Assert.Equal("LevelsState", menu.CurrentState);
		menu.FadeScreenAnimator.Play("Idle");
		// Backspace works as Back as well.
		Tap(KeyCode.Backspace);
		Assert.Equal("ChaptersState", menu.CurrentState);
		// Right after Back, taps are blocked and the levels panel is still shown; 20 frames later
		// taps work again and the panel is hidden.
		Assert.False(menu.GetComponent<CanvasGroup>().blocksRaycasts);
		Assert.True(menu.LevelsPanels.transform.GetChild(0).gameObject.activeSelf);
		StandIn.Frame(20);
		Assert.True(menu.GetComponent<CanvasGroup>().blocksRaycasts);
		Assert.False(menu.LevelsPanels.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(menu.BackButtonObject.activeSelf);
	}

	[Fact]
	public void TheInputChoiceIsSavedAsUseTouchAndTheNextStartOpensOnIt()
	{
		ENKUIMainMenuController menu = MainMenu();
		StandIn.Frame();
		// Keys are the choice on a first start.
		Assert.True(menu.KeysToggleButton.isOn);
		menu.OnInputMessageBoxButtonClicked(true);
		// Touch is saved as 99 and keys as 0, and the next start reads it back to set the toggles.
		Assert.Equal(99, PlayerPrefs.GetInt("UseTouch"));
		Restart();
		menu = MainMenu();
		StandIn.Frame();
		Assert.True(menu.TouchToggleButton.isOn && !menu.KeysToggleButton.isOn);
		menu.TouchToggleButton.isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("UseTouch"));
		Assert.False(TALTADORGameData.IsTouchEnabled);
	}

	[Fact]
	public void VolumesAreHeldRevertedSavedAndReadBackOnTheNextStart()
	{
		Scenes.Persistent();
		ENKUIMainMenuController menu = MainMenu();
		StandIn.Frame();
		// HoldSettings remembers the volumes, so RevertChanges sets both back to 1; after a second
		// hold, only the music change to 0.4 is saved, and sfx reads back as 1.
		menu.HoldSettings();
		menu.MusicSlider.value = 0.3f;
		menu.SfxSlider.value = 0.5f;
		StandIn.Frame();
		// The music slider sets the volume of the persistent "DontDestroy" object's audio source;
		// the sfx slider sets the menu's effect source.
		Assert.Equal(0.3f, GameObject.Find("DontDestroy").audio.volume);
		Assert.Equal(0.5f, menu.SfxEffectAudioSource.volume);
		menu.RevertChanges();
		Assert.Equal(1f, TALTADORDontDestroy.MusicVolume);
		Assert.Equal(1f, TALTADORDontDestroy.SfxVolume);
		menu.HoldSettings();
		menu.MusicSlider.value = 0.4f;
		menu.SaveChanges();
		Restart();
		Scenes.Persistent();
		menu = MainMenu();
		StandIn.Frame();
		Assert.Equal(0.4f, menu.MusicSlider.value);
		Assert.Equal(1f, menu.SfxSlider.value);
	}

	[Fact]
	public void TheMenuOpensOnTheChapterLastPlayedAndTheStickTurnsTheCarousel()
	{
		Scenes.Persistent();
		StandIn.Frame();
		ENKUIMainMenuController menu = null;
		StandIn.SceneBuilder = n => { if (n == "LoadScreen") Scenes.LoadScreen(); else if (n == "MainMenu2") menu = MainMenu(); };
		TALTADORLoadScreen.LevelName = "Level_17";
		TALTADORLoadScreen.IsFirstTime = false;
		// Coming back from "Level_17" through the load screen opens the carousel on page 2 (x
		// -800) with the third chapter's panel shown.
		TALTADORGameData.ContextMenuController.OnBackToMenuClick();
		StandIn.Frame(30);
		Transform pages = menu.ChaptersScrollSnap.ScreensContainer;
		Assert.Equal(-800f, pages.localPosition.x, 0);
		Assert.True(Shown(menu.LevelsPanels.transform, "PanelLevels_Chapter3") && !Shown(menu.LevelsPanels.transform, "PanelLevels_Chapter1"));
		menu.SetCurrentState("ChaptersState");
		// Left, right, then right to page 0, where one push left and one push right bring the pages back.
		float[] xs = { -1200f, -800f, -400f, 0f, -400f, 0f };
		KeyCode[] keys = { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
		for (int i = 0; i < keys.Length; i++)
		{
			// Each key is held for two frames, then the snap gets 30 frames to settle before its
			// position is read.
			StandIn.Press(keys[i]);
			StandIn.Frame(2);
			StandIn.Release(keys[i]);
			StandIn.Frame(30);
			Assert.Equal(xs[i], pages.localPosition.x, 0);
		}
	}

	// ---- J26 level select ----

	[Fact]
	public void J26_ALevelUnlocksOnThePreviousScoreShowsItsGemsAndAClickLoadsIt()
	{
		// A score of 60 on Level_15 unlocks Level_36 and shows the left and right gems but not the
		// top one; Level_14 stays locked.
		PlayerPrefs.SetInt("Level_15", 60);
		Scenes.Persistent();
		TALTADORLevelResults first = LevelButton("Level_15"), second = LevelButton("Level_36"), third = LevelButton("Level_14");
		StandIn.SceneBuilder = n => { if (n == "LoadScreen") Scenes.LoadScreen(); };
		StandIn.Frame();
		Assert.False(second.LevelLock.activeSelf);
		Assert.True(third.LevelLock.activeSelf);
		Assert.True(Shown(first, "LeftGem") && Shown(first, "RightGem") && !Shown(first, "TopGem"));
		// The click goes through the load screen, with the chosen level kept in
		// TALTADORLoadScreen.LevelName.
		second.OnLoadLevelClick();
		StandIn.Frame(15);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Assert.Equal("Level_36", TALTADORLoadScreen.LevelName);
	}

	[Fact]
	public void TheForestOpenerGoesThroughTheCutSceneAndTheChapterShowsAGemPerScoredLevel()
	{
		// A score of 5 on Level_36 turns on gem 1 of chapter 0 and leaves gem 0 off.
		PlayerPrefs.SetInt("Level_36", 5);
		TALTADORChaptersGems chapter = Scenes.Make("ForestsGems").AddComponent<TALTADORChaptersGems>();
		chapter.ChapterIndex = 0;
		chapter.Gems = new GameObject[6];
		for (int i = 0; i < 6; i++) (chapter.Gems[i] = Scenes.Make("Gem" + i, chapter.transform)).SetActive(false);
		TALTADORLevelResults opener = LevelButton("Level_15");
		StandIn.Frame();
		Assert.True(chapter.Gems[1].activeSelf && !chapter.Gems[0].activeSelf);
		// Starting Level_15 first routes through "cutScene_1".
		opener.OnLoadLevelClick();
		StandIn.Frame(15);
		Assert.Equal("cutScene_1", TALTADORLoadScreen.LevelName);
	}

	[Fact]
	public void SubmitClicksTheChapterInTheFocusZone()
	{
		ENKUIMainMenuController menu = MainMenu();
		ENKUIChapterButton chapter = Focused<ENKUIChapterButton>(menu);
		int clicks = 0;
		chapter.GetComponent<Button>().onClick.AddListener(() => clicks++);
		StandIn.Frame(5);
		menu.SetCurrentState("ChaptersState");
		Assert.True(chapter.GetComponent<Button>().interactable);
		Assert.True(chapter.transform.parent.localScale.x > 1.2f);
		// One click per press, whatever the number of physics steps in its frame.
		for (int i = 0; i < 3; i++) Tap(KeyCode.Return);
		Assert.Equal(3, clicks);
	}

	// ---- J27 loading ----

	[Fact]
	public void J27_TheLoadScreenShowsLoadingAndActivatesTheLevelAfterNinetyPercent()
	{
		Scenes.Persistent();
		StandIn.Frame();
		ENKUILoadingCanvas canvas = ENKUILoadingCanvas.Instance;
		StandIn.SceneBuilder = n => { if (n == "LoadScreen") Scenes.LoadScreen(); };
		Application.LoadLevel("LoadScreen");
		StandIn.Frame(5);
		Assert.True(canvas.LoadingPanel.activeSelf && canvas.m_Camera.activeSelf);
		// After five frames the load stands at 0.9 and "LoadScreen" is still current; within 16
		// more frames Level_15 is active, the loading camera is off and a "Level" analytics event
		// names it.
		Assert.Equal(0.9f, TALTADORLoadScreen.Percentage, 3);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		StandIn.Frame(16);
		Assert.Equal("Level_15", Application.loadedLevelName);
		Assert.False(canvas.m_Camera.activeSelf);
		Assert.Contains(UnityAnalytics.Events, e => e.Name == "Level" && (string)e.Values["LevelName"] == "Level_15");
		StandIn.Frame(16);
		// The loading panel stays up for a while after the level is active.
		Assert.False(canvas.LoadingPanel.activeSelf);
		// A scene holding its own loading canvas, loaded again, keeps the first one only.
		StandIn.SceneBuilder = n => Scenes.LoadingCanvas();
		Application.LoadLevel("Splash");
		StandIn.Frame();
		// Loading a scene that builds its own ENKUILoadingCanvas leaves a single canvas, and it is
		// the first one.
		Assert.Same(canvas, Assert.Single(UnityEngine.Object.FindObjectsOfType<ENKUILoadingCanvas>()));
		Assert.Same(canvas, ENKUILoadingCanvas.Instance);
	}

	[Fact]
	public void NextLevelWalksTheChapterFlagsItsBossAndLeavesForTheMenuAfterTheLastOrAnUnlistedLevel()
	{
		Scenes.Persistent();
		StandIn.Frame();
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		TALTADORLoadScreen.LevelName = "Level_31";
		// Level_31 is followed by Level_30, flagged as a boss level and loaded through
		// "LoadScreen".
		menu.OnNextLevelClick();
		Assert.Equal("Level_30", TALTADORLoadScreen.LevelName);
		Assert.True(TALTADORLoadScreen.IsBossLevel);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		TALTADORLoadScreen.LevelName = "cutScene_1";
		// A name not in the chapter's list, such as "cutScene_1", leads back to "MainMenu2".
		menu.OnNextLevelClick();
		Assert.Equal("MainMenu2", TALTADORLoadScreen.LevelName);
		TALTADORLoadScreen.LevelName = "Level_30";
		// Level_30 is the last in the list, so the menu is next, with chapter index 0.
		menu.OnNextLevelClick();
		Assert.Equal("MainMenu2", TALTADORLoadScreen.LevelName);
		Assert.Equal(0, TALTADORLoadScreen.ChapterIndex);
	}

	// ---- J28 in-level menu ----

	[Fact]
	public void J28_PauseStopsTimeAndContinueAndReplayResumeIt()
	{
		Level15();
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		menu.PausePanelUI.SetActive(false);
		// Escape opens the pause panel and sets timeScale to 0; a second Escape closes it and sets
		// 1 again.
		Tap(KeyCode.Escape);
		Assert.True(menu.PausePanelUI.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Tap(KeyCode.Escape);
		Assert.False(menu.PausePanelUI.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		menu.OnPauseButtonClick();
		menu.OnContinueButtonClick();
		Assert.Equal(1f, Time.timeScale);
		menu.OnPauseButtonClick();
		// Replay restores time and rebuilds the level, so 90 frames later builds is 2.
		menu.OnReplayButtonClick();
		Assert.Equal(1f, Time.timeScale);
		StandIn.Frame(90);
		Assert.Equal(2, builds);
	}

	[Fact]
	public void TheMenuCountsGemsSwitchesSoundAndLeavesForTheNextLevelOrTheMenu()
	{
		Level15();
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		menu.m_SoundToggle.onValueChanged.AddListener(on => menu.OnSoundToggleButtonValueChanged());
		StandIn.Press(KeyCode.RightArrow);
		// Running right for 45 frames picks up gems worth 10, shown as "10".
		StandIn.Frame(45);
		Assert.Equal("10", menu.GemsCount.text);
		// Switching the toggle on and then off ends with AudioListener paused.
		menu.m_SoundToggle.isOn = true;
		menu.m_SoundToggle.isOn = false;
		Assert.True(AudioListener.pause);
		// Level_15 is followed by Level_36, flagged as scary, and the score goes back to 0.
		menu.OnNextLevelClick();
		Assert.Equal("Level_36", TALTADORLoadScreen.LevelName);
		Assert.True(TALTADORLoadScreen.IsScaryLevel);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
		Assert.Equal(0, menu.Score);
		// Back to menu hides the in-level menu object.
		menu.OnBackToMenuClick();
		Assert.Equal("MainMenu2", TALTADORLoadScreen.LevelName);
		Assert.False(menu.gameObject.activeSelf);
	}

	[Fact]
	public void TouchShowsOneControlSetAtATimeAndKeysShowNone()
	{
		Scenes.Persistent();
		StandIn.Frame();
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		// With touch on, the spaceship set shows missile and shoot without attack, and the kart
		// set hides jump; leaving kart mode brings back attack and jump.
		menu.ShowSpaceShipControl(true);
		Assert.True(menu.MissileButton.activeSelf && menu.ShootButton.activeSelf && !menu.AttackButton.activeSelf);
		menu.ShowKartControls(true);
		Assert.True(menu.KartButtons.activeSelf && !menu.JumpButton.activeSelf);
		menu.ShowKartControls(false);
		Assert.True(menu.AttackButton.activeSelf && menu.JumpButton.activeSelf && !menu.KartButtons.activeSelf);
		// With touch off, no control set is shown whatever is asked for.
		TALTADORGameData.IsTouchEnabled = false;
		menu.ShowSpaceShipControl(true);
		menu.ShowAttackButton(true);
		Assert.False(menu.MissileButton.activeSelf || menu.AttackButton.activeSelf || menu.JumpButton.activeSelf);
	}

	// ---- J29 heroes ----

	[Fact]
	public void J29_ALockedHeroShowsTheLockMessageAndAnUnlockedOneIsSavedAndWorn()
	{
		Scenes.Persistent();
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		ENKUICharacterSelection skins = menu.GetComponent<ENKUICharacterSelection>();
		// The second sprite is the body sprite: once the hero is picked, the knight's body
		// SpriteRenderer wears "Body_Sparta".
		skins.Sparta = new Sprite[] { new Sprite { name = "Cloth_Sparta" }, new Sprite { name = "Body_Sparta" } };
		skins.SpartaBioText = "Sparta's bio";
		SpriteRenderer body = Scenes.Make("body", skins.KnightObject.transform).AddComponent<SpriteRenderer>();
		ENKUICharacterButton hero = Focused<ENKUICharacterButton>(null);
		hero.CharacterName = "Sparta";
		hero.SelectionButton = hero.gameObject.AddComponent<Toggle>();
		menu.StandAloneLockMessage.SetActive(false);
		StandIn.Frame(3);
		// Space activates the hero in the focus zone. While "Sparta" is not set to 99 in
		// PlayerPrefs, it only shows the lock message, with no buy button, and nothing is saved.
		Tap(KeyCode.Space);
		Assert.True(menu.StandAloneLockMessage.activeSelf && !menu.BuyButton.activeSelf);
		Assert.False(PlayerPrefs.HasKey("SelectedCharacter"));
		PlayerPrefs.SetInt("Sparta", 99);
		Tap(KeyCode.Space);
		Assert.Equal("Sparta", PlayerPrefs.GetString("SelectedCharacter"));
		Assert.Equal("Body_Sparta", body.sprite.name);
		Assert.Equal("Sparta's bio", skins.CharacterInfoText.text);
	}

	// ---- J30 legacy menus ----

	[Fact]
	public void J30_EscapeWalksBackThroughTheMenusAndPausesALevel()
	{
		Scenes.Persistent();
		StandIn.Frame();
		// Every scene other than the load screen gets a new legacy menu, so each Escape lands in a
		// scene that can go back again.
		StandIn.SceneBuilder = n => { if (n == "LoadScreen") Scenes.LoadScreen(); else LegacyMenu(); };
		TALTADORLoadScreen.LevelName = "Forests_Menu";
		LegacyMenu();
		// From Forests_Menu, Escape leads to Levels_Menu and then to MainMenu2, each load given 25
		// frames.
		foreach (string menu in new[] { "Levels_Menu", "MainMenu2" })
		{
			Tap(KeyCode.Escape);
			StandIn.Frame(25);
			Assert.Equal(menu, Application.loadedLevelName);
		}
		TALTADORLoadScreen.LevelName = "Level_15";
		ENKUIContextMenu pause = LegacyMenu();
		// In a level, Escape pauses instead: time stops and the play and sound-on buttons show.
		Tap(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.MenuPlayButton.activeSelf && pause.MenuSoundOnButton.activeSelf && !pause.MenuSoundOffButton.activeSelf);
	}

	[Fact]
	public void TheThreeDButtonsShowInfoSwitchSoundOpenTheLinkGoBackAndLaunch()
	{
		Scenes.Persistent();
		MenuCamera();
		ENKUIButton info = Button3D(-3f), sound = Button3D(-1.5f), link = Button3D(0f), back = Button3D(1.5f), launch = null;
		info.InfoButton = true;
		info.CreditsImg = Scenes.Box("Credits", new Vector3(0f, 5f, 0f), Vector3.one);
		info.CreditsImg.SetActive(false);
		info.HideList = new[] { Scenes.Make("Title") };
		sound.IsSoundOnButton = true;
		sound.SoundOn = Scenes.Make("SoundOnIcon");
		sound.SoundOff = Scenes.Make("SoundOffIcon");
		link.IsWebLinkButton = true;
		link.linkAddress = "https://example.org/game";
		back.IsBackButton = true;
		StandIn.SceneBuilder = n => {
			if (n == "LoadScreen") Scenes.LoadScreen();
			else { MenuCamera(); launch = Button3D(0f); launch.LevelName = "Level_36"; }
		};
		TALTADORLoadScreen.LevelName = "Forests_Menu";
		StandIn.Frame();
		// The back button is hidden when the Forests_Menu scene starts.
		Assert.False(back.gameObject.activeSelf);
		// The info button toggles the credits image and, the other way round, the objects in
		// HideList.
		Click(info);
		Assert.True(info.CreditsImg.activeSelf && !info.HideList[0].activeSelf);
		Click(info);
		Assert.True(!info.CreditsImg.activeSelf && info.HideList[0].activeSelf);
		// The sound button pauses audio and swaps the on icon for the off icon.
		Click(sound);
		Assert.True(AudioListener.pause && sound.SoundOff.activeSelf && !sound.SoundOn.activeSelf);
		// The link button opens its address, which the log records.
		Click(link);
		Assert.Contains("Log: Application.OpenURL: https://example.org/game", log);
		// The menu shows the back button it hid at its start.
		back.gameObject.SetActive(true);
		// Back from Forests_Menu sets Levels_Menu as the next level; the launch button only exists
		// after that scene is built.
		Click(back);
		Assert.Equal("Levels_Menu", TALTADORLoadScreen.LevelName);
		StandIn.Frame(25);
		// Launching records the menu it came from in PreviousLevelsMenu, so a later Back can
		// return there.
		Click(launch);
		Assert.Equal("Level_36", TALTADORLoadScreen.LevelName);
		Assert.Equal("Levels_Menu", TALTADORLoadScreen.PreviousLevelsMenu);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
	}

	[Fact]
	public void LegacyArtIsScaledToTheScreenAndKeptInItsOrder()
	{
		// At this screen size, PixelInsetResize doubles every field of the inset, (10, 20, 30, 40)
		// to (20, 40, 60, 80).
		Screen.width = 2510;
		Screen.height = 1248;
		GameObject icon = Scenes.Make("Icon", null, typeof(GUITexture));
		icon.guiTexture.pixelInset = new Rect(10f, 20f, 30f, 40f);
		icon.AddComponent<TALTADORAutoResize>().PixelInsetResize = true;
		GameObject label = Scenes.Make("Label", null, typeof(GUIText));
		label.guiText.fontSize = 20;
		label.guiText.pixelOffset = new Vector2(10f, 10f);
		// ENKUIRelativeLocation keeps the font size at 20 and moves the offset from (10, 10) to
		// (10, 20).
		label.AddComponent<ENKUIRelativeLocation>();
		GameObject panel = Scenes.Make("Panel");
		Scenes.Make("Back", panel.transform);
		// ENKUIOrder moves its object to the first child of its parent.
		GameObject front = Scenes.Make("Front", panel.transform, typeof(ENKUIOrder));
		StandIn.Frame();
		Assert.Equal(new Rect(20f, 40f, 60f, 80f), icon.guiTexture.pixelInset);
		Assert.Equal(20, label.guiText.fontSize);
		Assert.Equal(new Vector2(10f, 20f), label.guiText.pixelOffset);
		Assert.Equal(front.transform, panel.transform.GetChild(0));
	}

	[Fact]
	public void TheJoystickButtonLaunchesTheMenuButtonThePlayerStandsIn()
	{
		TALTADORJoystickButton joy = null;
		StartLevel(() => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 4f));
			TALTADORCharacterController player = Scenes.Player(new Vector3(0f, 0.5f, 0f));
			Scenes.MainCamera(player.gameObject);
			joy = Scenes.Make("JoystickButton", null, typeof(Button), typeof(TALTADORJoystickButton)).GetComponent<TALTADORJoystickButton>();
			ENKUIButton door = Scenes.Box("LevelDoor", new Vector3(4f, 0.5f, 0f), new Vector3(2f, 1f, 1f), true).AddComponent<ENKUIButton>();
			door.PlayerActivationButton = true;
			door.JoystickButton = joy.gameObject;
			door.LevelName = "Level_36";
		});
		// Before the player reaches a door, the joystick button loads nothing and the level name
		// stays "Level_15".
		joy.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("Level_15", TALTADORLoadScreen.LevelName);
		StandIn.Press(KeyCode.RightArrow);
		// Walking right until CurrentUIButton is set means the player stands in the door's box;
		// 200 frames cap the walk.
		for (int i = 0; i < 200 && joy.CurrentUIButton == null; i++) StandIn.Frame();
		StandIn.Release(KeyCode.RightArrow);
		joy.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("Level_36", TALTADORLoadScreen.LevelName);
		Assert.Equal("LoadScreen", Application.loadedLevelName);
	}

	// ---- J31 XML layout ----

	[Fact]
	public void J31_ASavedLayoutMovesItsNamedElements()
	{
		// The layout is read from Resources/GeneratedUI under the scene's name, as a serialized
		// list of TALTADORElement.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "GeneratedUI", "LayoutScene.xml");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		var layout = new List<TALTADORElement> { new TALTADORElement { ObjectName = "ResumeButton", NormalizedScreenPosition = new Vector3(0.75f, 0.25f, 10f) } };
		using (StreamWriter w = new StreamWriter(file)) new XmlSerializer(typeof(List<TALTADORElement>)).Serialize(w, layout);
		// A loaded prefab and a hidden object of the same name are not in the scene, so they stay.
		string prefab = Path.Combine(Path.GetDirectoryName(file), "ResumeButton.prefab");
		// A file named after the same object, so Resources.Load returns an asset that the layout
		// must not move.
		File.WriteAllText(prefab, "ENKUIElement");
		GameObject resume = null, asset = null, hidden = null;
		StandIn.SceneBuilder = n => {
			asset = (GameObject)Resources.Load("GeneratedUI/ResumeButton");
			(hidden = Scenes.Make("ResumeButton", null, typeof(ENKUIElement))).hideFlags = HideFlags.HideInHierarchy;
			MenuCamera();
			// The resume button sits in the pause panel, hidden until the game is paused.
			GameObject panel = Scenes.Make("PausePanel");
			resume = Scenes.Make("ResumeButton", panel.transform, typeof(ENKUIElement));
			panel.SetActive(false);
			Scenes.Make("OtherButton", null, typeof(ENKUIElement));
			Scenes.Make("Form", null, typeof(ENKUIForm)).GetComponent<ENKUIForm>().LoadUI = true;
		};
		try
		{
			// The finally block deletes both files even when the load throws, so no other test
			// finds them.
			Application.LoadLevel("LayoutScene");
			StandIn.Frame();
		}
		finally { File.Delete(file); File.Delete(prefab); }
		// Neither the loaded asset nor the object hidden from the hierarchy moves.
		Assert.Equal(Vector3.zero, asset.transform.position);
		Assert.Equal(Vector3.zero, hidden.transform.position);
		// The resume button moves to viewport (0.75, 0.25) at depth 10 even though its panel is
		// inactive; only x and y are compared.
		Vector3 p = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.25f, 10f));
		Vector3 moved = resume.transform.position;
		Assert.Equal(p.x, moved.x, 3);
		Assert.Equal(p.y, moved.y, 3);
		// An element not named in the layout keeps its place.
		Assert.Equal(Vector3.zero, GameObject.Find("OtherButton").transform.position);
	}

	// ---- J32 winning platform ----

	[Fact]
	public void J32_ThePlatformFreezesThePlayerCountsToTheScoreAndSavesIt()
	{
		TALTADORCharacterController player = Level15();
		TALTADORWinningPlatform win = UnityEngine.Object.FindObjectOfType<TALTADORWinningPlatform>();
		StandIn.Press(KeyCode.RightArrow);
		// The run ends once the level's score is saved, at most 800 frames.
		Run(player, () => PlayerPrefs.HasKey("Level_15"));
		// The platform freezes the player and marks the winning screen, counts to 10, saves 10,
		// records one gem and a "LevelComplete" event with 10 coins, and no exception is logged.
		Assert.True(player.WinningFreeze && TALTADORLoadScreen.IsWinningScreen);
		Assert.Equal("10", win.TextObject.text);
		Assert.Equal(10, PlayerPrefs.GetInt("Level_15"));
		Assert.Equal(1, win.GemsCollected);
		Assert.Contains(UnityAnalytics.Events, e => e.Name == "LevelComplete" && (int)e.Values["CoinsCount"] == 10);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ABossLevelCountsAHundredEachGemIsCollectedOnceAndTheEndRunsOnce()
	{
		// The earlier best of 150 is higher than the boss count of 100, so it stays saved.
		PlayerPrefs.SetInt("Level_15", 150);
		TALTADORCharacterController player = Level15();
		TALTADORWinningPlatform win = UnityEngine.Object.FindObjectOfType<TALTADORWinningPlatform>();
		win.IsBossLevel = true;
		Animator[] anims = { win.LeftGem.GetComponent<Animator>(), win.RightGem.GetComponent<Animator>(), win.TopGem.GetComponent<Animator>(), win.BackgroundLayer.GetComponent<Animator>() };
		string[] triggers = { "Collect", "Collect", "Collect", "Appear" };
		int[] fired = new int[4];
		int after = 0;
		StandIn.Press(KeyCode.RightArrow);
		// Each frame the gems' and the background's controllers take the trigger they were given.
		Run(player, () => {
			for (int k = 0; k < 4; k++)
				if (anims[k].GetBool(triggers[k])) { fired[k]++; anims[k].ResetTrigger(triggers[k]); }
			return fired[3] > 0 && ++after > 5;
		});
		Assert.Equal("100", win.TextObject.text);
		Assert.Equal(new[] { 1, 1, 1, 1 }, fired);
		Assert.Equal(150, PlayerPrefs.GetInt("Level_15"));
	}

	// ---- J33 help ----

	[Fact]
	public void J33_TheHelpPromptShowsTheJumpAndAttackKeys()
	{
		TALTADORHelp help = Fill(Scenes.Make("Help").AddComponent<TALTADORHelp>());
		StandIn.Frame();
		Assert.Equal("Press [Space] To Jump", help.m_JumpPressText.text);
		Assert.Equal("Press [X] To Hit", help.m_AttackPressText.text);
		// Both prompts show the keyboard keys, and the touch buttons stay hidden.
		Assert.False(help.m_JumpButton.gameObject.activeSelf || help.m_AttackButton.gameObject.activeSelf);
	}
}
