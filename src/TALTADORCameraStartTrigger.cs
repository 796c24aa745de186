/*
 * When an object tagged Player enters this trigger, the view switches from OldCamera to
 * TargetCamera.
 */
using UnityEngine;

public class TALTADORCameraStartTrigger : MonoBehaviour
{
	public Camera OldCamera; 
	public Camera TargetCamera; 
	private TALTADORCharacterController controller;
	
	// Use this for initialization
	void Start ()
	{
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			controller = other.gameObject.GetComponent<TALTADORCharacterController>();

			// TargetCamera takes OldCamera's position before the switch, so the new view starts
			// where the old one was.
			TargetCamera.transform.position = OldCamera.transform.position;

			OldCamera.enabled = false;
			TargetCamera.enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	
	}
}
