/*
 * Boss ship that slides along x to track the player once the player enters its trigger, counts
 * cannon-ball hits and dies at HitsLimit. On death it shows DeathEffect, plays its sound if an
 * AudioSource is attached, disables its child TALTADORCannon components and fires
 * m_OnDestroyedEvent twelve seconds later. After death it keeps moving, turning toward the player
 * and drifting at a slower rate.
 */
using UnityEngine;
using System.Collections;

public class TALTADORShipBoss : MonoBehaviour {
	public GameObject PlayerObject;
	public float Speed=0.01f;
	public bool startChasing=false;
	public GameObject FireEffect;
	public int HitsLimit = 30;
	public GameObject DeathEffect;
	bool died=false;
	int hitsCount = 0;

	TALTADORLevelCompleteTrigger levelCompleteTrigger;
	// Use this for initialization
	void Start () {
		levelCompleteTrigger = GameObject.FindObjectOfType<TALTADORLevelCompleteTrigger> ();
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag=="Player"){
			startChasing=true;
		}
	}

	void OnCollisionEnter(Collision other){
		if (other.collider.gameObject.tag=="CannonBall"){
			hitsCount++;
			if (hitsCount == HitsLimit){
				Die ();
			}
			// Every fifth hit leaves a fire effect at the contact point, parented so it travels
			// with the boss; with HitsLimit 30 the thirtieth hit both kills it and adds one.
			if (hitsCount%5==0){
				GameObject FireObj = (GameObject) GameObject.Instantiate(FireEffect,other.contacts[0].point,new Quaternion());
				FireObj.transform.parent = transform;
				FireObj.SetActive(true);
			}
		}
	}
	public UnityEngine.Events.UnityEvent m_OnDestroyedEvent;
	IEnumerator delayLevelEnd(){
		yield return new WaitForSeconds (12.0f);
		if (m_OnDestroyedEvent != null)
			m_OnDestroyedEvent.Invoke();
	}

	void Die(){
		died = true;
		DeathEffect.SetActive (true);
		if (audio!=null){
			audio.volume = TALTADORDontDestroy.SfxVolume;
			audio.Play ();
		}
		TALTADORCannon [] cannons = this.GetComponentsInChildren<TALTADORCannon> ();
		foreach (TALTADORCannon cannon in cannons) {
			cannon.enabled = false;
				}
		StartCoroutine ("delayLevelEnd");
		}


	void FixedUpdate () {
		if (startChasing && ! died) {
			Vector3 targetPos = new Vector3 (PlayerObject.transform.position.x, transform.position.y, transform.position.z);
			// Lerp by Speed each physics step closes that fraction of the x gap, e.g. 1% of it at
			// 0.01.
			transform.position = Vector3.Lerp (transform.position, targetPos, Speed);
		}else if (died){
			Vector3 targetPos = new Vector3 (PlayerObject.transform.position.x, transform.position.y, PlayerObject.transform.position.z);
			Quaternion rot = Quaternion.LookRotation (targetPos - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation,rot,Speed/2);
			transform.position = Vector3.Lerp (transform.position, PlayerObject.transform.position, Speed/10);
		}
	}
	void Update () {
	}
}
