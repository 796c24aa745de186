/*
 * An enemy that runs along x at speed 10 while visible and alive. Each doHit, whether from a sword
 * with its hit particles, from JumpHit, or from touching an "EnemyStatic" trigger, counts one hit.
 * Reaching HitsCount kills it: the collider is disabled, the death animation is triggered and the
 * rigidbody removed. After 1 s its non-particle renderers are hidden and smoke and the death sound
 * play if SmokeEffect is set; 1.2 s later the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class TALTADORRunAwayEnemy : MonoBehaviour {

	private int hits;
	private bool dead;
	public GameObject SmokeEffect;
	public GameObject HitEffect;
	public AudioSource DeathSoundSFX;
	public int HitsCount=1;
	
	private Renderer ren;
	// Use this for initialization
	void Start () {

		ren = GetComponentInChildren<Renderer>();

	
	}
	
	void FixedUpdate () {
		// Checking dead first stops setRunPhysics from touching the rigidbody that is destroyed on
		// death.
		if(ren.isVisible && !dead)
		   {
				setRunPhysics(10);
			}
		}



	public void JumpHit()
	{
		doHit(false);
		}


		public void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.tag=="EnemyStatic")
			{
			doHit(false);
				}
			
		}

		public void doHit(bool swordHit=false)
		{
		 	if(swordHit)
			{
				HitEffect.particleSystem.Play();
			}
			hits++;
			// With HitsCount 1 the first hit kills; with 3 the third does.
			if(hits>=HitsCount)
			{
			
			
			StartCoroutine("waitToSmokeEffect");
			dead=true;
            collider.enabled =false;
			GetComponentInChildren<Animator>().SetTrigger("DeathTrigger");
			Destroy(this.rigidbody);
				}
		}

void PlaySoundSFX(AudioSource audioSource,bool forcePlay=false)
{
		if(audioSource!=null)
		{
			audioSource.volume=TALTADORDontDestroy.SfxVolume;
			if(!audioSource.isPlaying && !forcePlay)
			{
				audioSource.Play();
			}
			else if (forcePlay)
			{
				audioSource.Play();
			}
		}
	}

		IEnumerator waitToSmokeEffect()
		{
			yield return new WaitForSeconds(1);
		
		if(SmokeEffect!=null)
		{
		Renderer[] rens = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rens)
		{
			// Renderers that carry a particle system stay enabled so the smoke remains visible.
			if(r.particleSystem==null)
			{
				r.enabled=false;
				}
			}


		SmokeEffect.particleSystem.Play();
		PlaySoundSFX(DeathSoundSFX);
		}
		// Destruction is scheduled even without a SmokeEffect, about 2.2 s after death in total.
		StartCoroutine("waitToDestroyObject");

		}
		IEnumerator waitToDestroyObject()
		{
			yield return new WaitForSeconds(1.2f);
			Destroy(gameObject);
		}
	/// <summary>
	/// Same impulse rule as the rolling ball: mass × (speed − vx) brings the x velocity to speed in
	/// one step.
	/// </summary>
	void setRunPhysics(float speed)
	{
		
		var velocity= rigidbody.velocity;
		float velChange = speed  - (velocity.x);
		float force = rigidbody.mass * velChange;
		rigidbody.AddForce(new Vector3(force,0,0),ForceMode.Impulse );
	
	}
}
