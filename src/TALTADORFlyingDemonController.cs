/*
 * Steers a flying enemy straight at PlayerObject each physics step while it is on screen and
 * within ReactionDistance, turning it to TurnLeftAngle or TurnRightAngle depending on which side
 * the player is on. setHit disables its collider, hides the body or else the renderer, shows
 * EffectObject, plays the death sound and sets Death. Death stops FixedUpdate, and the object is
 * destroyed 2.5 seconds later.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class TALTADORFlyingDemonController : TALTADOREnemy
{
    public float ReactionDistance = 10;
    public float Speed = 0.5f;
    public float TurnRightAngle = 180;
    public float TurnLeftAngle;

    public GameObject PlayerObject;
    public GameObject FlyingDemonBody;
    public GameObject EffectObject;
    private bool Death;
    public AudioSource DeathSoundFX;

    private Renderer render;

    // Use this for initialization
    void Start()
    {
        // Found in children including the object itself, and used for both the visibility check
        // and hiding when no body is set.
        render = gameObject.GetComponentInChildren<Renderer>();
    }

    public override void setHit()
    {
        collider.enabled = false;

        if (FlyingDemonBody != null)
        {
            FlyingDemonBody.SetActive(false);
        }
        else
        {
            render.enabled = false;
        }

        EffectObject.SetActive(true);

        if (DeathSoundFX != null)
        {
            DeathSoundFX.volume = TALTADORDontDestroy.SfxVolume;
            DeathSoundFX.Play();
        }

        Death = true;
        StartCoroutine("playAndDestory");
    }

    IEnumerator playAndDestory()
    {
        yield return new WaitForSeconds(2.5f);

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        if (Death)
        {
            return;
        }

        if (!render.isVisible)
        {
            return;
        }

        // The range test uses the full 3D distance, so height and depth differences count too.
        if (Vector3.Distance(PlayerObject.transform.position, transform.position) < ReactionDistance)
        {
            if (transform.position.x > PlayerObject.transform.position.x)
            {
                Quaternion RotQuat;
                RotQuat = new Quaternion();
                RotQuat.eulerAngles = new Vector3(0, TurnLeftAngle, 0);
                transform.rotation = RotQuat;
            }
            else
            {
                Quaternion RotQuat;
                RotQuat = new Quaternion();
                RotQuat.eulerAngles = new Vector3(0, TurnRightAngle, 0);
                transform.rotation = RotQuat;
            }
            // Speed is a distance per physics step, not per second: 0.5 at 50 steps a second
            // covers 25 units a second. MoveTowards stops exactly on the player's position without
            // overshooting.
            transform.position = Vector3.MoveTowards(transform.position, PlayerObject.transform.position, Speed);
        }
    }
}
