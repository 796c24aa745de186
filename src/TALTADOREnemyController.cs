/*
 * Drives a ground enemy each physics step while it is on screen: it faces the player inside
 * AlertDistance, attacks inside ReactionDistance, and otherwise cycles through a timed stand, walk
 * and turn-around pattern. Movement goes through setRunPhysics, which pushes the body toward a
 * target horizontal speed. rotateModel applies the facing, either by flipping the x scale or by
 * fixed Y angles. setHit sets death, which stops FixedUpdate. It then destroys the attached
 * objects, can launch a ragdoll away from the player, and removes the whole object after 2.5
 * seconds. Start must run before FixedUpdate because the animator, renderer and body are read
 * there.
 */
using System.Collections;
using UnityEngine;

public class TALTADOREnemyController : TALTADOREnemy
{
    public enum EnemyDirection
    {
        DIRECTION_RIGHT,
        DIRECTION_LEFT,
    }

    public float ReactionDistance = 2;
    public float Speed = 1;
    public float AlertDistance = 10;
    /// <summary>
    /// ReactionDistance and AlertDistance are compared with the horizontal gap to the player only,
    /// while WalkingDistance is compared with seconds elapsed since the last phase start, not with
    /// a distance.
    /// </summary>
    public float WalkingDistance = 6;

    public GameObject RagdollObject;
    public GameObject EnemyObject;
    public GameObject RagdollBody;
    public bool Walk;
    public bool UseAngles;
    public float TurnRightAngle, TurnLeftAngle;
    private Animator anim;
    private Renderer render;
    private float phaseStartTime;
    private bool startRotation;
    private Rigidbody body;
    private bool death;

    /// <summary>
    /// Destroyed together with EnemyObject when the enemy is hit.
    /// </summary>
    public GameObject[] EnemyObjects;

    public bool Dance;

    public GameObject DeathEffect;
    public AudioSource HitSoundSFX;

    private bool isDancing;

    /// <summary>
    /// Read from the shared game data on every access, so it follows whichever object is currently
    /// the main player.
    /// </summary>
    public GameObject Player
    {
        get { return TALTADORGameData.MainPlayer; }
    }

