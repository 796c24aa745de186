using UnityEngine;

/// <summary>
/// Holds no behaviour; it attaches with no effect.
/// </summary>
public class TALTADORPlatformMotion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
