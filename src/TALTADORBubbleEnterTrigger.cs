using UnityEngine;

/// <summary>
/// Holds the ship a BubbleEnter trigger hands to the player.
/// </summary>
public class TALTADORBubbleEnterTrigger : MonoBehaviour {
    public GameObject TargetShip;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
