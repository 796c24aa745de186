/*
 * Drives the player controller through small scripted levels. Each test builds a scene inside
 * StartLevel through Level or FlatLevel, then feeds keys and frames through StandIn and asserts on
 * position, velocity, joints and flags. Level hands the new player to the optional add callback,
 * so extra objects can be wired to it before any input arrives. Tap, Foe and SliderRope are
 * builders shared by several tests. The last test drives the state-machine classes directly, with
 * no scene.
 */
using System;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>Ground, the player at pos and the camera, plus what the test adds.</summary>
	static TALTADORCharacterController Level(Vector3 pos, Action<TALTADORCharacterController> add = null)
	{
		// Filled in by the builder callback, so the return value is only set if StartLevel has run
		// the callback before it returns.
		TALTADORCharacterController player = null;
		StartLevel(() => {
			// Centre -0.5 and height 1 put the ground's top face at y = 0, and its width of 100
			// spans x from -50 to 50.
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 4f));
			player = Scenes.Player(pos);
			// The camera is handed the player's object, so the player has to be created first.
			Scenes.MainCamera(player.gameObject);
			// Runs after the player exists so the callback can attach things to it, as SliderRope
			// does with the hand.
			if (add != null) add(player);
		});
		return player;
	}

	static TALTADORCharacterController FlatLevel()
	{
		// y = 0.5 starts the player's origin half a unit above the ground's top face at y = 0.
		return Level(new Vector3(0f, 0.5f, 0f));
	}

	/// <summary>A key held for one frame.</summary>
	static void Tap(KeyCode key)
	{
		// Press, one Frame, then Release: code that polls the key sees it held for exactly one
		// frame, not for several.
		StandIn.Press(key);
		StandIn.Frame();
		StandIn.Release(key);
	}

	static GameObject Foe(Vector3 pos, Type kind)
	{
		// A unit cube; tests read the Enemy tag to tell it apart from the level.
		GameObject foe = Scenes.Box("Foe", pos, Vector3.one);
		foe.tag = "Enemy";
		// Kinematic, so gravity and collisions do not move the foe.
		foe.AddComponent<Rigidbody>().isKinematic = true;
		// This first child is what the sword test later fetches with GetChild(0) as the enemy's
		// art.
		Scenes.Make("FoeArt", foe.transform, typeof(Animator), typeof(SpriteRenderer));
		// Added last, so the tag, body and art child already exist when the behaviour is attached.
		foe.AddComponent(kind);
		return foe;
	}

	/// <summary>A manual slider rope of n trigger links 1 apart from x0 at height y; the player's hand
	/// is the hinge's anchor.</summary>
	static TALTADORSliderRope SliderRope(TALTADORCharacterController player, float x0, float y, int n)
	{
		// The hand sits half a unit above the player's origin, in the player's local space.
		player.HandObject = Scenes.Make("Hand", player.transform);
		player.HandObject.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		GameObject rope = Scenes.Make("SliderRope", null, typeof(TALTADORRopeScript));
		for (int i = 0; i < n; i++) {
			// Half-unit trigger boxes at x0, x0 + 1, ..., x0 + n - 1; for example, x0 = -10 and n
			// = 21 spans -10 to 10.
			GameObject link = Scenes.Box("Link", new Vector3(x0 + i, y, 0f), new Vector3(0.5f, 0.5f, 1f), true);
			link.tag = "SliderRope";
			link.AddComponent<Rigidbody>().isKinematic = true;
			// worldPositionStays is true, so each link keeps the world position it was built at
			// under the rope object.
			link.transform.SetParent(rope.transform, true);
		}
		// Added after the loop, so every link is already a child of the rope.
		TALTADORSliderRope slider = rope.AddComponent<TALTADORSliderRope>();
		slider.SliderType = TALTADORSliderRope.SliderTypes.MANUAL_SLIDER;
		slider.Offset = Vector3.zero;
		slider.HiddenSlider = Scenes.Make("HiddenSlider", null, typeof(Rigidbody));
		// Kinematic, so the hidden slider's body stays wherever the slider moves it.
		slider.HiddenSlider.rigidbody.isKinematic = true;
		return slider;
	}

	// J1
	[Fact]
	public void RightKeyRunsThePlayerRightReleasingStandsAndTheJoystickRunsItLeft()
	{
		TALTADORCharacterController player = FlatLevel();
		StandIn.Press(KeyCode.RightArrow);
		// Thirty frames with the key held must carry the player more than one unit right of its
		// start at x = 0.
		StandIn.Frame(30);
		Assert.True(player.transform.position.x > 1f);
		StandIn.Release(KeyCode.RightArrow);
		// Thirty idle frames let the player come to rest before x is sampled; the next ten must
		// leave x unchanged when rounded to two decimal places.
		StandIn.Frame(30);
		float x = player.transform.position.x;
		StandIn.Frame(10);
		Assert.Equal(x, player.transform.position.x, 2);
		// With no key held, a joystick position of (-1, 0) must move the player more than a unit
		// left and turn it to face left.
		TALTADORGameData.JoystickCtrl.position = new Vector2(-1f, 0f);
		StandIn.Frame(30);
		Assert.True(player.transform.position.x < x - 1f);
		Assert.Equal(TALTADORCharacterController.PlayerDirections.Direction_Left, player.PlayerDirection);
	}

	// J2, with the wall's friction while sliding down it
	[Fact]
	public void JumpLeavesTheGroundOnlyAndAWallJumpPushesOffTheWall()
	{
		// The wall is centred at x = 8 and is one unit wide, so its near face is at x = 7.5, and
		// it rises from y = 0 to 60.
		TALTADORCharacterController player = Level(new Vector3(0f, 0.5f, 0f),
			p => Scenes.Box("Wall", new Vector3(8f, 30f, 0f), new Vector3(1f, 60f, 4f)));
		Rigidbody body = player.rigidbody;
		Tap(KeyCode.Space);
		// Forty-five frames after the tap, the jump must have lifted the player above y = 10.
		StandIn.Frame(45);
		Assert.True(player.transform.position.y > 10f);
		Tap(KeyCode.Space);
		// A second tap in mid-air must not raise the vertical speed to 8 or more.
		Assert.True(body.velocity.y < 8f);
		// Waits at most 150 frames for the landing and stops as soon as isGrounded turns true.
		for (int i = 0; i < 150 && !player.isGrounded; i++) StandIn.Frame();
		Assert.True(player.JumpEffect.particleSystem.isPlaying);
		StandIn.Press(KeyCode.RightArrow);
		// 120 frames of running right bring the player from near x = 0 up against the wall's face
		// at 7.5.
		StandIn.Frame(120);
		StandIn.Release(KeyCode.RightArrow);
		Tap(KeyCode.Space);
		StandIn.Frame(90);
		// After a jump against the wall, the fall must be held between -1.5 and 0 while the player
		// slides down it.
		Assert.InRange(body.velocity.y, -1.5f, 0f);
		Tap(KeyCode.Space);
		StandIn.Frame();
		// The tap against the wall must push the player away from it, leftward faster than 10 and
		// upward faster than 20.
		Assert.True(body.velocity.x < -10f && body.velocity.y > 20f);
		Assert.Equal(TALTADORCharacterController.PlayerDirections.Direction_Left, player.PlayerDirection);
	}

	// J3
	[Fact]
	public void TheSwordKillsAnEnemyDuringTheAttack()
	{
		// Captured by the builder callback so the asserts can check later whether it has been
		// destroyed.
		TALTADOREnemyController enemy = null;
		TALTADORCharacterController player = Level(new Vector3(0f, 0.5f, 0f), p => {
			GameObject foe = Foe(new Vector3(1.8f, 0.5f, 0f), typeof(TALTADOREnemyController));
			enemy = foe.GetComponent<TALTADOREnemyController>();
			enemy.EnemyObject = foe.transform.GetChild(0).gameObject;
			// An empty array rather than null.
			enemy.EnemyObjects = new GameObject[0];
		});
		Tap(KeyCode.X);
		Assert.True(player.anim.GetBool("Attack1Trigger"));
		// The controller enters the attack state on Attack1Trigger; its clip swings the sword in.
		player.anim.Play("KnightAttackAnim_1");
		// The weapon's collider is switched on directly so the hit does not wait on animation
		// timing.
		player.GetComponentInChildren<TALTADORPlayerWeapon>().collider.enabled = true;
		StandIn.Frame(2);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the art
		// child is gone within two frames.
		Assert.True(enemy.EnemyObject == null);
		StandIn.Frame(80);
		// Eighty more frames and the enemy component itself must be destroyed.
		Assert.True(enemy == null);
		Assert.False(player.Death);
	}

	// J4
	[Theory]
	[InlineData(typeof(TALTADOR3DEnemyController))]
	[InlineData(typeof(TALTADORRunAwayEnemy))]
	public void LandingOnAnEnemyKillsItAndBouncesThePlayer(Type kind)
	{
		GameObject foe = null;
		// The foe's top face is at y = 1, so a player starting at 2.5 falls onto it.
		TALTADORCharacterController player = Level(new Vector3(0f, 2.5f, 0f), p => foe = Foe(new Vector3(0f, 0.5f, 0f), kind));
		StandIn.Frame(30);
		// After 30 frames the player must be above y = 4, higher than its start, which shows it
		// bounced.
		Assert.True(player.transform.position.y > 4f);
		StandIn.Frame(90);
		Assert.True(foe == null);
		Assert.False(player.Death);
	}

	// J5
	[Fact]
	public void AnExtraLifeAbsorbsOneHitAndTheNextEnemyStaticKills()
	{
		GameObject life = null;
		TALTADORCharacterController player = Level(new Vector3(0f, 0.5f, 0f), p => {
			// A trigger pickup at x = 1.5, which the run right reaches before the spikes at 3; the
			// second spikes wait at x = 12.
			life = Scenes.Box("Life", new Vector3(1.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 1f), true);
			life.AddComponent<TALTADORCollectableLife>();
			Scenes.Box("Spikes", new Vector3(3f, 0.5f, 0f), new Vector3(0.5f, 1f, 1f), true).tag = "EnemyStatic";
			Scenes.Box("Spikes", new Vector3(12f, 0.5f, 0f), new Vector3(0.5f, 1f, 1f), true).tag = "EnemyStatic";
		});
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(60);
		// Past the first spikes at x = 3 after 60 frames and still alive, so the pickup absorbed
		// that hit.
		Assert.True(player.transform.position.x > 3f && !player.Death);
		// Both the pickup and the player's ExtraLife must be consumed.
		Assert.True(life == null && player.ExtraLife == null);
		// Keeps running right for at most 200 frames and stops as soon as Death is set, by the
		// spikes at x = 12.
		for (int i = 0; i < 200 && !player.Death; i++) StandIn.Frame();
		Assert.True(player.Death);
		// The death must have logged an analytics event named LostInLevel.
		Assert.Contains(UnityAnalytics.Events, e => e.Name == "LostInLevel");
	}

	// J6
	[Fact]
	public void AManualSliderRopeCarriesThePlayerBothWaysAndReleasesOnJump()
	{
		// A slider on the other rope kind, which has no joints, is registered first.
		TALTADORCharacterController player = Level(new Vector3(0f, 3.5f, 0f), p => {
			Scenes.Make("QuickRope", null, typeof(QuickRope2), typeof(TALTADORSliderRope));
			// Links span x = -10 to 10 at y = 4, and the hand at 3.5 + 0.5 = 4 sits level with
			// them.
			SliderRope(p, -10f, 4f, 21);
		});
		// The hand is expected to be hinged to the rope as soon as the level starts.
		Assert.True(player.GetComponent<HingeJoint>() != null);
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(12);
		StandIn.Release(KeyCode.RightArrow);
		float x = player.transform.position.x;
		// Twelve frames of right input must slide the player along the rope more than half a unit
		// from x = 0.
		Assert.True(x > 0.5f);
		StandIn.Press(KeyCode.LeftArrow);
		StandIn.Frame(22);
		StandIn.Release(KeyCode.LeftArrow);
		// Twenty-two frames of left input must bring it back more than half a unit past the
		// sampled x.
		Assert.True(player.transform.position.x < x - 0.5f);
		Tap(KeyCode.Space);
		StandIn.Frame(5);
		// Within five frames of the jump, the hinge must be gone and the player above y = 5.
		Assert.True(player.GetComponent<HingeJoint>() == null);
		Assert.True(player.transform.position.y > 5f);
	}

	[Fact]
	public void MovingLeftPastTheFirstLinkDropsThePlayerOffTheSlider()
	{
		// Three links at x = -1, 0 and 1, so holding left soon drives the player past the first
		// one.
		TALTADORCharacterController player = Level(new Vector3(0f, 3.5f, 0f), p => SliderRope(p, -1f, 4f, 3));
		StandIn.Press(KeyCode.LeftArrow);
		// The slider checks its ends every 100 ms of real time.
		for (int i = 0; i < 200 && player.GetComponent<HingeJoint>() != null; i++) {
			StandIn.Frame();
			// Frames alone take little real time, so the sleep is what lets the real-time check
			// run.
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(player.GetComponent<HingeJoint>() == null);
	}

	[Fact]
	public void JumpingOffARopeBreaksTheHingeAndTheGrounding()
	{
		TALTADORCharacterController player = Level(new Vector3(0f, 0.5f, 0f), p => {
			p.gameObject.AddComponent<TALTADORFramesAnimation>();
			// The rope box spans x from 0.4 to 0.8 and y from 0 to 6, beside the player at the
			// origin, so the hinge is expected from the start.
			GameObject rope = Scenes.Box("Rope", new Vector3(0.6f, 3f, 0f), new Vector3(0.4f, 6f, 1f));
			rope.tag = "Rope";
			rope.AddComponent<Rigidbody>().isKinematic = true;
		});
		Assert.True(player.GetComponent<HingeJoint>() != null);
		Tap(KeyCode.Space);
		StandIn.Frame(10);
		// Ten frames after the jump, the hinge must be gone and the player above y = 3 and not
		// grounded.
		Assert.True(player.GetComponent<HingeJoint>() == null);
		Assert.True(player.transform.position.y > 3f && !player.isGrounded);
	}

	// J7
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ABouncerAndTheSteamElevatorPushThePlayerUp(bool steam)
	{
		// The bouncer case starts one unit above the pad's top at y = 0.5, so the player falls
		// onto it; the steam case starts on the ground inside the steam box, which spans y from 0
		// to 4.
		TALTADORCharacterController player = Level(new Vector3(0f, steam ? 0.5f : 1.5f, 0f), p => {
			if (steam) {
				Scenes.Box("Steam", new Vector3(0f, 2f, 0f), new Vector3(2f, 4f, 2f), true).AddComponent<TALTADORSteamElevator>();
				// Returns early so the steam case builds no pad.
				return;
			}
			TALTADORBouncer pad = Scenes.Box("Pad", new Vector3(0f, 0.25f, 0f), new Vector3(2f, 0.5f, 2f)).AddComponent<TALTADORBouncer>();
			pad.TargetObject = Scenes.Make("Target");
			// The target is placed up and to the right, at (4, 6).
			pad.TargetObject.transform.position = new Vector3(4f, 6f, 0f);
		});
		StandIn.Frame(30);
		// In both cases the player must be lifted above y = 3 within 30 frames.
		Assert.True(player.transform.position.y > 3f);
	}

	// J8
	[Fact]
	public void TheFastPlatformCarriesThePlayerToItsEndAndReleasesIt()
	{
		// The platform's top face is at 5 + 0.25 = 5.25, so the player starts half a unit above
		// it.
		TALTADORCharacterController player = Level(new Vector3(0f, 5.75f, 0f), p => {
			GameObject platform = Scenes.Box("FastPlatform", new Vector3(0f, 5f, 0f), new Vector3(3f, 0.5f, 2f));
			platform.AddComponent<Rigidbody>().isKinematic = true;
			// A straight path from x = 0 to x = 20 at the platform's height.
			platform.AddComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(0f, 5f), new Vector2(20f, 5f) });
			platform.AddComponent<TALTADORFastPathTween>().Speed = 2f;
			// The completion component is given the player so it has something to release at the
			// path's end.
			platform.AddComponent<TALTADORFastPathComplete>().Player = p.gameObject;
		});
		StandIn.Frame(30);
		Assert.True(player.GetComponent<HingeJoint>() != null);
		// After 30 frames the player must be hinged to the platform and carried to between x = 5
		// and 15.
		Assert.InRange(player.transform.position.x, 5f, 15f);
		StandIn.Frame(40);
		Assert.True(player.GetComponent<HingeJoint>() == null);
		// After 70 frames in all, the hinge must be gone and the player past x = 19, near the
		// path's end at 20.
		Assert.True(player.transform.position.x > 19f);
	}

	// The FSM's reset event: the start state's event to itself returns any state lacking it.
	[Fact]
	public void OnlyTheResetEventReturnsAStateWithoutTheTransitionToTheStart()
	{
		TALTADOREvent stand = new TALTADOREvent("Standing", "1"), jump = new TALTADOREvent("Jumping", "5");
		TALTADORState idle = new TALTADORState("Idle"), jumping = new TALTADORState("Jumping");
		int stood = 0;
		// Idle's transition to itself on stand is the reset event.
		idle.addTransition(stand, idle);
		idle.addTransition(jump, jumping);
		idle.addAction(new TALTADORCommand(() => stood++));
		TALTADORFsmController fsm = new TALTADORFsmController(new TALTADORStateMachine(idle));
		// The first jump moves Idle to Jumping; Jumping has no jump transition, so the second must
		// leave the state as it is.
		fsm.handle(jump.getCode());
		fsm.handle(jump.getCode());
		Assert.Equal("Jumping", fsm.CurrentState.Name);
		// Jumping has no stand transition either, so only the reset event can return it to Idle.
		fsm.handle(stand.getCode());
		Assert.Equal("Idle", fsm.CurrentState.Name);
		// Across the whole sequence, Idle's action must have run exactly once.
		Assert.Equal(1, stood);
	}
}
