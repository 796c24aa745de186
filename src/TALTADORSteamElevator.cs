using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Pushes the player upward while inside the trigger: a FirstPush on entry, then UpWardForce every
/// TimeBetweenPush ms.
/// </summary>
public class TALTADORSteamElevator : MonoBehaviour {

	Stopwatch timer = new Stopwatch();
	public float UpWardForce = 10;

	public int TimeBetweenPush = 200;

	public float FirstPush = 20;

	public float HorizontalForce;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.tag=="Player")
		{
			// The timer restarts on each entry, so the first push is not replaced at once.
			timer.Reset();
			timer.Start();

			pushUp(other.gameObject, FirstPush, HorizontalForce);
		}
	}

	void pushUp(GameObject player, float push, float horizontal)
	{
		// Clears vertical velocity so each push gives the same lift whether the player is falling
		// or rising.
		player.rigidbody.velocity = new Vector3(player.rigidbody.velocity.x, 0f, player.rigidbody.velocity.z);

		// dist is computed but does not affect the force.
		float dist = Vector3.Distance(player.transform.position, transform.position - new Vector3(0, GetComponent<BoxCollider>().size.y/2f));
		dist = dist*dist;
		player.rigidbody.AddForce(new Vector3(horizontal,push,0), ForceMode.Impulse);
	}

	void OnTriggerStay(Collider other){

		if(other.gameObject.tag=="Player" && timer.ElapsedMilliseconds > TimeBetweenPush)
		{
			pushUp(other.gameObject, UpWardForce, HorizontalForce);

			timer.Reset();
			timer.Start();
		}


	}
	// Update is called once per frame
	void Update () {
	
	}
}
