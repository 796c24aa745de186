using UnityEngine;

//This script adjusts the camera distance (zoom) when Enki moves through it
public class TALTADORCameraZoomTrigger : MonoBehaviour
{
	public float NewZoom = 1; //Enkis's target zoom distance for this trigger
	
	// Use this for initialization
	void Start ()
	{
		//We check the screen height and adjust the camera distance accordingly
		float heightScale = Mathf.Min(900, Screen.height);
		// Same scaling as the camera controller: height capped at 900 over 800, and Max keeps the
		// zoom from going below the set value, e.g. 1 at 900 px becomes 1.125.
		heightScale = (heightScale / 800.0f);
		
		float scaledZoom = this.NewZoom * heightScale;
		NewZoom = Mathf.Max(NewZoom, scaledZoom);
	}	
	
	void OnTriggerEnter(Collider other)
	{
		//If the collider is Enki, we trigger zoom in/zoom out
		if (other.tag == "Player") {
			// This replaces the camera distance outright and assumes the main camera carries an
			// TALTADORCameraController.
			Camera.main.GetComponent<TALTADORCameraController>().Distance = NewZoom;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
