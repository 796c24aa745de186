using UnityEngine;

/// <summary>
/// Marker component for the camera pivot; it holds no behaviour.
/// </summary>
public class TALTADORSpaceShipCameraPivot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
