/*
 * Each physics step, every rigidbody whose collider lies within the SphereCollider's radius of
 * this position is pushed outward with a random strength between MinWindForce and MaxWindForce.
 */
using UnityEngine;

public class TALTADORWind : MonoBehaviour {

	public float MinWindForce;
	public float MaxWindForce;

	private SphereCollider sphere;

	// Use this for initialization
	void Start () {
		sphere = GetComponent<SphereCollider>();
	}
	
	void checkObjects(){
		Collider[] cols = Physics.OverlapSphere(transform.position, this.sphere.radius);
		foreach(Collider c in cols)
		{
			if(c.rigidbody!=null)
				c.rigidbody.AddExplosionForce(Random.RandomRange(MinWindForce,MaxWindForce),transform.position, this.sphere.radius);
			
		}
	}

	void FixedUpdate()
	{
		checkObjects();
	}
}
