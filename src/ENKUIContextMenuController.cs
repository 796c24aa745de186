/*
 * Binds the HUD and menu panels to game state through shared static holders such as
 * TALTADORGameData, TALTADORLoadScreen, TALTADORLastCheckPoint and the ads singleton. Button
 * handlers change Time.timeScale, which is the pause state: 0 while paused and 1 after continue,
 * replay or return to the menu. Hero unlocking runs in a fixed order: SetMessageBoxCaller stores
 * the requesting UI object, an ad or purchase is started, and the completion handler reads the
 * hero button from that stored sender. Update polls gamepad and keyboard each frame to page the
 * hero carousel, back out of the info panel and toggle pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
/// <summary>
/// Persistent in-game menu. It survives scene loads, registers itself in TALTADORGameData, and
/// drives pause, replay, level change, hero unlock and the touch or gamepad control sets.
/// </summary>
public class ENKUIContextMenuController : MonoBehaviour
{

    public GameObject CharacterInfoPanel;
    public GameObject CharacterSelectionPanel;
    public GameObject BuyButton;
    public Toggle m_SoundToggle;
    /// <summary>
    /// Score is shown in GemsCount by Update and set back to 0 by next-level, replay and
    /// back-to-menu.
    /// </summary>
    [HideInInspector]
    public int Score;
    public Text GemsCount;
    public Text AirTimeLabel;
    public GameObject AttackButton;
    public GameObject JumpButton;
    public GameObject KartButtons;
    public GameObject ShootButton;
    public GameObject MissileButton;
    public GameObject VideoButton;
    public GameObject CharactersPanel;
    public GameObject JoystickContainer;
    public GameObject WinningUI;
    public GameObject PausePanelUI;
    public GameObject UnlockedText;
    public UnityEvent _OnShowCharacterSelectionEvent;

    /// <summary>
    /// Set by OnGoButtonClicked and cleared by ShowSelectedCharacter on a replay. Update allows
    /// pausing only while it is true and the level name does not contain "Menu".
    /// </summary>
    [HideInInspector]
    public bool GameStarted;

    public UnityEvent _OnHideMenus;

    /// <summary>
    /// Cached by ShowKartControls when kart buttons are shown on touch devices and set to null
    /// otherwise; the kart button handlers do nothing while it is null.
    /// </summary>
    private TALTADORCartController kartCtrl;

    public GameObject StandAloneLockMessage;

    public HorizontalScrollSnap m_CharacterSelectionScroll;

    /// <summary>
    /// Debounce flag for gamepad paging of the hero carousel: set on each page turn and cleared by
    /// waitToAllowScroll 0.3 s later.
    /// </summary>
    private bool m_waitToAllow;

    /// <summary>
    /// Hides both the video and the buy button and, if StandAloneLockMessage is assigned, shows
    /// that message instead.
    /// </summary>
    public void ShowVideoOrBuyButton()
    {

        if (StandAloneLockMessage != null)
        {
            StandAloneLockMessage.SetActive(true);
        }

        VideoButton.SetActive(false);
        BuyButton.SetActive(false);
    }  



    public void HideMenus()
    {
        if (_OnHideMenus != null)
        {
            _OnHideMenus.Invoke();
        }
    }



    /// <summary>
    /// Registration happens in Awake, so TALTADORGameData already holds this menu and the joystick
    /// when Start methods run. The joystick lookup includes inactive children because Start
    /// switches JoystickContainer off.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        TALTADORGameData.ContextMenuController = this;
        TALTADORGameData.JoystickCtrl = JoystickContainer.GetComponentInChildren<JoyStick>(true);
    }


    public void ShowWinningUI(bool show)
    {
        WinningUI.SetActive(show);

    }

    /// <summary>
    /// Points the carousel at the saved hero before the panel is shown. The first button whose
    /// ENKUICharacterButton name equals the PlayerPrefs "SelectedCharacter" string sets its snap's
    /// StartingScreen to its ScreenIndex. If no button matches, the start screen is left unchanged.
    /// Every Button under CharactersPanel is expected to carry an ENKUICharacterButton.
    /// </summary>
    public void ShowCharacterSelection()
    {

        foreach (Button bt in CharactersPanel.GetComponentsInChildren<Button>(true))
        {


            if (bt.GetComponent<ENKUICharacterButton>().CharacterName == PlayerPrefs.GetString("SelectedCharacter"))
            {
                bt.GetComponent<ENKUICharacterButton>().snap.StartingScreen = bt.GetComponent<ENKUICharacterButton>().ScreenIndex;
                
               
                bt.GetComponent<ENKUICharacterButton>().snap.UpdateStartIndex();
               
                break;
            }

        }


        if (_OnShowCharacterSelectionEvent != null)
        {
            _OnShowCharacterSelectionEvent.Invoke();
        }
       
        
        // While selection is open the canvas is drawn through the main camera; OnGoButtonClicked
        // switches it back to overlay mode.
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        GetComponent<Canvas>().worldCamera  = Camera.main;
    }

    /// <summary>
    /// On a replay GameStarted is cleared, so pausing is blocked until Go is pressed again. Ship
    /// and kart controls are hidden, which on touch devices shows attack and jump again, and the
    /// saved hero is applied to the player rig.
    /// </summary>
    public void ShowSelectedCharacter()
    {
        if (TALTADORLastCheckPoint.Replay)
        {
            GameStarted = false;
        }
        ShowSpaceShipControl(false);
        ShowKartControls(false);
        GetComponent<ENKUICharacterSelection>().SwitchCharacter(PlayerPrefs.GetString("SelectedCharacter"), TALTADORGameData.MainCharacterController.getKnightObject());
       
       
    }

    /// <summary>
    /// Starts play: unpauses the camera controller, returns the canvas to overlay mode, reapplies
    /// the saved hero to the player rig, clears the ad sender and resets the joystick, which is
    /// shown only on touch devices.
    /// </summary>
    public void OnGoButtonClicked()
    {
        AirTimeLabel.gameObject.SetActive(false);
        GameStarted = true;

        Camera.main.GetComponent<TALTADORCameraController>().pause = false;
      
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        GetComponent<ENKUICharacterSelection>().SwitchCharacter(PlayerPrefs.GetString("SelectedCharacter"), TALTADORGameData.MainCharacterController.getKnightObject());
        TALTADORUnityAds.Instance.SetSenderObject (null);
        if (TALTADORGameData.IsTouchEnabled)
        {
            JoystickContainer.SetActive(true);
            
        }
        TALTADORGameData.JoystickCtrl.ResetJoystick(); 
    }



    /// <summary>
    /// Remembers which UI object asked for an ad or purchase; the video-complete handler and
    /// BuyCharacter read the hero button from this sender.
    /// </summary>
    public void SetMessageBoxCaller(GameObject sender)
    {
        TALTADORUnityAds.Instance.SetSenderObject (sender);
    }

    public void ShowVideoAd()
    {
        TALTADORUnityAds.Instance.ShowVideoAd();
    }

    public void OnCharacterVideoButtonClicked()
    {
        TALTADORUnityAds.Instance.ShowVideoAd();
    }


    // Use this for initialization
    void Start()
    {



        // Removing the handler before adding it means it is never subscribed twice.
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent -= Instance_OnWatchVideoCompleteEvent;
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent += Instance_OnWatchVideoCompleteEvent;

        
        if (!TALTADORGameData.IsTouchEnabled)
        {
            AttackButton.SetActive(false);
            JumpButton.SetActive(false);
        
            
        }

        UnlockedText.SetActive(false);
        JoystickContainer.SetActive(false);
        // The menu starts hidden; Awake has already registered it, so other code can still find it
        // and show it.
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Purchase path: when a sender is set, takes the first ENKUICharacterButton under it, hides
    /// the video and buy buttons, turns off every hero toggle, turns on that hero's toggle and
    /// reports the unlock.
    /// </summary>
    private void Instance_OnPurchaseCompletedEvent(string productName)
    {
		if (TALTADORUnityAds.Instance.CurrentSender == null) {
			return;
		}
		
        ENKUICharacterButton[] rens = TALTADORUnityAds.Instance.CurrentSender.GetComponentsInChildren<ENKUICharacterButton>(true);

        if (rens.Length > 0)
        {
            VideoButton.SetActive(false);
            BuyButton.SetActive(false);
            foreach (Toggle bt in CharactersPanel.GetComponentsInChildren<Toggle>(true))
            {
                bt.isOn = false;

            }
            rens[0].SelectionButton.isOn = true;
            TALTADORAnalytics.Instance.AddCharacterUnlockEvent(rens[0].CharacterName);
        }
    }


    /// <summary>
    /// Starts a purchase for the hero of the first ENKUICharacterButton under the current sender;
    /// does nothing when there is no sender or no such button.
    /// </summary>
    public void BuyCharacter()
    {

		if (TALTADORUnityAds.Instance.CurrentSender == null) {
			return;
		}
        ENKUICharacterButton[] rens = TALTADORUnityAds.Instance.CurrentSender.GetComponentsInChildren<ENKUICharacterButton>(true);


        if (rens.Length > 0)
        {

            TALTADORInAppPurchase.BuyCharacter(rens[0].CharacterName);
        }

        
    }



    /// <summary>
    /// Unsubscribes so the ads singleton keeps no handler pointing at this destroyed menu.
    /// </summary>
    void OnDestroy()
    {
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent -= Instance_OnWatchVideoCompleteEvent;
    }


    /// <summary>
    /// Rewarded-video path: stores 99 in PlayerPrefs under the hero's name and saves at once, then
    /// leaves only that hero's toggle on and reports the unlock. Achievement checks run even when
    /// the sender has no hero button, but not when the sender is null.
    /// </summary>
    void Instance_OnWatchVideoCompleteEvent(GameObject sender)
    {
        if (sender == null)
        {
            return;
        }
        ENKUICharacterButton[] rens = sender.GetComponentsInChildren<ENKUICharacterButton>(true);

        if (rens.Length > 0)
        {
            VideoButton.SetActive(false);
            PlayerPrefs.SetInt(rens[0].CharacterName, 99);
            PlayerPrefs.Save();
            foreach (Toggle bt in CharactersPanel.GetComponentsInChildren<Toggle>(true))
            {
                bt.isOn = false;

            }
            rens[0].SelectionButton.isOn = true;
            TALTADORAnalytics.Instance.AddCharacterUnlockEvent(rens[0].CharacterName);
        }
        ENKGPS.Instance.CheckMeetingAchievements();
    }

    /// <summary>
    /// On touch devices the ship buttons and the walking buttons are shown as opposites: show=true
    /// turns shoot and missile on and attack and jump off. Without touch, all four stay hidden
    /// whatever show is.
    /// </summary>
    public void ShowSpaceShipControl(bool show)
    {
        if (TALTADORGameData.IsTouchEnabled)
        {
            MissileButton.SetActive(show);
            ShootButton.SetActive(show);

            AttackButton.SetActive(!show);
            JumpButton.SetActive(!show);
        }
        else
        {
            MissileButton.SetActive(false);
            ShootButton.SetActive(false);

            AttackButton.SetActive(false);
            JumpButton.SetActive(false);
        }

    }

    /// <summary>
    /// Same opposite switching for the kart buttons on touch devices, and without touch everything
    /// stays hidden.
    /// </summary>
    public void ShowKartControls(bool show)
    {
        if (TALTADORGameData.IsTouchEnabled)
        {
            KartButtons.SetActive(show);
            AttackButton.SetActive(!show);
            JumpButton.SetActive(!show);

            if (show)
            {
                // The scene is searched once here, so the kart buttons do not search on every
                // press.
                kartCtrl = FindObjectOfType<TALTADORCartController>();
            }
            else
            {
                kartCtrl = null;
            }
        }
        else
        {
            KartButtons.SetActive(false);
            AttackButton.SetActive(false);
            JumpButton.SetActive(false);


            kartCtrl = null;
        }

    }

    public void ShowAttackButton(bool show)
    {
        if (TALTADORGameData.IsTouchEnabled)
        {
            AttackButton.SetActive(show);
        }
        else
        {
            AttackButton.SetActive(false);
        }
        
    }

    public void ShowJumpButton(bool show)
    {
        if (TALTADORGameData.IsTouchEnabled)
        {
            JumpButton.SetActive(show);
        }
        else
        {
            JumpButton.SetActive(false);
        }
        
    }




    public void OnAttackButtonClick()
    {
        TALTADORGameData.MainCharacterController.OnAttackButtonDown();
    }

    public void OnJumpButtonDownForEditor()
    {

    }

    public void OnJumpButtonClick()
    {
        TALTADORGameData.MainCharacterController.OnJumpButtonDown();
    }

    /// <summary>
    /// Ship buttons reuse the character controller's input: shoot calls attack and missile calls
    /// jump.
    /// </summary>
    public void OnShootButtonClick()
    {

        TALTADORGameData.MainCharacterController.OnAttackButtonDown();
    }

    public  void OnMissileButtonClick()
    {

TALTADORGameData.MainCharacterController.OnJumpButtonDown();
    }

    public void OnPauseButtonClick()
    {
        // Pauses by freezing scaled time; scaled-time updates and WaitForSeconds delays stop until
        // timeScale returns to 1.
        Time.timeScale = 0;
    }

    public void OnNextLevelClick()
    {

        
        Score = 0;
        ShowWinningUI(false);

        TALTADORLastCheckPoint.Replay = true;

        bool  enableInGameAds =  true;
		// The level name is checked before loadNextLevel runs, and no in-game video is shown when
		// leaving Level_15.
		if (TALTADORLoadScreen.LevelName == "Level_15") {
            enableInGameAds = false;
		}

		TALTADORLoadScreen.loadNextLevel();

        TALTADORUnityAds.Instance.SetSenderObject (null);

		if(enableInGameAds){
			TALTADORUnityAds.Instance.ShowInGameVideo();
		}
    }

    /// <summary>
    /// Restarts the current level in place through the camera controller, resets checkpoints and
    /// unpauses; Replay=true is later read by ShowSelectedCharacter.
    /// </summary>
    public void OnReplayButtonClick()
    {
        Score = 0;
        ShowWinningUI(false);
        Time.timeScale = 1;
        Camera.main.GetComponent<TALTADORCameraController>().Replay();

        TALTADORLastCheckPoint.Replay = true;
       TALTADORLastCheckPoint.ResetChecks();

        PausePanelUI.gameObject.SetActive(false);
        if (TALTADORGameData.IsTouchEnabled)
        {
            JoystickContainer.gameObject.SetActive(true);
        }
    }

    public void OnSoundToggleButtonValueChanged()
    {

        AudioListener.pause = !m_SoundToggle.isOn;
    }




    public void OnBackToMenuClick()
    {

        

        Score = 0;
        ShowWinningUI(false);


        // ChapterIndex is taken from the level being left, so it must be computed before LevelName
        // is overwritten with the menu name.
        TALTADORLoadScreen.ChapterIndex = TALTADORLoadScreen.GetChapterIndex(TALTADORLoadScreen.LevelName);

       


        TALTADORLoadScreen.LevelName = "MainMenu2";
      


        Application.LoadLevelAsync("LoadScreen");

        TALTADORLoadScreen.IsWinningScreen = false;

        PausePanelUI.gameObject.SetActive(false);
        if (TALTADORGameData.IsTouchEnabled)
        {
            JoystickContainer.gameObject.SetActive(true);
        }

        // The menu hides itself and time runs normally again, even if the game was paused when
        // this was pressed.
        gameObject.SetActive(false);
        Time.timeScale = 1;

        TALTADORLastCheckPoint.Replay = true;
        TALTADORLastCheckPoint.ResetChecks();

        TALTADORUnityAds.Instance.SetSenderObject(null);

    }

    public void OnThrustButtonClick()
    {

    }

    public void OnContinueButtonClick()
    {
        Time.timeScale = 1;
        if (TALTADORGameData.IsTouchEnabled)
        {
            JoystickContainer.SetActive(true);
            
        }
    }

    public void OnKartJumpButtonClick()
    {
        // Each kart handler forwards to the cached cart controller and is ignored when kart
        // controls are not showing.
        if (kartCtrl != null)
        {
            kartCtrl.OnCartJumpButtonDown();
        }     
    }

    public void OnKartBrakeButtonClick()
    {
        if (kartCtrl != null)
        {
            kartCtrl.OnCartBrakeButtonDown();
        }
    }

    public void OnKartSpeedButtonClick()
    {
        if (kartCtrl != null)
        {
            kartCtrl.OnCartSpeedButtonDown();
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the 0.3 s delay only elapses while Time.timeScale is
    /// above 0.
    /// </summary>
    private System.Collections.IEnumerator waitToAllowScroll()
    {
        yield return new WaitForSeconds(0.3f);
        m_waitToAllow = false;
    }

    void Update()
    {


        if (TALTADORInputManager.m_PlayerActions != null)
        {
            // A stick pushed more than halfway left pages with GoToNext, and more than halfway
            // right with GoToPrevious. For example, X = -0.7 turns a page, while X = -0.3 does
            // nothing. Each turn clears the selected UI object and waits out the debounce.
            if (TALTADORInputManager.m_PlayerActions.Move.IsPressed && TALTADORInputManager.m_PlayerActions.Move.X < -0.5f && !m_waitToAllow)
            {
                if (CharacterSelectionPanel.activeSelf)
                {
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                    m_waitToAllow = true;
                    m_CharacterSelectionScroll.GoToNext();
                    StartCoroutine("waitToAllowScroll");
                }

            }
            else if (TALTADORInputManager.m_PlayerActions.Move.IsPressed && TALTADORInputManager.m_PlayerActions.Move.X > 0.5f && !m_waitToAllow)
            {
                if (CharacterSelectionPanel.activeSelf)
                {
                    m_waitToAllow = true;
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                    m_CharacterSelectionScroll.GoToPrevious();
                    StartCoroutine("waitToAllowScroll");
                }

            }

            if (CharacterInfoPanel.activeSelf)
            {
                if (TALTADORInputManager.m_PlayerActions.GoBack.WasPressed)
                {
                    CharacterInfoPanel.SetActive(false);
                    CharacterSelectionPanel.SetActive(true);
                }
            }

            // The gamepad command button toggles pause the same way Escape does below, only during
            // play and outside menu levels.
            if (InControl.InputManager.ActiveDevice.Command.WasPressed)
            {
                if(!TALTADORLoadScreen.LevelName.Contains("Menu")  && GameStarted)
                {

                    bool panelShow = PausePanelUI.activeSelf;
                    if (!panelShow)
                    {
                        PausePanelUI.gameObject.SetActive(true);
                        JoystickContainer.gameObject.SetActive(false);
                        OnPauseButtonClick();
                    }
                    else
                    {
                        PausePanelUI.gameObject.SetActive(false);
                       
                         
                         
                        
                        if (TALTADORGameData.IsTouchEnabled)
                        {
                            JoystickContainer.gameObject.SetActive(true);
                        }
                        
                        OnContinueButtonClick();
                    }
                }

            }
        }


        // Escape toggles pause during play; before Go is pressed it only backs out of the info
        // panel to the selection panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (!TALTADORLoadScreen.LevelName.Contains("Menu") && GameStarted)
            {

                bool panelShow = PausePanelUI.activeSelf;
                if (!panelShow)
                {
                    PausePanelUI.gameObject.SetActive(true);
                    JoystickContainer.gameObject.SetActive(false);
                    OnPauseButtonClick();
                }
                else
                {
                    PausePanelUI.gameObject.SetActive(false);
                    if (TALTADORGameData.IsTouchEnabled)
                    {
                        JoystickContainer.gameObject.SetActive(true);
                    }
                    OnContinueButtonClick();
                }




            }

            else if (!TALTADORLoadScreen.LevelName.Contains("Menu") && !GameStarted)
            {

                bool panelShow = CharacterInfoPanel.activeSelf;
                if (panelShow)
                {
                    CharacterInfoPanel.SetActive(false);
                    CharacterSelectionPanel.SetActive(true);
                }

            }
        }
        else
        {
            // The gem label is refreshed on every frame in which Escape was not pressed.
            GemsCount.text = Score.ToString();
        }
    }
}
