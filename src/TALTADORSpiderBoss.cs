/*
 * Runs a boss that walks toward the player and attacks when close. It counts weapon hits that land
 * while the weapon is attacking, and dies after HitsCount hits or on touching a DeathPath trigger.
 * OnTriggerEnter only records hits, and FixedUpdate turns the count into death, the health slider
 * and movement. Both death paths set dead, play Die, invoke m_OnDeathEvent and call
 * levelCompleteTrigger five seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

public class TALTADORSpiderBoss : MonoBehaviour
{

    public float MinDistanceToAttack = 1.0f;
    public float RunSpeed = 1.0f;
    public GameObject PlayerObject = null;
    public Animator anim = null;
    public GameObject HitEffect = null;

    private int hits = 0;
    public int HitsCount = 10;
    private bool dead = false;

    public TALTADORLevelCompleteTrigger levelCompleteTrigger;

    public Slider m_HealthSlider;

    public UnityEvent m_OnDeathEvent;

    void Start()
    {

    }

    IEnumerator delayLevelEnd()
    {
        yield return new WaitForSeconds(5);
        levelCompleteTrigger.LevelComplete();
    }

    /// <summary>
    /// One impulse of mass times the velocity gap brings the x velocity exactly to speed.
    /// </summary>
    void setRunPhysics(float speed)
    {
        float velChange = speed - rigidbody.velocity.x;
        float force = rigidbody.mass * velChange;
        rigidbody.AddForce(new Vector3(force, 0, 0), ForceMode.Impulse);
    }

    void OnTriggerEnter(Collider other)
    {
        // The DeathPath check runs before the animation guard, so the boss can still die during
        // hit2, StayDown or jump.
        if (other.tag == "DeathPath" && !dead)
        {
            dead = true;
            anim.SetTrigger("Die");
            StartCoroutine("delayLevelEnd");
            if (m_OnDeathEvent != null)
            {
                m_OnDeathEvent.Invoke();
            }
            return;
        }

        // Hits that arrive while the hit2, StayDown or jump state is playing are not counted.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("hit2") || anim.GetCurrentAnimatorStateInfo(0).IsName("StayDown") || anim.GetCurrentAnimatorStateInfo(0).IsName("jump"))
            return;
        if (dead)
            return;

        if (other.gameObject.tag == "Weapon")
        {
            if (other.gameObject.GetComponent<TALTADORPlayerWeapon>().Attacking)
            {
                anim.SetTrigger("Hit");
                if (audio != null)
                {
                    audio.volume = TALTADORDontDestroy.SfxVolume;
                    audio.Play();
                }
                if (HitEffect != null)
                {
                    HitEffect.particleSystem.Play();
                }

                hits++;
                
            }
        }
    }
    void FixedUpdate()
    {
        
        // Reaching the hit count ends the boss here. On the following steps the dead branch hides
        // the slider.
        if (hits >= HitsCount && !dead)
        {
            dead = true;
            anim.SetTrigger("Die");
            transform.position = new Vector3(transform.position.x, transform.position.y, -5);
            StartCoroutine("delayLevelEnd");
            if (m_OnDeathEvent != null)
            {
                m_OnDeathEvent.Invoke();
            }
            return;
        }
        else if (dead)
        {
            m_HealthSlider.gameObject.SetActive(false);
            return;
        }
        // The slider shows the share of health left: 3 of 10 hits gives 0.7, and the value never
        // goes below 0.
        m_HealthSlider.value = Mathf.Max(0f, 1f - ((float)hits / (float)HitsCount));
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("hit2"))
            return;
        float dist = Vector3.Distance(PlayerObject.transform.position, gameObject.transform.position);

        if (dist <= MinDistanceToAttack)
        {
            // Random.Range with integer arguments returns 0 to 9, and five of those values are
            // even, so each attack is chosen half the time.
            if (Random.Range(0, 10) % 2 == 0)
            {
                anim.SetTrigger("Attack1");
            }
            else
            {
                anim.SetTrigger("Attack2");
            }
        }
        else
        {
            anim.SetTrigger("Walk");

            Vector3 heading = (gameObject.transform.position - PlayerObject.transform.position);
            heading.Normalize();
            // heading points from the player to the boss, so a negative x means the player is to
            // the right, and the boss turns 180 degrees about y to face that way.
            if (heading.x < 0)
            {
                Quaternion q;
                q = new Quaternion();
                q.eulerAngles = new Vector3(0, 180, 0);
                transform.rotation = q;
            }
            else
            {
                Quaternion q;
                q = new Quaternion();
                q.eulerAngles = new Vector3(0, 0, 0);
                transform.rotation = q;
            }

            // Runs toward the player at RunSpeed times the x part of the unit heading, so the boss
            // moves more slowly when the player is far above or below it.
            setRunPhysics((-heading.x) * RunSpeed);
        }
    }
}
