/*
 * Exercises three vehicle levels (a bubble ship, a mine cart and a spaceship) by building each
 * scene in code inside StartLevel, driving input through StandIn.Press, StandIn.Release and
 * joystick positions, advancing with StandIn.Frame, and then asserting on positions, velocities,
 * active flags and Death. Each level builder stores its controller and vehicle in static fields
 * that the tests of that section read, so every test calls its builder before anything else.
 * Rider, Body and Off are the shared construction helpers for controllers, physics bodies and
 * inactive effect children. Where a timer in the code under test must pass one second, a test
 * blocks the thread for that second before stepping frames.
 */
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest
{
	/// <summary>Scenes.Player with its controller swapped for the vehicle level's subclass.</summary>
	static T Rider<T>(Vector3 position) where T : TALTADORCharacterController
	{
		TALTADORCharacterController plain = Scenes.Player(position);
		GameObject player = plain.gameObject;
		// The object is deactivated before AddComponent so the new controller's Awake and OnEnable
		// wait until its effect references have been copied from the stock controller.
		player.SetActive(false);
		T c = player.AddComponent<T>();
		c.playerSoundFX = plain.playerSoundFX;
		c.JumpEffect = plain.JumpEffect;
		c.WallHangEffect = plain.WallHangEffect;
		// DestroyImmediate removes the stock controller at once, so only the new one is on the
		// object when it is reactivated on the next line.
		Object.DestroyImmediate(plain);
		player.SetActive(true);
		return c;
	}

	/// <summary>
	/// Adds a Rigidbody that moves only in X and Y and never rotates. Gravity is the caller's
	/// choice: off for the bubble, ship, bullet and UFOs, on for the cart and falling rocks.
	/// </summary>
	static GameObject Body(GameObject go, bool gravity)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = gravity;
		body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		return go;
	}

	/// <summary>
	/// Effect slots are filled with these inactive children, so a test can read activeSelf to see
	/// whether the code under test switched an effect on.
	/// </summary>
	static GameObject Off(string name, Transform parent)
	{
		GameObject go = Scenes.Make(name, parent);
		go.SetActive(false);
		return go;
	}

	// ---- J9 bubble ship ----

	static TALTADORBubbleController diver;
	/// <summary>
	/// Assigned by SeaLevel along with diver and read by every bubble test after setup.
	/// </summary>
	static TALTADORBubbleShip bubble;

	/// <summary>A sea level: the player, a "BubbleEnter" trigger to the right and the bubble above it, engines up.</summary>
	static void SeaLevel()
	{
		StartLevel(() => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 4f));
			diver = Rider<TALTADORBubbleController>(new Vector3(0f, 0.5f, 0f));
			Scenes.MainCamera(diver.gameObject);
			// The bubble floats with gravity off at x = 3, three units above the ground, with the
			// entry trigger below and to its left.
			GameObject s = Body(Scenes.Box("Bubble", new Vector3(3f, 3f, 0f), new Vector3(2f, 2f, 1f)), false);
			s.tag = "BubbleShip";
			bubble = s.AddComponent<TALTADORBubbleShip>();
			bubble.LeftEngine = Scenes.Make("LeftEngine", s.transform, typeof(ParticleScaler));
			bubble.RightEngine = Scenes.Make("RightEngine", s.transform, typeof(ParticleScaler));
			// A 90° turn about Z points each engine's local right axis straight up; the joystick
			// test checks that the left engine's right axis swings round to -X.
			bubble.LeftEngine.transform.rotation = bubble.RightEngine.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			bubble.Cracks = new GameObject[] { Off("Crack", s.transform) };
			bubble.FullGlass = Scenes.Make("Glass", s.transform);
			bubble.BreakableGlass = Off("Shards", s.transform);
			// Trigger box at x = 2, between the player at x = 0 and the bubble at x = 3, so
			// walking right reaches it first.
			GameObject enter = Scenes.Box("BubbleEnter", new Vector3(2f, 0.5f, 0f), Vector3.one, true);
			enter.tag = "BubbleEnter";
			enter.AddComponent<TALTADORBubbleEnterTrigger>().TargetShip = s;
		});
		StandIn.Press(KeyCode.RightArrow);
		// Walks for at most 60 frames and stops early once InsideBubble is set; the tests assert
		// the boarding themselves rather than relying on this loop.
		for (int i = 0; i < 60 && !diver.InsideBubble; i++) StandIn.Frame();
		StandIn.Release(KeyCode.RightArrow);
		StandIn.Frame();
	}

	[Fact]
	public void PlayerEntersTheBubbleAndJumpThrustsItUp()
	{
		SeaLevel();
		GameObject monster = Scenes.Make("SeaMonster", null, typeof(Animator));
		// The boss trigger sits 2.5 above the bubble's centre, so only an upward thrust carries
		// the bubble into it.
		TALTADORSeaBossTrigger boss = Scenes.Box("BossTrigger", bubble.transform.position + new Vector3(0f, 2.5f, 0f), Vector3.one, true).AddComponent<TALTADORSeaBossTrigger>();
		boss.SeaMonster = monster;
		boss.TriggerName = "Rise";
		Assert.True(diver.InsideBubble);
		Assert.Equal(bubble.transform, diver.transform.parent);
		// Boarding starts the air supply at 20 and hides the jump button.
		Assert.Equal("20", TALTADORGameData.ContextMenuController.AirTimeLabel.text);
		Assert.False(TALTADORGameData.ContextMenuController.JumpButton.activeSelf);
		float y = bubble.transform.position.y;
		StandIn.Press(KeyCode.Space);
		StandIn.Frame(20);
		// After 20 frames of held Space the bubble must have risen more than half a unit.
		Assert.True(bubble.transform.position.y > y + 0.5f);
		Assert.True(monster.GetComponent<Animator>().GetBool("Rise"));
		// Released on foot, the player's air no longer runs out.
		diver.AirTime = 1;
		// The player leaves the ship with one second of air left, and the sleep lets that second
		// pass; Death stays false because the countdown no longer applies on foot.
		diver.ReleaseFromShip(new Vector3(0f, 0.5f, 0f));
		System.Threading.Thread.Sleep(1000);
		StandIn.Frame(2);
		Assert.False(diver.Death);
	}

	[Fact]
	public void TheJoystickTurnsTheEnginesAndThrustsThatWay()
	{
		SeaLevel();
		TALTADORGameData.JoystickCtrl.position = new Vector2(-1f, 0f);
		StandIn.Frame(30);
		// Pushing the joystick fully left must give the bubble a leftward speed above 1 within 30
		// frames.
		Assert.True(bubble.rigidbody.velocity.x < -1f);
		// The left engine's right axis, which started pointing up, now points almost fully toward
		// -X.
		Assert.True(bubble.LeftEngine.transform.right.x < -0.9f);
	}

	[Fact]
	public void AirRunningOutKillsThePlayer()
	{
		SeaLevel();
		// The countdown ticks on the wall clock: the supply is cut to its last second and the test waits it out.
		diver.AirTime = 1;
		System.Threading.Thread.Sleep(1000);
		StandIn.Frame(2);
		// After the second has passed, the label shows 0 and the player is dead.
		Assert.Equal("0", TALTADORGameData.ContextMenuController.AirTimeLabel.text);
		Assert.True(diver.Death);
	}

	[Fact]
	public void AnEngineBoostPickupAddsThrust()
	{
		SeaLevel();
		// The boost pickup is a trigger 2.5 above the bubble, reached by thrusting upward.
		GameObject kit = Scenes.Box("Boost", bubble.transform.position + new Vector3(0f, 2.5f, 0f), Vector3.one, true);
		Scenes.Make("Sprite", kit.transform, typeof(SpriteRenderer));
		Scenes.Make("Sparkle", kit.transform, typeof(ParticleSystem));
		kit.AddComponent<TALTADORBubbleEngineBoost>();
		StandIn.Press(KeyCode.Space);
		StandIn.Frame(1);
		// Velocity is sampled after one frame of thrust, so the later rise is measured against
		// thrust that is already running.
		float v = bubble.rigidbody.velocity.y;
		StandIn.Frame(20);
		// The disabled sprite shows that the pickup was consumed.
		Assert.False(kit.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.True(bubble.rigidbody.velocity.y > v + 0.5f);
	}

	[Fact]
	public void AHardScrapeCracksTheHullAndARepairKitMendsIt()
	{
		SeaLevel();
		// top is the bubble's upper edge, because the bubble is 2 units tall.
		Vector3 top = bubble.transform.position + new Vector3(0f, 1f, 0f);
		// The rock's left edge is at bubble centre + 1.01 and the bubble's right edge at centre +
		// 1, so the rising bubble passes 0.01 clear of its side.
		Scenes.Box("Rock", top + new Vector3(1.51f, 3f, 0f), new Vector3(1f, 2f, 1f));
		// The 22-wide trigger spans x from top.x - 1 to top.x + 21, so the rising bubble flies
		// through it about 9.5 above top.
		GameObject kit = Scenes.Box("Repair", top + new Vector3(10f, 10f, 0f), new Vector3(22f, 1f, 1f), true);
		Scenes.Make("Sprite", kit.transform, typeof(SpriteRenderer));
		Scenes.Make("Sparkle", kit.transform, typeof(ParticleSystem));
		kit.AddComponent<TALTADORBubbleEngineBoost>().ToolType = TALTADORBubbleEngineBoost.BubbleEngineTools.Engine_Fix;
		TALTADORGameData.JoystickCtrl.position = new Vector2(0f, 1f);
		StandIn.Frame(10);
		// After 10 frames of rising past the rock the crack is shown; 10 frames later the repair
		// kit has hidden it.
		Assert.True(bubble.Cracks[0].activeSelf);
		StandIn.Frame(10);
		Assert.False(bubble.Cracks[0].activeSelf);
		// A second scrape cracks it again; the used kit, flown back through, mends nothing.
		Scenes.Box("Rock", top + new Vector3(1.51f, 18f, 0f), new Vector3(1f, 2f, 1f));
		// The roof 24 above top stops the climb, so the bubble scrapes the second rock and then
		// turns back.
		Scenes.Box("Roof", top + new Vector3(0f, 24f, 0f), new Vector3(4f, 1f, 1f));
		StandIn.Frame(20);
		Assert.True(bubble.Cracks[0].activeSelf);
		TALTADORGameData.JoystickCtrl.position = new Vector2(0f, -1f);
		StandIn.Frame(30);
		// Flying down for 30 frames takes the bubble back below top + 8, through the spent kit,
		// and the crack stays.
		Assert.True(bubble.Cracks[0].activeSelf && bubble.transform.position.y < top.y + 8f);
	}

	[Fact]
	public void AStaticEnemyBreaksTheBubbleAndKillsThePlayer()
	{
		SeaLevel();
		// A trigger tagged EnemyStatic 2.5 above the bubble, hit by jump thrust, shatters the
		// glass and kills the player.
		Scenes.Box("Spikes", bubble.transform.position + new Vector3(0f, 2.5f, 0f), Vector3.one, true).tag = "EnemyStatic";
		StandIn.Press(KeyCode.Space);
		StandIn.Frame(20);
		Assert.True(bubble.BreakableGlass.activeSelf);
		Assert.False(bubble.FullGlass.activeSelf);
		Assert.True(diver.Death);
	}

	// ---- J11 mine cart ----

	static TALTADORCartController cart;

	/// <summary>A rail (layer 31) with the 10 kg cart on it and the player dropping into the cart's seat trigger.</summary>
	static void MineLevel()
	{
		StartLevel(() => {
			// The rail is put on layer 31, the layer the cart is meant to ride on.
			Scenes.Box("Rail", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 4f)).layer = 31;
			// The cart is 0.6 high with its centre at 0.3, so its bottom rests on the rail's top
			// face at y = 0.
			GameObject c = Body(Scenes.Box("Cart", new Vector3(3f, 0.3f, 0f), new Vector3(2f, 0.6f, 1f)), true);
			c.rigidbody.mass = 10f;
			// A second, trigger collider is the seat: centred 1 above the cart, it spans world y
			// 0.6 to 2.0, and the player dropped from y = 6 falls into it.
			BoxCollider seat = c.AddComponent<BoxCollider>();
			seat.isTrigger = true;
			seat.center = new Vector3(0f, 1f, 0f);
			seat.size = new Vector3(2f, 1.4f, 1f);
			cart = c.AddComponent<TALTADORCartController>();
			cart.BrakesEffect = Scenes.Make("Sparks", c.transform, typeof(ParticleSystem));
			TALTADORCharacterController player = Scenes.Player(new Vector3(3f, 6f, 0f));
			Scenes.MainCamera(player.gameObject);
		});
		// 30 frames let the player fall into the seat before any test runs.
		StandIn.Frame(30);
	}

	[Fact]
	public void PlayerEntersTheCartAndTheJumpButtonJumpsOnlyFromTheRail()
	{
		MineLevel();
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		// Being seated swaps the joystick for the kart buttons.
		Assert.True(menu.KartButtons.activeSelf);
		Assert.False(menu.JoystickContainer.activeSelf);
		// The cart with its rider rests on the rail.
		Assert.Equal(0.3f, cart.transform.position.y, 2);
		menu.OnKartJumpButtonClick();
		StandIn.Frame();
		// The impulse lifts the cart, which carries its rider up with it.
		Assert.InRange(cart.rigidbody.velocity.y, 4f, 5f);
		float v = cart.rigidbody.velocity.y;
		// A second click in mid-air adds no impulse, so gravity alone leaves the vertical velocity
		// lower than after the first click.
		menu.OnKartJumpButtonClick();
		StandIn.Frame();
		Assert.True(cart.rigidbody.velocity.y < v);
		// Back on the rail, the button jumps again.
		StandIn.Frame(60);
		Assert.Equal(0.3f, cart.transform.position.y, 2);
		menu.OnKartJumpButtonClick();
		StandIn.Frame();
		// Once the cart is back on the rail, the same 4 to 5 upward velocity is seen again.
		Assert.InRange(cart.rigidbody.velocity.y, 4f, 5f);
	}

	[Fact]
	public void SpeedPushesTheCartAndBrakeSlowsIt()
	{
		MineLevel();
		TALTADORGameData.ContextMenuController.OnKartSpeedButtonClick();
		StandIn.Frame();
		// Speed gives a rightward velocity between 4.5 and 5 in one frame, and brake brings it
		// back to between -1 and 0.5 in one frame.
		Assert.InRange(cart.rigidbody.velocity.x, 4.5f, 5f);
		TALTADORGameData.ContextMenuController.OnKartBrakeButtonClick();
		StandIn.Frame();
		Assert.InRange(cart.rigidbody.velocity.x, -1f, 0.5f);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ACartExitReleasesThePlayer(bool exitGate)
	{
		MineLevel();
		Vector3 exit = cart.transform.position + new Vector3(1.6f, 0f, 0f);
		// With the gate, exit happens when a child tagged Cart meets a TALTADORCartExit trigger;
		// without it, through a solid box tagged CartExit. The test runs both ways.
		if (exitGate) {
			GameObject hull = Scenes.Box("Hull", cart.transform.position, new Vector3(1f, 0.4f, 1f));
			hull.tag = "Cart";
			hull.transform.SetParent(cart.transform, true);
			Scenes.Box("ExitGate", exit, Vector3.one, true).AddComponent<TALTADORCartExit>();
		}
		else Scenes.Box("Exit", exit, Vector3.one).tag = "CartExit";
		TALTADORGameData.ContextMenuController.OnKartSpeedButtonClick();
		StandIn.Frame(10);
		// Either way, the cart controller is disabled, the kart buttons give way to the joystick,
		// and TrackKills is cleared on the main character.
		Assert.False(cart.enabled);
		Assert.False(TALTADORGameData.ContextMenuController.KartButtons.activeSelf);
		Assert.True(TALTADORGameData.ContextMenuController.JoystickContainer.activeSelf);
		Assert.False(TALTADORGameData.MainCharacterController.TrackKills);
	}

	// ---- J10 spaceship ----

	static TALTADORSpaceShipController pilot;
	static TALTADORSpaceship ship;

	/// <summary>A space level: the player left of the ship, the camera pivot on its path to the right.</summary>
	static void SpaceLevel()
	{
		StartLevel(() => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 4f));
			pilot = Rider<TALTADORSpaceShipController>(new Vector3(0f, 0.5f, 0f));
			Scenes.MainCamera(pilot.gameObject);
			// The camera pivot's path runs 1000 units to the right at height 2, and the pivot
			// starts on its first node.
			GameObject pivot = Scenes.Make("CameraPivot", null, typeof(iTweenPath));
			pivot.GetComponent<iTweenPath>().nodes = new System.Collections.Generic.List<Vector3> { new Vector3(3f, 2f, 0f), new Vector3(1003f, 2f, 0f) };
			pivot.AddComponent<ENKITweenSpeedAdjust>().Speed = 5f;
			pivot.transform.position = new Vector3(3f, 2f, 0f);
			pilot.CameraPivot = pivot;

			// The ship is a trigger box with gravity off, at x = 3, to the right of the player.
			GameObject s = Body(Scenes.Box("Spaceship", new Vector3(3f, 0.5f, 0f), new Vector3(2f, 1f, 1f), true), false);
			s.tag = "Spaceship";
			ship = s.AddComponent<TALTADORSpaceship>();
			Transform t = s.transform;
			ship.PlayerPivot = Scenes.Make("PlayerPivot", t);
			ship.EngineEffect = Off("Engine", t);
			ship.SpaceshipWindow = Scenes.Make("Window", t);
			ship.SmokeEffect = Off("Smoke", t);
			ship.FireWallEffect = Off("Fire", t);
			ship.DeathEffect = Off("ShipDeath", t);
			ship.ObjectsToHide = new GameObject[0];
			ship.ObjectsToShow = new GameObject[0];
			ship.LBulletPivot = Scenes.Make("LGun", t);
			ship.RBulletPivot = Scenes.Make("RGun", t);
			// The gun pivots sit 2 units ahead of the ship, 0.3 above and 0.3 below its centre.
			ship.LBulletPivot.transform.localPosition = new Vector3(2f, 0.3f, 0f);
			ship.RBulletPivot.transform.localPosition = new Vector3(2f, -0.3f, 0f);
			// Both bullet slots share one inactive template that carries TALTADORBullet.
			ship.LBullet = ship.RBullet = Body(Scenes.Box("Bullet", Vector3.zero, new Vector3(0.5f, 0.2f, 1f)), false);
			ship.LBullet.AddComponent<TALTADORBullet>();
			ship.LBullet.SetActive(false);
			ship.LRocket = Rocket("LRocket", t);
			ship.RRocket = Rocket("RRocket", t);
		});
	}

	static GameObject Rocket(string name, Transform ship)
	{
		// Each rocket starts 0.5 ahead of and 0.6 below the ship and is reparented with world
		// position kept.
		GameObject r = Scenes.Box(name, ship.position + new Vector3(0.5f, -0.6f, 0f), new Vector3(0.6f, 0.2f, 1f), true);
		r.transform.SetParent(ship, true);
		TALTADORRocket rocket = r.AddComponent<TALTADORRocket>();
		rocket.EngineEffect = Off("Flame", r.transform);
		rocket.ExplosionEffect = Off("Blast", r.transform);
		rocket.ExplosionPivot = Scenes.Make("BlastPivot", r.transform);
		return r;
	}

	static ENKUFO Ufo(Vector3 position)
	{
		// UFOs float with gravity off; the bullet test treats useGravity turning on as the sign of
		// a kill.
		GameObject u = Body(Scenes.Box("UFO", position, new Vector3(2f, 2f, 1f)), false);
		u.tag = "UFO";
		ENKUFO ufo = u.AddComponent<ENKUFO>();
		ufo.DeathEffect = Off("UFODeath", u.transform);
		ufo.SmokeEffect = Off("UFOSmoke", u.transform);
		ufo.ExplosionEffect = Off("UFOBlast", u.transform);
		return ufo;
	}

	/// <summary>Walks the player into the ship and waits out the 1 s lift-off of a fresh start.</summary>
	static void Board()
	{
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(30);
		StandIn.Release(KeyCode.RightArrow);
		System.Threading.Thread.Sleep(1000);
		StandIn.Frame(2);
	}

	[Fact]
	public void PlayerBoardsTheSpaceshipAndTheRightKeyMovesItRightInsideTheScreen()
	{
		SpaceLevel();
		Board();
		Assert.Equal(ship.gameObject, pilot.transform.parent.gameObject);
		Assert.Equal(pilot.CameraPivot, Camera.main.GetComponent<TALTADORCameraController>().Target);
		Vector3 pivotStart = pilot.CameraPivot.transform.position;
		// ahead is the ship's starting lead over the camera pivot.
		float ahead = ship.transform.position.x - pivotStart.x;
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(300);
		Assert.True(pilot.CameraPivot.transform.position.x > pivotStart.x + 40f);
		// After 300 frames of holding right, the pivot has moved more than 40 along its path and
		// the ship's lead has grown by over 20.
		Assert.True(ship.transform.position.x - pilot.CameraPivot.transform.position.x > ahead + 20f);
		// The ship still ends up in the rightmost tenth of the screen, so the movement keeps it
		// inside the view.
		Assert.InRange(Camera.main.WorldToScreenPoint(ship.transform.position).x, Screen.width * 0.9f, Screen.width);
		Assert.False(pilot.Death);
	}

	[Fact]
	public void AGemTheShipFliesThroughIsTakenForItsPilot()
	{
		SpaceLevel();
		Board();
		GameObject gem = Scenes.Box("Gem", ship.transform.position + new Vector3(4f, 0f, 0f), new Vector3(0.5f, 0.5f, 1f), true);
		TALTADORMoneyBag bag = gem.AddComponent<TALTADORMoneyBag>();
		bag.EffectObject = Scenes.Make("GemEffect", gem.transform, typeof(ParticleSystem));
		bag.EffectObject.SetActive(false);
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(20);
		// A gem passed through in flight is credited to the pilot, who is the ship's PlayerObject.
		Assert.Equal(pilot.gameObject, ship.PlayerObject);
		Assert.True(bag.EffectObject.activeSelf);
	}

	[Fact]
	public void TheAttackKeyFiresBulletsThatKillAUfo()
	{
		SpaceLevel();
		Board();
		ENKUFO ufo = Ufo(ship.transform.position + new Vector3(8f, 0f, 0f));
		StandIn.Press(KeyCode.X);
		StandIn.Frame(5);
		// Smoke shown and gravity on mean the UFO 8 units ahead was hit.
		Assert.True(ufo.SmokeEffect.activeSelf);
		Assert.True(ufo.rigidbody.useGravity);
	}

	[Fact]
	public void RocketsBlowUpTheUfosInTheirBlastAndOpenADoor()
	{
		SpaceLevel();
		Board();
		Vector3 line = ship.LRocket.transform.position + new Vector3(12f, -1.25f, 0f);
		// The rocket line passes through hit; near is 2.5 above it and inside the blast, while
		// far, 8 above, is outside it.
		ENKUFO hit = Ufo(line), near = Ufo(line + new Vector3(0f, 2.5f, 0f)), far = Ufo(line + new Vector3(0f, 8f, 0f));
		GameObject door = Scenes.Box("Door", line + new Vector3(12f, 0f, 0f), new Vector3(1f, 6f, 1f));
		door.tag = "Door";
		door.AddComponent<TALTADORDoor>();
		StandIn.Press(KeyCode.Space);
		StandIn.Frame(30);
		Assert.True(hit.ExplosionEffect.activeSelf);
		Assert.True(near.ExplosionEffect.activeSelf);
		Assert.False(far.ExplosionEffect.activeSelf);
		// The first volley leaves the door, 12 beyond the UFOs, still standing.
		Assert.True(door.activeSelf);
		StandIn.Release(KeyCode.Space);
		StandIn.Frame(1);
		StandIn.Press(KeyCode.Space);
		StandIn.Frame(30);
		// Releasing and pressing again fires a second volley, which removes the door.
		Assert.False(door.activeSelf);
	}

	[Fact]
	public void ThreeSecondsOffScreenKillThePilot()
	{
		SpaceLevel();
		Board();
		// Moving the ship 300 up takes it off screen. It survives 80 frames and is dead by frame
		// 95.
		ship.transform.position += new Vector3(0f, 300f, 0f);
		StandIn.Frame(80);
		Assert.False(pilot.Death);
		StandIn.Frame(15);
		Assert.True(pilot.Death);
	}

	[Fact]
	public void AShipWreckedBeforeBoardingPlaysItsDeathAndSparesThePlayer()
	{
		SpaceLevel();
		// A hull child 1 above the ship gives the falling rocks something to land on.
		Scenes.Box("Hull", ship.transform.position + Vector3.up, new Vector3(2f, 0.4f, 1f)).transform.SetParent(ship.transform, true);
		// Three enemies drop on the parked ship: the third hit wrecks it.
		for (int i = -1; i < 2; i++)
			Body(Scenes.Box("Rock", ship.transform.position + new Vector3(i * 0.6f, 2f, 0f), new Vector3(0.5f, 0.5f, 1f)), true).tag = "Enemy";
		StandIn.Frame(30);
		// The wrecked ship has shown its death effect.
		Assert.True(ship.DeathEffect.activeSelf);
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(30);
		// Walking right afterwards, the player is still alive and still has a Rigidbody.
		Assert.True(pilot.rigidbody != null && !pilot.Death);
	}

	[Fact]
	public void APathTriggerHandsTheCameraAndShipToTheNextPath()
	{
		SpaceLevel();
		GameObject pivot = pilot.CameraPivot;
		pivot.tag = "PathPivot";
		pivot.AddComponent<BoxCollider>();
		// A kinematic Rigidbody lets the moving pivot raise trigger events without being pushed by
		// physics.
		pivot.AddComponent<Rigidbody>().isKinematic = true;
		GameObject next = Scenes.Make("UpPath", null, typeof(iTweenPath));
		next.GetComponent<iTweenPath>().nodes = new System.Collections.Generic.List<Vector3> { new Vector3(6f, 2f, 0f), new Vector3(6f, 1002f, 0f) };
		next.AddComponent<ENKITweenSpeedAdjust>().Speed = 5f;
		// The trigger sits at (6, 2), on the first path, three units past the pivot's start.
		TALTADORPathAdjustmentTrigger t = Scenes.Box("PathTrigger", new Vector3(6f, 2f, 0f), Vector3.one, true).AddComponent<TALTADORPathAdjustmentTrigger>();
		t.NewPathToFollow = next;
		t.PlayerObject = pilot.gameObject;
		Board();
		StandIn.Frame(30);
		Assert.Equal(next, pilot.CameraPivot);
		Assert.Equal(next, Camera.main.GetComponent<TALTADORCameraController>().Target);
		// The handover stops the old pivot and makes the new path the target of both the pilot and
		// the camera.
		Assert.Equal(Vector3.zero, pivot.GetComponent<ENKITweenSpeedAdjust>().CurrentSpeed);
		// The ship now climbs at the new path's speed of 5, because the new path runs straight up.
		Assert.Equal(5f, ship.rigidbody.velocity.y, 2);
	}
}
