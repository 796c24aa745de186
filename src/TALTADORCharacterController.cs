/*
 * Runs the player character of a Unity platformer. FixedUpdate probes ground, walls and edges with
 * raycasts and turns the smoothed movement axis into events for a small state machine whose states
 * run the stand, run, jump, edge and attack actions. Movement comes from impulses that change the
 * rigidbody's velocity by exactly the amount needed, and jumps work out a launch speed from
 * gravity, a rise height and a duration. Collision, trigger and particle callbacks handle ropes
 * through hinge joints, enemies, hazards and water, spending an extra life if one is held and
 * otherwise calling Die. Update polls the jump and attack buttons, and Start builds the raycast
 * mask, rigidbody reference and state machine before play.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using InControl;

public class TALTADORCharacterController : MonoBehaviour
{
	public bool IsWinningScreenCharacter;
	/// <summary>
	/// Blocks Run, Jump and the attack button while set. checkGrounded clears it on landing and
	/// AllowMovement clears it when the way ahead is blocked, unless alwaysFreeze is set.
	/// </summary>
	bool freezeControl;
	/// <summary>
	/// When true, the automatic releases of freezeControl are skipped, so only UnFreeze lifts the
	/// freeze.
	/// </summary>
	bool alwaysFreeze = false;
	public bool TrackKills = false;

	/// <summary>
	/// Duration is the time in seconds and JumpDistance the height that bounceJump uses to work out
	/// the launch speed.
	/// </summary>
	public float Duration = 0.5f;
	public float JumpDistance = 10f;

    /// <summary>
    /// Current run speed, eased toward Speed each run step. Turning around resets it to zero so the
    /// run ramps up again.
    /// </summary>
    float smoothSpeed = 0f;

    public TALTADORPlayerSoundSFX playerSoundFX;
    public bool EnableScreenBounding;

    TALTADORPlayerWeapon playerWeapon;
        
    public bool WinningFreeze = false;
	/// <summary>
	/// The values +1 and -1 are used directly as sign multipliers: for the slope tilt in
	/// checkGrounded and for the horizontal rope-jump impulse.
	/// </summary>
	public enum PlayerDirections 
	{
		Direction_Right=1,
		Direction_Left=-1
	}
    bool allowHit = true;
    public string KnightObjectName = "Knight";
    public bool CastBlobShadow = true;
    public Vector3 ShadowOffset = new Vector3();
    public GameObject ShadowImg;
    public GameObject HandObject;

    public GameObject[] EnableOnStart;

    public bool AlwaysRunHack;
    public bool AlwaysStandHack;
    public bool AlwaysFishingHack;

	/// <summary>
	/// Reads the shared on-screen joystick from game data, so every controller instance sees the
	/// same stick.
	/// </summary>
	public JoyStick joystick
	{
		get{
			return TALTADORGameData.JoystickCtrl;
		}
	}

	protected Rigidbody body = null;
    public bool Invincible = false;
	public PlayerDirections playerDirection = PlayerDirections.Direction_Right;

	public GameObject JumpEffect,WallHangEffect;
    public GameObject WaterSplashEffect;

	public Animator anim;
	public GameObject DeathEffect;
    public float WaterEffectYOffset = 0;
												
    public GameObject HeadHitEffect;

	bool IsOnSliderRope;
	TALTADORSliderRope CurrentSliderRope;
	bool onHorizontalRope;
	bool IsOnSliderRopeHanging;
	float groundSpeed = 0;

	public Vector3 RopeJumpForce = new Vector3(10,30,0);
	bool allowMoving = true;

	public bool UseOldJump = false;

	bool m_Grounded;

	/// <summary>
	/// Turning is done by rotating 180 degrees about y while keeping the current z tilt. Because of
	/// this, transform.right points the way the character faces, and the ray probes in
	/// AllowMovement rely on that.
	/// </summary>
	public PlayerDirections PlayerDirection {
		get{
			return playerDirection;
		}
		set{

			if(playerDirection == value){
				return;
			}
			
			// On a slider rope that is neither horizontal nor in hanging mode, facing is locked
			// and the request is ignored.
			if(IsOnSliderRope && !onHorizontalRope && !IsOnSliderRopeHanging){
				return;
			}
			
			smoothSpeed = 0;
			
			if(value == PlayerDirections.Direction_Left){
				Quaternion quaternion = new Quaternion();
				quaternion.eulerAngles = new Vector3( 0,180,transform.rotation.eulerAngles.z );
				transform.rotation = quaternion;
				// Each turn restarts the camera alignment coroutine, which is started by name.
				StartCoroutine("cameraHorizontalAlignment");
			}else if (value == PlayerDirections.Direction_Right) {
				Quaternion quaternion = new Quaternion();
				quaternion.eulerAngles = new Vector3( 0,0,transform.rotation.eulerAngles.z );
				transform.rotation = quaternion;
				StartCoroutine("cameraHorizontalAlignment");
			}
			
			playerDirection = value;
		}
	}

	/// <summary>
	/// After 0.2 s the camera offset target is set to the original horizontal alignment, with its
	/// sign matching the facing. FixedUpdate then eases the camera toward this target by 1% per
	/// physics step.
	/// </summary>
	IEnumerator cameraHorizontalAlignment()
	{
		yield return new WaitForSeconds(0.2f);
		if(PlayerDirection == PlayerDirections.Direction_Left ){
            if (AllowCameraHorizontalAlignment && camCtrl != null) {
                currentAlignment = -Mathf.Abs( camCtrl.OriginalHoriontalAlignment);
            }
                
		}else{
            if (AllowCameraHorizontalAlignment && camCtrl != null) {
                currentAlignment = Mathf.Abs( camCtrl.OriginalHoriontalAlignment);
            }
		}
	}


	/// <summary>
	/// Starts true, so the landing effect and sound do not fire on the very first grounded check.
	/// </summary>
	bool previousGroundedState = true;
    public bool AllowCameraHorizontalAlignment = true;
    public float JumpForce = 12.0f;
    public Vector3 WallJumpForce = new Vector3(15.0f, 35.0f, 0.0f);
    public float WallFriction = 10.0f;
    public float Speed = 2.5f;
    public float DefaultDrag = 0.02f;

	/// <summary>
	/// Magnitude of the smoothed input, from 0 to 1, that scales the run speed. checkAxisInputs
	/// only updates it while the axis is nonzero, so it keeps its last value at rest.
	/// </summary>
	protected float AnalogAxis = 1.0f;
    protected float AnalogAxisY = 1.0f;

    public float UpwardForce = 62.72f;
	bool isInWater = false;
																					
	/// <summary>
	/// Measures real time, not game time. While it runs, Run ignores input for up to 1000 ms after
	/// a wall jump. Landing in checkGrounded also stops it.
	/// </summary>
	Stopwatch wallJumpTimer = new Stopwatch();
	/// <summary>
	/// Measures how long the character has hung on a wall. Run ignores input until 550 ms have
	/// passed.
	/// </summary>
	Stopwatch wallHangTimer = new Stopwatch();


	/// <summary>
	/// Cleared for 0.1 s after a stomp so that one landing cannot register a second head hit.
	/// </summary>
	bool allowJumpHit = true;
	
	protected bool m_AllowMovement = true;


	TALTADORCameraController camCtrl;

    float currentAlignment = 0;

	IEnumerator waitToJumpKill(){

		allowJumpHit = false;

		yield return new WaitForSeconds(0.1f);

		allowJumpHit = true;

	}

	/// <summary>
	/// Casts three downward rays from points 1 unit right of the centre, at the centre and 1 unit
	/// left of it. Each ray is two thirds of the collider height long and skips layer 11. The first
	/// hit tagged Enemy starts the stomp cooldown, runs KillByJump and ends the check.
	/// </summary>
	public void onEnemiesHeadCheck(){

		if (rigidbody == null) {
			return;
		}
		
		if(!allowJumpHit){
			return;
		}

		RaycastHit hit;

		Ray ray = new Ray(transform.position, -Vector3.up);

		 // The mask keeps every layer except layer 11.
		 int layerMask = 1 << 11;
		layerMask = ~layerMask;
		// For i = 0, 1, 2 the offset -1 + i is subtracted from the position, giving x offsets of
		// +1, 0 and -1.
		for (int i = 0; i < 3; i++) {

			Physics.Raycast (transform.position - new Vector3 (-1 + i, 0, 0), -Vector3.up, out hit, collider.bounds.size.y / 1.5f, layerMask);

			if (hit.collider != null) {

				if (hit.collider.gameObject.tag == "Enemy") {
					StartCoroutine ("waitToJumpKill");

					KillByJump (hit.collider.gameObject, hit.point);
					return;

				}

			}

		}
		
		
		
	}


																					
	/// <summary>
	/// Returns the grounded state and, as side effects, tilts the body toward the slope, fires
	/// landing feedback, tracks the speed of the ground below and picks the collider's friction
	/// material. Without a rigidbody, on a rope, or under the fishing or stand overrides, it
	/// reports grounded and does nothing else.
	/// </summary>
	bool checkGrounded(){

		if (rigidbody == null) {
			return true;
		}

		// These cases skip the ray test, so no tilt, ground-speed or material updates happen while
		// they hold.
		if(AlwaysFishingHack || onRope || AlwaysStandHack){
			return true;
		}
		RaycastHit hit;
		
		bool onGround = Physics.Raycast(transform.position, -transform.up, out hit, collider.bounds.size.y +0.01f,RaycastMask);
		Quaternion groundRotation = Quaternion.FromToRotation(Vector3.up,hit.normal);
        Quaternion tilt = new Quaternion();
        // Facing left is a 180-degree turn about y, which mirrors the sign of z, so the slope
        // angle is multiplied by the facing sign (+1 or -1).
        float angle = groundRotation.eulerAngles.z * (int) PlayerDirection;


        // LerpAngle takes the short way around, for example from 350 to 10 degrees through 0. Each
        // check moves the tilt 10% of the way toward the slope.
        tilt.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, Mathf.LerpAngle(transform.rotation.eulerAngles.z, angle, 0.1f));
		transform.rotation = tilt;

		// Landing edge: the character was airborne on the previous check and is grounded now.
		if(previousGroundedState == false && onGround == true){

			if(!alwaysFreeze){
				freezeControl = false;
			}

			JumpEffect.particleSystem.Play();

			if(playerSoundFX != null){
				playerSoundFX.playGroundTouchSFX();
			}
		}

		// groundSpeed is the x speed of the collider underneath, used so that running is measured
		// relative to a moving platform. It is only computed when the same collider was under the
		// player on the previous step; a new collider gives 0 for that step.
		if (onGround) {
						
			if(m_PreviousGroundCollider!=null){
				
				if(m_PreviousGroundCollider == hit.collider){
					// Example: the platform moved 0.1 units in x over a 0.02 s step, giving 5
					// units/s. With a localScale.x of 2 this becomes 2.5, which setRunPhysics adds
					// to the target velocity.
					groundSpeed = (hit.collider.gameObject.transform.position - m_PreviousGroundPos).x/Time.deltaTime;
					groundSpeed/=transform.localScale.x;
				}else{
					m_PreviousGroundCollider = hit.collider;
					groundSpeed = 0;
				}
				
				m_PreviousGroundPos = hit.collider.gameObject.transform.position;						
			}else{
				m_PreviousGroundCollider = hit.collider;
				m_PreviousGroundPos = hit.collider.gameObject.transform.position;
				groundSpeed = 0;
			}

			m_PreviousGroundCollider = hit.collider;

			// Standing on a material named Zero Friction copies it onto the player collider and
			// sets IsOnZeroFriction, which makes setRunPhysics apply no horizontal force. Any
			// other ground restores the material captured in Start.
			if(hit.collider.sharedMaterial != null){
				if(hit.collider.sharedMaterial.name == "Zero Friction"){
					IsOnZeroFriction = true;
					collider.sharedMaterial = hit.collider.sharedMaterial;
				}else{
					IsOnZeroFriction = false;
					collider.sharedMaterial = m_PhysicalMat;
				}
			}else{
				IsOnZeroFriction = false;
				collider.sharedMaterial = m_PhysicalMat;
			}
           
            // Landing ends the wall-jump input lockout early.
            wallJumpTimer.Stop();
		}else{
			IsOnZeroFriction = false;
			groundSpeed = 0;
			m_PreviousGroundCollider = null;
			m_PreviousGroundPos = Vector3.zero;
		}
		previousGroundedState = onGround;
		return onGround;

	}	
	
	public bool isGrounded{
		get {return m_Grounded;}
	}

	bool m_IsOnEdge;
	
	/// <summary>
	/// Blocked ahead while airborne counts as hanging on a wall. IsOnObstacle below is the same
	/// block while grounded. Both read m_AllowMovement from the previous AllowMovement call.
	/// </summary>
	bool IsOnWall{
		get{

			if(!m_AllowMovement && !isGrounded){		
				return true;
			}
			return false;
		}
	}

	bool IsOnObstacle{
		get{
			if(!m_AllowMovement && isGrounded){
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Casts straight down from a point 2 units ahead in the facing direction, with a length of the
	/// collider height plus 0.1 and no layer mask. When movement is blocked, groundAhead stays
	/// true, so the character is never on an edge in front of a wall. The result is also cached in
	/// m_IsOnEdge for castShadow.
	/// </summary>
	bool IsOnEdge{
		get{

			if(rigidbody == null || AlwaysStandHack){
				return false;
			}



				bool groundAhead = true;

				if(m_AllowMovement){
				if(PlayerDirection == TALTADORCharacterController.PlayerDirections.Direction_Left){

						groundAhead = Physics.Raycast(transform.position - new Vector3(2,0,0), -Vector3.up, collider.bounds.size.y + 0.1f);
				}else{

					groundAhead = Physics.Raycast(transform.position + new Vector3(2,0,0), -Vector3.up, collider.bounds.size.y + 0.1f);
					
				}
				}

				m_IsOnEdge = !groundAhead;


				return !groundAhead;
			}
	}

	/// <summary>
	/// Ends the 2-second grace period that loseExtraLife starts.
	/// </summary>
	IEnumerator waitToAllowHit()
	{
		yield return new WaitForSeconds(2);
		allowHit = true;
	}
	
	bool IsOnZeroFriction = false;
						
	/// <summary>
	/// While on a wall and not rising, drag is raised to WallFriction so the character slides down
	/// slowly. The hang effect plays only when the animator's OnWall flag changes from false to
	/// true. The stand event is queued on every step spent on the wall.
	/// </summary>
	protected virtual void wallCheck(){		

		if(rigidbody == null){
			return;
		}
		
		if(IsOnWall){			
			if(rigidbody.velocity.y <= 0){
                rigidbody.drag = WallFriction;
			}
			if(anim.GetBool("OnWall") == false){
				WallHangEffect.particleSystem.Play();
			}
			
			anim.SetBool("OnWall", true);

			CurrentFsmEvent = standEvent;
			
		}else{
			// Off the wall, drag goes back to DefaultDrag every step. checkAttack runs next and
			// may raise it again for an airborne attack.
			rigidbody.drag = DefaultDrag;
			anim.SetBool("OnWall",false);			
		}
		
		
	}

	private PhysicMaterial m_PhysicalMat;

	/// <summary>
	/// Attack state is read from the animator's layer 0, not from the button.
	/// playerWeapon.Attacking mirrors it, and the collision handlers read that flag to decide
	/// whether touching an enemy kills the player.
	/// </summary>
	private void checkAttack(){
		
		if(rigidbody == null){
			return;
		}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.KnightAttackAnim_1") ||
			anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.KnightAttackAnim_2") ||
			anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.KnightAttackAnim_3") ||
			anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.KnightAttackAnim_4")){
			
			// During attack animations an airborne player gets heavy drag and hangs in the air;
			// outside attacks drag is reset to the default, except on a wall, which keeps its own.
			if(!anim.IsInTransition(0) && !m_Grounded){
				rigidbody.drag = 20;
			}
			if(playerWeapon != null){
				playerWeapon.Attacking = true;
			}
		}else{
			if(!IsOnWall){
				rigidbody.drag = DefaultDrag;
			}

			if(playerWeapon != null){
				playerWeapon.Attacking = false;
			}
		}
	}


	private Collider m_PreviousGroundCollider;
	
	private Vector3 m_PreviousGroundPos = Vector3.zero;
	
	/// <summary>
	/// Built in Start from every named layer except Player and IgnorePlayer, plus Default. The
	/// ground and blocking rays use it so they never hit the player itself.
	/// </summary>
	private LayerMask RaycastMask;

    /// <summary>
    /// ExtraLife must be set before this is called. It destroys the life object, starts a 2-second
    /// grace period in which enemy and meteor hits are ignored, and plays the Hit animation. The
    /// coroutine only resumes after its wait, so setting allowHit to false after starting it still
    /// takes effect.
    /// </summary>
    public void loseExtraLife()
    {
        ExtraLife.GetComponent<TALTADORCollectableLife>().DestroyLife();
        StartCoroutine("waitToAllowHit");
        allowHit = false;
        anim.SetTrigger("Hit");
    }

    public int attacksCounter = 0;
    int attackType;

    /// <summary>
    /// Set from outside when a life pickup is held. Every damage path checks it for null and spends
    /// it instead of dying.
    /// </summary>
    public GameObject ExtraLife
    {
        get;
        set;
    }

    public bool Death;


    /// <summary>
    /// Set in Start to 5% of the screen width in pixels, for example 96 on a 1920-wide screen.
    /// checkAxisInputs uses it as the bounding margin.
    /// </summary>
    float screenMarginX;
    float smoothedAxis = 0;
    Vector3 playerPosScreen = new Vector3();

    /// <summary>
    /// Checks run in order: a DeathPath always kills, a Rope attaches the player, then objects with
    /// an enemy weapon, objects tagged Enemy and Track. Once Death is set, all contacts are
    /// ignored.
    /// </summary>
    void OnCollisionEnter (Collision pCollision) {

		if(Death){
			return;
		}

        if(pCollision.gameObject.tag == "DeathPath"){

            Die();
         return;
        }

		// Rope contact attaches the player to the rope's body with a hinge, anchored on the side
		// the sprite faces; onRope blocks a second joint until the jump off the rope.
		if( pCollision.gameObject.tag == "Rope" && onRope == false ){
			UnityEngine.Debug.Log("Rope Hanging");
			onRope = true;
			
			HingeJoint joint = gameObject.AddComponent<HingeJoint>();

			joint.connectedBody = pCollision.gameObject.rigidbody;
			joint.axis = new Vector3(0,1,0);
			
			if(fAnim.FlipX){
				joint.anchor = new Vector3(-0.5f,0.5f,0);
			}else{
				joint.anchor = new Vector3(0.5f,0.5f,0);
			}
			joint.connectedAnchor = new Vector3(0,-0.5f,0);
			
			CurrentFsmEvent = ropeHangEvent;		
			
			anim.SetTrigger("RopeTrigger");
		}else if(pCollision.gameObject.GetComponentInChildren<TALTADOREnemyWeapon>() != null){

            if (allowHit == false)
            {
                return;
            }

            if(pCollision.gameObject.GetComponent<TALTADOR3DEnemyController>() != null){
	            	
				if(pCollision.gameObject.GetComponent<TALTADOR3DEnemyController>().IsAttacking){
					if(playerWeapon.Attacking == false){
	
			
	                    if(ExtraLife != null && allowHit == true)
	                    {
	                        loseExtraLife();
	                        return;
	                    }

                        
                        // The knockback points away from the enemy: -18 in x if the enemy is to
                        // the right, +18 if it is to the left, both with 10 upward.
                        if (pCollision.gameObject.transform.position.x > gameObject.transform.position.x)
                        {
                            rigidbody.AddForce(new Vector3(-18, 10, 0), ForceMode.Impulse);
                        }
                        else
                        {
                            rigidbody.AddForce(new Vector3(18, 10, 0), ForceMode.Impulse);
                        }                            

                        Die();
					}	
						
					return;
				}
			}

		}else if(pCollision.gameObject.tag == "Enemy"){	

			if(Invincible){
				return;
			}

            if (allowHit == false)
            {
                return;
            }



			if(pCollision.gameObject.GetComponent<TALTADOR3DEnemyController>() != null){
	            	
				if(pCollision.gameObject.GetComponent<TALTADOR3DEnemyController>().IsAttacking){
	            	
					if(ExtraLife != null && allowHit == true)
					{
						loseExtraLife();
						return;
	                }
	            	
                        if (pCollision.gameObject.transform.position.x > gameObject.transform.position.x)
                        {
                            rigidbody.AddForce(new Vector3(-18, 10, 0), ForceMode.Impulse);
                        }
                        else
                        {
                            rigidbody.AddForce(new Vector3(18, 10, 0), ForceMode.Impulse);
                        }
	            	
	            	
	            	Die();
	            	return;
	            }
	
			}else if(pCollision.gameObject.GetComponent<TALTADORRunAwayEnemy>() != null){
				return;
			}

            // Reached for 3D enemies that are not attacking and for enemies with neither
            // controller. These only hurt when the player is not attacking.
            if (playerWeapon.Attacking == false)
            {

                if (ExtraLife != null && allowHit == true)
                {
                    loseExtraLife();
                    return;
                }


                if (pCollision.gameObject.transform.position.x > gameObject.transform.position.x)
                {
                    rigidbody.AddForce(new Vector3(-18, 10, 0), ForceMode.Impulse);
                }
                else
                {
                    rigidbody.AddForce(new Vector3(18, 10, 0), ForceMode.Impulse);
                }

                Die();
            }

		}else if (pCollision.gameObject.tag == "Track") {
			if(TrackKills){
				Die();
			}
		}


       
	}

    /// <summary>
    /// After the first death, or while Invincible, nothing is done except the vibration. Otherwise
    /// the loss is reported to analytics if present, the shared death counter is raised, and the
    /// death effect and animation start. Death then stops Update, FixedUpdate, Jump and all
    /// collision handling.
    /// </summary>
    public void Die()
    {

		InControl.InputManager.ActiveDevice.Vibrate(100f);


		if(Invincible || Death){
			return;
		}

		if(TALTADORAnalytics.Instance != null){
			TALTADORAnalytics.Instance.AddLostEvent(TALTADORLoadScreen.LevelName);
		}
		Death = true;
		TALTADORAdsManager.DeathsCount ++;
		
		if(DeathEffect != null){
			DeathEffect.SetActive(true);
		}

		
        anim.SetTrigger("DeathTrigger");
    }
														
	/// <summary>
	/// Ignored while dead or invincible. A SliderRope trigger registers the touched joint with its
	/// slider, an EnemyStatic either costs a life or kills, and Water kills.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider other){		

		if (Death) {
			return;
		}

		if(Invincible){
			return;
		}

		if(other.gameObject.tag == "SliderRope" ){
			// Looks up the slider that owns the touched joint object and makes that joint the
			// current one.
			CurrentSliderRope = TALTADORSliderRope.getSliderFromJoint(other.gameObject);
			CurrentSliderRope.setJoint(other.gameObject);
		}
							
		
		if(other.gameObject.tag == "EnemyStatic"){

            if (allowHit == false)
            {
                return;
            }

			TALTADOREnemyWeapon enemyWeapon = other.gameObject.GetComponentInChildren<TALTADOREnemyWeapon>();	
			
            // A static enemy with a weapon and controller is only dangerous while it attacks and
            // the player does not; in every other case with such a weapon it returns without harm.
            // Without a weapon or controller, contact always costs a life or kills, with a
            // straight upward impulse of 10.
            if(enemyWeapon != null && enemyWeapon.EnemyController != null){	            	
                if(enemyWeapon.EnemyController.IsAttacking) {
                    if(playerWeapon.Attacking == false) {
			
				    	if(ExtraLife != null && allowHit == true)
						{
							loseExtraLife();
							return;
		                }
			
                            if (other.gameObject.transform.position.x > gameObject.transform.position.x)
                            {
                                rigidbody.AddForce(new Vector3(-18, 10, 0), ForceMode.Impulse);
                            }
                            else
                            {
                                rigidbody.AddForce(new Vector3(18, 10, 0), ForceMode.Impulse);
                            }			                        
			
			    		Die();
				    }
                    return;
                }
                return;
			}
		
			if(ExtraLife != null && allowHit == true)
			{
				loseExtraLife();
				return;
			}

            if (other.gameObject.transform.position.x > gameObject.transform.position.x)
            {
                rigidbody.AddForce(new Vector3(0, 10, 0), ForceMode.Impulse);
            }
            else
            {
                rigidbody.AddForce(new Vector3(0, 10, 0), ForceMode.Impulse);
            }


			
			Die();			

						
		}else if(other.gameObject.tag == "Water"){

            if(WaterSplashEffect != null)
            {
                WaterSplashEffect.transform.position = new Vector3(transform.position.x, transform.position.y + renderer.bounds.size.y * 1.5f + WaterEffectYOffset, transform.position.z);
                WaterSplashEffect.SetActive(true);
            }
            
		
			rigidbody.drag = 5;			
			isInWater = true;
			transform.position = new Vector3(transform.position.x,transform.position.y,0.28f);

			Die();
		}
	
					
	}
									
				
    /// <summary>
    /// Leaving water restores a low drag and the normal z depth.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
                            
        if (other.gameObject.tag == "Water"){
            rigidbody.drag = 0.05f;
            transform.position = new Vector3(transform.position.x, transform.position.y, -0.003f);
            isInWater = false;
        }
    }
	
	bool isOnFastGround = false;
	
																		
	/// <summary>
	/// Attaches the player to a platform's rigidbody with a hinge and freezes rotation. Any
	/// existing hinge, from a rope or another platform, makes the call return, so at most one joint
	/// is held at a time. breakFastPlatfomJoint undoes this.
	/// </summary>
	public void setOnFastPlatform(GameObject platform){		

				if(gameObject.rigidbody.hingeJoint != null){
					return;
				}
					
				isOnFastGround = true;
				gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				HingeJoint joint = gameObject.AddComponent<HingeJoint>();

				joint.connectedBody = platform.rigidbody;

				joint.axis = new Vector3(0,1,0);
				
					joint.anchor = new Vector3(0,0.5f,-0.03f);

				joint.connectedAnchor = new Vector3(0,-0.5f,-0.03f);


	}		

	private TALTADORFramesAnimation fAnim = null;
	bool onEdge = false;

    /// <summary>
    /// Only queues the almost-falling event while grounded; passing false changes nothing.
    /// </summary>
    public void setOnEdge(bool edge)
    {

		if(!isGrounded){
			return;
		}
		
        if (edge)
			CurrentFsmEvent = almostFallingEvent;
    }

	private void almostFalling(){
		anim.SetTrigger("OnEdgeTrigger");
	}
		
											
	/// <summary>
	/// The impulse is mass times the velocity gap, so the x velocity reaches the target in one
	/// step. Example: mass 1, vx 1, speed 3 and groundSpeed 0.5 give a target of 3.5 and an impulse
	/// of 2.5. On zero-friction ground no force is applied and the body keeps sliding.
	/// </summary>
	protected virtual void setRunPhysics(float speed){
		
		if (!m_AllowMovement)
		{
			return;
		}

		// On a slider rope, the speed as a fraction of Speed drives the rope. The NONE type blocks
		// movement, ROPE_SLIDER pushes the current joint and queues standing, and a horizontal
		// rope moves the joint and then still applies the body force below.
		if(IsOnSliderRope){
			if(CurrentSliderRope.SliderType == TALTADORSliderRope.SliderTypes.NONE){
				return;
			}

			if(CurrentSliderRope.SliderType == TALTADORSliderRope.SliderTypes.ROPE_SLIDER){
				CurrentSliderRope.AddForceToCurrentJoint(speed/Speed);
				CurrentFsmEvent = standEvent;
				return;
			}

			if(onHorizontalRope){
				CurrentSliderRope.MoveJoint(speed/Speed);
			}

		}

		Vector3 v = body.velocity;
		float targetVelocity = speed + groundSpeed;
		
		if(IsOnZeroFriction){
			return;		
		}
		
		float velocityChange = targetVelocity - v.x;						
		float force = (body.mass * velocityChange);
		
		body.AddForce(new Vector3(force,0,0),ForceMode.Impulse);
	}

	/// <summary>
	/// Sets one velocity component directly, with no movement, rope, ground-speed or friction
	/// checks. Jumps use it for vertical speed and wall jumps for both axes.
	/// </summary>
	protected virtual void setRunPhysics(float speed, bool vertical){

		if (vertical) {

			Vector3 v = body.velocity;
			float velocityChange = speed - v.y;						
			float force = (body.mass * velocityChange);
			body.AddForce(new Vector3(0,force,0),ForceMode.Impulse);
		}else{
			Vector3 v = body.velocity;
			float velocityChange = speed - v.x;						
			float force = (body.mass * velocityChange);
			body.AddForce(new Vector3(force,0,0),ForceMode.Impulse);
		}

						
	}

	/// <summary>
	/// Called every physics step with the smoothed axis. The two timers can swallow the input
	/// before any event is chosen. Values within ±0.02 of zero count as no input, and only an exact
	/// 0 on the ground queues standing; in the air the last queued event stays.
	/// </summary>
	public virtual void Run(float hAxis){
		

        if (freezeControl || allowMoving == false)
        {
			return;
		}

		// On the step that first finds a wall, the hang timer starts and input still passes
		// through. Later steps return until 550 ms have passed; then the timer stops and that
		// step's input is used, and the cycle repeats while still on the wall.
		if(!wallHangTimer.IsRunning){
			if(IsOnWall){

				wallHangTimer.Reset();
				wallHangTimer.Start();
			}
		}else{

			if(wallHangTimer.ElapsedMilliseconds < 550){
				return;
			}

			wallHangTimer.Stop();
		}
		
		
		if(wallJumpTimer.IsRunning){

			// The step on which 1000 ms is reached still returns; input resumes on the next step.
			if(wallJumpTimer.ElapsedMilliseconds >= 1000){
				wallJumpTimer.Stop();
			}
			
			return;
		}

		bool onGround = isGrounded;
     
		if(hAxis > 0.02f){
			CurrentFsmEvent = runRightEvent;
		}else if (hAxis < -0.02f){
			CurrentFsmEvent = runLeftEvent;
		}else if(onGround && hAxis == 0){
			CurrentFsmEvent = standEvent;
		}
	
	}

		
	public void Stand(){
		anim.SetInteger("Speed", 0);
	}
			

    /// <summary>
    /// Facing changes before the obstacle test, so pushing into a wall still turns the character.
    /// smoothSpeed eases toward Speed by 10% per step on the ground and 5% in the air. With Speed
    /// 2.5 it goes 0.25, 0.475, 0.68 and so on, and is then scaled by AnalogAxis and negated for
    /// leftward motion.
    /// </summary>
    public virtual void RunLeft(){
				

		PlayerDirection = PlayerDirections.Direction_Left;
		
		if(IsOnObstacle){
			CurrentFsmEvent = standEvent;
			anim.SetInteger("Speed", 0);
			return;
		}


		anim.SetInteger("Speed",1);

        if (m_Grounded)
        {
            smoothSpeed = Mathf.Lerp(smoothSpeed, Speed, 0.1f);
        }
        else
        {
            smoothSpeed = Mathf.Lerp(smoothSpeed, Speed, 0.05f);
        }

        setRunPhysics(-smoothSpeed * AnalogAxis);
	}
	
    /// <summary>
    /// Mirror of RunLeft with a positive velocity.
    /// </summary>
    public virtual void RunRight() {

		PlayerDirection = PlayerDirections.Direction_Right;
		
		if(IsOnObstacle){
			CurrentFsmEvent = standEvent;
			anim.SetInteger("Speed", 0);
			return;
		}
		
		anim.SetInteger("Speed",1);


	    if (m_Grounded) {
			smoothSpeed = Mathf.Lerp(smoothSpeed,Speed, 0.1f);
		}else{
			smoothSpeed = Mathf.Lerp(smoothSpeed,Speed, 0.05f);
		}

		setRunPhysics(smoothSpeed * AnalogAxis);
	}		
						
						
	/// <summary>
	/// Always faces right and skips speed smoothing: the target velocity is Speed times the given
	/// axis, added to the ground speed.
	/// </summary>
	public virtual void forceRun(float axis){
		
		PlayerDirection = PlayerDirections.Direction_Right;
		
		if(IsOnObstacle){
			CurrentFsmEvent = standEvent;
			
			anim.SetInteger("Speed", 0);
			return;
		}
		
		anim.SetInteger("Speed",1);
		setRunPhysics(Speed * axis);
		
	}

    /// <summary>
    /// Clears both flags, so neither landing nor a blocking wall is needed to restore control.
    /// </summary>
    public void UnFreeze()
    {
        freezeControl = false;
		alwaysFreeze = false;
    }

    /// <summary>
    /// With always false, the freeze lifts on the next landing or when a wall blocks the way. With
    /// always true, only UnFreeze lifts it.
    /// </summary>
    public void FreezeControl(bool always = false)
    {
		freezeControl = true;
		alwaysFreeze = always;
    }

    /// <summary>
    /// Freezes permanently and queues standing, so the character also stops its current run.
    /// </summary>
    public void FullFreeze(){
		freezeControl = true;
		alwaysFreeze = true;
		CurrentFsmEvent = standEvent;
    }


	/// <summary>
	/// The three enemy kinds are tried in order and the first one found takes the hit; other
	/// objects are left alone. Each hit bounces the player with a full KillJump. The hit effect is
	/// detached from the player and placed at the contact point with z -1, so it stays where the
	/// stomp landed.
	/// </summary>
	public void KillByJump(GameObject enemyObject, Vector3 point){
        if (enemyObject.GetComponent<TALTADOR3DEnemyController>() != null)
        {
            KillJump(1);
            enemyObject.GetComponent<TALTADOR3DEnemyController>().JumpHit();

            if (playerSoundFX != null)
            {
                playerSoundFX.playEnemyHeadHitSFX();
            }

            if (HeadHitEffect != null)
            {
                HeadHitEffect.transform.parent = null;
                point.z = -1;
                HeadHitEffect.transform.position = point;
                HeadHitEffect.particleSystem.Play();
				
            }
        }
        else if (enemyObject.GetComponent<TALTADOREnemy>() != null)
        {
            KillJump(1);
            enemyObject.GetComponent<TALTADOREnemy>().setHit();

            if (playerSoundFX != null)
            {
                playerSoundFX.playEnemyHeadHitSFX();
            }

            if (HeadHitEffect != null)
            {
                HeadHitEffect.transform.parent = null;
                point.z = -1;
				HeadHitEffect.transform.position = point;
                HeadHitEffect.particleSystem.Play();

            }
                
		}
		else if(enemyObject.GetComponent<TALTADORRunAwayEnemy>() != null){
			KillJump(1);
			enemyObject.GetComponent<TALTADORRunAwayEnemy>().JumpHit();

			if (playerSoundFX != null)
			{
				playerSoundFX.playEnemyHeadHitSFX();
			}

            if (HeadHitEffect != null)
            {
                HeadHitEffect.transform.parent = null;
                point.z = -1;
                HeadHitEffect.transform.position = point;
                HeadHitEffect.particleSystem.Play();
            }
		}
			
	}

	/// <summary>
	/// Only particles from objects tagged Meteor count. The grace period blocks them, a held extra
	/// life absorbs them, and Die itself skips an invincible or dead player.
	/// </summary>
	void OnParticleCollision(GameObject other){
		UnityEngine.Debug.Log("Collided");
		if (other.tag != "Meteor") {
			return;
		}
		// Hits are ignored in the 2 s after an extra life is lost, as enemy hits are.
		if (allowHit == false) {
			return;
		}
		if(ExtraLife != null)
		{
			loseExtraLife();
			return;
		}
		Die();	
	}
			
    /// <summary>
    /// On a wall this becomes a wall jump. Otherwise it needs ground, except when the state
    /// machine's previous state was RopeHanging. A rope joint is released first, and the default
    /// friction material is restored so a zero-friction surface cannot affect the take-off.
    /// </summary>
    public virtual void Jump() {

        if (Death)
        {
            return;
        }

        if (freezeControl)
        {
            return;
        }
		
		if(IsOnWall){
			wallJump();
			return;
		}
		
		if (!isGrounded && fsmController.PreviousState.Name != "RopeHanging") {
			return;
		}

		if(onRope){
			breakRopeJoint();
		}
						
		anim.SetTrigger("JumpTrigger");

		if(playerSoundFX != null){
			playerSoundFX.playJumpSFX();
		}
		
		IsOnZeroFriction = false;
		collider.sharedMaterial = m_PhysicalMat;
		
        if (UseOldJump == false) {

			bounceJump();	
		}else{
				
			body.AddForce(new Vector3(0,JumpForce,0),ForceMode.Impulse); 				
		} 
	}

	/// <summary>
	/// Solves y(T) = vT - ½gT² = h for v, giving v = (h + ½gT²)/T, with h = JumpDistance and T =
	/// Duration. With 10 and 0.5 and gravity -9.81: (10 + 1.226)/0.5 ≈ 22.45 units/s, set as the
	/// vertical velocity, which reaches height h after T seconds when drag is ignored.
	/// </summary>
	void bounceJump(){
		
		var targetPos = transform.position + Vector3.up * JumpDistance;
		var jumpSpeed = (targetPos.y + 0.5f*-Physics.gravity.y * Duration * Duration - transform.position.y)/Duration;
		setRunPhysics(jumpSpeed,true);
											
	}
		
	/// <summary>
	/// Zeroing the vertical and z velocity first makes the bounce the same whatever the fall speed.
	/// The impulse changes the velocity by factor times JumpForce divided by the body's mass.
	/// </summary>
	public virtual void KillJump(float factorOfNormalJump){
	
		if (Death) {
			return;
		}


		body.velocity = new Vector3(body.velocity.x,0,0);

		anim.SetTrigger("JumpTrigger");
			body.AddForce(new Vector3(0,factorOfNormalJump * JumpForce,0),ForceMode.Impulse); 				
	}	
	/// <summary>
	/// Returns false when the body is tilted more than 45 degrees from upright. Otherwise it casts
	/// six rays 2 units along the facing direction, spaced at a fifth of the collider height,
	/// starting at 1/2.5 of the height below the centre. Any hit blocks movement. For a height of
	/// 2, the rays start at offsets -0.8, -0.4, 0, 0.4, 0.8 and 1.2.
	/// </summary>
	public bool AllowMovement(){

		Vector3 dir = transform.right; 

        bool allowMove = true;

        Quaternion upright = new Quaternion();
        upright.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);

        float angle = Quaternion.Angle(transform.rotation, upright);

        if (Mathf.Abs(angle) > 45)
        {
            return false;
        }

		int rayGaps = 5;
		float interval = collider.bounds.size.y/rayGaps;
		float height = -collider.bounds.size.y/2.5f;

		for(int i = 0; i < rayGaps + 1; i++)
		{
			RaycastHit hit;

			if(Physics.Raycast (transform.position + new Vector3(0, height + i * interval, 0), dir,out hit,2.0f,RaycastMask))
			{
				allowMove = false;
				
			}
		}

        // A blocked way ahead also releases a temporary control freeze.
        if (!allowMove && !alwaysFreeze)
        {
            freezeControl = false;
        }

		return allowMove;
	}

	bool onRope;

	/// <summary>
	/// Restores the normal constraints, which freeze z position and all rotation, then stops and
	/// sleeps the body so the platform's motion does not carry over before the joint is destroyed.
	/// </summary>
	public void breakFastPlatfomJoint(){

		isOnFastGround = false;

		if(gameObject.rigidbody.hingeJoint != null){
			
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ 
				| RigidbodyConstraints.FreezeRotationY;
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.angularVelocity = Vector3.zero;
			
			gameObject.rigidbody.Sleep();
			
			UnityEngine.Debug.Log("breakFastPlatfomJoint");
			
			gameObject.rigidbody.hingeJoint.breakForce = 0.001f;
			Destroy(gameObject.rigidbody.hingeJoint);
			
		}
	}
	
	/// <summary>
	/// onRope is cleared first so that a later rope contact can attach again. Any hinge on the body
	/// is removed, whichever object it connects to.
	/// </summary>
	public void breakRopeJoint(){
		
		onRope = false;
		if(gameObject.rigidbody.hingeJoint != null){
			
			UnityEngine.Debug.Log("Break joint");
			
			gameObject.rigidbody.hingeJoint.breakForce = 0.001f;
			Destroy(gameObject.rigidbody.hingeJoint);
			
		}
	}
		
	bool wallHangDelay = false;
	
    private float m_AxisDeadZone = 0.5f;
			
    /// <summary>
    /// Pushes away from the wall: facing right sets vx to -WallJumpForce.x and turns left, facing
    /// left does the opposite, and both set vy to WallJumpForce.y. The timer it starts makes Run
    /// ignore input for up to a second, or until landing, so the push is not cancelled at once.
    /// </summary>
    private void wallJump() {
				
		if(IsOnWall){
			
			anim.SetTrigger("WallJumpTrigger");
			
			wallJumpTimer.Reset();
			wallJumpTimer.Start();

			if (PlayerDirection == PlayerDirections.Direction_Right){
				PlayerDirection = PlayerDirections.Direction_Left;
				
				setRunPhysics(-WallJumpForce.x,false);
				setRunPhysics (WallJumpForce.y,true		);

				if(playerSoundFX != null){
					playerSoundFX.playJumpSFX();
				}
			}else if(PlayerDirection == PlayerDirections.Direction_Left){
				setRunPhysics(WallJumpForce.x,false);
				setRunPhysics (WallJumpForce.y,true		);
				
				
				PlayerDirection= PlayerDirections.Direction_Right;

				if(playerSoundFX != null){
					playerSoundFX.playJumpSFX();
				}
			}
		}
	}
	
	/// <summary>
	/// Also fully freezes control, so the hidden stick cannot be replaced by keyboard input.
	/// </summary>
	public void HideJoystick(){
		FullFreeze();
		TALTADORGameData.ContextMenuController.JoystickContainer.SetActive(false);
	}

	/// <summary>
	/// Unfreezes in all cases, but only shows the stick on touch devices.
	/// </summary>
	public void ShowJoystick(){
		UnFreeze();

		if(TALTADORGameData.IsTouchEnabled == true){
			TALTADORGameData.ContextMenuController.JoystickContainer.SetActive(true);
		}
	}


	/// <summary>
	/// Sends the attack event straight to the state machine instead of queueing it, so it acts at
	/// once.
	/// </summary>
	public virtual void OnAttackButtonDown(){
		if(freezeControl){
			return;
		}
		if(fsmController != null && attack1Event != null){
			
			fsmController.handle(attack1Event.getCode());
		}
	}		

	/// <summary>
	/// Blocks Run for 0.3 s so that steering does not cancel the launch. The x impulse takes the
	/// sign of the facing direction.
	/// </summary>
	void RopeJump(){
		allowMoving = false;
		StartCoroutine("allowMovingAgain");
		body.AddForce(new Vector3(RopeJumpForce.x * (int) PlayerDirection, RopeJumpForce.y, RopeJumpForce.z),ForceMode.Impulse);
	}

	IEnumerator allowMovingAgain()
	{
		yield return new WaitForSeconds(0.3f);
		allowMoving = true;
	}
	
	/// <summary>
	/// On a slider rope, jumping ends the slide and launches a rope jump instead of a normal jump.
	/// </summary>
	public virtual void OnJumpButtonDown(){

		if(IsOnSliderRope && CurrentSliderRope != null){
			CurrentSliderRope.EndSliding();
			RopeJump();
			return;
		}

        if (Death)
        {
            return;
        }

		fsmController.handle(jumpEvent.getCode());
	}

    /// <summary>
    /// Cancels an active bounce-to-target, if there is one.
    /// </summary>
    public void ReleaseFromBouncer()
    {
        if(CurrentBounceToTarget != null)
        {
            CurrentBounceToTarget.Cancel();
        }
    }

    protected bool buttonDownCheck = false;
			
	/// <summary>
	/// Called from Update. Jump is handled at once and also queued as CurrentFsmEvent, so
	/// FixedUpdate sends it again on the next physics step. Attack uses the same press-and-release
	/// latch as Jump.
	/// </summary>
	protected void checkInput(){


		// Jump fires once per press: buttonDownCheck stays set until the button's release clears
		// it.
		if( TALTADORInputManager.m_PlayerActions.Jump.IsPressed && !buttonDownCheck){

			if(IsOnSliderRope && CurrentSliderRope != null){
				CurrentSliderRope.EndSliding();
				RopeJump();
				return;
			}

			buttonDownCheck = true;
			CurrentFsmEvent = jumpEvent;
			
			if(fsmController != null){
				
				fsmController.handle(jumpEvent.getCode());
			}
		}else{
			if(TALTADORInputManager.m_PlayerActions.Jump.WasReleased){
				buttonDownCheck = false;
			}
		}

		
		if(TALTADORInputManager.m_PlayerActions.Attack.IsPressed && !attackButtonDown){
			attackButtonDown = true;
			OnAttackButtonDown();
		}else{
			if(TALTADORInputManager.m_PlayerActions.Attack.WasReleased){
				attackButtonDown = false;
			}
		}
		
	}

	#region Events
		
	/// <summary>
	/// The slider type picks the mode: MANUAL_SLIDER lets input move the joint, ROPE_SLIDER hangs
	/// the player so input pushes the rope, and any other type plays the slide animation. Turning
	/// sliding off clears both mode flags, so PlayerDirection can change again.
	/// </summary>
	public void setOnSliderRope(bool slide){

		IsOnSliderRope = slide;
		bool slideOnRope = false;

		if(slide){
			if(CurrentSliderRope.SliderType == TALTADORSliderRope.SliderTypes.MANUAL_SLIDER){
				onHorizontalRope = true;
				IsOnSliderRopeHanging = false;
			}else if(CurrentSliderRope.SliderType == TALTADORSliderRope.SliderTypes.ROPE_SLIDER){
				IsOnSliderRopeHanging = true;
				onHorizontalRope = false;
			}
			else{
				IsOnSliderRopeHanging = false;
				onHorizontalRope = false;
				slideOnRope = true;
			}
		}else{
			IsOnSliderRopeHanging = false;
			onHorizontalRope = false;
		}

		anim.SetBool("SlideOnRope",slideOnRope);
		anim.SetBool("SlideOnRope2",IsOnSliderRopeHanging);

	}
		
    protected TALTADORFsmController fsmController = null;

    /// <summary>
    /// The last queued event. FixedUpdate sends it to the state machine every step until Run,
    /// wallCheck, setOnEdge, the rope contact or input replaces it.
    /// </summary>
    protected TALTADOREvent CurrentFsmEvent = null;
		
    TALTADORStateMachine stateMachine;
		
    protected TALTADOREvent standEvent = null;
    protected TALTADOREvent walkEvent = null;
    protected TALTADOREvent runLeftEvent = null;
    protected TALTADOREvent almostFallingEvent = null;
    protected TALTADOREvent jumpEvent = null;
    protected TALTADOREvent attack1Event = null;
    protected TALTADOREvent attack2Event = null;
    protected TALTADOREvent attack3Event = null;
    protected TALTADOREvent ropeHangEvent = null;
    protected TALTADOREvent edgeHangEvent = null;
    protected TALTADOREvent pushObjectEvent;
    protected TALTADOREvent cutSceneEvent;
    protected TALTADOREvent wallJumpEvent;
    protected TALTADOREvent climbUpEvent;
    protected TALTADOREvent runRightEvent;
    protected TALTADOREvent wallHangingEvent;
		
    /// <summary>
    /// Each state runs its action on entry.
    /// </summary>
    void initStateMachine() {
				
        // Events are matched by their code strings, so a new event needs a code that is not
        // already in use.
        standEvent = new TALTADOREvent("Standing", "1");
        walkEvent = new TALTADOREvent("Walking", "2");
        runLeftEvent = new TALTADOREvent("RunLeft", "3");
        runRightEvent = new TALTADOREvent("RunRight", "15");
        almostFallingEvent = new TALTADOREvent("AlmostFalling", "4");
        jumpEvent = new TALTADOREvent("Jumping", "5");
        attack1Event = new TALTADOREvent("Attack1", "6");
        attack2Event = new TALTADOREvent("Attack2", "7");
        attack3Event = new TALTADOREvent("Attack3", "8");
        ropeHangEvent = new TALTADOREvent("RopeHang", "9");
        edgeHangEvent = new TALTADOREvent("EdgeHang", "10");
        pushObjectEvent = new TALTADOREvent("PushObject", "11");
        cutSceneEvent = new TALTADOREvent("CutScene", "12");
        wallJumpEvent = new TALTADOREvent("WallJump", "13");
        climbUpEvent = new TALTADOREvent("ClimbUp", "14");
        wallHangingEvent = new TALTADOREvent("WallHanging", "16");

        TALTADORCommand standCommand = new TALTADORCommand(Stand);
        TALTADORCommand runLeftCommand = new TALTADORCommand(RunLeft);
        TALTADORCommand runRightCommand = new TALTADORCommand(RunRight);
        TALTADORCommand jumpCommand = new TALTADORCommand(Jump);
        TALTADORCommand almostFallingCommand = new TALTADORCommand(almostFalling);
        TALTADORCommand wallJumpCommand = new TALTADORCommand(wallJump);
        TALTADORCommand attackCommand = new TALTADORCommand(Attack1);

        TALTADORState idleState = new TALTADORState("Idle");
        TALTADORState walkingState = new TALTADORState("Walking");
        TALTADORState runningLeftState = new TALTADORState("RunningLeft");
        TALTADORState runningRightState = new TALTADORState("RunningRight");
        TALTADORState almostFallingState = new TALTADORState("AlmostFalling");
        TALTADORState jumpingState = new TALTADORState("Jumping");
        TALTADORState attack1State = new TALTADORState("Attack1");
        TALTADORState attack2State = new TALTADORState("Attack2");
        TALTADORState attack3State = new TALTADORState("Attack3");
        TALTADORState ropeHangingState = new TALTADORState("RopeHanging");
        TALTADORState edgeHangingState = new TALTADORState("EdgeHanging");
        TALTADORState pushObjectsState = new TALTADORState("PushingObject");
        TALTADORState cutSceneState = new TALTADORState("CutSceneStop");
        TALTADORState wallJumpState = new TALTADORState("WallJumping");
        TALTADORState climbUpState = new TALTADORState("ClimbUpState");
        TALTADORState wallHangState = new TALTADORState("WallHanging");

        // The wall-jump state runs wallJump when entered, and both wall states return to idle on
        // the stand event.
        wallHangState.addTransition(wallHangingEvent, wallHangState);

        wallHangState.addTransition(wallJumpEvent, wallJumpState);
        wallHangState.addTransition(standEvent, idleState);

        wallJumpState.addTransition(standEvent, idleState);
        wallJumpState.addAction(wallJumpCommand);
					
        idleState.addTransition(walkEvent, walkingState);
        idleState.addTransition(runLeftEvent, runningLeftState);
        idleState.addTransition(runRightEvent, runningRightState);

        idleState.addTransition(jumpEvent, jumpingState);
        idleState.addTransition(almostFallingEvent, almostFallingState);
        idleState.addTransition(cutSceneEvent, cutSceneState);
        idleState.addTransition(attack1Event, attack1State);
        idleState.addTransition(standEvent, idleState);
					
        almostFallingState.addTransition(walkEvent, walkingState);
        almostFallingState.addTransition(runLeftEvent, runningLeftState);
        almostFallingState.addTransition(runRightEvent, runningRightState);

        almostFallingState.addTransition(jumpEvent, jumpingState);
        almostFallingState.addTransition(almostFallingEvent, almostFallingState);
        almostFallingState.addTransition(cutSceneEvent, cutSceneState);
        almostFallingState.addTransition(attack1Event, attack1State);
					
        walkingState.addTransition(standEvent,idleState);
        walkingState.addTransition(runLeftEvent,runningLeftState);
        walkingState.addTransition(runRightEvent,runningRightState);

        walkingState.addTransition(jumpEvent,jumpingState);
        walkingState.addTransition(attack1Event, attack1State);
        walkingState.addTransition(pushObjectEvent, pushObjectsState);
        walkingState.addTransition(cutSceneEvent, cutSceneState);
					
        runningLeftState.addTransition(standEvent, idleState);
        runningLeftState.addTransition(runRightEvent, runningRightState);
        runningLeftState.addTransition(walkEvent, walkingState);

        runningLeftState.addTransition(jumpEvent, jumpingState);
        runningLeftState.addTransition(cutSceneEvent, cutSceneState);
        runningLeftState.addTransition(attack1Event, attack1State);
        runningLeftState.addTransition(runLeftEvent, runningLeftState);
        runningLeftState.addTransition(ropeHangEvent, ropeHangingState);

        runningRightState.addTransition(standEvent, idleState);
        runningRightState.addTransition(runRightEvent, runningRightState);
        runningRightState.addTransition(runLeftEvent, runningLeftState);
        runningRightState.addTransition(walkEvent, walkingState);

        runningRightState.addTransition(jumpEvent, jumpingState);
        runningRightState.addTransition(cutSceneEvent, cutSceneState);
        runningRightState.addTransition(attack1Event, attack1State);
        runningRightState.addTransition(ropeHangEvent, ropeHangingState);

        jumpingState.addTransition(standEvent, idleState);
        jumpingState.addTransition(ropeHangEvent, ropeHangingState);
        jumpingState.addTransition(edgeHangEvent, edgeHangingState);
        jumpingState.addTransition(cutSceneEvent, cutSceneState);

        jumpingState.addTransition(runLeftEvent, runningLeftState);
        jumpingState.addTransition(runRightEvent, runningRightState);
        jumpingState.addTransition(walkEvent, walkingState);
        jumpingState.addTransition(attack1Event, attack1State);

        ropeHangingState.addTransition(ropeHangEvent, ropeHangingState);
        ropeHangingState.addTransition(jumpEvent, jumpingState);

        edgeHangingState.addTransition(climbUpEvent, climbUpState);

        climbUpState.addTransition(standEvent, idleState);

        attack1State.addTransition(attack2Event, attack2State);
        attack1State.addTransition(standEvent, idleState);
        attack1State.addTransition(walkEvent, walkingState);
        attack1State.addTransition(runLeftEvent, runningLeftState);
        attack1State.addTransition(runRightEvent, runningRightState);

        attack1State.addTransition(jumpEvent, jumpingState);

        attack2State.addTransition(attack3Event, attack3State);
        attack2State.addTransition(standEvent, idleState);
        attack2State.addTransition(walkEvent, walkingState);
        attack2State.addTransition(runLeftEvent, runningLeftState);
        attack2State.addTransition(runRightEvent, runningRightState);

        attack2State.addTransition(jumpEvent, jumpingState);

        attack3State.addTransition(attack1Event, attack1State);
        attack3State.addTransition(standEvent, idleState);
        attack3State.addTransition(walkEvent, walkingState);
        attack3State.addTransition(runLeftEvent, runningLeftState);
        attack3State.addTransition(runRightEvent, runningRightState);

        attack3State.addTransition(jumpEvent, jumpingState);

        idleState.addAction(standCommand);
        runningLeftState.addAction(runLeftCommand);
        runningRightState.addAction(runRightCommand);
        jumpingState.addAction(jumpCommand);
        almostFallingState.addAction(almostFallingCommand);
        attack1State.addAction(attackCommand);

        // Starts in idle, and the first stand event runs Stand to reset the animator speed.
        stateMachine = new TALTADORStateMachine(idleState);
        fsmController = new TALTADORFsmController(stateMachine);

        fsmController.handle(standEvent.getCode());
    }
		
    bool attackButtonDown = false;
		
    /// <summary>
    /// Only plays sound and animation. checkAttack sets the weapon's Attacking flag from the
    /// animator state that follows.
    /// </summary>
    private void Attack1() {

        if (playerSoundFX != null)
        {
            playerSoundFX.playAttackSFX();
        }

        anim.SetTrigger("Attack1Trigger");
    }
		

	#endregion
			
	#region MonoBehaviorEvents

    /// <summary>
    /// Clears the shared slider registry so sliders from an earlier scene are not kept, registers
    /// this object as the main player in game data, and caps the frame rate at 30.
    /// </summary>
    private void Awake() {
				
		TALTADORSliderRope.Sliders.Clear();

		anim = GetComponentInChildren<Animator>();
			
		TALTADORGameData.MainPlayer = gameObject;
		TALTADORGameData.MainCharacterController = this;
		Application.targetFrameRate = 30;
	}

    /// <summary>
    /// Looks up the child by name once and caches it. If no child has that name, reading gameObject
    /// from the null result throws.
    /// </summary>
    public GameObject getKnightObject()
    {
        if (m_KnightObject == null) {
				m_KnightObject = transform.FindChild(KnightObjectName).gameObject;
		}
        return m_KnightObject;

    }

    private GameObject m_KnightObject;

    // Use this for initialization
    protected virtual void Start()
    {	
		List<string> layers = new List<string>();
		// Captured before the Max Friction material is loaded below. This captured shared material
		// is what checkGrounded and Jump restore.
		m_PhysicalMat = this.collider.sharedMaterial;			

        if (EnableOnStart != null)
        {
            foreach (GameObject o in EnableOnStart)
            {
                o.SetActive(true);
            }
        }
		
		// Adds the name of every layer except Player and IgnorePlayer. Default is then ORed in
		// explicitly when the mask is built.
		for (int i = 0; i < 32; ++i) {
            var layerName = LayerMask.LayerToName(i);
            if (layerName != "Player" && layerName != "IgnorePlayer") {
				layers.Add(layerName);

			}
		}

		RaycastMask = LayerMask.GetMask(layers.ToArray()) | 1 << LayerMask.NameToLayer("Default");

        // The winning-screen character stops here, after the mask is built, without a rigidbody
        // reference, camera link or state machine.
        if (IsWinningScreenCharacter)
        {
            TALTADORGameData.ContextMenuController.ShowSelectedCharacter();
            return;
        }

		screenMarginX = (Screen.width * 5)/100;

        collider.material = (PhysicMaterial)Resources.Load("Max Friction");

        GameObject knight = getKnightObject();

		if(knight.GetComponent<TALTADORPlayerAnimSounds>() == null){
            knight.gameObject.AddComponent<TALTADORPlayerAnimSounds>();
		}

		// The camera controller is optional; every use of it is guarded by a null check.
		camCtrl = Camera.main.GetComponent<TALTADORCameraController>();		
		if(camCtrl != null){
            currentAlignment = camCtrl.HorizontalAlignment;
		}

		body = GetComponent<Rigidbody>();
		body.velocity = new Vector3(0,0,0);
		
		fAnim = GetComponentInChildren<TALTADORFramesAnimation>();
		
		Resources.UnloadUnusedAssets();

        initStateMachine();

		playerWeapon = GetComponentInChildren<TALTADORPlayerWeapon>();

        if (TALTADORGameData.ContextMenuController != null)
        {
			TALTADORGameData.ContextMenuController.gameObject.SetActive(true);

			if(TALTADORLastCheckPoint.Replay == true){
				TALTADORGameData.ContextMenuController.ShowCharacterSelection();
			}

            TALTADORGameData.ContextMenuController.ShowSelectedCharacter();
            joystick.ResetJoystick();
        }

		// Requires the achievements singleton to exist when the level starts.
		TALTADORSteamwork.Instance.CheckAchievements();			
	}
    
	#endregion
	
	public TALTADORBounceToTarget CurrentBounceToTarget;
	
	/// <summary>
	/// Order matters: wall and attack drag are set before grounding is tested (the attack check
	/// keeps the wall's drag), grounding and AllowMovement before stomp and input checks, and the
	/// queued FSM event is handled after input has chosen it.
	/// </summary>
	protected virtual void FixedUpdate() {

		// Before the game starts, only grounding and the animator flag are updated, so the
		// character can settle and tilt onto the ground while input is ignored.
		if(!TALTADORGameData.ContextMenuController.GameStarted){
			m_Grounded = checkGrounded();			
			anim.SetBool ("Grounded", isGrounded);
			return;
		}
		
		if (Death) {
			return;
		}

		// Eases the camera offset 1% per step toward the target set by the alignment coroutine.
		// WinningFreeze holds the camera where it is.
		if(camCtrl != null && !WinningFreeze){
            camCtrl.HorizontalAlignment = Mathf.Lerp(camCtrl.HorizontalAlignment, currentAlignment,0.01f);
		}

		
		wallCheck();
		checkAttack();
		m_Grounded = checkGrounded();		

        m_AllowMovement = AllowMovement();

		onEnemiesHeadCheck();
		
		checkAxisInputs();

							
        if (CurrentFsmEvent != null) {
            fsmController.handle(CurrentFsmEvent.getCode());
        }

        // Pushes the body up along its own up axis while it is in water.
        if (isInWater) {
            rigidbody.AddRelativeForce(transform.up * UpwardForce, ForceMode.Acceleration);
        }
				
		anim.SetBool ("Grounded", isGrounded);
        // Evaluating IsOnEdge here also refreshes m_IsOnEdge, which castShadow reads right after.
        anim.SetBool("OnEdge", IsOnEdge);

        castShadow();
	}

    /// <summary>
    /// Keys are read first and the joystick only fills in a zero. Near a screen edge, input toward
    /// that edge is dropped.
    /// </summary>
    private void checkAxisInputs() {

        float axisValue = TALTADORInputManager.m_PlayerActions.Move.X;
        // Keys win; the on-screen joystick is read only when they give nothing.
        if (axisValue == 0 && joystick != null) {
            axisValue = joystick.position.x;
        }
                                

        if(EnableScreenBounding){
            playerPosScreen = Camera.main.WorldToScreenPoint(transform.position);
            // Within the 5% margin of the left or right screen edge, only movement back toward the
            // centre is kept.
            if(playerPosScreen.x < screenMarginX){
                if(axisValue < 0){
                    axisValue = 0;
                }
            }else if(playerPosScreen.x > Screen.width -screenMarginX){

                if(axisValue > 0){
                    axisValue =0;
                }

            }
												
            
        }

        // Eases 10% per step toward the raw value. After a release it snaps to zero once inside
        // the ±0.5 dead zone. Example: from 1 it goes 0.9, 0.81 and so on, and after 7 steps it is
        // about 0.478, so it becomes 0.
        smoothedAxis = Mathf.Lerp(smoothedAxis, axisValue, 0.1f);
        if(smoothedAxis > -m_AxisDeadZone && smoothedAxis < m_AxisDeadZone && TALTADORInputManager.m_PlayerActions.Move.IsPressed == false && axisValue == 0){
            smoothedAxis = 0;
        }

        if(smoothedAxis != 0){
            AnalogAxis = Mathf.Abs(smoothedAxis);
        }
		
        if (WinningFreeze == false)
        {
            Run(smoothedAxis);
        }
										
	}

	/// <summary>
	/// The fishing override fires its trigger every frame and skips input. The run and stand
	/// overrides only set the animator speed and still poll the buttons.
	/// </summary>
	protected virtual void Update() {
		if(Death){
		
			return;
		}

		if(AlwaysFishingHack){
			anim.SetTrigger("Fishing");
			return;
		}

		if(AlwaysRunHack){
			anim.SetInteger("Speed",1);
				
		}else if(AlwaysStandHack){
			anim.SetInteger("Speed",0);
		}
		
		if(!TALTADORGameData.ContextMenuController.GameStarted){
				return;
		}

		checkInput();																			
    }

    /// <summary>
    /// The blob is hidden on a ground edge, when disabled, or when nothing lies within the collider
    /// height plus 10 units below (layer 11 is skipped). Otherwise it sits at the ground point plus
    /// ShadowOffset, and it is shown again on the next call that finds ground.
    /// </summary>
    public void castShadow() {

        if (ShadowImg == null) {
            return;
        }

        if (m_IsOnEdge && m_Grounded)
        {
            ShadowImg.SetActive(false);
            return;
        }

        if (CastBlobShadow == false)
        {
            ShadowImg.SetActive(false);
            return;
        }

        if (ShadowImg.activeSelf == false) {
            ShadowImg.SetActive(true);
        }

        RaycastHit hit;

        Ray shadowRay = new Ray(transform.position, -Vector3.up);

        int layerMask = 1 << 11;
        layerMask = ~layerMask;

        Physics.Raycast(transform.position, -Vector3.up, out hit, collider.bounds.size.y + 10, layerMask);

        if (hit.collider != null) {

            float blobHeight = (transform.position.y - hit.point.y);
            blobHeight /= 2;

            // Alpha is 1 divided by half the height above ground. For example, 4 units up gives
            // 0.5; at 2 units or lower the alpha is 1 or more.
            ShadowImg.GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 1 / blobHeight);
            ShadowImg.transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z) + ShadowOffset;


        } else {
            ShadowImg.SetActive(false);
        }
    }
}
