/*
 * Pulls BubbleShip-tagged bodies in its trigger toward its center with an impulse every physics
 * step.
 */
using UnityEngine;

public class TALTADORSinkHoleGravity : MonoBehaviour {
	public float GravityStrength=-4f;
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerStay(Collider other){
		if (other.gameObject.tag == "BubbleShip") {
			float distance = Vector3.Distance(other.gameObject.transform.position,transform.position);
			// Negative strength turns the outward direction inward; at -4 and distance 2 the pull
			// is 4.
			float strength = 2* GravityStrength / distance;
			Vector3 direction = other.gameObject.transform.position - transform.position;
			direction.Normalize();
			other.gameObject.rigidbody.AddForce(direction*strength,ForceMode.Impulse);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
