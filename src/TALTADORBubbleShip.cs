/*
 * Tracks damage to the bubble ship. Collisions at speed 7 or more with anything other than the
 * player or an AirMachine show crack objects one at a time, and the hit after the last crack
 * destroys the ship. Touching an EnemyStatic trigger destroys it at once. DestroyShip kills the
 * rider, swaps the whole glass for a breakable one and pushes its pieces apart. ResetShipHealth
 * hides the cracks and restores full health.
 */
using UnityEngine;

public class TALTADORBubbleShip : MonoBehaviour {
    public GameObject[] Cracks;
    public GameObject BreakableGlass;
    public GameObject FullGlass;
    public GameObject LeftEngine;
    public GameObject RightEngine;

    public float ExplosionForce=520;

    /// <summary>
    /// Starts at −1 so the first hit makes it 0 and shows Cracks[0]. With 3 cracks, hits 0 to 2
    /// show one to three cracks, and the fourth hit reaches 3, which equals Length and destroys the
    /// ship.
    /// </summary>
    int hits = -1;
    private bool dead;

    public GameObject PlayerObject {
        get { return TALTADORGameData.MainPlayer; }
    }
	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag=="EnemyStatic" && !dead) {
            DestroyShip();
            dead = true;
        }
    }

    public void ResetShipHealth() {
        hits = -1;
        for (int i = 0; i < Cracks.Length; i++) {
            Cracks[i].SetActive(false);
        }
    }

    void OnCollisionEnter(Collision other) {
        if (!dead && other.gameObject.tag != "Player" && other.gameObject.tag != "AirMachine") {
            if (rigidbody != null) {
                // Slow bumps below speed 7 do no damage. The check only runs while the ship still
                // has a rigidbody.
                if (rigidbody.velocity.magnitude < 7) {
                    return;
                }
            }
            hits++;
            if (hits >= 0 && hits < Cracks.Length) {                
                for (int i = 0; i <= hits; i++) {
                    Cracks[i].SetActive(true);
                }
                if (audio != null) {
                    audio.volume = TALTADORDontDestroy.SfxVolume;
                    audio.Play();
                }
            }
            else if (hits >= Cracks.Length) {                
                DestroyShip();
                audio.volume = TALTADORDontDestroy.SfxVolume;
                audio.Play();
                dead = true;
            }
        }
    }

    void DestroyShip() {
        PlayerObject.GetComponent<TALTADORBubbleController>().Die();        
        BreakableGlass.SetActive(true);
        FullGlass.SetActive(false);
        foreach (GameObject crack in Cracks) {
            crack.SetActive(false);
        }
        Destroy(rigidbody);
        Rigidbody[] pieces = BreakableGlass.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody piece in pieces) {           
                // Each piece gets an explosion force of ExplosionForce centred on its own position
                // with radius 3.
                piece.AddExplosionForce(ExplosionForce, piece.gameObject.transform.position, 3);            
        }
    }
    // Update is called once per frame
    void Update () {
	
	}
}
