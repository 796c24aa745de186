using UnityEngine;
//Script that handles automatic camera and spaceship path adjustmenet depending on collisions, also handles differnet path redirections
public class TALTADORPathAdjustmentTrigger : MonoBehaviour {
	public GameObject NewPathToFollow;
	public GameObject PlayerObject;
	
	public GameObject PreviousPath;
	public float Speed=10;
	public string ExtraTag="None";
	/// <summary>
	/// Switches the camera target and ship pivot to NewPathToFollow. A PathPivot stops itself;
	/// ExtraTag stops PreviousPath instead.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="PathPivot")
		{

			other.gameObject.GetComponent<ENKITweenSpeedAdjust>().Stop();
			Camera.main.GetComponent<TALTADORCameraController>().Target=NewPathToFollow;
			PlayerObject.gameObject.GetComponent<TALTADORSpaceShipController>().CameraPivot=NewPathToFollow;
			NewPathToFollow.GetComponent<ENKITweenSpeedAdjust>().Play();
			}
		else if(other.gameObject.tag== ExtraTag)
		{
			
			PreviousPath.GetComponent<ENKITweenSpeedAdjust>().Stop();
			Camera.main.GetComponent<TALTADORCameraController>().Target=NewPathToFollow;
			PlayerObject.gameObject.GetComponent<TALTADORSpaceShipController>().CameraPivot=NewPathToFollow;
			NewPathToFollow.GetComponent<ENKITweenSpeedAdjust>().Play();
		}
		
	
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
