/*
 * Runs one enemy that, once its hits are spent, either drops under gravity with smoke or hides
 * itself behind an explosion effect. Die counts down HitsCount and picks the death path from
 * UFOType, and both paths tell the owning ENKUFOGenerator to drop the enemy from its list. The
 * dead flag drives FixedUpdate: while it is set, an enemy whose cached renderer is off screen
 * destroys its GameObject, and a falling enemy is held at 10 units per second to the left and
 * downward. The renderer is cached in Start, so Start has to run before FixedUpdate reads it.
 */
using UnityEngine;
using System.Collections;

public class ENKUFO : MonoBehaviour {


    public GameObject DeathEffect = null;
    public GameObject SmokeEffect = null;
    public GameObject ExplosionEffect = null;
    public AudioSource ExplodeSFX;

    /// <summary>
    /// The falling path sets this at once; the exploding path sets it 1.2 seconds later, so the
    /// explosion plays before the off-screen check can destroy the object.
    /// </summary>
    private bool dead = false;

    private Renderer mRender = null;

    public enum UFOTypes
    {
        Fall_On_Death,
        Explode_On_Death,
    }
    public UFOTypes UFOType = UFOTypes.Fall_On_Death;



    /// <summary>
    /// The generator that spawned this enemy. It stays null for an enemy placed by hand, and then
    /// no removal is reported.
    /// </summary>
    public GameObject UFOGenerator
    {
        get;
        set;
    }


    public int HitsCount = 1;
    /// <summary>
    /// Each call spends one hit. A falling enemy needs HitsCount calls: with HitsCount 3 it
    /// survives two calls and dies on the third. An exploding enemy ignores the count and explodes
    /// on its first call.
    /// </summary>
    public void Die()
    {
        if (dead)
            return;

        HitsCount--;
     
        if (HitsCount > 0 && UFOType != UFOTypes.Explode_On_Death)
            return;

        if (UFOType == UFOTypes.Fall_On_Death)
        {
            dieFalling();

            dead = true;
        }
        else if (UFOType == UFOTypes.Explode_On_Death)
        {
            dieExploding();
        }
    }

    private void dieFalling()
    {
        DeathEffect.SetActive(true);
        SmokeEffect.SetActive(true);
        if (ExplodeSFX != null)
        {
            ExplodeSFX.volume = TALTADORDontDestroy.SfxVolume;
            ExplodeSFX.Play();
        }

        if (UFOGenerator != null)
            UFOGenerator.GetComponent<ENKUFOGenerator>().RemoveUFO(gameObject);

        // The generator turns gravity off on every step it steers the body, so gravity is turned
        // back on here after the enemy has been removed from its list.
        rigidbody.useGravity = true;
        gameObject.layer = 11;
    }

    private void dieExploding()
    {
        
        // Removing the rigidbody and disabling the collider leave nothing to push or collide with
        // while the explosion plays.
        Destroy(rigidbody);
        collider.enabled = false;
        if (ExplodeSFX != null)
        {
            ExplodeSFX.volume = TALTADORDontDestroy.SfxVolume;
            ExplodeSFX.Play();
        }

        // The model may sit on child objects, so when the root has no renderer, every child
        // renderer is hidden instead.
        if (renderer != null)
            renderer.enabled = false;
        else
        {
            Renderer[] rends = GetComponentsInChildren<Renderer>();
            foreach(Renderer rend in rends)
                    rend.enabled = false;
        }
            
        ExplosionEffect.SetActive(true);

        if (UFOGenerator != null)
            UFOGenerator.GetComponent<ENKUFOGenerator>().RemoveUFO(gameObject);

        StartCoroutine("waitToDie");
        
    }

    IEnumerator waitToDie()
    {
        yield return new WaitForSeconds(1.2f);
        dead = true;
    }

	// Use this for initialization
	void Start () {
        // Cached for the visibility test in FixedUpdate. When the root has no renderer, the first
        // renderer found on a child is used.
        if (renderer != null)
        {
            mRender = renderer;
        }
        else
        {
            mRender = GetComponentInChildren<Renderer>();
        }
	}

    /// <summary>
    /// One impulse of mass times the velocity gap brings the chosen axis exactly to speed. For
    /// example, mass 2, velocity 3 and speed -10 give an impulse of -26.
    /// </summary>
    protected virtual void setRunPhysics(float speed, bool vertical)
    {
        if(vertical)
        {
            float velChange = speed - rigidbody.velocity.y;
            float force = rigidbody.mass * velChange;
            rigidbody.AddForce(new Vector3(0, force, 0), ForceMode.Impulse);
        }
        else
        {
            float velChange = speed - rigidbody.velocity.x;
            float force = rigidbody.mass * velChange;
            rigidbody.AddForce(new Vector3(force, 0, 0), ForceMode.Impulse);
        }
    }

    void FixedUpdate()
    {
        if (dead)
        {
            if (!mRender.isVisible)
                Destroy(this.gameObject);

            if(UFOType == UFOTypes.Fall_On_Death)
            {
                // Both axes are reset every step, so the wreck moves diagonally at a constant
                // velocity instead of speeding up as it falls.
                setRunPhysics(-10, false);
                setRunPhysics(-10, true);
            }
        }
    }
}
