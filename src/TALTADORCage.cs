/*
 * Breakable cage that counts weapon hits made during an attack, plays a hit effect and knocks a
 * rigidbody for each, and breaks once the count drops below zero. Breaking frees the prisoner as a
 * physics body held to the z = 0 plane, hides the cage, fires m_OnExplode at once and
 * m_AfterExplode after Delay seconds, and reports an unlock keyed by CharacterName.
 */
using UnityEngine;
using System.Collections;

public class TALTADORCage : MonoBehaviour {

	public string CharacterName;
	public GameObject HitEffect;
	public GameObject ExplodeEffect;
	public GameObject RigidBodyObject;
	bool done = false;
	public GameObject Prisoner;

	public UnityEngine.Events.UnityEvent m_OnExplode;
	public UnityEngine.Events.UnityEvent m_AfterExplode;

	public float Force = 100;
	public float Radius = 10;
	public int Hits = 4;
	public float Delay = 2;

	// Use this for initialization
	void Start () {

	}
	
	void OnTriggerEnter(Collider other)
	{
		if(done) return;
		
		if( other.tag == "Weapon")
		{
			TALTADORPlayerWeapon weapon = other.GetComponent<TALTADORPlayerWeapon>();
			// Only hits during an attack count. A Weapon-tagged collider without
			// TALTADORPlayerWeapon throws here.
			if(weapon.Attacking)
			{
				Hits--;
				
				HitEffect.particleSystem.Play();
				
				RigidBodyObject.rigidbody.AddExplosionForce(Force,other.transform.position, Radius);
				
				// With Hits 4 the cage breaks on the fifth counted hit, as the count runs 3, 2, 1,
				// 0, then -1.
				if(Hits<0)
				{
					done = true;
					Explode();
				}
			}
		}
	}

	void Explode()
	{
		this.collider.enabled = false;
		ExplodeEffect.SetActive(true);

		// Unparenting before the renderer search below keeps the prisoner's own renderers out of
		// the cage's list, so they stay visible.
		Prisoner.transform.parent = null;
		var anim = Prisoner.GetComponentInChildren<Animator>();
		anim.SetBool("Grounded",true);
		
		var renderers = GetComponentsInChildren<Renderer>();
		var rigid = Prisoner.AddComponent<Rigidbody>();
		rigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		Prisoner.transform.rotation = new Quaternion();
		
		Prisoner.transform.position = new Vector3(Prisoner.transform.position.x,Prisoner.transform.position.y, 0);
		
		foreach (var r in renderers) {
			if(r.particleSystem == null)
				r.enabled = false;
		}

		if(m_OnExplode!=null)
		{
			m_OnExplode.Invoke();
		}

		StartCoroutine(delayedEvent());

		TALTADORInAppPurchase.FullFill("Unlock." + CharacterName);
		TALTADORSteamwork.Instance.SetAchievement("Unlock." + CharacterName);
	}

	IEnumerator delayedEvent()
	{
		yield return new WaitForSeconds(Delay);
		if(m_AfterExplode!=null)
		{
			m_AfterExplode.Invoke();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
