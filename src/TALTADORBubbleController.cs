/*
 * Adds a mode to the character controller in which the player rides a bubble ship. Entering a
 * BubbleEnter trigger removes the player's own collider and rigidbody, parents the player to the
 * ship, points the camera at the ship and starts a stopwatch. While InsideBubble is set, jump and
 * stick input turn the engines and push the ship's rigidbody, and AirTime drops once per second
 * until the player dies at zero. ReleaseFromShip undoes the boarding. Every override falls through
 * to the base controller when the player is outside the bubble.
 */
using UnityEngine;
using System.Diagnostics;

public class TALTADORBubbleController : TALTADORCharacterController {
    public GameObject ThrustButton;

    public bool InsideBubble = false;
    private GameObject LeftEngine;
    private GameObject RightEngine;
    private float ThrustForce = 60f;
    public GameObject FPSObject;
    public bool Pause=false;
    private Stopwatch timer = new Stopwatch();

    long startTime;

    public int AirTime = 20;

    public float ThrustRotationSpeed= 2;

    /// <summary>
    /// Holds the last thrust direction, which ExtraEngineBoost reuses.
    /// </summary>
    private Vector3 direction = new Vector3(1f,1f,1f);

    public GameObject BubbleShip {
        set;
        get;
    }

    float x, y;

    protected override void OnTriggerEnter(Collider other) {
        
        if(other.gameObject.tag=="BubbleEnter") {
            // The player's own physics is removed so it moves only as a child of the ship.
            collider.enabled = false;
            Destroy(rigidbody);
            AirTime = 20;
            BubbleShip = other.gameObject.GetComponent<TALTADORBubbleEnterTrigger>().TargetShip;
            LeftEngine = BubbleShip.GetComponent<TALTADORBubbleShip>().LeftEngine;
            RightEngine = BubbleShip.GetComponent<TALTADORBubbleShip>().RightEngine;

            transform.position = BubbleShip.transform.position;
            transform.parent = BubbleShip.transform;
            CurrentFsmEvent = standEvent;

            Camera.main.GetComponent<TALTADORCameraController>().Target = BubbleShip;
            Camera.main.GetComponent<TALTADORCameraController>().VerticalAlignment = 0;
            Camera.main.GetComponent<TALTADORCameraController>().HorizontalAlignment = 0;
            if (TALTADORGameData.ContextMenuController != null) {
                TALTADORGameData.ContextMenuController.AirTimeLabel.gameObject.SetActive(true);
                TALTADORGameData.ContextMenuController.AirTimeLabel.text = AirTime.ToString();
                TALTADORGameData.ContextMenuController.ShowJumpButton(false);
                TALTADORGameData.ContextMenuController.ShowAttackButton(false);
            }

            timer.Reset();
            timer.Start();
            startTime = timer.ElapsedMilliseconds;
            InsideBubble = true;
            Pause = false;
        }
        // On boarding InsideBubble is already true, so the base trigger handling is skipped for
        // the BubbleEnter trigger and for every trigger while riding.
        if (!InsideBubble) {
            base.OnTriggerEnter(other);
        }

    }


    public override void Jump() {
        if (!InsideBubble) {
            base.Jump();
        }
        else {
            thrust();
        }
    }

    void thrust() {
        if (Pause) return;

        // The engine's local X axis is taken in world space, and Z is zeroed so the thrust stays
        // in the play plane.
        direction = LeftEngine.transform.TransformDirection(new Vector3(1, 0f, 0f));
        direction.z = 0;
        if (BubbleShip.rigidbody != null) {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, 1/60 as set in Start, so each
            // call applies an impulse of at most 60 × 1/60 = 1.
            BubbleShip.rigidbody.AddForce(direction * ThrustForce * Time.deltaTime, ForceMode.Impulse);            
        }
    }

    public void ExtraEngineBoost(float boost) {
        if (Pause || Death) return;

        BubbleShip.rigidbody.AddForce(direction * ThrustForce * boost *Time.deltaTime , ForceMode.Impulse);

    }


    public override void RunLeft() {
        if (!InsideBubble)
            base.RunLeft();
        else
            moveLeft();
    }

    public override void OnAttackButtonDown() {
        if(!InsideBubble) {
            base.OnAttackButtonDown();
        }
    }


