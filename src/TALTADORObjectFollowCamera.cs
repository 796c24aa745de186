using UnityEngine;

/// <summary>
/// Copies the camera position every physics step, without rotation.
/// </summary>
public class TALTADORObjectFollowCamera : MonoBehaviour {


	public Camera TargetToFollow;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if(TargetToFollow!=null)
		{
		gameObject.transform.position=TargetToFollow.transform.position;

			}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
