/*
 * Boss that takes a set number of Weapon hits, showing a hit effect for each, then explodes:
 * colliders, renderer and engine effects go off, its child TALTADORAirDefense components die, and
 * the level completes five seconds later through the TALTADORLevelCompleteTrigger found in Start.
 */
using UnityEngine;
using System.Collections;

public class TALTADORSpaceBoss : MonoBehaviour {
	public GameObject HitEffect;
	public int HitCounts = 500;
	public GameObject ExplosionEffect;
	public GameObject[] UFOGenerator;
	public GameObject[] EnginesEffects;
	public AudioSource ExplodeSFX;
	
	TALTADORLevelCompleteTrigger levelCompleteTrigger;

	bool dead=false;

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Weapon"){
			// HitCounts is tested before the decrement, so with 500 the first 500 hits show
			// effects and the 501st calls Die.
			if (HitCounts<=0){
				Die ();
			}else{
				GameObject Hitobj = (GameObject) GameObject.Instantiate(HitEffect,other.contacts[0].point,new Quaternion());
				Hitobj.SetActive(true);
			}
			HitCounts--;
		}
	}

	IEnumerator delayLevelEnd(){
		yield return new WaitForSeconds (5.0f);
		levelCompleteTrigger.LevelComplete ();
	}

	public void Die(){
		GetComponent<Animator> ().enabled = false;
		// Off screen, only the Animator is stopped and the boss stays up.
		if (! renderer.isVisible)
						return;
		if (ExplodeSFX != null) {
						ExplodeSFX.volume = TALTADORDontDestroy.SfxVolume;
						ExplodeSFX.Play ();
				}
		ExplosionEffect.SetActive(true);
		foreach (Collider col in this.GetComponents<Collider>()) {
						col.enabled=false;
				}
		renderer.enabled=false;
		TALTADORAirDefense [] airDefenses = this.GetComponentsInChildren<TALTADORAirDefense>();
		foreach (TALTADORAirDefense airDefense in airDefenses) {
			airDefense.Die();
				}
		foreach (GameObject obj in EnginesEffects) {
			obj.SetActive(false);
				}
		dead = true;
		StartCoroutine ("delayLevelEnd");

	}

	void Start () {
		levelCompleteTrigger = GameObject.FindObjectOfType<TALTADORLevelCompleteTrigger> ();
	}
	void Update () {
	}
}
