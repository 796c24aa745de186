using UnityEngine;

/// <summary>
/// Weapon trigger that damages enemies only while Attacking is true.
/// </summary>
public class TALTADORPlayerWeapon : MonoBehaviour
{
		public bool Attacking;
		public GameObject HitEffect;

		void OnTriggerEnter (Collider other)
		{
				if (other.gameObject.tag == "Enemy") {
						// Regular enemies take priority; the run-away check is made only when
						// TALTADOREnemy is absent.
						TALTADOREnemy enemy = other.gameObject.GetComponent<TALTADOREnemy> ();
						if (enemy != null) {
								if (Attacking) {
										enemy.setHit ();

										enemy.OnHit (other);
										if (HitEffect != null)
										 {
											HitEffect.GetComponent<ParticleSystem>().Play();
										}
								}
						} else if (other.gameObject.GetComponent<TALTADORRunAwayEnemy> () != null) {
								if (Attacking) {
										other.gameObject.GetComponent<TALTADORRunAwayEnemy> ().doHit (true);
								if (HitEffect != null)
								 {
									HitEffect.GetComponent<ParticleSystem>().Play();
								}
								}
						}
				}
		}

		void OnCollisionEnter (Collision other)
		{
		
		}
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
