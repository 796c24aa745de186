using UnityEngine;

public class TALTADORBranchTrigger : MonoBehaviour {

    public GameObject Dog;
    public GameObject Branch;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Only the Dog tag reacts: the dog gets told to stop and the branch starts falling under
    /// gravity.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Dog") {
            Dog.SendMessage("Stop");
            Branch.rigidbody.useGravity = true;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
