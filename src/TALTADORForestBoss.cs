/*
 * Counts attacking weapon hits on a boss, ignoring contacts while the hit particle effect plays,
 * so one swing is not counted on every stay event. Once HitsCount hits are counted, the next hit
 * resets the count, spends an attempt, hides HeadBump's renderer and plays BumpEffect. FixedUpdate
 * ties BumpCollider to HeadBump being active, and turns its renderer back on while HeadBump is
 * inactive.
 */
using UnityEngine;

public class TALTADORForestBoss : MonoBehaviour
{
    public int HitsCount = 3;
    public int HitsAttempts = 3;

    private int hits;

    public GameObject HeadBump;

    public GameObject BumpEffect;

    public GameObject BumpHitEffect;

    public GameObject BumpCollider;

    private Animator anim;
    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other)
    {
        checkHits(other);
    }

    void OnTriggerStay(Collider other)
    {
        checkHits(other);
    }

    void checkHits(Collider other)
    {
        if (BumpHitEffect.particleSystem.isPlaying)
            return;

        if (other.gameObject.tag == "Weapon" && other.gameObject.GetComponent<TALTADORPlayerWeapon>().Attacking)
        {
            // With HitsCount 3, three swings raise hits to 3 and the fourth triggers the bump and
            // resets the count to 0.
            if (hits >= HitsCount)
            {
                hits = 0;
                HitsAttempts--;
                HeadBump.renderer.enabled = false;
                BumpEffect.SetActive(true);
                BumpEffect.particleSystem.Play();
            }
            else
            {
                hits++;
                BumpHitEffect.SetActive(true);
                BumpHitEffect.particleSystem.Play();
            }
        }
    }

    void FixedUpdate()
    {
        BumpCollider.collider.enabled = HeadBump.activeSelf;

        if (!HeadBump.activeSelf)
        {
            HeadBump.renderer.enabled = true;
        }
    }
}
