/*
 * Boardable ship that stays kinematic until the player touches it, then carries the pilot, closes
 * its window, runs its engine and takes damage in stages. Machine-gun bullets are spawned in
 * pairs, and two docked rockets are fired one at a time, dropping for half a second before
 * igniting, until ReloadRockets docks them again. Die destroys the rigidbody, hides the ship and
 * pilot, calls the pilot's Die and shows DeathEffect; the dead flag then turns each weapon call
 * into a no-op.
 */
using UnityEngine;
using System.Collections;

public class TALTADORSpaceship : MonoBehaviour {
	public GameObject PlayerPivot;
	public GameObject LRocket;
	public GameObject RRocket;
	public GameObject EngineEffect;
	public GameObject SpaceshipWindow;
	public GameObject RBullet;
	public GameObject LBullet;
	public GameObject LBulletPivot;
	public GameObject RBulletPivot;
	public GameObject LRocketPivot;
	public GameObject RRocketPivot;
	public GameObject[] ObjectsToHide;
	public GameObject[] ObjectsToShow;
	public GameObject SmokeEffect;
	public GameObject FireWallEffect;
	public GameObject DeathEffect;
	public GameObject PlayerObject;

	public AudioSource MissileSFX;
	public AudioSource GunSFX;

	/// <summary>
	/// Set by StartShip; FixedUpdate then rotates SpaceshipWindow until isWindowClosed.
	/// </summary>
	private bool closeShipWindow=false;
	private bool isWindowClosed=false;
	/// <summary>
	/// Staged damage: the first hit shows smoke, the second the fire wall, the third calls Die.
	/// </summary>
	private int hitsCount = 0;
	private GameObject mPlayer;
	private int CurrentRocketsCount=2;
	private int nextRocket=0;
	private int bulletsCount=0;
	private bool dead=false;
	public bool Invincible=false;


	public void StartShip(){
		closeShipWindow = true;
		EngineEffect.SetActive (true);

	}

	void OnTriggerEnter(Collider other){

			// A ship wrecked before boarding has no body left to carry the player.
			if (other.gameObject.tag == "Player" && !dead) {
						other.gameObject.GetComponent<TALTADORSpaceShipController> ().enterSpaceship (this.gameObject);
						PlayerObject = mPlayer = other.gameObject;
						// Start makes the body kinematic, so the ship stays put until this
						// boarding.
						rigidbody.isKinematic = false;
						foreach (GameObject obj in ObjectsToHide) {
								obj.SetActive (false);
						}
			foreach (GameObject obj in ObjectsToShow) {
				obj.SetActive(true);
			}
				
				}
	}

	void OnCollisionEnter(Collision other){
	// Invincible skips all damage, including Door and boss contacts.
	if (Invincible)
			return;
			if (other.gameObject.tag == "UFO") {
					if (hitsCount == 0) {
							// The colliding UFO is set to Explode_On_Death and killed on the first
							// two rams; the third kills the ship instead and leaves the UFO alone.
							other.gameObject.GetComponent<ENKUFO> ().UFOType = ENKUFO.UFOTypes.Explode_On_Death;
							other.gameObject.GetComponent<ENKUFO> ().Die ();
							SmokeEffect.SetActive (true);
					} else if (hitsCount == 1) {
							other.gameObject.GetComponent<ENKUFO> ().UFOType = ENKUFO.UFOTypes.Explode_On_Death;
							other.gameObject.GetComponent<ENKUFO> ().Die ();
							FireWallEffect.SetActive (true);
					} else {
							Die ();
					}
					hitsCount++;
			} else if (other.gameObject.tag == "Enemy") {
					// Any Enemy whose parent carries TALTADORSpaceBoss kills the ship at once,
					// whatever hitsCount is.
					if (other.gameObject.transform.parent != null &&
			    other.gameObject.transform.parent.gameObject.GetComponent<TALTADORSpaceBoss> () != null) {
							Die ();
							return;
					}
					if (hitsCount == 0) {
							SmokeEffect.SetActive (true);
					} else if (hitsCount == 1) {
							FireWallEffect.SetActive (true);
					} else {
							Die ();
					}
					hitsCount++;
			} else if (other.gameObject.tag == "Door") {
					Die ();
			}
	}

	public void Die(){
		dead = true;
		
		// With the rigidbody gone, the controller's FixedUpdate and setRunPhysics return early,
		// ending all steering.
		Destroy (rigidbody);
		FireWallEffect.SetActive (false);
		SmokeEffect.SetActive (false);
		// mPlayer is set only on boarding; a ship wrecked before that has no pilot to kill.
		if (mPlayer != null) {
			mPlayer.GetComponent<TALTADORSpaceShipController> ().Die ();
		}
		Renderer [] shipRends = this.GetComponentsInChildren<Renderer> ();
		foreach (Renderer rend in shipRends) {
			rend.enabled=false;		
		}
		// Runs after the loop above, which switches off the ship's active renderers, including
		// DeathEffect's when it is a child, so the explosion can still show.
		Renderer [] effectRends = DeathEffect.GetComponentsInChildren<Renderer> ();
		foreach (Renderer rend in effectRends) {
			rend.enabled=true;		
		}
		DeathEffect.SetActive (true);
		EngineEffect.SetActive (false);
		if (mPlayer != null) {
			Renderer [] playerRends = mPlayer.GetComponentsInChildren<Renderer> ();
			foreach (Renderer rend in playerRends) {
				rend.enabled=false;		
			}
		}
	}
	void FixedUpdate () {
		if (!isWindowClosed && closeShipWindow)
						if (SpaceshipWindow.transform.rotation.eulerAngles.z < 359) {
								SpaceshipWindow.transform.Rotate (0, 0,1);
						}else
							isWindowClosed = true;
	}

