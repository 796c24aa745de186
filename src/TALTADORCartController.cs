using UnityEngine;

public class TALTADORCartController : MonoBehaviour
{
	public GameObject BrakesEffect;

	public float BrakeForce = 50f;
	public float Speed = 50f;
	public float Jump = 50f;

	bool previousGrounded = false;
	bool jumped = false;
	bool released = false; //We allow the player to leave the cart only once

    // returns if the player is grounded (with a raycast)
    public bool isGrounded
    {
        get
        {
			// Only layer 31 counts as ground, and the ray reaches just 0.1 past the collider
			// height.
			int layerMask = 1 << 31;
			bool grounded = Physics.Raycast(transform.position, -Vector3.up, collider.bounds.size.y + 0.1f, layerMask);

			// we only reset jumped when it get grounded
			if (!previousGrounded && grounded) {
				jumped = false;
			}
            
			previousGrounded = grounded;
			return grounded;
        }
    }

	bool braking;
	bool isPlayerInside;
	
	public bool trackKills = false;

	private GameObject playerObject;

	// Use this for initialization
	void Start ()
	{
	
	}
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag =="CartExit")
		{
			ReleasePlayer ();
			trackKills = false;
			if(playerObject != null) {
				playerObject.GetComponent<TALTADORCharacterController>().TrackKills = trackKills;
			}
			enabled = false;
		}
	}

	/// <summary>
	/// Gives control back and sets released, which turns off all later enter, stay and exit handling,
	/// so the cart can only be left once.
	/// </summary>
	public void ReleasePlayer() {
		if (playerObject != null) {
			playerObject.GetComponent<TALTADORCharacterController>().UnFreeze();
		}
		released = true;
		if(TALTADORGameData.IsTouchEnabled) {
            TALTADORGameData.ContextMenuController.JoystickContainer.SetActive(true);
		}
        TALTADORGameData.ContextMenuController.ShowKartControls(false);
	}

	//We lock the player in the cart, and display the described controls
	void OnTriggerEnter(Collider other)
	{
		if(released) { return ; }
		
		if (other.gameObject.tag == "Player") {
			playerObject = other.gameObject;
			// The player is held facing right while riding; OnTriggerStay keeps forcing that
			// direction.
			other.gameObject.GetComponent<TALTADORCharacterController>().FreezeControl(false);
			other.gameObject.GetComponent<TALTADORCharacterController>().PlayerDirection = 
			TALTADORCharacterController.PlayerDirections.Direction_Right;
            TALTADORGameData.ContextMenuController.ShowKartControls(true);
			TALTADORGameData.ContextMenuController.JoystickContainer.SetActive(false);
			trackKills = true;
		}
	}
	
	void OnTriggerStay(Collider other) {
		if(released) { return ; }
		
		if (other.gameObject.tag == "Player" && isPlayerInside) {
			other.gameObject.GetComponent<TALTADORCharacterController>().PlayerDirection = 
				TALTADORCharacterController.PlayerDirections.Direction_Right;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (released) { return; }

		// The player is only released on trigger exit when not touching the cart body.
		if (other.gameObject.tag == "Player" && !isPlayerInside) {
			ReleasePlayer ();
		}
	}

    public void OnCartBrakeButtonDown() 
    {
        // Braking only applies while moving right, so it cannot push the cart backwards.
        if (rigidbody.velocity.x > 0)
        {
            rigidbody.AddForce(new Vector3(-BrakeForce, 0, 0), ForceMode.Impulse);
            // braking effect
            braking = true;
        }
    }

    public void OnCartJumpButtonDown() 
    {
        if (isGrounded && !jumped)
        {
            jumped = true;
            rigidbody.AddForce(new Vector3(0, Jump), ForceMode.Impulse);
        }
    }

    public void OnCartSpeedButtonDown() 
    {
        rigidbody.AddForce(new Vector3(Speed, 0, 0), ForceMode.Impulse);
    }

	void OnCollisionStay(Collision other) {
		if (other.gameObject.tag == "Player") {
			isPlayerInside  = true;
		}
	}
	
	void OnCollisionExit(Collision other) {
		if (other.gameObject.tag == "Player") {
			isPlayerInside = false;
		}
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		//This is the first common level, cart trigger is not accessible, so we use this override
		if(playerObject != null) {
			playerObject.GetComponent<TALTADORCharacterController>().TrackKills = trackKills;
		}

        // read on every step, so a landing after a jump is seen and the cart may jump again
        bool grounded = isGrounded;
        if (braking)
        {
            if (grounded && !BrakesEffect.particleSystem.isPlaying)
            {
                // add particle here, only play when braking and grounded
                BrakesEffect.particleSystem.Play();
            }
        }
        else
        {
            BrakesEffect.particleSystem.Stop();
        }

        // braking is cleared each step, so the effect only runs on steps after a brake press; it
        // must be set again to keep playing.
        braking = false;
	}
}
