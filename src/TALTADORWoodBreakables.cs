/*
 * Breaks a wooden object once, when an Enemy-tagged collider enters its trigger. Colliders
 * carrying the 3D-enemy, enemy-weapon or enemy components are ignored. On breaking, it hides and
 * disables its own non-Breakable renderers and colliders, activates the loose pieces and pushes
 * them outward.
 */
using UnityEngine;

public class TALTADORWoodBreakables : MonoBehaviour {
	public GameObject BreakableParts;
	private bool exploded;

	public float ExplosionForce=1500;
	public float ExplosionRadius=10;

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter(Collider other){
		if(exploded)return;
		if(other.gameObject.tag=="Enemy"){
			if(other.gameObject.GetComponent<TALTADOR3DEnemyController>()!=null
			   || other.gameObject.GetComponent<TALTADOREnemyWeapon>()!=null
			   || other.gameObject.GetComponent<TALTADOREnemy>()!=null
			   )return;

			exploded=true;
			
			Renderer[] allChildRenderers = GetComponentsInChildren<Renderer>();
			foreach(Renderer r in allChildRenderers){
				if(r.gameObject.tag!="Breakable"){
					r.enabled=false;
				}
			}

			// The search covers active objects only, so pieces under a still-inactive
			// BreakableParts are not disabled here.
			Collider[] allChildColliders = GetComponentsInChildren<Collider>();
			foreach(Collider c in allChildColliders){
				if(c.gameObject.tag!="Breakable"){
					c.enabled=false;
				}
			}

			BreakableParts.SetActive(true);

			Rigidbody[] allChildRigidBodies= BreakableParts.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody rb in allChildRigidBodies){
				// The pushing force weakens with distance from this object's position, out to
				// ExplosionRadius.
				rb.AddExplosionForce(ExplosionForce, transform.position,ExplosionRadius);
			}

		}
	}
		private void Update(){
	}
}
