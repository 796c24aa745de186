/*
 * Once Activated, the rocket explodes on touching an Enemy, UFO or Door. It removes its rigidbody,
 * detaches and shows ExplosionEffect, and hides the engine effect and its renderer. A UFO hit
 * makes every ENKUFO within ExplosionRadius of ExplosionPivot explode on death and die. A Door hit
 * opens the door. ResetRocket docks the rocket back on ParentShip at DockingPosition, but an
 * activated rocket still on-screen waits until FixedUpdate sees it off-screen.
 */
using UnityEngine;

public class TALTADORRocket : MonoBehaviour {
	public GameObject EngineEffect;
	public GameObject ExplosionEffect;
	public GameObject ExplosionPivot;
	public float ExplosionRadius=3;
	public bool Activated;
	/// <summary>
	/// Must be set before reload runs, since reload reads its position.
	/// </summary>
	public GameObject DockingPosition{get;set;}
	public GameObject ParentShip;

	private bool waitToReload;
	
	
	void OnTriggerEnter(Collider other)
		{
		if(!Activated)
		{
			return;
		}
		
		if(other.gameObject.tag=="Enemy" || other.gameObject.tag=="UFO")
		{

			if(other.gameObject.tag=="UFO")
			{
			Collider[] colliders = Physics.OverlapSphere (ExplosionPivot.transform.position, ExplosionRadius);
			foreach (Collider c in colliders) {
			
				if(c.GetComponent<ENKUFO>()!=null)
					{
					    c.gameObject.GetComponent<ENKUFO>().UFOType=ENKUFO.UFOTypes.Explode_On_Death;
						c.gameObject.GetComponent<ENKUFO>().Die();
						}

				}
			}

			// An air-defense object is destroyed only through an exact BoxCollider; contact with
			// any other collider type on it returns without exploding.
			if(other.gameObject.GetComponent<TALTADORAirDefense>()!=null && other.GetType()==typeof(BoxCollider))
			{
				other.gameObject.GetComponent<TALTADORAirDefense>().Die();
				}
			else if (other.gameObject.GetComponent<TALTADORAirDefense>()!=null)
			{
					return;

				}


			Destroy (rigidbody);
			// Unparenting leaves the explosion at the impact point while the rocket itself is
			// later moved back to dock.
			ExplosionEffect.transform.parent=null;
			ExplosionEffect.SetActive(true);
			EngineEffect.SetActive(false);
			renderer.enabled =false;
			}
		else if(other.gameObject.tag=="Door")
		{
			other.gameObject.GetComponent<TALTADORDoor>().OpenDoor();
			Destroy (rigidbody);
			ExplosionEffect.transform.parent=null;
			ExplosionEffect.SetActive(true);
			EngineEffect.SetActive(false);
			renderer.enabled =false;
			}

		}
		
		public void ResetRocket()
	{

		if(Activated)
		{
		if(renderer.isVisible)
		   {
				waitToReload=true;
				return;
				}
		   }

		reload();
		}
	
	private void reload()
	{
		// Docking puts the explosion back under the rocket at ExplosionPivot and clears Activated,
		// so triggers are ignored until the rocket is activated again.
		Destroy (rigidbody);
		this.transform.parent=ParentShip.transform;
		this.transform.position = DockingPosition.transform.position;
		
		ExplosionEffect.transform.parent=this.transform;
		ExplosionEffect.transform.position=ExplosionPivot.transform.position;
		ExplosionEffect.SetActive(false);
		EngineEffect.SetActive(false);
		
		renderer.enabled=true;

		Activated=false;
		}
		// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		if(waitToReload)
		{
		if(!renderer.isVisible)
		   {
				waitToReload=false;
				reload();
				}
		}
	}
}