    /// <summary>
    /// Applies the current SFX volume first. Without forcePlay, a clip that is already playing is
    /// left alone; with forcePlay, the clip restarts from the beginning.
    /// </summary>
    private void PlaySoundSFX(AudioSource audioSource, bool forcePlay = false)
    {
        if (audioSource != null)
        {
            audioSource.volume = TALTADORDontDestroy.SfxVolume;
            if (!audioSource.isPlaying && !forcePlay)
                audioSource.Play();
            else if (forcePlay)
            {
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Hands the object over to physics and widens the alert range to 40, so the enemy notices the
    /// player from farther away.
    /// </summary>
    public void RemoveKinematic()
    {
        rigidbody.isKinematic = false;
        AlertDistance = 40;
    }

    public override void setHit()
    {
        if (EnemyObject != null)
        {
            Destroy(EnemyObject);
        }

        for (int i = 0; i < EnemyObjects.Length; ++i)
        {
            Destroy(EnemyObjects[i]);
        }

        // death is set before the ragdoll step, so FixedUpdate stops even when RagdollObject is
        // null; that early return also skips the hit sound.
        death = true;
        StartCoroutine("playAndDestory");

        if (DeathEffect != null)
        {
            DeathEffect.SetActive(true);
        }

        if (RagdollObject == null)
            return;

        collider.enabled = false;
        RagdollObject.SetActive(true);

        // The ragdoll is thrown away from the player: with the player on the left it gets a +300 x
        // impulse, on the right a -300 x impulse, and 200 upward in both cases.
        if (Player.transform.position.x < gameObject.transform.position.x)
        {
            RagdollBody.GetComponent<Rigidbody>()
                .AddForce(new Vector3(300, 200, 0), ForceMode.Impulse);
        }
        else
        {
            RagdollBody.GetComponent<Rigidbody>()
                .AddForce(new Vector3(-300, 200, 0), ForceMode.Impulse);
        }
        PlaySoundSFX(HitSoundSFX, true);

    }

    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponentInChildren<Animator>();
        render = gameObject.GetComponentInChildren<SpriteRenderer>();
        body = gameObject.rigidbody;
    }

    /// <summary>
    /// The impulse is mass times the missing speed, which reaches the target x velocity in one
    /// step. For example, mass 2, velocity 0.5 and target 1 give a push of 1.0, which adds 0.5 and
    /// brings the velocity to 1, other forces aside.
    /// </summary>
    void setRunPhysics(float speed)
    {
        float missingSpeed = speed - body.velocity.x;
        float push = body.mass * missingSpeed;
        body.AddForce(new Vector3(push, 0, 0), ForceMode.Impulse);
    }

    IEnumerator playAndDestory()
    {
        yield return new WaitForSeconds(2.5f);

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    public bool WaitForAlertDistance;

    public EnemyDirection m_Direction;

    void FixedUpdate()
    {
        if (death)
        {
            return;
        }

        // Off-screen enemies do nothing at all, not even braking, while phaseStartTime keeps
        // aging.
        if (!render.isVisible)
        {
            return;
        }

        // The Dance trigger fires once, and every later step returns here, so a dancing enemy
        // never moves, turns or attacks.
        if (Dance)
        {
            if (!isDancing)
            {
                anim.SetTrigger("Dance");
                isDancing = true;
            }
            return;
        }

        // Speed is applied from the Walk value left by the previous step, before this step's
        // distance checks change it.
        if (Walk)
        {
            if (m_Direction == EnemyDirection.DIRECTION_RIGHT)
                setRunPhysics(Speed);
            else
                setRunPhysics(-Speed);
        }
        else
        {
            setRunPhysics(0);
        }

        float time = UnityEngine.Time.time;

        float distance = Mathf.Abs(gameObject.transform.position.x - Player.transform.position.x);
        if (distance < AlertDistance)
        {
            startRotation = true;

            if (Player.transform.position.x < gameObject.transform.position.x)
            {
                m_Direction = EnemyDirection.DIRECTION_LEFT;
            }
            else
            {
                m_Direction = EnemyDirection.DIRECTION_RIGHT;
            }
        }
        else
        {
            // Out of alert range with WaitForAlertDistance set, the enemy keeps only its walk or
            // brake push and skips attack, phase timing and rotation.
            if (WaitForAlertDistance)
                return;
        }

        // Each attack resets phaseStartTime, so the walk and turn timing below counts from the last attack.
        if (distance < ReactionDistance)
        {
            anim.SetInteger("Speed", 0);
            anim.SetTrigger("Attack");

            Walk = false;
            phaseStartTime = time;
        }
        else
        {
            // With WalkingDistance 6, the enemy stands for 0 to 3.5 s after a phase start, walks
            // from 3.5 to 6 s, and after 6 s turns and restarts the phase. If WalkingDistance is
            // 3.5 or less, it never walks and only turns.
            float phaseTime = time - phaseStartTime;
            if (phaseTime > 3.5f && phaseTime < WalkingDistance)
            {
                Walk = true;
                anim.SetInteger("Speed", 1);
            }
            else if (phaseTime > WalkingDistance)
            {
                // Inside AlertDistance, the next step points the enemy back at the player, so this
                // flip only lasts while the player is farther away.
                if (m_Direction == EnemyDirection.DIRECTION_LEFT)
                {
                    m_Direction = EnemyDirection.DIRECTION_RIGHT;
                }
                else
                {
                    m_Direction = EnemyDirection.DIRECTION_LEFT;
                }
                phaseStartTime = time;
                Walk = false;
                setRunPhysics(0);
                anim.SetInteger("Speed", 0);
                startRotation = true;
            }
            else
            {
                Walk = false;
            }
        }

        rotateModel();
    }


    /// <summary>
    /// Does nothing until startRotation has been set by the alert check or a turn-around, and after
    /// that runs every step. Scale mode keeps the x magnitude and sets only its sign; angle mode
    /// replaces the whole rotation.
    /// </summary>
    void rotateModel()
    {
        if (!startRotation) return;

        if (!UseAngles)
        {
            if (m_Direction == EnemyDirection.DIRECTION_RIGHT)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y,
                    transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y,
                    transform.localScale.z);
            }
        }
        else
        {
            Quaternion RotQuat;
            RotQuat = new Quaternion();

            if (m_Direction == EnemyDirection.DIRECTION_RIGHT)
            {
                RotQuat.eulerAngles = new Vector3(0, TurnRightAngle, 0);
            }
            else
            {
                RotQuat.eulerAngles = new Vector3(0, TurnLeftAngle, 0);
            }

            transform.rotation = RotQuat;
        }
    }
}
