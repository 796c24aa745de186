/*
 * Player controller that acts as the base character controller until enterSpaceship is called,
 * then reroutes input to the boarded ship: jump fires a missile, attack fires the machine gun, and
 * FixedUpdate turns the movement axes into ship velocity. The Stopwatch marks an entry phase that
 * ends on the first FixedUpdate past it, setting up camera and path following. A coroutine kills
 * the ship if it is still off screen three seconds after it was first seen off screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class TALTADORSpaceShipController : TALTADORCharacterController  {
	public GameObject CameraPivot;
	public GameObject Spaceship { get; set; }
	public float SpaceshipHorizontalSpeed=20f;
	public float SpaceshipVerticalSpeed=10f;
	public Vector3 SpaceshipConstantSpeed = new Vector3();
	public float CameraDistance = 2.88f;
	public bool FollowPath = true;

		private bool IsInsideSpaceship;

		protected bool Pause=false;
		private Stopwatch timer = new Stopwatch ();
		private bool offScreenCheck = false;
		private float screenMarginX=0;
		private float screenMarginY=0;
	// Use this for initialization
		protected override void Start () {
				base.Start ();
				// Margins are 5% of width and 10% of height in integer pixels, e.g. 96 and 108 on
				// 1920x1080.
				screenMarginX = Screen.width * 5 / 100;
				screenMarginY = Screen.height * 10 / 100;
		}

		protected override void OnTriggerEnter (Collider other)
			{
				if (!IsInsideSpaceship)
						base.OnTriggerEnter (other);
		}


		public void enterSpaceship (GameObject spaceship) {
			Spaceship = spaceship;
			IsInsideSpaceship = true;
			transform.position = Spaceship.GetComponent<TALTADORSpaceship> ().PlayerPivot.transform.position;
			Spaceship.GetComponent<TALTADORSpaceship> ().StartShip ();
			AlwaysStandHack = true;
			// With its collider off and its rigidbody gone, the player moves only as a child of
			// the ship.
			collider.enabled = false;
			Destroy(rigidbody);
			CurrentFsmEvent = standEvent;
			this.fsmController.handle (CurrentFsmEvent.getCode());
			Run (0f);
			anim.SetBool("Grounded", true);
			anim.SetInteger("Speed", 0);
			transform.parent = spaceship.transform;
			GetComponentInChildren<TALTADORPlayerWeapon> ().gameObject.SetActive (false);

			spaceship.rigidbody.AddForce (new Vector3 (0f, -200f, 0f), ForceMode.Impulse);
			Pause = true;
			// Restarting the timer opens the entry phase that FixedUpdate handles;
			// IsInsideSpaceship and Spaceship must already be set, as the direct FixedUpdate call
			// below reads them.
			timer.Reset ();
			timer.Start ();
			Camera.main.GetComponent<TALTADORCameraController>().Target = CameraPivot;

			FixedUpdate ();

			TALTADORGameData.ContextMenuController.ShowSpaceShipControl (true);
	}
	
	public override void Jump () {
		if (!IsInsideSpaceship)
						base.Jump ();
		else {
			Spaceship.GetComponent<TALTADORSpaceship> ().ShootMissile ();
			this.fsmController.handle (standEvent.getCode());
				}

		}

	public override void Run (float hAxis) {
		if (!IsInsideSpaceship)
			base.Run (hAxis);
	}

	private void RiseShip(){
		if (Camera.main.GetComponent<TALTADORCameraController>().Distance < CameraDistance)
			Camera.main.GetComponent<TALTADORCameraController>().Distance += .1f;
		// Called once per FixedUpdate during a replay's first second, raising the ship 0.3 units a
		// step while easing the camera out in 0.1 steps toward CameraDistance.
		Spaceship.transform.Translate (0, .3f, 0);
	}

	IEnumerator outOfScreenDeathCheck(){
		yield return new WaitForSeconds (3.0f);
		offScreenCheck = false;
		if (IsInsideSpaceship && Spaceship != null && ! Spaceship.renderer.isVisible) {
			Spaceship.GetComponent<TALTADORSpaceship>().Die();
				}
	}
	protected override void FixedUpdate ()
	{
		// One check at a time is started while the ship is off screen; it kills the ship if it is
		// still invisible 3 seconds later.
		if (IsInsideSpaceship && Spaceship != null && ! Spaceship.renderer.isVisible && !offScreenCheck) {
						offScreenCheck = true;
						StartCoroutine ("outOfScreenDeathCheck");
		}
		if (!IsInsideSpaceship)
						base.FixedUpdate ();
		else {
			anim.SetBool ("OnEdge", false);
			// Die on the ship destroys its rigidbody, which stops all steering here.
			if (Spaceship.rigidbody == null)
								return;

			if (FollowPath)
				SpaceshipConstantSpeed = CameraPivot.GetComponent<ENKITweenSpeedAdjust> ().CurrentSpeed;

			if (timer.IsRunning) {
					// Only a checkpoint replay gets the rising intro; otherwise this block runs on
					// the first call and finishes the entry phase at once.
					if (timer.ElapsedMilliseconds < 1000 && TALTADORLastCheckPoint.Replay) {
							RiseShip ();
							return;
					}
				if (FollowPath)
					CameraPivot.GetComponent<ENKITweenSpeedAdjust> ().Play ();
				Camera.main.GetComponent<TALTADORCameraController>().VerticalAlignment = 0;
				Camera.main.GetComponent<TALTADORCameraController>().HorizontalAlignment = 1;
				if (Camera.main.GetComponent<TALTADORCameraController>().Distance < CameraDistance || Camera.main.GetComponent<TALTADORCameraController>().Distance > CameraDistance)
						Camera.main.GetComponent<TALTADORCameraController>().Distance = CameraDistance;
				// Stopping the timer makes this setup run only once per boarding.
				timer.Stop ();
				Pause = false;
		}
			float xAxis = Input.GetAxisRaw ("Horizontal");
			float yAxis = Input.GetAxisRaw ("Vertical");
			if (xAxis == 0 && joystick != null) {
					xAxis = joystick.position.x;
			}
			// Values within 0.01 of zero count as no input; otherwise the magnitude is kept in
			// AnalogAxis.
			if (xAxis > -0.01 && xAxis < 0.01) {
					xAxis = 0;
			} else if (xAxis != 0) {
					AnalogAxis = Mathf.Abs (xAxis);
			}
			
			if (yAxis == 0 && joystick != null) {
					yAxis = joystick.position.y;
			}
				
			if (yAxis > -0.01 && yAxis < 0.01) {
					yAxis = 0;
			} else if (yAxis != 0) {
					AnalogAxisY = Mathf.Abs (yAxis);
			}

			Vector3 screenPos = Camera.main.WorldToScreenPoint(Spaceship.transform.position);
			
			// Input pushing further past a margin is dropped while the opposite direction still
			// works, e.g. on 1080 rows with margin 108 a ship at y 100 ignores down but obeys up.
			if (screenPos.y < screenMarginY) {
				if (yAxis < 0)
					yAxis = 0;
			} else if (screenPos.y > (Screen.height - screenMarginY)) {
				if (yAxis > 0)
					yAxis = 0;
			}
			
			if (screenPos.x < screenMarginX) {
				if (xAxis < 0)
					xAxis = 0;
			} else if (screenPos.x > Screen.width - screenMarginX) {
				if (xAxis > 0)
					xAxis = 0;
			}

			// Target x velocity is path speed plus input, e.g. 5 + 1 × 20 = 25.
			setRunPhysics(SpaceshipConstantSpeed.x+xAxis*SpaceshipHorizontalSpeed,false);
			
			setRunPhysics(SpaceshipConstantSpeed.y+yAxis*SpaceshipVerticalSpeed,true);
		}
	}

	public override void OnAttackButtonDown() {
		if (!IsInsideSpaceship)
			base.OnAttackButtonDown ();
		else {
			Spaceship.GetComponent<TALTADORSpaceship> ().machineGunShoot();
		}

	}

	protected override void setRunPhysics(float speed,bool vertical=false) {
		if (!IsInsideSpaceship)
				base.setRunPhysics (speed, vertical);
		else {
						if (Spaceship.rigidbody == null)
								return;
						if (vertical) {
								Vector3 velocity = Spaceship.rigidbody.velocity;

								// An impulse of mass times the velocity gap sets that axis
								// velocity to the target in one step, e.g. mass 2, target 25,
								// current 20 gives 10.
								float finalForce = speed - velocity.y;
								finalForce = Spaceship.rigidbody.mass * finalForce;
								Spaceship.rigidbody.AddForce (new Vector3 (0f, finalForce, 0f), ForceMode.Impulse);
						} else {
								Vector3 velocity = Spaceship.rigidbody.velocity;

								float finalForce = speed - velocity.x;
								finalForce = Spaceship.rigidbody.mass * finalForce;
								Spaceship.rigidbody.AddForce (new Vector3 (finalForce, 0f, 0f), ForceMode.Impulse);
						}

				}

	}

	// Update is called once per frame
	protected override void Update () {
				// Inside the ship, base Update is skipped and only checkInput runs.
				if (!IsInsideSpaceship) 
						base.Update ();
				else
						checkInput ();

	}
}
