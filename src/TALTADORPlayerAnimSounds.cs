using UnityEngine;

/// <summary>
/// Animation-event target that plays a run step unless the player is dead.
/// </summary>
public class TALTADORPlayerAnimSounds : MonoBehaviour {

	private TALTADORCharacterController ctrl;
	// Use this for initialization
	void Start () {
	
		// Takes the first character controller found in the scene.
		ctrl= FindObjectOfType<TALTADORCharacterController>();

	}

	public void playStepSound()
	{
		if(ctrl!=null && ctrl.playerSoundFX!=null && !ctrl.Death)
		{
		ctrl.playerSoundFX.playRunSFX();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
