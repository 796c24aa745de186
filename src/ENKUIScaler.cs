/*
 * Focuses whichever child of Container a trigger collider is over: it scales that child toward
 * ScaleFactor and makes its buttons and toggles interactable, while every other child eases back
 * to scale 1. With DisableAllOnStart all children start non-interactive, so only the focused one
 * can be clicked. OnTriggerStay sets the focus in zoomInObject and OnTriggerExit clears it. In
 * Update, confirm input clicks the focused chapter button when mainMenu is in ChaptersState;
 * without mainMenu it drives character selection instead: confirm picks the focused character, up
 * selects its button and down selects GoButton.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

public class ENKUIScaler : MonoBehaviour {
	public Vector3 ScaleFactor;
	public GameObject Container;
	public bool EnableAnimator;
	public bool DisableAllOnStart;
	public ENKUIMainMenuController mainMenu;

	public GameObject CharacterSelectionObject;
	public GameObject CharacterInfoObject;
	public GameObject GoButton;

	private GameObject zoomInObject;
	// Use this for initialization
	void Start () {
		if(DisableAllOnStart){

			foreach(Transform child in Container.transform){
				UnityEngine.UI.Button[] btns = child.gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
				foreach(UnityEngine.UI.Button btn in btns){
					btn.interactable = false;
				}
				
				UnityEngine.UI.Toggle[] togs = child.gameObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
				foreach(UnityEngine.UI.Toggle tog in togs){
					tog.interactable = false;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Runs each physics step while overlapping and only for objects tagged "UIButton". With
	/// EnableAnimator the object must have an Animator, inactive ones included, and the first found
	/// is enabled.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(other.gameObject.tag == "UIButton" ){

			if(EnableAnimator){
				other.gameObject.GetComponentsInChildren<Animator>(true)[0].enabled = true;
			}
			UnityEngine.UI.Button[] btns = other.gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
			foreach(UnityEngine.UI.Button btn in btns){
				btn.interactable = true;
			}

			UnityEngine.UI.Toggle[] togs = other.gameObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
			foreach(UnityEngine.UI.Toggle tog in togs){
				tog.interactable = true;
			}

			zoomInObject = other.gameObject;
		}
	}

	/// <summary>
	/// Reverses OnTriggerStay: animator off, controls non-interactive, focus cleared.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "UIButton" ){
			if(EnableAnimator){
				other.gameObject.GetComponentsInChildren<Animator>(true)[0].enabled = false;
			}
			UnityEngine.UI.Button[] btns = other.gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
			foreach(UnityEngine.UI.Button btn in btns){
				btn.interactable = false;
			}
			
			UnityEngine.UI.Toggle[] togs = other.gameObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
			foreach(UnityEngine.UI.Toggle tog in togs){
				tog.interactable = false;
			}
			zoomInObject = null;
		}
	}

	void Update(){
		if(zoomInObject!=null){
			// A fixed fraction of 0.1 per frame gives an ease-out toward the target that
			// slows as it gets close.
			zoomInObject.transform.localScale = Vector3.Slerp(zoomInObject.transform.localScale, ScaleFactor,0.1f);
		}
		
		// Each unfocused child eases toward (1,1,1) the same way, so when the focus moves the old
		// item shrinks while the new one grows.
		foreach(Transform child in Container.transform){
			if(child.gameObject != zoomInObject){
				child.localScale = Vector3.Slerp(child.localScale, new Vector3(1,1,1),0.1f);
			}
		}
		if(mainMenu!=null){
			if(mainMenu.CurrentState == "ChaptersState"){
				
				// Confirm is the Jump action's press or the release of Submit.
				if(TALTADORInputManager.m_PlayerActions.Jump.WasPressed || Input.GetButtonUp("Submit")){
					if(zoomInObject!=null){
						ENKUIChapterButton btn  =  zoomInObject.GetComponentInChildren<ENKUIChapterButton>();
						if(btn!=null){
							btn.OnClick();
						}
					}
				}
			}
		}else{
			
			
			// Character input is handled only while the selection screen is shown and the info
			// panel is closed.
			if(CharacterSelectionObject != null && CharacterInfoObject != null){
				if(CharacterSelectionObject.activeSelf && !CharacterInfoObject.activeSelf){
					if(TALTADORInputManager.m_PlayerActions.Jump.WasPressed|| Input.GetButtonUp("Submit")){
						if(zoomInObject!=null){
							ENKUICharacterButton btn  =  zoomInObject.GetComponentInChildren<ENKUICharacterButton>();
							UnityEngine.UI.Toggle toggle = btn!=null ? btn.SelectionButton : null;
							// Both the character button and its SelectionButton toggle are
							// required; the toggle is set on between the selection-click and
							// selection-changed calls.
							if(btn!=null && toggle!=null){
								btn.OnCharacterSelectionClick();
								toggle.isOn = true;
								btn.OnCharacterSelectionChanged();
								btn.OnClick();
							}
						}
					}
					else if(TALTADORInputManager.m_PlayerActions.Move.IsPressed && TALTADORInputManager.m_PlayerActions.Move.Y>0.5f){
						// An upward push (Y > 0.5) hands UI selection to the focused character's
						// button.
						if(zoomInObject!=null){
							ENKUICharacterButton btn  =  zoomInObject.GetComponentInChildren<ENKUICharacterButton>();
							if(btn!=null){
								// Selection is cleared first because setting the already selected
								// object again does nothing.
								EventSystem.current.SetSelectedGameObject(null);
								EventSystem.current.SetSelectedGameObject(btn.gameObject);
							}
						}
					}
					else if(TALTADORInputManager.m_PlayerActions.Move.IsPressed && TALTADORInputManager.m_PlayerActions.Move.Y<-0.5f  && TALTADORInputManager.m_PlayerActions.Move.X<0.5f   && TALTADORInputManager.m_PlayerActions.Move.X > -0.5f ){
						// Reached only for a mostly downward push: Y < -0.5 with X between -0.5
						// and 0.5.
						EventSystem.current.SetSelectedGameObject(GoButton);
					}
				}
			}
		}
	}// update End



}
