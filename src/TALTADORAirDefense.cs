/*
 * A turret starts firing when an object tagged Spaceship or ExtraTag enters its trigger, and stops
 * when that object leaves. While firing, FixedUpdate aims at Spaceship plus AimAccurcy, and shoot
 * launches a left and a right bullet each time the reload timer passes ReloadingTime. Collisions
 * with Weapon-tagged objects wear down HitCounts until Die hides the turret and plays the
 * explosion. Once that particle system is no longer alive, the whole parent object is destroyed.
 */
using UnityEngine;

public class TALTADORAirDefense : MonoBehaviour {

	public GameObject Spaceship;
	public GameObject RBullet;
	public GameObject LBullet;
	public GameObject LBulletPivot;
	public GameObject RBulletPivot;
	public GameObject ExplosionEffect;
	public float BulletSpeed = 100;
	public Vector3 AimAccurcy = new Vector3(50, 0, 0);
	public int ReloadingTimeMS = 500;
	public float ReloadingTime = 1.5f;
	bool startShooting;
	public int HitCounts = 5;
	bool dead;
	public GameObject HitEffect;
	public AudioSource ShootingSFX;
	public AudioSource ExplodeSFX;
	public bool DieEvenNotVisible;
	Animator anim;
	public string ExtraTag = "None";
	float reloadTimer;
	// Use this for initialization
	void Start ()
	{
		anim = transform.parent.GetComponent<Animator>();
	}

	public void Die()
	{
		// When the turret is hidden and DieEvenNotVisible is off, nothing changes and dead stays
		// false, so each later hit calls Die again.
		if(!renderer.isVisible && !DieEvenNotVisible)
			return ;
		ExplosionEffect.SetActive(true);
		if(ExplodeSFX != null)
		{
			ExplodeSFX.volume = TALTADORDontDestroy.SfxVolume;
			ExplodeSFX.Play();
		}

		Collider[] Colliders = GetComponents<Collider>();
		foreach(Collider item in Colliders)
			item.enabled = false;

		Renderer[] Renders = transform.parent.GetComponentsInChildren<Renderer>();
		foreach(Renderer item in Renders)
		{
			// The explosion's own renderer stays on so it remains visible.
			if(item.gameObject != ExplosionEffect.gameObject)
				item.enabled = false;
		}
		dead = true;
	}

	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Weapon")
		{
			// This is checked before the decrement: with HitCounts 5, hits one to five spawn hit
			// effects and the sixth hit calls Die.
			if(HitCounts <= 0)
				Die();
			else
			{
				var CloneHit = (GameObject)Instantiate(HitEffect, other.contacts[0].point, new Quaternion());
				CloneHit.SetActive(true);
			}
			HitCounts--;	
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Spaceship" || other.gameObject.tag == ExtraTag)
		{
			startShooting = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Spaceship" || other.gameObject.tag == ExtraTag)
		{
			startShooting = false;
		}
	}

	void FixedUpdate ()
	{
		if(dead)
		{
			if(!ExplosionEffect.particleSystem.IsAlive())
				Destroy(transform.parent.gameObject);
			return ;
		}
		if(startShooting)
		{
			transform.LookAt(Spaceship.transform.position + AimAccurcy);
			Quaternion tAngle;
			tAngle = new Quaternion();
			// Rebuilds the LookAt rotation: the yaw plus 90 degrees becomes the y angle and the
			// pitch becomes z, with x zeroed.
			tAngle.eulerAngles = new Vector3(0, transform.rotation.eulerAngles.y + 90, transform.rotation.eulerAngles.x);
			transform.rotation = tAngle;
			shoot();
		}
		else
		{
			if(anim != null)
				anim.SetBool("Fire", false);
		}
	}
	
	void shoot()
	{
		// Time only accumulates while shooting; firing needs strictly more than ReloadingTime, and
		// then the timer restarts at zero.
		reloadTimer += Time.deltaTime;
		if(reloadTimer > ReloadingTime)
		{
			if(anim != null)
				anim.SetBool("Fire", true);
			var leftBullet = (GameObject)Instantiate(LBullet, LBulletPivot.transform.position, new Quaternion());
			
			leftBullet.transform.LookAt(Spaceship.transform.position + AimAccurcy);
			leftBullet.SetActive(true);
			leftBullet.rigidbody.AddForce(BulletSpeed * leftBullet.transform.forward, ForceMode.VelocityChange);

			var rightBullet = (GameObject)Instantiate(RBullet, RBulletPivot.transform.position, new Quaternion());
			rightBullet.transform.LookAt(Spaceship.transform.position + AimAccurcy);
			rightBullet.SetActive(true);
			rightBullet.rigidbody.AddForce(BulletSpeed * rightBullet.transform.forward, ForceMode.VelocityChange);
			
			if(ShootingSFX != null)
			{
				ShootingSFX.volume = TALTADORDontDestroy.SfxVolume;
				ShootingSFX.Play();
			}
			reloadTimer = 0;


		}
		else
		{
			if(anim != null)
				anim.SetBool("Fire", false);
		}
	}
}
