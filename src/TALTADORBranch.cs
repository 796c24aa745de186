using UnityEngine;

public class TALTADORBranch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// The branch stops colliding after hitting anything but the player, so it stays solid only
    /// toward the player.
    /// </summary>
    void OnCollisionEnter(Collision other) {
        if (other.gameObject.tag != "Player") {
            collider.enabled = false;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
