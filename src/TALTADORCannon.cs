/*
 * Aims at PlayerObject and fires CannonBall copies from CannonBallPivot while the player stays
 * inside this trigger; entering and leaving it set and clear startShooting, and each physics step
 * with the flag set re-aims and calls shoot.
 */
using UnityEngine;

public class TALTADORCannon : MonoBehaviour
{
	public GameObject PlayerObject;
	public GameObject CannonBall;
	public GameObject CannonBallPivot;
	
	public float CannonBallSpeed = 100f;
	public Vector3 AimAccurcy = new Vector3(50f,0f,0f);
	public float ReloadingTime = 1f;
	public int HitCounts = 5;
	
	public Vector3 CorrectionAngles = new Vector3();
	
	private bool startShooting = false;
	private bool dead = false;
	private float reloadTimer = 0;
	
	
	// Use this for initialization
	void Start ()
	{
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag =="Player")
		{
			startShooting =true;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag =="Player")
		{
			startShooting =false;
		}
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if(startShooting)
		{
			// The aim point is the player plus AimAccurcy, so the default (50,0,0) points 50 units
			// along world x from the player; CorrectionAngles is then added to the resulting Euler
			// angles.
			transform.LookAt(PlayerObject.transform.position + AimAccurcy);
			Quaternion target;
			target = new Quaternion();
			target.eulerAngles = transform.rotation.eulerAngles + CorrectionAngles;
			transform.rotation = target;
			shoot ();
		}
	}
	
	private void shoot()
	{
		// The timer keeps its count when the player leaves and resets only after a shot, so with
		// ReloadingTime 1 a shot comes once the summed steps pass 1 s.
		reloadTimer += Time.deltaTime;
		if(reloadTimer >ReloadingTime)
		{
			GameObject ball = (GameObject)Instantiate(CannonBall,CannonBallPivot.transform.position,new Quaternion());
			ball.transform.LookAt(PlayerObject.transform.position+ AimAccurcy);
			ball.SetActive(true);
			ball.rigidbody.AddForce(CannonBallSpeed*ball.transform.forward, ForceMode.Impulse);
			
			if(audio != null)
			{
				audio.volume = TALTADORDontDestroy.SfxVolume;
				audio.Play();
			}

			reloadTimer = 0;
		}
	}
	
}
