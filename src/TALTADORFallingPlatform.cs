/*
 * Drops a platform by turning on its gravity after Delay seconds. The drop starts when the player
 * collides with it, or, in FallOnTrigger mode, when the player enters its trigger, which also
 * shows TriggerEffect. The two modes exclude each other, because each handler returns at once in
 * the other mode. Once the fall has begun, hasFallen lets OnCollisionStay kill a grounded player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TALTADORFallingPlatform : MonoBehaviour
{
    public float Delay = 0.5f;

    public bool FallOnTrigger;
    public bool KillOnFallingOver;

    private bool hasFallen;
    public GameObject TriggerEffect;

    // Use this for initialization
    void Start()
    {
    }

    IEnumerator turnOffTriggerEffect()
    {
        // Counting from the trigger, the effect stays visible for Delay plus these two seconds.
        yield return new WaitForSeconds(2f);

        if (TriggerEffect != null)
        {
            TriggerEffect.SetActive(false);
        }
    }

    IEnumerator WaitToFall()
    {
        yield return new WaitForSeconds(Delay);
        hasFallen = true;
        // Gravity is the only thing that makes the platform fall, so its rigidbody must start with
        // gravity off.
        rigidbody.useGravity = true;

        if (TriggerEffect != null)
        {
            StartCoroutine("turnOffTriggerEffect");
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (FallOnTrigger)
            return;
        if (other.gameObject.tag == "Player")
        {
            StartCoroutine("WaitToFall");
        }
    }

    /// <summary>
    /// Kills a grounded player only in trigger mode with KillOnFallingOver set, once the platform
    /// is dropping faster than 5 units/s. Player-tagged objects must carry
    /// TALTADORCharacterController.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.tag == "Player" && FallOnTrigger && KillOnFallingOver && hasFallen &&
            other.gameObject.GetComponent<TALTADORCharacterController>().isGrounded)
        {
            if (rigidbody.velocity.y < -5)
            {
                other.gameObject.GetComponent<TALTADORCharacterController>().Die();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!FallOnTrigger)
            return;
        if (other.gameObject.tag == "Player")
        {
            if (TriggerEffect != null)
            {
                TriggerEffect.SetActive(true);
            }
            StartCoroutine("WaitToFall");
        }
    }

    void FixedUpdate()
    {
    }
}
