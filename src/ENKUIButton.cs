/*
 * Turns a 3D object into a menu button. Each physics step, FixedUpdate raycasts from the mouse.
 * When the hit collider is this object, the button either loads a level through the LoadScreen
 * scene or runs the one role picked by its boolean flags (credits, settings, sound, web link,
 * back). The target level reaches the load screen through static fields on TALTADORLoadScreen,
 * which are set just before the scene switch. A BringToFront button, once clicked, moves toward
 * the origin every step and loads after 1.5 seconds. Player-activated buttons skip the mouse path
 * and instead register with the joystick button while the player is inside their trigger.
 */
using System.Collections;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
public class ENKUIButton : MonoBehaviour {
	/// <summary>
	/// Set after a press that hit a collider, so one press fires a button only once. It is cleared
	/// when the mouse button is released.
	/// </summary>
	private bool mouseDown;
	public bool BringToFront;
	public bool LoadLevelTemp;
	public string LevelName = string.Empty;
	public bool PlayerActivationButton;
	public GameObject JoystickButton;
	private bool clicked;
	private bool done;
	private bool isButtonActive;	
	public bool IsBossLevel;
	public int LevelIndex;

	//settings button stuff
	public bool InfoButton;
	public bool HideInfo;
	public GameObject CreditsImg;
	public bool IsSettingsButton;
	public GameObject[] HideList;
	public GameObject SoundOn;
	public GameObject SoundOff;
	public bool IsSoundOnButton;
	public bool IsSoundOffButton;
	public bool IsWebLinkButton;
	public bool IsPurchaseButton;
	public string linkAddress=string.Empty;
	public bool IsBackButton;

	/// <summary>
	/// The delay gives the move-to-front motion time to play. Only LevelName is set here; the other
	/// load-screen fields keep their earlier values.
	/// </summary>
	private IEnumerator waitToLaunch(){
		yield return new WaitForSeconds(1.5f);
		TALTADORLoadScreen.LevelName = LevelName;
		Application.LoadLevel("LoadScreen");
		TALTADORLoadScreen.IsWinningScreen=false;
	}

	bool firstInit=true;
	public void LoadLevel(){
		// One-shot per instance: every call after the first returns at once, so the load is issued
		// a single time.
		if(done)return;
		done=true;

		TALTADORLoadScreen.PreviousLevelsMenu=Application.loadedLevelName;
		TALTADORLoadScreen.LevelName = LevelName;
		TALTADORLoadScreen.IsBossLevel = IsBossLevel;
		TALTADORLoadScreen.CurrentLevelIndex = LevelIndex;

		Application.LoadLevel("LoadScreen");
		TALTADORLoadScreen.IsWinningScreen=false;
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){
			if(JoystickButton!=null){
				// Hands this button to the joystick button while the player stands in the trigger;
				// leaving the trigger clears it again.
				JoystickButton.GetComponent<TALTADORJoystickButton>().CurrentUIButton = this;
				isButtonActive = true;
			}
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Player"){
			if(JoystickButton!=null){
				JoystickButton.GetComponent<TALTADORJoystickButton>().CurrentUIButton = null;
				isButtonActive=false;
			}
		}
	}

	void Start(){
		if(IsPurchaseButton){
		}
		if(IsBackButton){
			gameObject.SetActive(false);
		}
	}

	private void BringButtonToFront(){

		// First call only: detach from the parent, remove orbit components that would keep moving
		// the button, and start the delayed load.
		if(firstInit){
			gameObject.transform.parent = null;

				TALTADOROrbitor[] orbitors = gameObject.GetComponents<TALTADOROrbitor>();
				foreach(TALTADOROrbitor orbitor in orbitors){
					Destroy(orbitor);
				}
			firstInit=false;

			StartCoroutine("waitToLaunch");
		}

		// Runs on every step after the click, moving the button a tenth of the way toward the
		// origin each time.
		gameObject.transform.LookAt(new Vector3(0,0,1));
		gameObject.transform.position = Vector3.Slerp(transform.position, new Vector3(0,0,0), 0.1f);
	}

	void hideInfo(){
		CreditsImg.SetActive(false);
		// Re-enables the renderer that the HideInfo path turned off, so the credits are visible
		// the next time they are shown.
		CreditsImg.renderer.enabled = true;
		foreach(GameObject ob in HideList){
			ob.SetActive(true);
		}
	}
	IEnumerator delayShow(){
		yield return new WaitForSeconds(0.5f);
		hideInfo();
	}
	private void FixedUpdate () {
		if(PlayerActivationButton){
			return;
		}

		int touchCount=0;
		Ray ray = new Ray();

		if(Input.GetMouseButton(0)){
			touchCount = 1;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}

		// If the press hits no collider, mouseDown stays false. The raycast then repeats while the
		// button is held, so dragging onto a button still fires it.
		if(touchCount > 0 && !mouseDown){	
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)){
				GameObject g = hit.collider.gameObject;
				if(g == gameObject ){
					// A button with none of the role flags is a plain level button.
					if(!BringToFront && !InfoButton && !HideInfo && !IsSettingsButton && !IsSoundOffButton && !IsSoundOnButton && !IsWebLinkButton && !IsPurchaseButton && !IsBackButton){
						TALTADORLoadScreen.PreviousLevelsMenu=Application.loadedLevelName;
						TALTADORLoadScreen.LevelName = LevelName;
						Application.LoadLevel("LoadScreen");
					}else{
						//on the menu
						//INFO BUTTON
						if(InfoButton){
							if(CreditsImg.activeSelf){
								hideInfo();
							}else{
								CreditsImg.SetActive(true);
								foreach(GameObject o in HideList){
									o.SetActive(false);
								}
							}
						}else if(HideInfo){

							//Start delay
							CreditsImg.renderer.enabled = false;
							StartCoroutine("delayShow");

						}else if(IsSettingsButton){
							// Toggles the sound pair. If either is shown, both are hidden;
							// otherwise the one matching the saved setting is shown. A missing key
							// reads 0, which shows SoundOff.
							if(SoundOn.activeSelf || SoundOff.activeSelf){
								SoundOn.SetActive(false);
								SoundOff.SetActive(false);
							}else{
								if(PlayerPrefs.GetInt ("SoundOn")==1){
									SoundOn.SetActive(true);
									SoundOff.SetActive(false);
								}else{
								
									SoundOff.SetActive(true);
									SoundOn.SetActive(false);
								}
							}
						}else if(IsSoundOffButton){

							// The off button switches sound on, stores 1 and shows the on button
							// in its place; the on button below does the reverse.
							PlayerPrefs.SetInt("SoundOn", 1);
							AudioListener.pause=false;
							SoundOn.SetActive(true);
							SoundOff.SetActive(false);
							PlayerPrefs.Save();
							
						}else if(IsSoundOnButton){
							PlayerPrefs.SetInt("SoundOn", 0);
							AudioListener.pause=true;
							SoundOn.SetActive(false);
							SoundOff.SetActive(true);
							PlayerPrefs.Save();
						}else if(IsWebLinkButton){
							Application.OpenURL(linkAddress);
						}else if(IsPurchaseButton){
						}else if(IsBackButton){
							ENKUIContextMenu.OnBackButton();
						}
						
						// Only role buttons set clicked. With BringToFront set, it makes
						// BringButtonToFront run on every later step.
						clicked=true;
					}
				}else{

				}
				mouseDown = true;
			}
		}else if(touchCount==0){
			mouseDown = false;
		}
		
		if(clicked && BringToFront){
			BringButtonToFront();
		}
	}
}
