using UnityEngine;

/// <summary>
/// All callbacks are empty, so this component has no behaviour.
/// </summary>
public class TALTADORAsteriod : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
