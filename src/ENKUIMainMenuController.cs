/*
 * Runs the main menu as a state machine keyed by strings in CurrentState: inspector-wired
 * UnityEvents switch the panels, SetCurrentState records which one is open, and
 * OnBackButtonClicked steps back one level, fires the matching event and briefly blocks clicks
 * through lockMenu. Start resets the message box and input toggles, loads the volume sliders and,
 * after returning from a level, restores the chapter page and its level panel. Settings follow
 * HoldSettings, then live slider callbacks, then SaveChanges or RevertChanges. The input mode
 * lives in TALTADORGameData.IsTouchEnabled and in PlayerPrefs "UseTouch", where 99 means touch.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;

public class ENKUIMainMenuController : MonoBehaviour
{
	public GameObject LevelsPanels;
	public GameObject EndGameMessageBox;
	public GameObject BackButtonObject;
	public UnityEngine.UI.Toggle TouchToggleButton;
	public UnityEngine.UI.Toggle KeysToggleButton;
	public GameObject TouchCheckMessageBox;
	public HorizontalScrollSnap ChaptersScrollSnap;
	public UnityEvent BackToChaptersEvent;
	public UnityEvent BackToMainEvent;
	public UnityEvent BackFromCreditsEvent;
	public UnityEvent BackFromMessageBoxEvent;
	public UnityEvent BackFromSettingsMenuEvent;
	public UnityEvent BackFromLeaderboardEvent;
	public UnityEvent OnEndGameMessageBoxEvent;
	public UnityEvent BackFromEndGameMessageBoxEvent;
	public UnityEvent BackFromLevelEvent;
	public UnityEvent OnShowInputMessageBox;
	public UnityEvent OnBackfromInputMessageBox;

	public Slider MusicSlider;
	public Slider SfxSlider;
	public AudioSource SfxEffectAudioSource;
	public Animator FadeScreenAnimator;

	private CanvasGroup m_CGroup;


	public GameObject MsgBoxPurchaseCompleteText;
	public GameObject MsgBoxBuyButton;
	public GameObject MsgBoxVideoButton;
	public GameObject MsgBoxVideoBG;
	public GameObject MsgBoxVideoText;
	public GameObject MsgBoxBuyText;
	public GameObject LeaderboardButton;
	public GameObject ShareButton;
	public GameObject SteamButton;

	[HideInInspector]
	public string CurrentState =  String.Empty;

	public string linkAddress = String.Empty;

	private float m_tempMusic;
	private float m_tempSFX;

	private bool m_waitToAllow;


	/// <summary>
	/// Mirrors the touch toggle into the game data flag and PlayerPrefs, using 99 for touch and 0
	/// for keys, the same encoding initMessageBox reads back.
	/// </summary>
	public void  OnInputToggleChanged(){
		if(TouchToggleButton.isOn){
			TALTADORGameData.IsTouchEnabled = true;
			PlayerPrefs.SetInt("UseTouch",99);
		}else{
			TALTADORGameData.IsTouchEnabled = false;
			PlayerPrefs.SetInt("UseTouch",0);
		}
		PlayerPrefs.Save();
	}



	/// <summary>
	/// Answer from the input-choice box: sets the flag, the stored value and both toggles so they
	/// agree, then fires OnBackfromInputMessageBox.
	/// </summary>
	public void OnInputMessageBoxButtonClicked(bool useTouch){
		TALTADORGameData.IsTouchEnabled = useTouch;
		if(useTouch){
			PlayerPrefs.SetInt("UseTouch",99);
			TouchToggleButton.isOn = true;
			KeysToggleButton.isOn  = false;

		}else{
			PlayerPrefs.SetInt("UseTouch",0);
			TouchToggleButton.isOn = false;
			KeysToggleButton.isOn  = true;
		}
		PlayerPrefs.Save();
		if(OnBackfromInputMessageBox!=null)OnBackfromInputMessageBox.Invoke();
	}

	public void BuyGame(){
		TALTADORInAppPurchase.BuyGame();
	}

	/// <summary>
	/// Resets the chapter-locked box to its default text with the purchase, video, leaderboard,
	/// share and other extra buttons hidden. Touch can only be chosen on touch-capable devices. Any
	/// stored value other than 99, including a missing key that GetInt reads as 0, selects keys.
	/// </summary>
	private void initMessageBox(){
		MsgBoxBuyButton.SetActive(false);
		MsgBoxBuyText.SetActive(true);
		MsgBoxBuyText.GetComponent<Text>().text = "You must complete all previous chapters to unlock this chapter.";
		MsgBoxPurchaseCompleteText.SetActive(false);
		MsgBoxVideoBG.SetActive(false);
		MsgBoxVideoButton.SetActive(false);
		MsgBoxVideoText.SetActive(false);
		LeaderboardButton.SetActive(false);
		ShareButton.SetActive(false);
		LeaderboardButton.SetActive(false);
		SteamButton.SetActive(false);
		
		if(TALTADORGameData.IsTouchCapable){
			TouchToggleButton.interactable = true;
			KeysToggleButton.interactable  = true;
		}else{
			TouchToggleButton.interactable = false;
			KeysToggleButton.interactable  = true;
		}
		if(PlayerPrefs.GetInt("UseTouch") == 99){
			TouchToggleButton.isOn = true;
			KeysToggleButton.isOn  = false;
		}else{
			TouchToggleButton.isOn = false;
			KeysToggleButton.isOn  = true;
		}
	}

	
	

	public void OnSteamButtonClicked(){
		Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=412720378");
	}
	
	public void OnFacebookLogin(){
		TALTADORGameData.TotalCoins = TALTADORGameData.getTotalCoins();
		
		TALTADORFacebook.Instance.Login();
	}
	
	/// <summary>
	/// Back is ignored while layer 0 of the fade animator is in FadeAnim, so a screen fade cannot
	/// be interrupted. Chapters, credits, settings and leaderboard return to MainState; levels and
	/// the message box return to ChaptersState; any other state string does nothing.
	/// </summary>
	public void OnBackButtonClicked(){
		
		
		AnimatorStateInfo stateInfo = FadeScreenAnimator.GetCurrentAnimatorStateInfo(0);
		if(stateInfo.IsName("Base Layer.FadeAnim")){
			return;
		}
		// On the main screen back opens the exit confirmation, and pressing back again while it is
		// shown closes it.
		if(CurrentState == "MainState"){
			if(!EndGameMessageBox.activeSelf){
				
				EndGameMessageBox.SetActive(true);
				if(OnEndGameMessageBoxEvent!=null)OnEndGameMessageBoxEvent.Invoke();
			}else{
				OnCancelExitGameClicked();
			}
			
		}
		else if(CurrentState == "ChaptersState"){
			CurrentState = "MainState";
			if(BackToMainEvent!=null)BackToMainEvent.Invoke();
			lockMenu();
		}
		else if(CurrentState == "LevelsState"){
			CurrentState = "ChaptersState";
			// Each level panel is hidden only after 0.5 s rather than while BackToChaptersEvent
			// runs.
			foreach(Transform child in LevelsPanels.transform){
				DelayDeactivate(child.gameObject);				
			}
			if(BackToChaptersEvent!=null)BackToChaptersEvent.Invoke();
			// lockMenu turns off raycasts for 0.4 s so a second click cannot land while the panels
			// change.
			lockMenu();
		}
		else if(CurrentState == "CreditsState"){
			CurrentState = "MainState";
			if(BackFromCreditsEvent!=null)BackFromCreditsEvent.Invoke();
			lockMenu();
		}
		else if(CurrentState == "MessageBoxState"){
			CurrentState = "ChaptersState";
			if(BackFromMessageBoxEvent!=null)BackFromMessageBoxEvent.Invoke();
			lockMenu();
		}
		else if(CurrentState == "SettingsState"){
			CurrentState = "MainState";
			if(BackFromSettingsMenuEvent!=null)BackFromSettingsMenuEvent.Invoke();
			lockMenu();
		}else if(CurrentState == "LeaderboardState"){
			CurrentState = "MainState";
			if(BackFromLeaderboardEvent!=null)BackFromLeaderboardEvent.Invoke();
		}

	}

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Start ()
	{
		initMessageBox();
		// Multi-touch stays off in the menu; LoadLevel turns it back on before changing scene.
		Input.multiTouchEnabled = false;
		CurrentState = "MainState";

		m_CGroup = GetComponent<CanvasGroup>();
		MusicSlider.value = TALTADORDontDestroy.MusicVolume;
		SfxSlider.value = TALTADORDontDestroy.SfxVolume;
		// Coming back from a level, the chapter scroll starts on the last chapter and only its
		// level panel stays active; ChapterIndex is zero-based, so 0 keeps "PanelLevels_Chapter1".
		if(!TALTADORLoadScreen.IsFirstTime){
			ChaptersScrollSnap.StartingScreen = TALTADORLoadScreen.ChapterIndex;

			int index = 0;
			foreach(Transform child in LevelsPanels.transform){
				if(child.gameObject.name=="PanelLevels_Chapter"+(TALTADORLoadScreen.ChapterIndex+1)){
					child.gameObject.SetActive(true);
				}else{
					child.gameObject.SetActive(false);
				}
				index ++;
			}


			if(BackFromLevelEvent!=null)BackFromLevelEvent.Invoke();
		}
	}

	/// <summary>
	/// Only the "Unlock.AllLevelNoAds" product swaps the buy button for the completion text.
	/// </summary>
	void Instance_OnPurchaseCompletedEvent(string productName)
	{
		if(productName == "Unlock.AllLevelNoAds"){
			MsgBoxBuyButton.SetActive(false);
			MsgBoxPurchaseCompleteText.SetActive(true);
		}
	}

	public void SetVideoRequestSenderObject(GameObject obj){
		TALTADORUnityAds.Instance.SetSenderObject(obj);
	}

	/// <summary>
	/// UI events call this when a panel opens; the comparisons in OnBackButtonClicked and Update
	/// depend on these exact state strings.
	/// </summary>
	public void SetCurrentState(string state){
		CurrentState = state;
	}
	
	public void LoadLevel(string levelName){
		Input.multiTouchEnabled = true;
		Application.LoadLevel(levelName);
	}
	
	/// <summary>
	/// Started by name so the coroutine is referenced by its string.
	/// </summary>
	public void DelayDeactivate(GameObject obj){
		StartCoroutine("delayDeactivate",obj);
	}
	
	IEnumerator delayDeactivate(GameObject obj){
		yield return new WaitForSeconds(0.5f);
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Started by name so that StopCoroutine("delayActivate") in Update can cancel every pending
	/// activation.
	/// </summary>
	public void DelayActivate(GameObject obj){
		StartCoroutine("delayActivate",obj);
	}
	
	IEnumerator delayActivate(GameObject obj){
		yield return new WaitForSeconds(0.6f);
		obj.SetActive(true);
	}
	
	/// <summary>
	/// Both camera moves wait 0.5 s and set Camera.main to fixed points that differ only in x,
	/// 60.99794 here and 3.99794 for the first position.
	/// </summary>
	public void DelayCameraSecondPosition(){
		StartCoroutine("delayCameraRePosition", new Vector3(60.99794f, 1.479764f, -28.00297f));
	}
	
	public void DelayCameraFirstPosition(){
		StartCoroutine("delayCameraRePosition", new Vector3(3.99794f, 1.479764f, -28.00297f));
	}
	
	IEnumerator delayCameraRePosition(Vector3 newPosition){
		yield return new WaitForSeconds(0.5f);
		Camera.main.transform.position = newPosition;
	}
	
	public void ShowVideoAd(){
		
		TALTADORUnityAds.Instance.ShowVideoAd();
	}

	/// <summary>
	/// Uses the CanvasGroup found in Start. Each call starts its own timer, so with overlapping
	/// calls clicks return 0.4 s after the first one.
	/// </summary>
	void lockMenu(){
		m_CGroup.blocksRaycasts = false;
		StartCoroutine(delayedUnlock());
		
	}

	IEnumerator delayedUnlock(){
		yield return new WaitForSeconds(0.4f);
		m_CGroup.blocksRaycasts = true;
		
	}

	public void OnRateUsButtonClicked(){
		UniRate.Instance.RateIfNetworkAvailable();
	}
	
	public void OnLeaderboardClicked(){
		ENKGPS.Instance.ShowLeaderboard();
	}
	
	public void OnAchievementsClicked(){
		ENKGPS.Instance.ShowAchievements();
	}

	public void OnFacebookButtonClicked(){
		Application.OpenURL(linkAddress);
	}
	

	/// <summary>
	/// The live values are already in TALTADORDontDestroy through the slider callbacks; this only
	/// persists them.
	/// </summary>
	public void SaveChanges(){
		PlayerPrefs.SetFloat("MusicVolume",MusicSlider.value);
		PlayerPrefs.SetFloat("SfxVolume",SfxSlider.value);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Restores the values captured by HoldSettings; the sliders are left as they are until
	/// HoldSettings sets them again.
	/// </summary>
	public void RevertChanges(){
		TALTADORDontDestroy.MusicVolume = m_tempMusic;
		TALTADORDontDestroy.SfxVolume = m_tempSFX;
		SfxEffectAudioSource.volume = m_tempSFX;
	}
	
	/// <summary>
	/// Must run when settings open, before any slider change, or RevertChanges restores stale
	/// values, or 0 if it never ran.
	/// </summary>
	public void HoldSettings(){
		m_tempMusic = TALTADORDontDestroy.MusicVolume;
		m_tempSFX = TALTADORDontDestroy.SfxVolume;
		
		SfxSlider.value = m_tempSFX;
		MusicSlider.value = m_tempMusic;
	}
	
	public void OnMusicVolumeChanged(){
		TALTADORDontDestroy.MusicVolume = MusicSlider.value;
	}
	
	/// <summary>
	/// Plays the effect at the new volume on every change as audible feedback.
	/// </summary>
	public void OnSfxVolumeChanged(){
		TALTADORDontDestroy.SfxVolume = SfxSlider.value;
		SfxEffectAudioSource.volume = SfxSlider.value;
		SfxEffectAudioSource.Play();
	}
	
	public void OnExitGameClicked(){
		PlayerPrefs.Save();
		Application.Quit();
	}
	
	public void OnCancelExitGameClicked(){
		EndGameMessageBox.SetActive(false);
		if(BackFromEndGameMessageBoxEvent!=null)BackFromEndGameMessageBoxEvent.Invoke();
	}

	IEnumerator waitToAllowChapterScroll(){
		yield return new WaitForSeconds(0.3f);
		m_waitToAllow = false;
	}
	
	
	void Update ()
	{
		// Back via Escape or the GoBack action is skipped while
		// TALTADORInputManager.m_StartListening is set.
		if(Input.GetKeyDown(KeyCode.Escape)||TALTADORInputManager.m_PlayerActions.GoBack.WasPressed){
			if(!TALTADORInputManager.m_StartListening){
				OnBackButtonClicked();
			}

		}
		if(TALTADORGameData.IsTouchEnabled){
			if(CurrentState == "ChaptersState" || CurrentState == "LevelsState" ||CurrentState == "SettingsState"||CurrentState == "CreditsState"){
				// This runs every frame in these states, so the on-screen back button appears 0.6
				// s after the state is entered; any other state or keys mode stops pending
				// activations and hides it at once.
				DelayActivate(BackButtonObject);
			}else{
				StopCoroutine("delayActivate");
				BackButtonObject.SetActive(false);	
			}
		}else{
			StopCoroutine("delayActivate");
			BackButtonObject.SetActive(false);
		}
		
		
		
		// A left push (x < 0) goes to the next chapter and a right push to the previous one.
		// m_waitToAllow with the 0.3 s coroutine limits a held stick to one page per 0.3 s.
		if(TALTADORInputManager.m_PlayerActions.Move.IsPressed && TALTADORInputManager.m_PlayerActions.Move.LastValue.x < 0f && !m_waitToAllow){
			if(CurrentState == "ChaptersState"){
				m_waitToAllow = true;
				ChaptersScrollSnap.GoToNext();
				StartCoroutine("waitToAllowChapterScroll");
			}
		}
		else if(TALTADORInputManager.m_PlayerActions.Move.IsPressed){
			if(TALTADORInputManager.m_PlayerActions.Move.LastValue.x > 0f && !m_waitToAllow){
				if(CurrentState == "ChaptersState"){
					m_waitToAllow = true;
					ChaptersScrollSnap.GoToPrevious();
					StartCoroutine("waitToAllowChapterScroll");
				}
			}
		}
	

		
	}
	
	

}
