/*
 * Runs xUnit scenarios that each build a small level in code, add one enemy, boss or set piece,
 * then step the game frame by frame through StandIn and assert on what changed. Each test hands a
 * build lambda to Level, which adds a ground, the player and the camera and passes the player's
 * GameObject on so enemies, cannons and triggers can be pointed at it. Helpers build the parts a
 * scene would hold: Body makes a physics box kept in the x-y plane, Effect an inactive particle
 * child, Shot an inactive projectile template, and Ship, CannonBall and Generator larger rigs.
 * Hits arrive as they do in play: Swing drives the attack key and the sword collider, and the
 * spaceship's machineGunShoot fires real bullets. Removal is checked by comparing a destroyed
 * object with null.
 */
using UnityEngine;
using Xunit;

/// <summary>J12-J18: enemies, bosses, snakes and set pieces, hit as the game delivers it.</summary>
public class EnemyTests : GameTest
{
	/// <summary>Ground, the player at x 0, the camera.</summary>
	static TALTADORCharacterController Level(System.Action<GameObject> more)
	{
		// The ground box is 200 wide and 1 tall, centred at y -0.5, so its top is at y 0 and it
		// spans x -100 to 100; the player stands on it at y 0.5.
		return StartLevel(() => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 4f));
			TALTADORCharacterController p = Scenes.Player(new Vector3(0f, 0.5f, 0f));
			// The camera's lerp keeps its offsets divided by LerpSpeed: this distance keeps it near.
			Scenes.MainCamera(p.gameObject).Distance = 0.5f;
			// Runs after the player exists, so each test's setup can wire its pieces to p.
			more(p.gameObject);
		});
	}

	/// <summary>The attack key; the controller enters the attack state and its clip swings the
	/// sword's collider in and out, so the host does both.</summary>
	static void Swing(TALTADORCharacterController player)
	{
		// The sword's collider is fetched up front because the test switches it by hand: it stays
		// on for the two frames after the key's release, and any sword hit in these tests lands in
		// that window.
		Collider sword = player.GetComponentInChildren<TALTADORPlayerWeapon>().collider;
		StandIn.Press(KeyCode.X);
		StandIn.Frame();
		player.anim.Play("KnightAttackAnim_1");
		StandIn.Frame();
		sword.enabled = true;
		StandIn.Release(KeyCode.X);
		StandIn.Frame(2);
		sword.enabled = false;
		// Back in Idle with the collider off, the player is as it was before the swing, so a test
		// can call Swing again for a second hit, as the spider boss, forest boss and cage tests
		// do.
		player.anim.Play("Idle");
		StandIn.Frame();
	}

	/// <summary>
	/// Freezing z position and all rotation keeps the body moving only in the level's x-y plane and
	/// keeps it from tipping over; gravity is turned off only for shots and the hanging branch.
	/// </summary>
	static GameObject Body(string name, Vector3 pos, Vector3 size, string tag = "Untagged", bool gravity = true)
	{
		GameObject go = Scenes.Box(name, pos, size);
		go.tag = tag;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = gravity;
		rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		return go;
	}

	/// <summary>An inactive child holding a particle system, as the effects are.</summary>
	static GameObject Effect(string name, GameObject parent)
	{
		GameObject fx = new GameObject(name);
		// Deactivated first, so a test can read activeSelf turning true as the sign that the game
		// fired the effect; parenting with worldPositionStays false keeps the local position at
		// zero, which puts the effect at its parent's origin.
		fx.SetActive(false);
		fx.transform.SetParent(parent.transform, false);
		fx.AddComponent<ParticleSystem>();
		return fx;
	}

	[Fact]
	public void EnemyPatrolsAttacksInReachAndDiesBySwordIntoItsRagdoll()
	{
		// Set inside the build lambda, which runs before Level returns, so the field is filled by
		// the time the asserts run; the same pattern holds in every test.
		TALTADOREnemyController enemy = null;
		TALTADORCharacterController player = Level(p => {
			// The enemy starts 3.8 to the player's right, out of sword reach; its Animator and
			// sprite sit on the art child, which is where GetComponentInChildren finds the
			// Animator below.
			GameObject go = Body("Enemy", new Vector3(3.8f, 0.5f, 0f), new Vector3(0.8f, 1f, 1f), "Enemy");
			GameObject art = Scenes.Make("EnemyArt", go.transform, typeof(Animator), typeof(SpriteRenderer));
			enemy = go.AddComponent<TALTADOREnemyController>();
			enemy.EnemyObject = art;
			enemy.EnemyObjects = new GameObject[0];
			enemy.RagdollObject = Scenes.Make("Ragdoll", go.transform);
			enemy.RagdollBody = Body("Pelvis", new Vector3(3.8f, 1f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
			// The world position is kept, so the pelvis stays at (3.8, 1) under the ragdoll root;
			// the root is then deactivated, so the ragdoll can only appear once the enemy dies.
			enemy.RagdollBody.transform.SetParent(enemy.RagdollObject.transform, true);
			enemy.RagdollObject.SetActive(false);
		});
		Animator anim = enemy.GetComponentInChildren<Animator>();
		StandIn.Frame(60);
		Assert.Equal(3.8f, enemy.transform.position.x, 1);
		Assert.True(enemy.transform.localScale.x < 0f); // faces the player on its left
		// After 100 more frames, 160 in all, the enemy must be at least 1.7 closer, from 3.8 to
		// under 2.1 and within sword reach, with the Attack parameter set.
		StandIn.Frame(100);
		Assert.True(enemy.transform.position.x < 2.1f); // walked from 3.5 s on
		Assert.True(anim.GetBool("Attack"));

		Swing(player);
		Assert.True(enemy.RagdollObject.activeSelf);
		// A positive x velocity throws the ragdoll away from the player, who stands at x 0 on its
		// left.
		Assert.True(enemy.RagdollBody.rigidbody.velocity.x > 0f);
		Assert.False(player.Death);
		StandIn.Frame(80);
		// A destroyed Unity object compares equal to null, so this passes only once the enemy has
		// been removed within the 80 frames.
		Assert.True(enemy == null);
	}

	[Fact]
	public void SwordOnARagdollBoneShowsTheRagdollThenTheModelAgain()
	{
		GameObject bone = null, model = null;
		TALTADORCharacterController player = Level(p => {
			// The manager sits on the root; the arm model and the physics bone are both its
			// children at (1.5, 0.5), within sword reach, and the bone's TALTADOREnemyRagdol names
			// the model as its Target.
			GameObject enemy = Scenes.Make("RagdollEnemy", null, typeof(TALTADOREnemyRagdollManager));
			model = Scenes.Make("ArmModel", enemy.transform, typeof(MeshRenderer));
			model.transform.position = new Vector3(1.5f, 0.5f, 0f);
			bone = Body("Arm", new Vector3(1.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
			bone.transform.SetParent(enemy.transform, true);
			bone.AddComponent<TALTADOREnemyRagdol>().Target = model;
		});
		// The bone's own box renderer is already off right after the level starts, so only the
		// model shows until a hit.
		Assert.False(bone.renderer.enabled);
		Swing(player);
		Assert.True(bone.renderer.enabled);
		Assert.False(model.renderer.enabled);
		// The hit swaps which of the pair is visible and makes the bone non-kinematic; after the
		// transition the same three flags are checked the other way round.
		Assert.False(bone.rigidbody.isKinematic);
		StandIn.Frame(95); // TransitionTime 2 s, then 1 s easing back
		Assert.True(model.renderer.enabled);
		Assert.False(bone.renderer.enabled);
		Assert.True(bone.rigidbody.isKinematic);
	}

	/// <summary>The barrel's timers run on real time: lets the hop and/or turn timer lapse once.</summary>
	static void Lapse(TALTADORFireBarrel barrel, bool hop, bool turn)
	{
		// The sleep lasts at least 40 ms, twice the 20 ms limit, so the single frame after it
		// finds the shortened timer lapsed.
		if (hop) barrel.TimeToMoveMS = 20;
		if (turn) barrel.TimeToReverseMS = 20;
		System.Threading.Thread.Sleep(40);
		StandIn.Frame();
		// Both limits go back to int.MaxValue milliseconds, about 24.8 days, so neither timer
		// lapses again during the test; a timer that was not shortened was already at that value.
		barrel.TimeToMoveMS = barrel.TimeToReverseMS = int.MaxValue;
	}

	[Fact]
	public void FireBarrelHopsAndTurnsDemonClosesInRunAwayEnemyDiesAfterItsHits()
	{
		TALTADORFireBarrel barrel = null;
		TALTADORFlyingDemonController demon = null;
		TALTADORRunAwayEnemy runner = null;
		Level(p => {
			// The barrel starts at x -7, left of the player; the test expects one hop with Force
			// (1, 3) to carry it right, past -6.7.
			GameObject b = Body("FireBarrel", new Vector3(-7f, 0.5f, 0f), Vector3.one, "Enemy");
			b.AddComponent<AudioSource>();
			Scenes.Make("BarrelArt", b.transform, typeof(SpriteRenderer));
			barrel = b.AddComponent<TALTADORFireBarrel>();
			barrel.Force = new Vector3(1f, 3f, 0f);
			// Both timers start at the maximum, so the barrel stays still until Lapse shortens
			// one.
			barrel.TimeToMoveMS = barrel.TimeToReverseMS = int.MaxValue;

			GameObject d = Scenes.Make("FlyingDemon");
			// From (-3, 5) the demon is about 5.4 from the player at (0, 0.5); at Speed 0.05 the
			// test expects it to close more than 1 of its gap over the runner's frames.
			d.transform.position = new Vector3(-3f, 5f, 0f);
			Scenes.Make("DemonArt", d.transform, typeof(SpriteRenderer));
			demon = d.AddComponent<TALTADORFlyingDemonController>();
			demon.Speed = 0.05f;
			demon.PlayerObject = p;

			GameObject r = Body("RunAway", new Vector3(2f, 0.5f, 0f), new Vector3(0.8f, 1f, 1f), "Enemy");
			Scenes.Make("RunAwayArt", r.transform, typeof(SpriteRenderer), typeof(Animator));
			runner = r.AddComponent<TALTADORRunAwayEnemy>();
			// HitsCount 2 pairs with the two EnemyStatic spikes at x 5 and x 8: moving right, the
			// runner reaches the first within the loop below and the second within the next 10
			// frames.
			runner.HitsCount = 2;
			runner.SmokeEffect = Effect("Smoke", r);
			Scenes.Box("Spikes", new Vector3(5f, 0.5f, 0f), new Vector3(0.2f, 1f, 1f), true).tag = "EnemyStatic";
			Scenes.Box("Spikes", new Vector3(8f, 0.5f, 0f), new Vector3(0.2f, 1f, 1f), true).tag = "EnemyStatic";
		});
		Lapse(barrel, true, false);
		float demonGap = Vector3.Distance(demon.transform.position, TALTADORGameData.MainPlayer.transform.position);
		// Steps until the runner passes x 6.5, beyond the first spikes but short of the second, or
		// for at most 30 frames, so a runner that never gets there fails the next assert instead
		// of looping forever.
		for (int i = 0; i < 30 && runner.transform.position.x < 6.5f; i++) StandIn.Frame();
		Assert.True(runner.rigidbody != null); // one hit of two
		StandIn.Frame(10);
		// Its Rigidbody is gone after the second spike, and the art's Animator has DeathTrigger
		// set.
		Assert.True(runner.rigidbody == null);
		Assert.True(runner.GetComponentInChildren<Animator>().GetBool("DeathTrigger"));
		StandIn.Frame(70);
		Assert.True(runner == null);

		Assert.True(barrel.transform.position.x > -6.7f);
		// Still facing its start direction, because the first Lapse shortened only the hop timer.
		Assert.Equal(0f, barrel.transform.rotation.eulerAngles.y, 1);
		Assert.True(Vector3.Distance(demon.transform.position, TALTADORGameData.MainPlayer.transform.position) < demonGap - 1f);
		Assert.Equal(180f, demon.transform.rotation.eulerAngles.y, 1); // faces right, at the player

		// Both timers lapse in the same frame; the 180 degree turn and the leftward velocity show
		// the barrel turned and now moves left.
		Lapse(barrel, true, true);
		Assert.Equal(180f, barrel.transform.rotation.eulerAngles.y, 1); // the first turn turns it
		Assert.True(barrel.rigidbody.velocity.x < 0f);
	}

	/// <summary>An inactive bullet or ball template, as the prefabs the guns clone.</summary>
	static GameObject Shot(string name, string tag, float size, System.Type script = null)
	{
		// Parked at y -50, far below the ground, which ends at y -1, and inactive, so the template
		// itself never collides; gravity is off so its clones fly straight.
		GameObject shot = Body(name, new Vector3(0f, -50f, 0f), Vector3.one * size, tag, false);
		if (script != null) shot.AddComponent(script);
		shot.SetActive(false);
		return shot;
	}

	/// <summary>The spaceship with its two guns: bullets tagged "Weapon".</summary>
	static TALTADORSpaceship Ship(Vector3 pos)
	{
		GameObject s = Body("Spaceship", pos, new Vector3(2f, 1f, 1f), "Spaceship");
		TALTADORSpaceship ship = s.AddComponent<TALTADORSpaceship>();
		// Both guns share one template; the pivots sit 1.5 ahead of the ship's centre at y +0.3
		// and -0.3, so each shot puts out two bullets at heights 4.3 and 3.7 for a ship at y 4.
		ship.LBullet = ship.RBullet = Shot("ShipBullet", "Weapon", 0.2f, typeof(TALTADORBullet));
		ship.LBulletPivot = Scenes.Make("LPivot", s.transform);
		ship.LBulletPivot.transform.localPosition = new Vector3(1.5f, 0.3f, 0f);
		ship.RBulletPivot = Scenes.Make("RPivot", s.transform);
		ship.RBulletPivot.transform.localPosition = new Vector3(1.5f, -0.3f, 0f);
		return ship;
	}

	[Fact]
	public void AirDefenseFiresAtTheShipInItsTriggerAndDiesUnderItsBullets()
	{
		TALTADORSpaceship ship = null;
		TALTADORAirDefense gun = null;
		Level(p => {
			ship = Ship(new Vector3(-3f, 4f, 0f));
			GameObject mount = Scenes.Make("AirDefenseMount", null, typeof(Animator));
			GameObject turret = Scenes.Box("AirDefense", new Vector3(5f, 4f, 0f), new Vector3(2f, 2f, 2f));
			turret.tag = "Enemy";
			turret.transform.SetParent(mount.transform, true);
			SphereCollider range = turret.AddComponent<SphereCollider>();
			range.isTrigger = true;
			// The ship at (-3, 4) is 8 from the turret at (5, 4), inside this trigger's radius of
			// 9, so the gun has it in range from the start.
			range.radius = 9f;
			gun = turret.AddComponent<TALTADORAirDefense>();
			gun.Spaceship = ship.gameObject;
			gun.AimAccurcy = Vector3.zero;
			gun.ReloadingTime = 0.2f;
			gun.HitCounts = 1;
			gun.LBullet = gun.RBullet = Shot("AABullet", "Untagged", 0.2f);
			gun.LBulletPivot = gun.RBulletPivot = Scenes.Make("Muzzle", turret.transform);
			// Both guns fire from one muzzle at (3.5, 4), between the turret and the ship, so a
			// bullet aimed at the ship has a negative x velocity.
			gun.LBulletPivot.transform.position = new Vector3(3.5f, 4f, 0f);
			gun.HitEffect = Effect("Hit", turret);
			gun.ExplosionEffect = Effect("Explosion", turret);
		});
		StandIn.Frame(6);
		// A clone takes the template's name with "(Clone)" added, which is how Find locates the
		// first bullet fired.
		Assert.True(GameObject.Find("AABullet(Clone)").rigidbody.velocity.x < 0f); // at the ship

		ship.machineGunShoot(); // the ship's shoot button: two bullets, two hits
		StandIn.Frame(5);
		Assert.True(gun.ExplosionEffect.activeSelf);
		StandIn.Frame(65); // the explosion plays out, then the mount goes
		Assert.True(gun == null);
	}

	static GameObject CannonBall()
	{
		// The two effects are inactive children of the template, so each cloned ball carries its
		// own copies.
		GameObject ball = Shot("CannonBall", "CannonBall", 0.5f, typeof(TALTADORCannonBall));
		ball.GetComponent<TALTADORCannonBall>().ExplosionEffect = Effect("Boom", ball);
		ball.GetComponent<TALTADORCannonBall>().ExplosionEffectGround = Effect("Dust", ball);
		return ball;
	}

	[Fact]
	public void CannonBallSpendsThePlayersExtraLife()
	{
		TALTADORCannon cannon = null;
		TALTADORCharacterController player = Level(p => {
			// A life pickup placed on the player, so the extra life is already held when the first
			// assert runs.
			Scenes.Box("Life", p.transform.position, new Vector3(0.5f, 0.5f, 0.5f), true).AddComponent<TALTADORCollectableLife>();
			// The trigger box is 20 wide at x 8 and 4 tall at y 1, spanning x -2 to 18 and y -1 to
			// 3, so the player at (0, 0.5) stands inside it from the start.
			GameObject c = Scenes.Box("Cannon", new Vector3(8f, 1f, 0f), new Vector3(20f, 4f, 2f), true);
			c.tag = "Cannon";
			cannon = c.AddComponent<TALTADORCannon>();
			cannon.PlayerObject = p;
			cannon.AimAccurcy = Vector3.zero;
			cannon.CannonBallSpeed = 10f;
			cannon.CannonBall = CannonBall();
			cannon.CannonBallPivot = Scenes.Make("Muzzle", c.transform);
			cannon.CannonBallPivot.transform.localPosition = new Vector3(0f, 0f, 2f); // on its forward
		});
		Assert.NotNull(player.ExtraLife);
		StandIn.Frame(60);
		// One cannon ball within 60 frames costs the extra life instead of the player's own.
		Assert.Null(player.ExtraLife);
		Assert.False(player.Death);
	}

	/// <summary>A UFO generator over the level, its ship far off, an inactive UFO template.</summary>
	static ENKUFOGenerator Generator(ENKUFOGenerator.PathShapes path)
	{
		// The generator hangs at (4, 12) above the level with its ship parked at x -300; the tests
		// spawn the UFOs by moving the ship to x -100 and remove the generator by moving it to x
		// 300.
		ENKUFOGenerator gen = Scenes.Make("UFOGenerator", null, typeof(ENKUFOGenerator)).GetComponent<ENKUFOGenerator>();
		gen.transform.position = new Vector3(4f, 12f, 0f);
		gen.PathShape = path;
		gen.Radius = 2f;
		gen.Spaceship = Scenes.Make("Spaceship");
		gen.Spaceship.transform.position = new Vector3(-300f, 5f, 0f);
		// The UFO template and the Prize are both inactive; the test later looks for Prize(Clone)
		// where the last UFO died.
		GameObject ufo = Shot("UFO", "UFO", 0.5f, typeof(ENKUFO));
		ufo.GetComponent<ENKUFO>().ExplosionEffect = Effect("Explosion", ufo);
		gen.ObjectTemplate = ufo;
		gen.Prize = Scenes.Make("Prize");
		gen.Prize.SetActive(false);
		gen.UFOType = ENKUFO.UFOTypes.Explode_On_Death;
		return gen;
	}

	[Fact]
	public void UFOGeneratorSpawnsWhenTheShipNearsCirclesThemAndDropsThePrizeWhereTheLastDied()
	{
		ENKUFOGenerator gen = null;
		Level(p => gen = Generator(ENKUFOGenerator.PathShapes.Path_Circular));
		Assert.Empty(Object.FindObjectsOfType<ENKUFO>());
		gen.Spaceship.transform.position = new Vector3(-100f, 5f, 0f); // the ship flies in
		StandIn.Frame();
		ENKUFO[] ufos = Object.FindObjectsOfType<ENKUFO>();
		// Exactly four UFOs appear in the single frame after the ship reaches x -100.
		Assert.Equal(4, ufos.Length);
		Vector3 start = ufos[0].transform.position;
		StandIn.Frame(10);
		Assert.True(Vector3.Distance(start, ufos[0].transform.position) > 0.5f);
		// With Radius 2 on the circular path, every UFO stays 2 from the generator, to one
		// decimal, while the formation turns.
		foreach (ENKUFO u in ufos) Assert.Equal(2f, Vector3.Distance(u.transform.position, gen.transform.position), 1);

		for (int i = 0; i < 2; i++) ufos[i].Die(); // as the ship's bullets do
		StandIn.Frame(2);
		// Recorded before the last two die in the same frame: the prize has to appear at the x and
		// y of ufos[3], the last of the four to die.
		Vector3 last = ufos[3].transform.position;
		ufos[2].Die(); // one rocket blast takes the last two
		ufos[3].Die();
		StandIn.Frame();
		GameObject prize = GameObject.Find("Prize(Clone)");
		Assert.Equal(last.x, prize.transform.position.x, 1);
		Assert.Equal(last.y, prize.transform.position.y, 1);
		// Once the ship is at x 300, one frame is enough for the generator to be destroyed and so
		// compare equal to null.
		gen.Spaceship.transform.position = new Vector3(300f, 5f, 0f); // flown past
		StandIn.Frame();
		Assert.True(gen == null);
	}

	[Theory]
	[InlineData(ENKUFOGenerator.PathShapes.Path_Wave)]
	[InlineData(ENKUFOGenerator.PathShapes.Path_ShrinkAndGrow)]
	public void UFOsFollowTheWaveInEvenPhasesAndThePulsingCircle(ENKUFOGenerator.PathShapes path)
	{
		ENKUFOGenerator gen = null;
		Level(p => gen = Generator(path));
		gen.Speed = 0f; // the formation holds its phases
		gen.Spaceship.transform.position = new Vector3(-100f, 5f, 0f);
		StandIn.Frame(10);
		ENKUFO[] ufos = Object.FindObjectsOfType<ENKUFO>();
		// After sorting by x, index k is the k-th UFO from the left, which the wave check below
		// takes as its phase step.
		System.Array.Sort(ufos, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		for (int k = 0; k < 4; k++) {
			Vector3 d = ufos[k].transform.position - gen.transform.position;
			// Worked: k = 0, 1, 2, 3 gives d.y = 4 sin(k × 45°) = 0, 2.83, 4 and 2.83.
			if (path == ENKUFOGenerator.PathShapes.Path_Wave) // amplitude 2 x Radius 2, omega 0.5, phases k x 90 degrees
				Assert.Equal(4f * Mathf.Sin(0.5f * k * Mathf.PI / 2f), d.y, 1);
			else // radius between one and three times Radius
				Assert.InRange(d.magnitude, 2f, 6f);
		}
	}

	static bool LevelCompleted()
	{
		// True only when both the Level_15 key is saved and the LoadScreen scene is loaded, so
		// each boss test checks it only after enough frames for both.
		return PlayerPrefs.HasKey("Level_15") && Application.loadedLevelName == "LoadScreen";
	}

	[Fact]
	public void SpiderBossTakesItsHitsOnTheSliderDiesAndCompletesTheLevel()
	{
		TALTADORSpiderBoss boss = null;
		TALTADORCharacterController player = Level(p => {
			// The boss at x 2.2 is within its MinDistanceToAttack of 3 from the player and within
			// sword reach; HitsCount 2 makes each hit take half the health slider.
			GameObject b = Body("SpiderBoss", new Vector3(2.2f, 0.5f, 0f), Vector3.one);
			boss = b.AddComponent<TALTADORSpiderBoss>();
			boss.anim = b.AddComponent<Animator>();
			boss.PlayerObject = p;
			boss.MinDistanceToAttack = 3f;
			boss.HitsCount = 2;
			boss.m_HealthSlider = Scenes.Make("Health").AddComponent<UnityEngine.UI.Slider>();
			boss.levelCompleteTrigger = Scenes.Make("LevelEnd", null, typeof(TALTADORLevelCompleteTrigger)).GetComponent<TALTADORLevelCompleteTrigger>();
		});
		Swing(player);
		// One hit of two leaves the slider at 0.5, checked to two decimals.
		Assert.Equal(0.5f, boss.m_HealthSlider.value, 2);
		Swing(player);
		Assert.True(boss.anim.GetBool("Die"));
		Assert.False(boss.m_HealthSlider.gameObject.activeSelf);
		StandIn.Frame(150);
		Assert.True(LevelCompleted());
	}

	[Fact]
	public void SpaceBossExplodesUnderTheShipsBulletsAndCompletesTheLevel()
	{
		TALTADORSpaceship ship = null;
		TALTADORSpaceBoss boss = null;
		Level(p => {
			ship = Ship(new Vector3(-3f, 4f, 0f));
			// The boss box spans y 2.5 to 5.5, so both of the ship's muzzles, at y 3.7 and 4.3,
			// lie within its height.
			GameObject b = Scenes.Box("SpaceBoss", new Vector3(5f, 4f, 0f), new Vector3(2f, 3f, 2f));
			b.tag = "Enemy";
			b.AddComponent<Animator>();
			boss = b.AddComponent<TALTADORSpaceBoss>();
			boss.HitCounts = 1;
			boss.HitEffect = Effect("Hit", b);
			boss.ExplosionEffect = Effect("Explosion", b);
			boss.EnginesEffects = new GameObject[] { Scenes.Make("Engine", b.transform) };
			Scenes.Make("LevelEnd", null, typeof(TALTADORLevelCompleteTrigger));
		});
		ship.machineGunShoot(); // two bullets: a hit, then the death
		StandIn.Frame(5);
		Assert.True(boss.ExplosionEffect.activeSelf);
		// This is the boss box's own renderer, switched off as it explodes.
		Assert.False(boss.renderer.enabled);
		Assert.False(boss.EnginesEffects[0].activeSelf);
		StandIn.Frame(150);
		Assert.True(LevelCompleted());
	}

	[Fact]
	public void ShipBossChasesStraightDiesUnderCannonBallsAndCompletesTheLevel()
	{
		TALTADORShipBoss boss = null;
		Level(p => {
			// The trigger sphere of radius 8 around the boss at x 6 reaches to x -2, so the player
			// at x 0 is inside it from the start.
			GameObject b = Scenes.Box("ShipBoss", new Vector3(6f, 1.5f, 0f), new Vector3(2f, 2f, 2f));
			b.AddComponent<SphereCollider>().radius = 8f;
			b.GetComponent<SphereCollider>().isTrigger = true;
			boss = b.AddComponent<TALTADORShipBoss>();
			boss.PlayerObject = p;
			boss.HitsLimit = 2;
			boss.DeathEffect = Effect("Death", b);
			boss.FireEffect = Effect("Fire", b);
			TALTADORLevelCompleteTrigger end = Scenes.Make("LevelEnd", null, typeof(TALTADORLevelCompleteTrigger)).GetComponent<TALTADORLevelCompleteTrigger>();
			boss.m_OnDestroyedEvent.AddListener(end.LevelComplete); // wired in the scene

			// The player's deck cannon, shooting at the boss while the player stands by it.
			GameObject c = Scenes.Box("DeckCannon", new Vector3(2f, 1.5f, 0f), new Vector3(6f, 4f, 2f), true);
			// The deck cannon's box is 6 wide at x 2, spanning x -1 to 5, so the player at x 0
			// stands inside it.
			c.tag = "Cannon";
			TALTADORCannon cannon = c.AddComponent<TALTADORCannon>();
			// PlayerObject names what this cannon aims at; here it is the boss.
			cannon.PlayerObject = b;
			cannon.AimAccurcy = Vector3.zero;
			cannon.CannonBallSpeed = 10f;
			// A 0.2 s reload lets the two hits of HitsLimit 2 land well within the frames below.
			cannon.ReloadingTime = 0.2f;
			cannon.CannonBall = CannonBall();
			cannon.CannonBallPivot = Scenes.Make("Muzzle", c.transform);
			cannon.CannonBallPivot.transform.localPosition = new Vector3(0f, 0f, 1f);
		});
		StandIn.Frame(8);
		// In 8 frames the boss moves from x 6 to under 5.8, toward the player.
		Assert.True(boss.transform.position.x < 5.8f);
		Assert.Equal(1.5f, boss.transform.position.y, 3); // only x follows the player
		StandIn.Frame(40);
		// By 48 frames in all, the boss has taken its two cannon-ball hits and shows its death
		// effect.
		Assert.True(boss.DeathEffect.activeSelf);
		// The level completes through m_OnDestroyedEvent, wired to LevelComplete above.
		StandIn.Frame(370);
		Assert.True(LevelCompleted());
	}

	[Fact]
	public void ForestBossBumpBurstsAndTheCaveColumnCollapsesAndCompletesTheLevel()
	{
		TALTADORForestBoss bump = null;
		TALTADORForestBossCaveTrigger cave = null;
		TALTADORCharacterController player = Level(p => {
			GameObject boss = Scenes.Make("ForestBoss", null, typeof(Animator));
			// The fight-start trigger sits on the player, so the fight begins during level start;
			// the asserts right after Level already see StartFight set, the boat's floating off
			// and the dragon head's collider on.
			TALTADORForestBossTrigger start = Scenes.Box("FightStart", p.transform.position, Vector3.one, true).AddComponent<TALTADORForestBossTrigger>();
			start.anim = boss.GetComponent<Animator>();
			start.TriggerName = "StartFight";
			start.Boat = Body("Boat", new Vector3(-8f, 0.5f, 0f), Vector3.one);
			start.Boat.AddComponent<TALTADORFloatingObject>();
			start.DragonHead = Scenes.Box("DragonHead", new Vector3(20f, 2f, 0f), Vector3.one);
			start.DragonHead.collider.enabled = false;
			start.HeadCollider = (BoxCollider)start.DragonHead.collider;

			// The head-bump area and the cave column share x 1.5, within sword reach, so each
			// swing hits both; with counts of 1, the first swing is a counted hit and the second
			// bursts both.
			bump = Scenes.Box("HeadBumpHitArea", new Vector3(1.5f, 0.5f, 0f), Vector3.one, true).AddComponent<TALTADORForestBoss>();
			bump.HitsCount = 1;
			bump.HeadBump = Scenes.Make("HeadBump", boss.transform, typeof(MeshRenderer));
			bump.BumpCollider = Scenes.Box("BumpCollider", new Vector3(1.5f, 3f, 0f), Vector3.one);
			bump.BumpEffect = Effect("Burst", boss);
			bump.BumpHitEffect = Effect("BumpHit", boss);

			cave = Scenes.Box("CaveColumn", new Vector3(1.5f, 0.5f, 0f), Vector3.one, true).AddComponent<TALTADORForestBossCaveTrigger>();
			cave.HitCount = 1;
			cave.HitEffect = Effect("ColumnHit", cave.gameObject);
			cave.MainColumn = Scenes.Box("Column", new Vector3(10f, 3f, 0f), new Vector3(1f, 4f, 1f));
			cave.Ceiling1 = Scenes.Make("Ceiling1");
			Scenes.Box("Rock", new Vector3(10f, 8f, 0f), Vector3.one).transform.SetParent(cave.Ceiling1.transform, true);
			cave.Ceiling2 = Scenes.Make("Ceiling2");
			cave.groundCollider = Scenes.Box("CaveFloor", new Vector3(10f, -2f, 0f), Vector3.one).collider;
			cave.MonsterFakeCollider = Scenes.Box("MonsterFake", new Vector3(14f, 1f, 0f), Vector3.one).collider;
			cave.groundCollider.enabled = cave.MonsterFakeCollider.enabled = false;
			cave.BossAnim = boss.GetComponent<Animator>();
			Scenes.Make("LevelEnd", null, typeof(TALTADORLevelCompleteTrigger));
		});
		TALTADORForestBossTrigger start = Object.FindObjectOfType<TALTADORForestBossTrigger>();
		Assert.True(cave.BossAnim.GetBool("StartFight"));
		Assert.False(start.Boat.GetComponent<TALTADORFloatingObject>().enabled);
		Assert.True(start.DragonHead.collider.enabled);
		Swing(player);
		StandIn.Frame(35); // the hit effects play out
		Assert.True(bump.HeadBump.renderer.enabled);
		// After one swing the column has no Rigidbody yet; the second swing adds one and turns on
		// the cave floor's collider.
		Assert.Null(cave.MainColumn.GetComponent<Rigidbody>());
		Swing(player);
		Assert.False(bump.HeadBump.renderer.enabled);
		Assert.True(bump.BumpEffect.activeSelf);
		Assert.NotNull(cave.MainColumn.GetComponent<Rigidbody>());
		Assert.True(cave.groundCollider.enabled);
		Assert.True(cave.BossAnim.GetBool("PlayDeath"));
		StandIn.Frame(40);
		Assert.False(start.Boat.collider.enabled); // released 2.5 s after the start
		Assert.NotNull(start.DragonHead.GetComponent<Rigidbody>());
		// The dragon head's collider has grown to 8 along z once the head has a Rigidbody.
		Assert.Equal(8f, start.HeadCollider.size.z);
		StandIn.Frame(110);
		Assert.True(LevelCompleted());
	}

	[Fact]
	public void SnakeCreatorBuildsItsChainAndThePartsFollowTheHead()
	{
		TALTADORSnakeCreator head = null;
		Level(p => {
			GameObject h = Scenes.Make("SnakeHead", null, typeof(SpriteRenderer));
			h.transform.position = new Vector3(0f, 8f, 0f);
			head = h.AddComponent<TALTADORSnakeCreator>();
			head.BodyObject = Scenes.Make("SnakeBody", null, typeof(SpriteRenderer));
			// The body template sits one unit behind the head and is inactive; the tail is an
			// Instantiate of it, so it is an inactive copy too.
			head.BodyObject.transform.position = new Vector3(-1f, 8f, 0f);
			head.BodyObject.SetActive(false);
			head.TailObject = Object.Instantiate(head.BodyObject) as GameObject;
			head.BodyCount = 3;
			head.ChangeRenderOrder = true;
		});
		TALTADORSnakeBody[] parts = Object.FindObjectsOfType<TALTADORSnakeBody>();
		// BodyCount 3 gives three body parts plus the tail, four TALTADORSnakeBody in all.
		Assert.Equal(4, parts.Length);
		// With ChangeRenderOrder on, the head takes order 5 and the parts 4, 3, 2, 1 down the
		// chain, as the loop below checks.
		Assert.Equal(5, head.GetComponent<SpriteRenderer>().sortingOrder);
		// Thirty frames of (0.1, 0.05) move the head by (3, 1.5) in all, up and to the right.
		for (int i = 0; i < 30; i++) { head.transform.position += new Vector3(0.1f, 0.05f, 0f); StandIn.Frame(); }
		GameObject leader = head.gameObject;
		float[] gaps = { 1f, 2f, 2f, 2.5f };
		for (int i = 0; i < 4; i++) {
			// Walks the chain by goLeader: first the part that follows the head, then the one that
			// follows that part, checking each part's distance to its leader against gaps and its
			// sorting order.
			TALTADORSnakeBody part = System.Array.Find(parts, b => b.goLeader == leader);
			Assert.Equal(gaps[i], Vector3.Distance(part.transform.position, leader.transform.position), 2);
			Assert.Equal(4 - i, part.GetComponent<SpriteRenderer>().sortingOrder);
			leader = part.gameObject;
		}
		Assert.True(head.transform.rotation.eulerAngles.z > 270f); // turned towards its motion
	}

	[Fact]
	public void SnakeBodyPartKeepsItsSpacingAndClampsItsTurn()
	{
		GameObject leader = null;
		TALTADOR3DSnakeBodyPart part = null;
		Level(p => {
			leader = Scenes.Make("Leader");
			leader.transform.position = new Vector3(0f, 8f, 0f);
			part = Scenes.Make("Part").AddComponent<TALTADOR3DSnakeBodyPart>();
			part.transform.position = new Vector3(-1f, 8f, 0f);
			part.goLeader = leader;
			part.Use2DRotationOnly = part.UseLimits = true;
			part.MinAngle = -30f;
			part.MaxAngle = 30f;
			part.RotationLerpSpeed = 1f;
			part.VerticalSpacing = 1.5f;
		});
		// Ten steps of 0.2 carry the leader 2 to the right, to (2, 8).
		for (int i = 0; i < 10; i++) { leader.transform.position += Vector3.right * 0.2f; StandIn.Frame(); }
		Assert.Equal(1.5f, Vector3.Distance(part.transform.position, leader.transform.position), 2);
		Assert.Equal(330f, part.transform.rotation.eulerAngles.z, 1); // -90 towards +x, clamped to -30
	}

	[Fact]
	public void CageBrokenBySwordFreesTheHeroUnlocksItAndSetsTheAchievement()
	{
		TALTADORCage cage = null;
		int after = 0;
		TALTADORCharacterController player = Level(p => {
			// The cage at x 1.5 is within sword reach.
			GameObject c = Scenes.Box("Cage", new Vector3(1.5f, 0.5f, 0f), Vector3.one, true);
			cage = c.AddComponent<TALTADORCage>();
			cage.CharacterName = "Sparta";
			cage.Hits = 1; // breaks on the second hit
			cage.HitEffect = Effect("Hit", c);
			cage.ExplodeEffect = Effect("Explode", c);
			cage.RigidBodyObject = Body("CageDoor", new Vector3(1.5f, 2f, 0f), new Vector3(1f, 0.2f, 1f));
			cage.RigidBodyObject.rigidbody.isKinematic = true;
			cage.Prisoner = Scenes.Make("Sparta", c.transform, typeof(Animator));
			// The prisoner starts 1 along z inside the cage; after the break it must have no
			// parent and sit at z 0, in the level's plane.
			cage.Prisoner.transform.localPosition = new Vector3(0f, 0f, 1f);
			cage.m_AfterExplode.AddListener(() => after++);
		});
		Swing(player);
		Assert.False(cage.ExplodeEffect.activeSelf);
		Swing(player);
		Assert.True(cage.ExplodeEffect.activeSelf);
		Assert.Null(cage.Prisoner.transform.parent);
		Assert.Equal(0f, cage.Prisoner.transform.position.z);
		Assert.NotNull(cage.Prisoner.GetComponent<Rigidbody>());
		// The unlock is read back from PlayerPrefs under CharacterName and from the Steamworks
		// achievement list.
		Assert.Equal(99, PlayerPrefs.GetInt("Sparta"));
		Assert.Contains("Unlock.Sparta", Steamworks.SteamUserStats.Achievements);
		// The listener runs not at the break itself but only after the delay, within the next 65
		// frames.
		Assert.Equal(0, after);
		StandIn.Frame(65); // Delay 2 s
		Assert.Equal(1, after);
	}

	[Fact]
	public void ChineseRocketHitShowsItsFuseThenItRisesHomesAndExplodesOnTheTarget()
	{
		TALTADORChineseRocket rocket = null;
		TALTADORCharacterController player = Level(p => {
			GameObject r = Scenes.Box("ChineseRocket", new Vector3(1.5f, 0.5f, 0f), Vector3.one, true);
			rocket = r.AddComponent<TALTADORChineseRocket>();
			rocket.Speed = 1f;
			rocket.Target = Scenes.Make("Dragon");
			// The target starts 100 along z; the rocket holds its start height until the test
			// moves the target on to z 160.
			rocket.Target.transform.position = new Vector3(1.5f, 20f, 100f);
			rocket.TriggerEffect = Effect("Fuse", r);
			rocket.ExplodeEffect = Effect("Explode", r);
			rocket.EmessionEffect = Effect("Flame", r);
		});
		Swing(player);
		Assert.True(rocket.TriggerEffect.activeSelf);
		rocket.OnComplete(); // the fuse animation's end
		Assert.False(rocket.TriggerEffect.activeSelf);
		StandIn.Frame(10);
		Assert.Equal(0.5f, rocket.transform.position.y); // waits for the target
		rocket.Target.transform.position = new Vector3(1.5f, 20f, 160f); // the dragon flies on
		StandIn.Frame(20);
		Assert.True(rocket.EmessionEffect.activeSelf);
		Assert.True(rocket.transform.position.y > 2f); // rising
		StandIn.Frame(150);
		Assert.True(rocket.ExplodeEffect.activeSelf);
		// The explosion on the target also deactivates the target.
		Assert.False(rocket.Target.activeSelf);
	}

	[Fact]
	public void RollingBallPopsTheCrateBreaksTheWoodAndRespawnsOffScreen()
	{
		TALTADORRollingBall ball = null;
		GameObject crate = null, left = null, right = null;
		Level(p => {
			// The boulder is tagged Enemy, the tag the crate's ExplodeOnTouch waits for; it starts
			// at x 2, with the crate at 6, the wood wall at 10 and a solid rock at 16 ahead of it.
			ball = Body("Boulder", new Vector3(2f, 0.5f, 0f), Vector3.one, "Enemy").AddComponent<TALTADORRollingBall>();
			crate = Body("Crate", new Vector3(6f, 0.5f, 0f), Vector3.one);
			crate.AddComponent<TALTADORExplodeOnTouch>().TargetTag = "Enemy";
			crate.GetComponent<TALTADORExplodeOnTouch>().ExplosionForce = 600f;

			GameObject wood = Scenes.Box("WoodWall", new Vector3(10f, 1f, 0f), new Vector3(1f, 2f, 1f), true);
			TALTADORWoodBreakables w = wood.AddComponent<TALTADORWoodBreakables>();
			w.BreakableParts = Scenes.Make("Planks", wood.transform);
			// The planks sit either side of the wall's centre at x 10, at 9.6 and 10.4, under the
			// inactive Planks root, so they only appear once the wall breaks.
			left = Body("PlankL", new Vector3(9.6f, 2.5f, 0f), new Vector3(0.3f, 1f, 0.3f), "Breakable");
			right = Body("PlankR", new Vector3(10.4f, 2.5f, 0f), new Vector3(0.3f, 1f, 0.3f), "Breakable");
			left.transform.SetParent(w.BreakableParts.transform, true);
			right.transform.SetParent(w.BreakableParts.transform, true);
			w.BreakableParts.SetActive(false);
			Scenes.Box("Rock", new Vector3(16f, 1f, 0f), new Vector3(1f, 2f, 1f));
		});
		float crateTop = 0f;
		// Tracks the crate's highest point for up to 60 frames, until the ball passes x 10.5; a
		// crate starting at y 0.5 must rise above 1.
		for (int i = 0; i < 60 && ball.transform.position.x < 10.5f; i++) { StandIn.Frame(); crateTop = Mathf.Max(crateTop, crate.transform.position.y); }
		Assert.True(crateTop > 1f); // blown up from its own centre
		StandIn.Frame();
		Assert.True(left.activeInHierarchy);
		Assert.False(GameObject.Find("WoodWall").renderer.enabled);
		Assert.True(left.rigidbody.velocity.x < -1f && right.rigidbody.velocity.x > 1f); // apart from the wall's centre
		// Steps for up to 60 frames, until the ball is back left of x 3, near its start at x 2.
		for (int i = 0; i < 60 && ball.transform.position.x > 3f; i++) StandIn.Frame();
		Assert.True(ball.transform.position.x < 3f); // stopped by the rock off screen, back at its start
	}

	[Fact]
	public void DogUnderTheBranchTriggerDropsTheBranchWhichGoesThroughOnceItLands()
	{
		GameObject branch = null;
		Level(p => {
			// The branch hangs at (5, 4) with gravity off; the dog starts at x 3 moving right at
			// 4, covering the 2 units to the trigger's centre in half a second.
			branch = Body("Branch", new Vector3(5f, 4f, 0f), new Vector3(2f, 0.3f, 1f), "Untagged", false);
			branch.AddComponent<TALTADORBranch>();
			TALTADORBranchTrigger t = Scenes.Box("BranchTrigger", new Vector3(5f, 0.5f, 0f), Vector3.one, true).AddComponent<TALTADORBranchTrigger>();
			t.Branch = branch;
			t.Dog = Body("Dog", new Vector3(3f, 0.5f, 0f), new Vector3(0.8f, 0.6f, 0.5f), "Dog");
			t.Dog.rigidbody.velocity = new Vector3(4f, 0f, 0f);
		});
		StandIn.Frame(45);
		Assert.True(branch.rigidbody.useGravity);
		Assert.False(branch.collider.enabled); // landed on the ground
	}

	[Fact]
	public void SwordBreaksTheFireBarrelIntoItsPartsAndKillsTheFlyingDemon()
	{
		TALTADORFireBarrel barrel = null;
		TALTADORFlyingDemonController demon = null;
		TALTADORCharacterController player = Level(p => {
			// The barrel at x 1.6 and the hovering demon at x 1.5 are both within reach, so one
			// swing hits both.
			GameObject b = Body("FireBarrel", new Vector3(1.6f, 0.5f, 0f), Vector3.one, "Enemy");
			b.AddComponent<AudioSource>();
			Scenes.Make("BarrelArt", b.transform, typeof(SpriteRenderer));
			barrel = b.AddComponent<TALTADORFireBarrel>();
			barrel.TimeToMoveMS = barrel.TimeToReverseMS = int.MaxValue;
			barrel.ExplosionForce = 500f;
			barrel.m_Weapon = Body("Flame", new Vector3(1.6f, 1.2f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
			// The single stave starts kinematic with its collider off at x 2, 0.4 right of the
			// barrel's centre; the break frees it and must push it past 2.2.
			barrel.Parts = new GameObject[] { Body("Stave", new Vector3(2f, 0.5f, 0f), new Vector3(0.2f, 1f, 0.2f)) };
			barrel.Parts[0].rigidbody.isKinematic = true;
			barrel.Parts[0].collider.enabled = false;

			GameObject d = Scenes.Box("FlyingDemon", new Vector3(1.5f, 0.5f, 0f), Vector3.one, true);
			d.tag = "Enemy";
			demon = d.AddComponent<TALTADORFlyingDemonController>();
			demon.ReactionDistance = 0f; // hovers
			demon.PlayerObject = p;
			demon.EffectObject = Effect("Smoke", d);
		});
		Swing(player);
		Assert.False(barrel.m_Weapon.activeSelf);
		Assert.False(barrel.Parts[0].rigidbody.isKinematic);
		Assert.True(barrel.Parts[0].collider.enabled);
		Assert.True(barrel.Parts[0].transform.position.x > 2.2f); // blown off the barrel's centre
		Assert.False(demon.renderer.enabled);
		Assert.True(demon.EffectObject.activeSelf);
		Assert.False(player.Death);
		StandIn.Frame(90);
		// Both compare equal to null once they have been destroyed, within 90 frames.
		Assert.True(barrel == null && demon == null);
	}

	[Fact]
	public void SpiderBossWalksOntoTheDeathPathDiesAndCompletesTheLevel()
	{
		TALTADORSpiderBoss boss = null;
		Level(p => {
			// The boss starts at x 8 with RunSpeed 4, and the lava at x 5 lies between it and the
			// player; running toward the player, those 3 units take about 0.75 s, well within the
			// 30 frames asserted.
			GameObject b = Body("SpiderBoss", new Vector3(8f, 0.5f, 0f), Vector3.one);
			boss = b.AddComponent<TALTADORSpiderBoss>();
			boss.anim = b.AddComponent<Animator>();
			boss.PlayerObject = p;
			boss.RunSpeed = 4f;
			boss.m_HealthSlider = Scenes.Make("Health").AddComponent<UnityEngine.UI.Slider>();
			boss.levelCompleteTrigger = Scenes.Make("LevelEnd", null, typeof(TALTADORLevelCompleteTrigger)).GetComponent<TALTADORLevelCompleteTrigger>();
			Scenes.Box("Lava", new Vector3(5f, 0.5f, 0f), Vector3.one, true).tag = "DeathPath";
		});
		StandIn.Frame(30);
		Assert.True(boss.anim.GetBool("Die"));
		StandIn.Frame(150);
		Assert.True(LevelCompleted());
	}

	[Fact]
	public void FallingUFOTakesItsHitsFromTheShipsBulletsThenFalls()
	{
		TALTADORSpaceship ship = null;
		ENKUFO ufo = null;
		Level(p => {
			ship = Ship(new Vector3(-3f, 4f, 0f));
			GameObject u = Body("UFO", new Vector3(4f, 4f, 0f), new Vector3(1f, 2f, 1f), "UFO", false);
			ufo = u.AddComponent<ENKUFO>();
			// HitsCount 3 against two bullets per shot: the first shot lands two hits and the UFO
			// keeps flying; the second shot brings the third.
			ufo.HitsCount = 3;
			ufo.DeathEffect = Effect("Sparks", u);
			ufo.SmokeEffect = Effect("Smoke", u);
		});
		ship.machineGunShoot(); // two hits of three
		StandIn.Frame(5);
		Assert.False(ufo.rigidbody.useGravity);
		ship.machineGunShoot();
		StandIn.Frame(5);
		Assert.True(ufo.rigidbody.useGravity);
		// Layer 11, with gravity on and smoke shown, is what the test reads as the sign that the
		// UFO is falling.
		Assert.Equal(11, ufo.gameObject.layer);
		Assert.True(ufo.SmokeEffect.activeSelf);
		Assert.True(ufo.rigidbody.velocity.x < -5f && ufo.rigidbody.velocity.y < -5f); // driven down and left
	}
}
