/*
 * Drives level objects end to end. Each test builds a level through Level, which also registers
 * that builder as StandIn's scene builder, so any reload rebuilds the same objects. The test then
 * steps the engine with StandIn.Frame and simulated key presses, and asserts on positions, active
 * flags, component fields and material values. RunTo, Trigger and Count are shared helpers. Most
 * checks depend on frame counts and on the player starting at x 0 on a 200-wide ground, so moving
 * objects or changing those counts can shift which frame an effect lands on.
 */
using UnityEngine;
using Xunit;

/// <summary>J19-J24: collectibles, platforms, spawners, camera, checkpoints, water and shader feeds.</summary>
public class LevelObjectTests : GameTest
{
	/// <summary>Ground, the player at x 0, the main camera with its lose effect, then the test's objects.</summary>
	static TALTADORCharacterController Level(System.Action more = null)
	{
		// The lambda captures `more`, so every run of build, on first load or on reload,
		// re-creates the ground, player and camera and reruns the test's own setup. That is why
		// the checkpoint tests can count loads inside their setup lambda.
		System.Action build = () => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 4f));
			TALTADORCharacterController p = Scenes.Player(new Vector3(0f, 0.5f, 0f));
			TALTADORCameraController cam = Scenes.MainCamera(p.gameObject);
			// The lose effect gets an Animator and a SpriteRenderer;
			// CameraFollowsThePlayerWithItsOffsets later reads this renderer's sorting layer.
			cam.EffectObject = Scenes.Make("LoseEffect", cam.transform, typeof(Animator), typeof(SpriteRenderer));
			if (more != null) more();
		};
		// The scene name is ignored, so whatever level the game code asks to load, the same build
		// runs. Locals assigned inside setup lambdas are reassigned on each reload.
		StandIn.SceneBuilder = name => build();
		return StartLevel(build);
	}

	/// <summary>Holds the right key until the player passes x (or 10 s pass).</summary>
	static void RunTo(float x)
	{
		StandIn.Press(KeyCode.RightArrow);
		// The loop stops after 300 frames even if x is never reached, and the key is still
		// released, so a stuck player shows up as a failed assert rather than a hang.
		for (int i = 0; i < 300 && TALTADORGameData.MainPlayer.transform.position.x < x; i++) StandIn.Frame();
		StandIn.Release(KeyCode.RightArrow);
	}

	/// <summary>
	/// The box is centred at height 1 and is 2 tall, so it spans y 0 to 2 and catches the player on
	/// the ground. For example, Trigger&lt;T&gt;(2f, 0.5f) covers x 1.75 to 2.25.
	/// </summary>
	static T Trigger<T>(float x, float width = 1f) where T : Component
	{
		return Scenes.Box(typeof(T).Name, new Vector3(x, 1f, 0f), new Vector3(width, 2f, 2f), true).AddComponent<T>();
	}

	/// <summary>
	/// Matches exact names, so clones are counted by their "(Clone)" suffix. FindObjectsOfType
	/// returns only active objects, so inactive templates are not counted.
	/// </summary>
	static int Count(string name)
	{
		int n = 0;
		foreach (Transform t in Object.FindObjectsOfType<Transform>()) if (t.name == name) n++;
		return n;
	}

	// J19
	[Fact]
	public void GemAddsItsPointsToScoreAndCounterAndItsTextFloats()
	{
		TALTADORMoneyBag bag = null;
		Level(() => {
			// At x 1 and 0.5 wide, the gem is reached within a few frames of the player leaving x
			// 0.
			bag = Trigger<TALTADORMoneyBag>(1f, 0.5f);
			bag.PointsValue = 10;
			bag.EffectObject = Scenes.Make("GemEffect", bag.transform, typeof(ParticleSystem));
			Scenes.Make("Points", bag.EffectObject.transform, typeof(TextMesh));
			// The effect starts inactive, and its only child, the "Points" text, is fetched by
			// index 0 below.
			bag.EffectObject.SetActive(false);
		});
		Transform points = bag.EffectObject.transform.GetChild(0);
		ENKUIContextMenuController menu = TALTADORGameData.ContextMenuController;
		StandIn.Press(KeyCode.RightArrow);
		// Running continues only until the score changes, with a cap of 30 frames.
		for (int i = 0; i < 30 && menu.Score == 0; i++) StandIn.Frame();
		StandIn.Release(KeyCode.RightArrow);
		Assert.Equal(10, menu.Score);
		Assert.Equal("10", menu.GemsCount.text);
		// Taken within a second of the load, the effect plays from the take and its text floats.
		StandIn.Frame(20);
		// Unity's overloaded equality makes a destroyed object compare equal to null. So the gem
		// object must still exist here with its text above y 2, and must be gone 20 frames later.
		Assert.True(bag != null && points.position.y > 2f);
		StandIn.Frame(20);
		Assert.True(bag == null);
	}

	// J20
	[Fact]
	public void FallingPlatformDropsAfterItsDelayAndKillsThePlayerRidingIt()
	{
		GameObject p = null;
		TALTADORCharacterController player = Level(() => {
			// The platform's top is at 5.25. The trigger zone, centred at y 6 and 1.5 tall, spans
			// 5.25 to 6.75 and so holds the player placed at 5.75.
			p = Scenes.Box("Falling", new Vector3(6f, 5f, 0f), new Vector3(2f, 0.5f, 2f));
			BoxCollider zone = p.AddComponent<BoxCollider>();
			zone.isTrigger = true;
			zone.center = new Vector3(0f, 1f, 0f);
			zone.size = new Vector3(2f, 1.5f, 2f);
			Rigidbody body = p.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.mass = 200f;
			// Only y movement is left free, and with gravity off, any drop comes from what acts on
			// the body.
			body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			TALTADORGameData.MainPlayer.transform.position = new Vector3(6f, 5.75f, 0f);
			// The crate's bottom is at 5.25, so it rests on the platform and adds its weight next
			// to the player's.
			Scenes.Box("Crate", new Vector3(6.7f, 5.5f, 0f), new Vector3(0.5f, 0.5f, 1f)).AddComponent<Rigidbody>();
			TALTADORFallingPlatform f = p.AddComponent<TALTADORFallingPlatform>();
			f.FallOnTrigger = true;
			f.KillOnFallingOver = true;
			f.Delay = 0.5f;
		});
		StandIn.Frame(5);
		Assert.False(player.Death);
		// Until its delay ends, the heavy platform barely gives under the player and the crate.
		Assert.InRange(p.transform.position.y, 4.99f, 5f);
		// These 60 frames are expected to cover the 0.5 delay plus the fall onto the player's
		// death.
		StandIn.Frame(60);
		Assert.True(player.Death);
	}

	[Fact]
	public void OneWayPlatformIsSolidOnlyWhileThePlayerIsInItsTrigger()
	{
		Collider solid = null;
		Level(() => {
			GameObject p = Scenes.Box("OneWay", new Vector3(4f, 3f, 0f), new Vector3(2f, 0.2f, 2f));
			solid = p.collider;
			// The solid collider starts off and the platform sits on the IgnorePlayer layer. Only
			// the trigger zone is active at first.
			solid.enabled = false;
			p.layer = LayerMask.NameToLayer("IgnorePlayer");
			BoxCollider zone = p.AddComponent<BoxCollider>();
			zone.isTrigger = true;
			// The zone spans x 3 to 5 and y -0.1 to 3.1, so the player running along the ground
			// passes through it underneath the platform.
			zone.center = new Vector3(0f, -1.5f, 0f);
			zone.size = new Vector3(2f, 3.2f, 2f);
			p.AddComponent<TALTADORPlatform>();
		});
		RunTo(4f);
		// One more frame lets the trigger callbacks act before the collider state is read.
		StandIn.Frame();
		Assert.True(solid.enabled);
		// At x 7 the player has left the zone, which ends at x 5.
		RunTo(7f);
		StandIn.Frame();
		Assert.False(solid.enabled);
	}

	[Fact]
	public void SpiralCubeLiftsThePlayerStandingOnIt()
	{
		GameObject cube = null;
		TALTADORCharacterController player = Level(() => {
			cube = Scenes.Box("Cube", new Vector3(0f, 5f, 0f), new Vector3(2f, 0.5f, 2f));
			BoxCollider top = cube.AddComponent<BoxCollider>();
			top.isTrigger = true;
			top.center = new Vector3(0f, 0.5f, 0f);
			// The top trigger spans y 5.2 to 5.8, holding the player placed at 5.75 above the
			// cube's top at 5.25.
			top.size = new Vector3(2f, 0.6f, 2f);
			cube.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			TALTADORSpiralCube s = cube.AddComponent<TALTADORSpiralCube>();
			s.PivotPoint = Scenes.Make("Pivot");
			s.PivotPoint.transform.position = new Vector3(0f, 5f, 0f);
			s.NextCube = Scenes.Box("NextCube", new Vector3(0f, 8.5f, 0f), new Vector3(2f, 0.5f, 2f));
			TALTADORGameData.MainPlayer.transform.position = new Vector3(0f, 5.75f, 0f);
			TALTADORGameData.MainPlayer.AddComponent<TALTADORCharacterSpiralController>();
		});
		float top = 0f;
		for (int i = 0; i < 30; i++)
		{
			StandIn.Frame();
			// The highest position over 30 frames is kept, since the cube may settle back after
			// rising.
			top = Mathf.Max(top, cube.transform.position.y);
		}
		// It rises until twice the player's height below the next cube.
		Assert.InRange(top, 6f, 6.2f);
		Assert.True(player.transform.position.y > cube.transform.position.y);
		Assert.Equal(cube, player.GetComponent<TALTADORCharacterSpiralController>().CurrentCube);
	}

	[Fact]
	public void OrbitorCirclesItsPivotWhileSeen()
	{
		TALTADOROrbitor orb = null;
		Level(() => {
			// The orbitor starts 2 units from its pivot along x, at the pivot's height.
			orb = Scenes.Box("Orbitor", new Vector3(2f, 1f, 0f), Vector3.one).AddComponent<TALTADOROrbitor>();
			orb.Pivot = Scenes.Make("Pivot");
			orb.Pivot.transform.position = new Vector3(0f, 1f, 0f);
			orb.Angle = 3f;
		});
		StandIn.Frame(10);
		Vector3 p = orb.transform.position;
		Assert.Equal(2f, Vector3.Distance(p, orb.Pivot.transform.position), 3);
		// A z well away from 0 shows it has swung out of the starting x-y plane while keeping its
		// distance of 2.
		Assert.True(Mathf.Abs(p.z) > 0.5f);
	}

	[Fact]
	public void WaveSimulatorBobsAroundItsStartHeight()
	{
		WaveSimulator wave = null;
		Level(() => {
			wave = Scenes.Box("Wave", new Vector3(3f, 2f, 0f), Vector3.one).AddComponent<WaveSimulator>();
			wave.WaveSpeed = 3f;
			wave.WaveHeight = 0.5f;
		});
		float lo = 9f, hi = -9f;
		for (int i = 0; i < 90; i++) {
			StandIn.Frame();
			lo = Mathf.Min(lo, wave.transform.position.y);
			hi = Mathf.Max(hi, wave.transform.position.y);
		}
		// A start height of 2 with WaveHeight 0.5 gives the expected range of 1.5 to 2.5 over 90
		// frames.
		Assert.Equal(1.5f, lo, 1);
		Assert.Equal(2.5f, hi, 1);
	}

	[Fact]
	public void SwitchHitByTheShipHidesItsTargetAndSwapsTheOthers()
	{
		TALTADORSwitch sw = null;
		Level(() => {
			sw = Trigger<TALTADORSwitch>(5f);
			sw.OnImage = Scenes.Make("On");
			sw.OffImage = Scenes.Make("Off");
			sw.TargetObject = Scenes.Make("Door");
			sw.TargetsToActivate = new[] { Scenes.Make("Bridge") };
			sw.TargetsToActivate[0].SetActive(false);
			sw.ExtraTargetsToDeactivate = new[] { Scenes.Make("Wall") };
			// The ship starts at x 2 and moves right at 5 units per second without gravity, toward
			// the switch spanning x 4.5 to 5.5. The BubbleShip tag is what the switch reacts to
			// here.
			GameObject ship = Scenes.Box("Ship", new Vector3(2f, 1f, 0f), Vector3.one);
			ship.tag = "BubbleShip";
			Rigidbody body = ship.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(5f, 0f, 0f);
		});
		StandIn.Frame(20);
		Assert.True(sw.OnImage.activeSelf && !sw.OffImage.activeSelf);
		Assert.False(sw.TargetObject.activeSelf);
		// The bridge was set inactive in setup, so an active bridge shows the switch turned it on.
		Assert.True(sw.TargetsToActivate[0].activeSelf);
		Assert.False(sw.ExtraTargetsToDeactivate[0].activeSelf);
	}

	[Fact]
	public void PlatformTriggerPlaysItsTweenOnce()
	{
		iTweenEvent lift = null;
		Level(() => {
			// The lift starts at y 1 and its tween adds 2.
			lift = Scenes.Box("Lift", new Vector3(8f, 1f, 0f), Vector3.one).AddComponent<iTweenEvent>();
			lift.Amount = new Vector3(0f, 2f, 0f);
			lift.Time = 0.5f;
			Trigger<TALTADORPlatformTrigger>(3f).EventReciever = lift.gameObject;
		});
		RunTo(3f);
		StandIn.Press(KeyCode.LeftArrow);
		StandIn.Frame(30);
		StandIn.Release(KeyCode.LeftArrow);
		// Below x 2.4 the player is outside the trigger's span of 2.5 to 3.5, so the next RunTo
		// counts as a second entry.
		Assert.True(TALTADORGameData.MainPlayer.transform.position.x < 2.4f);
		RunTo(3f);
		StandIn.Frame(30);
		// Ending at y 3 (1 + 2) rather than 5 shows the tween did not play again on the second
		// entry.
		Assert.Equal(3f, lift.transform.position.y, 2);
	}

	[Fact]
	public void SectionTurnsOnNearThePlayerAndStartsItsTweens()
	{
		GameObject section = null;
		iTweenEvent tween = null;
		Level(() => {
			section = Scenes.Make("Section");
			section.transform.position = new Vector3(12f, 1f, 0f);
			tween = Scenes.Make("Mover", section.transform).AddComponent<iTweenEvent>();
			tween.Amount = new Vector3(0f, 1f, 0f);
			tween.Time = 0.1f;
			TALTADORUpdateWhenNeed need = section.AddComponent<TALTADORUpdateWhenNeed>();
			need.MinDistanceToActivate = 10f;
			need.StartItweenOnEnable = true;
		});
		// From x 0 the section at x 12 is 12 away, beyond MinDistanceToActivate 10, and its child
		// is expected inactive.
		Assert.False(tween.gameObject.activeSelf);
		RunTo(3f);
		// At x 3 the distance is 9, within range, so the child turns on and its tween lifts it
		// from y 1 to 2.
		StandIn.Frame(10);
		Assert.True(tween.gameObject.activeSelf);
		Assert.Equal(2f, tween.transform.position.y, 2);
	}

	[Fact]
	public void StairsKeepTheirDistanceFromTheTargetAndFaceIt()
	{
		TALTADORStairs stairs = null;
		Level(() => {
			stairs = Scenes.Box("Stairs", new Vector3(5f, 1f, 0f), Vector3.one).AddComponent<TALTADORStairs>();
			stairs.TargetObject = Scenes.Make("Tower");
			stairs.TargetObject.transform.position = new Vector3(0f, 1f, 0f);
			stairs.distance = 3f;
			stairs.updateInGame = true;
		});
		StandIn.Frame();
		// With the tower at x 0 and distance 3, the stairs move from x 5 to x 3. A forward of -1
		// in x means they face the tower.
		Assert.Equal(3f, stairs.transform.position.x, 3);
		Assert.Equal(-1f, stairs.transform.forward.x, 3);
	}

	/// <summary>J7's steam vent (its entry timer is mended here): the first push on each entry is not cut short.</summary>
	[Fact]
	public void SteamVentGivesItsFirstPushOnEveryEntry()
	{
		TALTADORCharacterController player = Level(() => {
			// The vent spans x 2.5 to 3.5 and y 0 to 3, on the player's path.
			TALTADORSteamElevator vent = Scenes.Box("Steam", new Vector3(3f, 1.5f, 0f), new Vector3(1f, 3f, 2f), true).AddComponent<TALTADORSteamElevator>();
			vent.FirstPush = 8f;
			vent.UpWardForce = 1f;
			vent.TimeBetweenPush = 500;
		});
		float peak = 0f;
		// The vent times its pushes in real milliseconds, so the frames take real time too. The
		// player runs through the vent, then back into it as he falls.
		for (int i = 0; i < 120; i++) {
			// Pressing one arrow and releasing the other on every frame flips direction cleanly at
			// frame 60.
			StandIn.Press(i < 60 ? KeyCode.RightArrow : KeyCode.LeftArrow);
			StandIn.Release(i < 60 ? KeyCode.LeftArrow : KeyCode.RightArrow);
			StandIn.Frame();
			System.Threading.Thread.Sleep(15);
			// Only heights from frame 80 on count, so the peak above 3 must come from re-entering
			// the vent, not from the first pass.
			if (i >= 80) peak = Mathf.Max(peak, player.transform.position.y);
		}
		Assert.True(peak > 3f);
	}

	// J21
	[Fact]
	public void SpawnerNearThePlayerSpawnsUpToItsCap()
	{
		Transform root = null;
		Level(() => {
			root = Scenes.Make("Spawned").transform;
			// The template sits inactive far above the level, so it plays no part except as the
			// source of copies.
			GameObject template = Scenes.Box("Barrel", new Vector3(0f, 20f, 0f), Vector3.one);
			template.SetActive(false);
			foreach (float x in new[] { 4f, 80f }) {
				TALTADORSpawn s = Scenes.Make("Spawner").AddComponent<TALTADORSpawn>();
				s.transform.position = new Vector3(x, 1f, 0f);
				s.TemplateObject = new[] { template };
				s.RootObject = root;
				s.RateMS = 0;
				// The spawner at x 4 is within 10 of the player at x 0; the one at x 80 is not.
				s.MinDistanceToStart = 10f;
			}
		});
		StandIn.Frame(20);
		Assert.Equal(2, root.childCount);
		// A second child at x 4 shows copies are placed at the near spawner, and the test expects
		// no more than 2 after 20 frames with RateMS 0.
		Assert.Equal(4f, root.GetChild(1).position.x);
	}

	[Fact]
	public void SpawnerWithoutDistanceUnpacksEveryChildAndOffsetsOnlyTheTntBox()
	{
		Transform root = null;
		Level(() => {
			root = Scenes.Make("Spawned").transform;
			GameObject pack = Scenes.Make("Pack");
			pack.SetActive(false);
			// The inactive pack holds three named children to be unpacked.
			foreach (string n in new[] { "Crate", "TNT", "Crate2" }) Scenes.Make(n, pack.transform);
			TALTADORSpawn s = Scenes.Make("Spawner").AddComponent<TALTADORSpawn>();
			s.transform.position = new Vector3(50f, 1f, 0f);
			s.TemplateObject = new[] { pack };
			s.RootObject = root;
			s.UseDistanceToStart = false;
			s.UnPackOnCreation = true;
			s.UseRandomLocation = true;
			s.RandomeTNTBoxName = "TNT";
			s.RelativeRandomeLocation = new Vector3(2f, 0f, 0f);
			s.MaxNumber = 1;
		});
		StandIn.Frame(5);
		Assert.Equal(4, root.childCount);
		// The crates land exactly on the spawner's position.
		Assert.Equal(new Vector3(50f, 1f, 0f), root.Find("Crate").position);
		Assert.Equal(new Vector3(50f, 1f, 0f), root.Find("Crate2").position);
		// Only TNT, the name given in RandomeTNTBoxName, is offset, within the ±2 on x from
		// RelativeRandomeLocation.
		Assert.InRange(root.Find("TNT").position.x, 48f, 52f);
	}

	[Fact]
	public void SpawnEnemiesSendsOneBatchEachPeriodUntilUsedUp()
	{
		Level(() => {
			GameObject bat = Scenes.Make("Bat");
			// Templates sit at z 1 and z -1, inactive.
			bat.transform.position = new Vector3(10f, 4f, 1f);
			GameObject zombie = Scenes.Make("Zombie");
			zombie.transform.position = new Vector3(10f, 0.5f, -1f);
			bat.SetActive(false);
			zombie.SetActive(false);
			TALTADORSpawnEnemies s = Scenes.Make("Spawner").AddComponent<TALTADORSpawnEnemies>();
			s.BatTemplate = bat;
			s.ZombieTemplate = zombie;
			s.NumberOfEnemies = 6;
			s.MaxNumberAtOnce = 2;
			s.SpawnTimePeriod = 1f;
		});
		// Checked right after Level, whose StartLevel has already run three frames: the first
		// batch of two zombies already exists.
		Assert.Equal(2, Count("Zombie(Clone)"));
		StandIn.Frame(31);
		Assert.Equal(4, Count("Bat(Clone)")); // one chain of batches, one batch a second
		StandIn.Frame(90);
		// After 90 more frames, all six of NumberOfEnemies have been sent as zombies.
		Assert.Equal(6, Count("Zombie(Clone)"));
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.name == "Zombie(Clone)") Assert.Equal(-1f, t.position.z);
	}

	// J22
	[Fact]
	public void CameraFollowsThePlayerWithItsOffsets()
	{
		GameObject sky = null;
		TALTADORCharacterController player = Level(() => {
			sky = Scenes.Make("Sky");
			// The sky should end up exactly at the camera's position.
			sky.AddComponent<TALTADORObjectFollowCamera>().TargetToFollow = Camera.main;
		});
		TALTADORCameraController cam = Camera.main.GetComponent<TALTADORCameraController>();
		RunTo(6f);
		StandIn.Frame(150);
		Vector3 off = cam.transform.position - player.transform.position;
		// The lerp starts from the offset position, so the offsets settle at offset / LerpSpeed.
		Assert.Equal(cam.HorizontalAlignment / cam.LerpSpeed, off.x, 1);
		Assert.Equal(-cam.Distance / cam.LerpSpeed, off.z, 1);
		Assert.Equal(cam.transform.position, sky.transform.position);
		// The camera is expected to move its lose effect's renderer onto the "front" sorting
		// layer.
		Assert.Equal("front", cam.EffectObject.renderer.sortingLayerName);
	}

	[Fact]
	public void AdjustmentZoomAndStartTriggersChangeTheCamera()
	{
		Camera second = null;
		Level(() => {
			// The adjust trigger spans x 1.75 to 2.25, the zoom trigger 4.75 to 5.25, and the
			// start trigger 7.75 to 8.25.
			TALTADORCameraAdjustmentTrigger adjust = Trigger<TALTADORCameraAdjustmentTrigger>(2f, 0.5f);
			adjust.CameraDistance = 2f;
			adjust.HorizontalAlignment = 0.5f;
			adjust.VerticalAlignment = 0.25f;
			adjust.ChangeRotation = true;
			adjust.NewRotation = new Vector3(10f, 0f, 0f);
			adjust.LerpSpeed = 0.2f;
			Trigger<TALTADORCameraZoomTrigger>(5f, 0.5f).NewZoom = 1f;
			TALTADORCameraStartTrigger start = Trigger<TALTADORCameraStartTrigger>(8f, 0.5f);
			start.OldCamera = Camera.main;
			start.TargetCamera = Scenes.Make("Camera2").AddComponent<Camera>();
			// The second camera starts disabled, so only the start trigger can turn it on.
			start.TargetCamera.enabled = false;
			second = start.TargetCamera;
		});
		TALTADORCameraController cam = Camera.main.GetComponent<TALTADORCameraController>();
		// Captured before the switch, so the final assert checks the original camera and not
		// whatever Camera.main becomes later.
		Camera first = Camera.main;
		RunTo(3f);
		StandIn.Frame(15);
		Assert.Equal(2f, cam.Distance);
		Assert.Equal(0.25f, cam.VerticalAlignment);
		Assert.Equal(10f, cam.transform.rotation.eulerAngles.x, 1);
		RunTo(6f);
		// No extra frames are stepped after RunTo, so the zoom must have set Distance directly to
		// 1.
		Assert.Equal(1f, cam.Distance);
		RunTo(9f);
		Assert.True(second.enabled && !first.enabled);
	}

	[Fact]
	public void LightDimsOnEntryAndThePupilLooksAtThePlayerWithinItsRadius()
	{
		Light sun = null;
		TALTADOREyePupil pupil = null;
		Level(() => {
			TALTADORLightAdjust adjust = Trigger<TALTADORLightAdjust>(2f, 0.5f);
			sun = Scenes.Make("Sun").AddComponent<Light>();
			adjust.DirectionalLight = sun;
			adjust.newIntensity = 0.2f;
			adjust.Speed = 0.1f;
			pupil = Scenes.Make("Pupil").AddComponent<TALTADOREyePupil>();
			pupil.transform.position = new Vector3(5f, 3f, 1f);
			pupil.MovementRadius = 0.5f;
		});
		StandIn.Frame(30);
		// The player at x 0 has not yet reached the light trigger at x 2, so the intensity is
		// still 1.
		Assert.Equal(1f, sun.intensity);
		Vector3 p = pupil.transform.position - new Vector3(5f, 3f, 1f);
		// The player is left of and below the pupil at (5, 3, 1), so the pupil moves left and
		// down, staying within its 0.5 radius.
		Assert.True(p.x < -0.3f && p.y < 0f && p.magnitude <= 0.5f);
		RunTo(3f);
		StandIn.Frame(60);
		Assert.Equal(0.2f, sun.intensity, 2);
	}

	// J23
	[Fact]
	public void DeathAfterACheckpointReloadsTheLevelOnceAtTheCheckpoint()
	{
		int loads = 0;
		Level(() => {
			loads++;
			// The checkpoint at x 4 lies before the spikes at x 8 on the running path.
			Trigger<TALTADORLastCheckPoint>(4f, 0.5f);
			GameObject spikes = Scenes.Box("Spikes", new Vector3(8f, 0.5f, 0f), new Vector3(0.5f, 1f, 2f));
			spikes.tag = "DeathPath";
			// The spikes are tagged DeathPath and put on IgnorePlayer; death is expected from the
			// tag, after the player is past x 7.
			spikes.layer = LayerMask.NameToLayer("IgnorePlayer");
		});
		StandIn.Press(KeyCode.RightArrow);
		for (int i = 0; i < 300 && !TALTADORGameData.MainCharacterController.Death; i++) StandIn.Frame();
		StandIn.Release(KeyCode.RightArrow);
		Assert.True(TALTADORGameData.MainPlayer.transform.position.x > 7f);
		StandIn.Frame(150);
		// Two loads means the initial build plus exactly one reload after death.
		Assert.Equal(2, loads);
		// The player reappears at the checkpoint's x of 4 rather than the start at 0.
		Assert.Equal(4f, TALTADORGameData.MainPlayer.transform.position.x, 1);
		Assert.False(TALTADORGameData.MainCharacterController.Death);
	}

	[Fact]
	public void ReplayFadesAndReloadsOnceFromTheStart()
	{
		int loads = 0;
		Level(() => {
			loads++;
			Trigger<TALTADORLastCheckPoint>(4f, 0.5f);
		});
		// Running to x 5 passes the checkpoint at x 4 before Replay is pressed.
		RunTo(5f);
		GameObject fade = Camera.main.GetComponent<TALTADORCameraController>().FadeScreen;
		TALTADORGameData.ContextMenuController.OnReplayButtonClick();
		StandIn.Frame(70);
		// After 70 frames the screen has faded dark, but the level has not reloaded yet.
		Assert.True(fade.guiTexture.color.r < 0.2f);
		Assert.Equal(1, loads);
		StandIn.Frame(100);
		Assert.Equal(2, loads);
		// Replay restarts at x 0, ignoring the checkpoint just passed.
		Assert.Equal(0f, TALTADORGameData.MainPlayer.transform.position.x, 1);
	}

	// J24
	[Fact]
	public void WaterGeneratorSpawnsOnEntryAndDestroysOnExitTrigger()
	{
		TALTADOR2DWaterGen gen = null;
		Level(() => {
			gen = Scenes.Make("WaterGen").AddComponent<TALTADOR2DWaterGen>();
			gen.transform.position = new Vector3(20f, 5f, 0f);
			gen.WaterTemplate = Scenes.Make("Drop");
			gen.WaterTemplate.AddComponent<SphereCollider>();
			gen.WaterTemplate.AddComponent<Rigidbody>().useGravity = false;
			gen.ParticlesCount = 2;
			gen.rand = 1;
			// The create trigger is at x 2 and the destroy trigger at x 6, both pointing at the
			// generator placed far away at x 20.
			Trigger<TALTADOR2DWaterController>(2f, 0.5f).WaterGenerator = gen.gameObject;
			TALTADOR2DWaterController off = Trigger<TALTADOR2DWaterController>(6f, 0.5f);
			off.WaterGenerator = gen.gameObject;
			off.ControlActions = TALTADOR2DWaterController.ControlAction.TALTADORWater_Destroy;
		});
		RunTo(3f);
		// The sleeps let real time pass between frames, as in the steam vent test.
		for (int i = 0; i < 30; i++) { StandIn.Frame(); System.Threading.Thread.Sleep(20); }
		Assert.Equal(2, Count("Drop(Clone)"));
		Assert.False(gen.firstInit);
		RunTo(7f);
		StandIn.Frame();
		// Count sees only active objects, so this shows that neither a clone nor the template
		// named "Drop" is still active.
		Assert.Equal(0, Count("Drop(Clone)") + Count("Drop"));
		StandIn.Press(KeyCode.LeftArrow); // back through the create trigger
		// Walking left from x 7 crosses the destroy trigger again and then the create trigger,
		// stopping below x 1.5.
		for (int i = 0; i < 300 && TALTADORGameData.MainPlayer.transform.position.x > 1.5f; i++) StandIn.Frame();
		StandIn.Release(KeyCode.LeftArrow);
		for (int i = 0; i < 30; i++) { StandIn.Frame(); System.Threading.Thread.Sleep(20); }
		Assert.Equal(2, Count("Drop(Clone)"));
	}

	[Fact]
	public void RippleAndFadeFeedTheirShaders()
	{
		Material water = new Material((Shader)null), fade = new Material((Shader)null);
		Level(() => {
			GameObject pool = Scenes.Box("Pool", new Vector3(3f, 0.5f, 0f), new Vector3(2f, 1f, 2f), true);
			// The pool is a 2 by 1 by 2 box at x 3, so it spans x 2 to 4.
			pool.renderer.sharedMaterial = water;
			pool.AddComponent<TALTADORRipple>();
			GameObject hill = Scenes.Make("Hill", null, typeof(MeshRenderer));
			hill.transform.position = new Vector3(0f, 1f, 0f);
			hill.transform.localScale = new Vector3(1f, 2f, 1f);
			hill.renderer.sharedMaterial = fade;
			// The top path vertex is at y 3. With the hill at y 1 and scale 2 in y, its world
			// height is 1 + 3 × 2 = 7, which matches _MaxY below.
			hill.AddComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(0f, -1f), new Vector2(1f, 3f) });
			hill.AddComponent<TALTADORFadeFerr>();
		});
		// _Size carries the pool's scale (2, 1, 2) with 1 in w.
		Assert.Equal(new Vector4(2f, 1f, 2f, 1f), water.GetVector("_Size"));
		Assert.Equal(7f, fade.GetFloat("_MaxY"));
		Assert.Equal(1f, fade.GetFloat("_FadeType"));
		RunTo(2.5f);
		float h = water.GetFloat("_WaveHeight");
		Assert.True(h > 0.5f);
		// Reaching x 2.5 means entering the pool from its left edge at 2, so the impact is
		// recorded past x 1.5 and raises a wave above 0.5.
		Assert.True(water.GetVector("_ImpactPos").x > 1.5f);
		StandIn.Frame(30);
		// After 30 frames the wave height must fall below 60% of the height measured on entry.
		Assert.True(water.GetFloat("_WaveHeight") < h * 0.6f);
	}
}
