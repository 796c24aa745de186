/*
 * A cannon ball explodes on hitting anything not tagged Cannon: it hides, stops, turns off its
 * collider and shows both explosion effects, and a Player it hits loses an extra life if it has
 * one, otherwise dies.
 */
using UnityEngine;

public class TALTADORCannonBall : MonoBehaviour
{
	public GameObject ExplosionEffect;
	public GameObject ExplosionEffectGround;
	private bool exploded = false;
	
	// Use this for initialization
	void Start ()
	{
	}
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag !="Cannon")
		{
			renderer.enabled = false;
			collider.enabled = false;
			rigidbody.velocity = new Vector3();
			ExplosionEffect.SetActive(true);
			ExplosionEffectGround.SetActive(true);
			exploded = true;
			if(other.gameObject.tag =="Player")
			{
				if(other.gameObject.GetComponent<TALTADORCharacterController>().ExtraLife != null)
				{
					other.gameObject.GetComponent<TALTADORCharacterController>().loseExtraLife();
				}
				else
				{
				other.gameObject.GetComponent<TALTADORCharacterController>().Die();
				}
			}
		}
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if(exploded)
		{
			// After exploding, the ball is destroyed once both effects stop playing, or at once
			// when neither effect is set.
			if(ExplosionEffectGround != null && ExplosionEffect != null)
			{
				if(!ExplosionEffect.particleSystem.isPlaying && !ExplosionEffectGround.particleSystem.isPlaying)
				{
					Destroy(gameObject);
				}
			}
			else if(ExplosionEffectGround == null && ExplosionEffect ==null )
			{
				Destroy(gameObject);
			}
		}
		// A ball that has not exploded is removed as soon as no camera renders it.
		if(!renderer.isVisible &&!exploded)
		{
			Destroy(gameObject);
		}
		
		
	}

	void Update ()
	{
	}
}
