/*
 * Sets the main camera's distance and alignment when the player, bubble ship or spaceship enters
 * this trigger. It can also start turning the camera toward NewRotation on every physics step, and
 * that turning is never stopped.
 */
using UnityEngine;

public class TALTADORCameraAdjustmentTrigger : MonoBehaviour {

    public float CameraDistance;
    public float VerticalAlignment;
    public float HorizontalAlignment;
    public bool ChangeRotation=false;
    public float LerpSpeed = 0.05f;
    public Vector3 NewRotation = new Vector3();

    private bool startChanging = false;
    private Quaternion newQuat;

    public bool PlayOnce = false;
    private bool firstTime;


	// Use this for initialization
	void Start () {
	
	}


    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "BubbleShip" || other.gameObject.tag=="Spaceship") {
            if (PlayOnce && firstTime)
                return;
            // firstTime records that an entry has happened. With PlayOnce set, every later entry
            // is ignored.
            firstTime = true;
            Camera.main.GetComponent<TALTADORCameraController>().Distance = CameraDistance;
            Camera.main.GetComponent<TALTADORCameraController>().HorizontalAlignment = HorizontalAlignment;
            Camera.main.GetComponent<TALTADORCameraController>().VerticalAlignment = VerticalAlignment;
            if (ChangeRotation) {
                startChanging = true;
                // NewRotation is read as Euler angles in degrees.
                newQuat.eulerAngles = NewRotation;
            }
        }

    }

    void FixedUpdate() {
        if (startChanging) {
            // Each step covers LerpSpeed of the remaining rotation, so 0.05 closes 5% of the gap
            // per step and the camera approaches the target without a fixed end.
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, newQuat, LerpSpeed);

        }
    }
}
