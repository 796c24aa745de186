using UnityEngine;

public class TALTADORCartExit : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Cart") {
			if(other.gameObject.transform.parent != null
			   && other.gameObject.transform.parent.gameObject.GetComponent<TALTADORCartController>() != null) {
				// The cart collider is a child of the object holding TALTADORCartController, so the
				// parent gets the same release that TALTADORCartController does on a CartExit
				// collision.
				other.gameObject.transform.parent.gameObject.GetComponent<TALTADORCartController>().trackKills = false;
				TALTADORGameData.MainCharacterController.TrackKills = false;
				other.gameObject.transform.parent.gameObject.GetComponent<TALTADORCartController>().ReleasePlayer();
				other.gameObject.transform.parent.gameObject.GetComponent<TALTADORCartController>().enabled = false;
			}
		}	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