    public override void RunRight() {
        if (!InsideBubble)
            base.RunRight();
        else
            moveRight();
    }


    public override void Run(float hAxis) {
        if (!InsideBubble)
            base.Run(hAxis);
        else {
            // Stick values between −0.2 and 0.2, other than exactly 0, leave the current event
            // unchanged.
            if (hAxis > 0.2f) CurrentFsmEvent = runRightEvent;
            else if (hAxis < -0.2f) CurrentFsmEvent = runLeftEvent;
            else if (hAxis == 0) CurrentFsmEvent = standEvent;
        }
    }

    void moveRight() {
      
    }

    void moveLeft() {
       
    }

    protected override void FixedUpdate() {
        if (InsideBubble) {

            if (ExtraLife != null)
                ExtraLife.SetActive(false);

            x = Input.GetAxisRaw("Horizontal");
            y = Input.GetAxisRaw("Vertical");

            // The keyboard axis takes priority. The on-screen joystick is read only when the
            // keyboard axis is exactly zero.
            if (x == 0 && joystick != null) {
                x = joystick.position.x;
            }
            if (y == 0 && joystick != null) {
                y = joystick.position.y;
            }

            if (Mathf.Abs(x) > 0.1f || Mathf.Abs(y) > 0.1f) {
                // The stick direction becomes an angle, so x 0 and y 1 give 90 degrees. Each step
                // the engines turn 10% of the remaining way toward it.
                float angle = Mathf.Atan2(y, x) * (180 / Mathf.PI);
                Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
                LeftEngine.transform.rotation = Quaternion.Slerp(LeftEngine.transform.rotation, q, 0.1f);
                RightEngine.transform.rotation = Quaternion.Slerp(RightEngine.transform.rotation, q, 0.1f);
                thrust();
            }

            if (AirTime >= 0 && TALTADORGameData.ContextMenuController != null) {
                TALTADORGameData.ContextMenuController.AirTimeLabel.text = AirTime.ToString();
            }
        }
        else {
            if (ExtraLife != null)
                ExtraLife.SetActive(true);
        }

        // Counts down from boarding until the release stops the timer, unless paused.
        if (timer.ElapsedMilliseconds - startTime >= 1000 && Pause==false) {
            // startTime jumps to the current reading, so time past 1000 ms is dropped. A tick seen
            // at 1016 ms needs another full second from that point.
            startTime = timer.ElapsedMilliseconds;
            AirTime--;
        }

        // Die is called on every physics step in which AirTime equals 0.
        if (AirTime == 0) {
            Die();            
        }
        base.FixedUpdate();
    }



    public void ReleaseFromShip(Vector3 releasePosition) {
        // InsideBubble is cleared first so the overrides fall back to the base controller. A new
        // Rigidbody is added because the old one was destroyed on boarding.
        InsideBubble = false;
        timer.Stop();
        transform.position = releasePosition;
        collider.enabled = true;
        gameObject.AddComponent<Rigidbody>();
        gameObject.rigidbody.mass = 1f;
        gameObject.rigidbody.angularDrag = 0.05f;
        gameObject.rigidbody.drag = 0f;
        if(TALTADORGameData.ContextMenuController!=null) {
            TALTADORGameData.ContextMenuController.ShowJumpButton(true);
            TALTADORGameData.ContextMenuController.ShowAttackButton(true);
            TALTADORGameData.ContextMenuController.AirTimeLabel.gameObject.SetActive(false);
        }
        gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        // The inherited body field is pointed at the new rigidbody instead of the destroyed one.
        body = gameObject.rigidbody;
        gameObject.transform.parent = null;
        Camera.main.GetComponent<TALTADORCameraController>().Target = gameObject;
        Camera.main.GetComponent<TALTADORCameraController>().VerticalAlignment = 0.4f;
        Camera.main.GetComponent<TALTADORCameraController>().HorizontalAlignment = 0.4f;
    }

    protected override void Start() {
        // Fixes the physics step at 1/60 s, which the Time.deltaTime factors in thrust and
        // ExtraEngineBoost depend on.
        Time.fixedDeltaTime = 0.016666668f;
        base.Start();
        if (TALTADORGameData.ContextMenuController != null) {
            TALTADORGameData.ContextMenuController.AirTimeLabel.gameObject.SetActive(false);
        }
    }
}
