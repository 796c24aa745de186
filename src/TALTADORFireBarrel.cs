/*
 * Moves a barrel enemy in hops while it is visible. One stopwatch flips its facing and hop
 * direction every TimeToReverseMS, and another fires a grounded-only impulse every TimeToMoveMS. A
 * hit, from setHit or from an attacking player weapon entering its trigger, runs doHit while
 * HitCounts is above zero. doHit strips the rigidbodies, hides the weapon, scatters Parts with an
 * explosion force and destroys the object after three seconds. dead then stops FixedUpdate.
 */
using System.Diagnostics;
using UnityEngine;

public class TALTADORFireBarrel : TALTADOREnemy
{
    public Vector3 Force;
    public GameObject[] Parts;
    public GameObject m_Weapon;
    public int TimeToReverseMS = 2000;
    public int TimeToMoveMS = 400;

    public float ExplosionForce = 20f;
    public float Radius = 4f;

    private bool dead;
    private bool init;
    private bool reverse;
    private float dir = 1f;

    private Stopwatch m_ReverseTimer = new Stopwatch();
    private Stopwatch m_JumpTimer = new Stopwatch();

    private Renderer ren;

    public int HitCounts = 1;

    // Use this for initialization
    void Start()
    {
        ren = GetComponentInChildren<SpriteRenderer>();
    }

    public override void setHit()
    {
        doHit();
    }

    void doHit()
    {
        if (HitCounts <= 0)
            return;

        HitCounts--;

        audio.volume = TALTADORDontDestroy.SfxVolume;
        audio.Play();
        dead = true;
        Destroy(m_Weapon.rigidbody);
        m_Weapon.SetActive(false);
        Destroy(rigidbody);
        m_JumpTimer.Stop();
        m_ReverseTimer.Stop();

        foreach (var bit in Parts)
        {
            bit.rigidbody.isKinematic = false;

            bit.rigidbody.velocity = Vector3.zero;
            bit.rigidbody.AddExplosionForce(ExplosionForce, transform.position, Radius);

            bit.collider.enabled = true;
        }
        collider.enabled = false;
        Destroy(gameObject, 3f);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Weapon" && other.gameObject.GetComponent<TALTADORPlayerWeapon>().Attacking)
        {
            doHit();
        }
    }

    /// <summary>
    /// After a hit removes the rigidbody, this reports grounded. The ray runs down from the
    /// object's position for the collider height plus 0.01.
    /// </summary>
    bool checkGrounded()
    {
        if (rigidbody == null)
            return true;

        // 1 << 15 is 32768, and inverting it lets the ray hit every layer except 15, so objects on
        // that layer never count as ground.
        int layerMask = 1 << 15;
        layerMask = ~layerMask;

        bool isGrounded = Physics.Raycast(transform.position, -Vector3.up,
            (collider.bounds.size.y + 0.01f), layerMask);
        return isGrounded;
    }

    /// <summary>
    /// Toggles between dir 1 with Y rotation 0 and dir -1 with Y rotation 180, keeping the current
    /// X and Z rotation.
    /// </summary>
    void Reverse()
    {
        reverse = !reverse;
        float rot = 0;

        if (reverse)
        {
            dir = -1;
            rot = 180;
        }
        else
        {
            dir = 1;
        }

        Quaternion RotQuat;
        RotQuat = new Quaternion();
        RotQuat.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, rot, transform.rotation.eulerAngles.z);
        transform.rotation = RotQuat;
    }

    void MoveJump()
    {
        if (checkGrounded())
        {
            // Only the x part is scaled by dir, so hops follow the facing while the vertical lift
            // stays the same.
            rigidbody.AddForce(new Vector3(dir * Force.x, Force.y, Force.z), ForceMode.Impulse);
        }
    }

    void FixedUpdate()
    {
        if (dead)
        {
            return;
        }

        if (!ren.isVisible)
        {
            return;
        }

        // The stopwatches start on the first visible step. They measure real time, so after that
        // they keep counting while the barrel is off screen, and their checks may fire at once
        // when it reappears.
        if (!init)
        {
            m_JumpTimer.Reset();
            m_JumpTimer.Start();

            m_ReverseTimer.Reset();
            m_ReverseTimer.Start();
            init = true;
        }

        // With the defaults, the barrel reverses about every 2000 ms and hops about every 400 ms,
        // which gives roughly five hops per direction, checked only at physics steps.
        if (m_ReverseTimer.ElapsedMilliseconds > TimeToReverseMS)
        {
            Reverse();
            m_ReverseTimer.Reset();
            m_ReverseTimer.Start();
        }

        if (m_JumpTimer.ElapsedMilliseconds > TimeToMoveMS)
        {
            MoveJump();
            m_JumpTimer.Reset();
            m_JumpTimer.Start();
        }
    }
}