	public void machineGunShoot(){
		if (dead)
						return;
		GameObject bullet = (GameObject)GameObject.Instantiate (LBullet, LBulletPivot.transform.position, new Quaternion ());
		bullet.SetActive (true);
		// This is an impulse, not a velocity: ship x velocity plus 100, e.g. a bullet of mass 1 at
		// rest gets 120 when the ship moves at 20. The dead check above matters because Die
		// removes the rigidbody read here.
		bullet.rigidbody.AddForce (new Vector3 (rigidbody.velocity.x+100f, 0f, 0f), ForceMode.Impulse);

		bullet = (GameObject)GameObject.Instantiate (RBullet, RBulletPivot.transform.position, new Quaternion ());
		bullet.SetActive (true);
		bullet.rigidbody.AddForce (new Vector3 (rigidbody.velocity.x+100f, 0f, 0f), ForceMode.Impulse);

		if (GunSFX != null) {
			GunSFX.volume = TALTADORDontDestroy.SfxVolume;
				GunSFX.Play ();
		}
		bulletsCount++;
	}
	IEnumerator LRocket_DelayStart(){
		yield return new WaitForSeconds (.5f);
		// After the half-second fall, gravity is turned off and the rocket is launched from rest
		// with a forward impulse of 100; nextRocket advances only if it still points at this
		// rocket.
		if (! dead)
					if (nextRocket == 0) {
								if (LRocket.rigidbody != null) {
										LRocket.rigidbody.useGravity = false;
										LRocket.rigidbody.velocity = new Vector3 ();
										LRocket.rigidbody.AddForce (new Vector3 (100f, 0f, 0f), ForceMode.Impulse);
										LRocket.GetComponent<TALTADORRocket> ().EngineEffect.SetActive (true);
								}
								nextRocket++;
						}
	}
	IEnumerator RRocket_DelayStart(){
		yield return new WaitForSeconds (.5f);
		if (! dead)
					if (nextRocket == 1) {
								if (RRocket.rigidbody != null) {
										RRocket.rigidbody.useGravity = false;
										RRocket.rigidbody.velocity = new Vector3 ();
										RRocket.GetComponent<TALTADORRocket> ().EngineEffect.SetActive (true);
								RRocket.rigidbody.AddForce (new Vector3 (100f, 0f, 0f), ForceMode.Impulse);
								}
								nextRocket++;
						}
	}
	public void ShootMissile () {
		if (dead)
						return;
				// nextRocket picks the next rocket: 0 left, 1 right, 2 none until ReloadRockets resets it;
				// the nextRocket++ in the delayed starts is what advances it.
				if (nextRocket == 0) {
			// A rigidbody still present means this rocket has not been reset yet, so a second
			// press during the half-second delay does nothing.
			if (LRocket.rigidbody != null)
				return;
						LRocket.GetComponent<TALTADORRocket> ().Activated = true;
						// The new rigidbody falls under default gravity, frozen in rotation and z,
						// and unparenting stops it following the ship; it starts at the ship's x
						// speed.
						LRocket.AddComponent<Rigidbody> ();
						LRocket.rigidbody.constraints = (RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionZ);
						LRocket.transform.parent = null;

			LRocket.rigidbody.velocity = new Vector3 (rigidbody.velocity.x, 0f, 0f);
						StartCoroutine ("LRocket_DelayStart");
						CurrentRocketsCount--;
								if (MissileSFX != null) {
			MissileSFX.volume = TALTADORDontDestroy.SfxVolume;
										MissileSFX.Play ();
								}
				} else if (nextRocket == 1) {
			if (RRocket.rigidbody != null)
				return;
						RRocket.GetComponent<TALTADORRocket> ().Activated = true;
						RRocket.AddComponent<Rigidbody> ();
						RRocket.rigidbody.constraints = (RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionZ);
						RRocket.transform.parent = null;
			RRocket.rigidbody.velocity = new Vector3 (rigidbody.velocity.x, 0f, 0f);
						StartCoroutine ("RRocket_DelayStart");
						CurrentRocketsCount--;
			if (MissileSFX != null) {
				MissileSFX.volume = TALTADORDontDestroy.SfxVolume;
				MissileSFX.Play ();
			}
						
				}
		}

	public void ReloadRockets(){
		if (dead)
						return;
		// Each rocket gets the ship and its own pivot as docking target before ResetRocket runs.
		RRocket.GetComponent<TALTADORRocket>().ParentShip = this.gameObject;
		LRocket.GetComponent<TALTADORRocket>().ParentShip = this.gameObject;
		RRocket.GetComponent<TALTADORRocket>().DockingPosition=RRocketPivot;
		LRocket.GetComponent<TALTADORRocket>().DockingPosition=LRocketPivot;
		RRocket.GetComponent<TALTADORRocket>().ResetRocket();
		LRocket.GetComponent<TALTADORRocket>().ResetRocket();
		// Rockets are docked again and nextRocket reset so both can be fired anew.
		nextRocket = 0;
		CurrentRocketsCount=2;
	}

	void Start () {
		rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
