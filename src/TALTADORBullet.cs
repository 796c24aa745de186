/*
 * Destroys the bullet on collision with anything not tagged Player and plays its impact sound.
 * Enemy objects without air-defense or space-boss components are destroyed with it, and UFO
 * objects have Die called on them.
 */
using UnityEngine;

public class TALTADORBullet : MonoBehaviour {
    public GameObject BulletImpactSFX;

	void OnCollisionEnter(Collision other) {

	    if (other.gameObject.tag == "Enemy" && other.gameObject.GetComponent<TALTADORAirDefense>()==null 
            && other.gameObject.GetComponent<TALTADORSpaceBoss>()==null) {
            
            Destroy(other.gameObject);
            Destroy(gameObject);
            playImpactSFX();
        }else if(other.gameObject.tag=="UFO") {
            other.gameObject.GetComponent<ENKUFO>().Die();
            Destroy(gameObject);
            playImpactSFX();
        }
        else if(other.gameObject.tag!="Player") {
            Destroy(gameObject);            
            playImpactSFX();
        }
    }

    void playImpactSFX() {
        if(BulletImpactSFX!=null) {
            // The global SFX volume is applied on every play, so volume changes take effect at
            // once.
            BulletImpactSFX.audio.volume = TALTADORDontDestroy.SfxVolume;
            BulletImpactSFX.audio.Play();
        }
    }

    void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
