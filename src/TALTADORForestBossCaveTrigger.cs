/*
 * Finishes the boss fight after enough weapon hits on a cave trigger. Attacking weapon contacts
 * count only while HitEffect is not playing. Once hits reaches HitCount, the next hit adds
 * rigidbodies so the main column and every rendered ceiling piece fall. It also enables the ground
 * and monster colliders, fires m_OnExplodeEvent and starts the boss death animation. The level
 * completes five seconds later through the trigger found at Start, and done blocks any later hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TALTADORForestBossCaveTrigger : MonoBehaviour
{
    public int HitCount = 5;

    public GameObject Ceiling1;
    public GameObject Ceiling2;
    public Collider groundCollider;
    public Collider MonsterFakeCollider;
    public GameObject HitEffect;
    public GameObject MainColumn;

    TALTADORLevelCompleteTrigger levelCompleteTrigger;

    public GameObject ShineEffect;

    public Animator BossAnim;

    private bool done;

    private int hits;

    public UnityEvent m_OnExplodeEvent;

    // Use this for initialization
    void Start()
    {
        levelCompleteTrigger = FindObjectOfType<TALTADORLevelCompleteTrigger>();
    }

    void OnTriggerEnter(Collider other)
    {
        checkCollisions(other);
    }

    IEnumerator delayLevelEnd()
    {
        yield return new WaitForSeconds(5f);

        levelCompleteTrigger.LevelComplete();
    }

    void OnTriggerStay(Collider other)
    {
        checkCollisions(other);
    }

    void checkCollisions(Collider other)
    {
        if (done || HitEffect.particleSystem.isPlaying)
            return;
        if (other.gameObject.tag == "Weapon" && other.gameObject.GetComponent<TALTADORPlayerWeapon>().Attacking)
        {
            // With HitCount 5, five swings play the hit effect and the sixth brings the ceiling
            // down.
            if (hits >= HitCount)
            {
                MainColumn.AddComponent<Rigidbody>();
                done = true;

                Renderer[] renderers = Ceiling1.GetComponentsInChildren<Renderer>();
                foreach (var rend in renderers)
                {
                    rend.gameObject.AddComponent<Rigidbody>();
                    // Each piece gets physics but loses its collider, so falling pieces pass
                    // through everything instead of piling up.
                    rend.gameObject.collider.enabled = false;
                }

                renderers = Ceiling2.GetComponentsInChildren<Renderer>();
                foreach (var rend in renderers)
                {
                    rend.gameObject.AddComponent<Rigidbody>();
                    rend.gameObject.collider.enabled = false;
                }


                groundCollider.enabled = true;
                MonsterFakeCollider.enabled = true;

                if (m_OnExplodeEvent != null)
                {
                    m_OnExplodeEvent.Invoke();
                }

                if (ShineEffect != null)
                {
                    ShineEffect.SetActive(false);
                }

                BossAnim.SetTrigger("PlayDeath");
                StartCoroutine("delayLevelEnd");
            }
            else
            {
                HitEffect.SetActive(true);
                HitEffect.particleSystem.Play();
                hits++;
            }

            // The sound plays on every counted hit, including the final one.
            if (audio != null)
            {
                audio.volume = TALTADORDontDestroy.SfxVolume;
                audio.Play();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
