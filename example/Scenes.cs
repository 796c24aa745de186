/*
 * Builds in code the objects Program's scenes need. Persistent runs once at start, while
 * LoadScreen and Level15 are called by name through StandIn.SceneBuilder when the game loads those
 * scenes. Make, Box and Effect are the helpers the other methods build from. Objects whose scripts
 * read wired fields are created inactive, filled in, then activated last, so Unity runs their
 * Awake and OnEnable only once every reference is set. Level15 lays everything out along x on one
 * ground box: the player at 0, then the gem, the enemy and the winning platform at 3, 8 and 14.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the game's editor files would hold, built in code: the persistent objects of the
/// first scene, the loading screen and a level. Blank placeholders stand where the game had art.
/// </summary>
public static class Scenes
{
	public static GameObject Make(string name, Transform parent = null, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false the child keeps an identity local transform, so it sits
		// exactly on its parent; with no parent it stays at the scene root.
		if (parent != null) go.transform.SetParent(parent, false);
		// Components are added in the order given, so a later one can already find the earlier
		// ones when it wakes.
		foreach (System.Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false)
	{
		GameObject go = Make(name);
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		// Every trigger goes on the "IgnorePlayer" layer and solid boxes keep the default layer; a
		// caller that needs another layer overwrites it afterwards, as the sword does.
		if (trigger) go.layer = LayerMask.NameToLayer("IgnorePlayer");
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A particle effect that plays when the game's code plays it.</summary>
	public static GameObject Effect(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		// The object is inactive while the ParticleSystem is added and playOnAwake is cleared, so
		// the effect does not start by itself when the object becomes active.
		go.SetActive(false);
		go.AddComponent<ParticleSystem>().playOnAwake = false;
		go.SetActive(true);
		return go;
	}

	/// <summary>The objects made once by the first scene and kept across loads.</summary>
	public static void Persistent()
	{
		Make("DontDestroy", null, typeof(AudioSource)).AddComponent<TALTADORDontDestroy>();
		Make("Analytics", null, typeof(TALTADORAnalytics));
		Make("UnityAds", null, typeof(TALTADORUnityAds));
		Make("InAppPurchase", null, typeof(TALTADORInAppPurchase));
		Make("Steamwork", null, typeof(TALTADORSteamwork));
		Make("GPS", null, typeof(ENKGPS));
		ContextMenu();
		LoadingCanvas();
	}

	public static ENKUIContextMenuController ContextMenu()
	{
		GameObject menu = new GameObject("ContextMenu");
		// Built inactive: the controller's Awake and OnEnable wait for the SetActive(true) at the
		// end, when every panel and text below has been assigned.
		menu.SetActive(false);
		menu.AddComponent<Canvas>();
		ENKUIContextMenuController c = menu.AddComponent<ENKUIContextMenuController>();
		ENKUICharacterSelection selection = menu.AddComponent<ENKUICharacterSelection>();
		selection.Qais = new Sprite[] { new Sprite { name = "Cloth_Qais" }, new Sprite { name = "Body_Qais" } };
		selection.CharacterInfoText = Make("CharacterInfo", menu.transform).AddComponent<Text>();
		selection.KnightObject = Make("KnightPreview", menu.transform);
		Transform t = menu.transform;
		c.CharacterInfoPanel = Make("CharacterInfoPanel", t);
		c.CharacterSelectionPanel = Make("CharacterSelectionPanel", t);
		c.CharacterSelectionPanel.SetActive(false);
		c.BuyButton = Make("BuyButton", t);
		c.m_SoundToggle = Make("SoundToggle", t).AddComponent<Toggle>();
		c.GemsCount = Make("GemsCount", t).AddComponent<Text>();
		c.AirTimeLabel = Make("AirTime", t).AddComponent<Text>();
		c.AttackButton = Make("AttackButton", t);
		c.JumpButton = Make("JumpButton", t);
		c.KartButtons = Make("KartButtons", t);
		c.ShootButton = Make("ShootButton", t);
		c.MissileButton = Make("MissileButton", t);
		c.VideoButton = Make("VideoButton", t);
		c.CharactersPanel = Make("CharactersPanel", t);
		c.JoystickContainer = Make("JoystickContainer", t);
		Make("Joystick", c.JoystickContainer.transform).AddComponent<JoyStick>();
		c.WinningUI = Make("WinningUI", t);
		// WinningUI starts hidden; Program treats it turning active as the end of the level.
		c.WinningUI.SetActive(false);
		c.PausePanelUI = Make("PausePanel", t);
		c.UnlockedText = Make("UnlockedText", t);
		c.StandAloneLockMessage = Make("LockMessage", t);
		menu.SetActive(true);
		return c;
	}

	public static ENKUILoadingCanvas LoadingCanvas()
	{
		GameObject canvas = new GameObject("LoadingCanvas");
		// Follows the same pattern as ContextMenu: inactive until all four fields are wired.
		canvas.SetActive(false);
		canvas.AddComponent<Animator>();
		ENKUILoadingCanvas l = canvas.AddComponent<ENKUILoadingCanvas>();
		l.LoadingPanel = Make("LoadingPanel", canvas.transform);
		l.LogoPanel = Make("LogoPanel", canvas.transform);
		l.FadePanel = Make("FadePanel", canvas.transform);
		l.m_Camera = Make("LoadingCamera", canvas.transform);
		canvas.SetActive(true);
		return l;
	}

	/// <summary>The "LoadScreen" scene: its loader starts loading TALTADORLoadScreen.LevelName.</summary>
	public static void LoadScreen()
	{
		Make("LoadScreen", null, typeof(TALTADORLoadScreen));
	}

	/// <summary>The player: body, collider, renderer, the "Knight" art child with its Animator and sword.</summary>
	public static TALTADORCharacterController Player(Vector3 position)
	{
		GameObject player = new GameObject("Player");
		// The tag, layer and position are set before any component is added, and the object stays
		// inactive until the controller's fields are filled.
		player.SetActive(false);
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		player.transform.position = position;
		Rigidbody body = player.AddComponent<Rigidbody>();
		// Freezing the Z position and all rotation keeps the body moving in the x-y plane without
		// tipping over.
		body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		// With a height of 1 at y 0.5, the collider's bottom rests at y 0, the top of the Level15
		// ground.
		player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1f, 0.8f);
		player.AddComponent<MeshRenderer>();
		GameObject knight = Make("Knight", player.transform, typeof(Animator));
		Make("Cloth", knight.transform, typeof(SkinnedMeshRenderer));
		Make("body", knight.transform, typeof(SpriteRenderer));
		// The sword's collider is swung in by the attack clip, so it starts off.
		GameObject sword = Box("Sword", position + new Vector3(1.3f, 0f, 0f), new Vector3(1.6f, 0.4f, 1f), true);
		sword.collider.enabled = false;
		// worldPositionStays true keeps the sword where it is in the world. For a player at (0,
		// 0.5, 0), its centre stays at (1.3, 0.5, 0), so it reaches from x 0.5 to 2.1, in front of
		// the body.
		sword.transform.SetParent(knight.transform, true);
		// Box placed this trigger on IgnorePlayer; the sword takes the player's layer instead.
		sword.layer = player.layer;
		sword.tag = "Weapon";
		sword.AddComponent<TALTADORPlayerWeapon>();
		TALTADORPlayerSoundSFX sfx = player.AddComponent<TALTADORPlayerSoundSFX>();
		sfx.JumpSoundFX = player.AddComponent<AudioSource>();
		sfx.CollectDiamondSFX = player.AddComponent<AudioSource>();
		sfx.AttacksSoundFX = new AudioSource[] { player.AddComponent<AudioSource>() };
		TALTADORCharacterController c = player.AddComponent<TALTADORCharacterController>();
		c.playerSoundFX = sfx;
		c.JumpEffect = Effect("JumpEffect", player.transform);
		c.WallHangEffect = Effect("WallHangEffect", player.transform);
		player.SetActive(true);
		return c;
	}

	public static TALTADORCameraController MainCamera(GameObject target)
	{
		GameObject cam = Make("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		// Placed 10 units behind the target and 1 above it: a player at (0, 0.5, 0) gives a camera
		// at (0, 1.5, -10).
		cam.transform.position = target.transform.position + new Vector3(0f, 1f, -10f);
		TALTADORCameraController c = cam.AddComponent<TALTADORCameraController>();
		c.EffectObject = Make("LoseEffect", cam.transform, typeof(Animator), typeof(SpriteRenderer));
		c.Target = target;
		// The follow settles HorizontalAlignment / LerpSpeed ahead: 2 units keeps the player in view.
		c.HorizontalAlignment = 0.1f;
		return c;
	}

	/// <summary>"Level_15": ground, the player, a gem, an enemy and the winning platform.</summary>
	public static void Level15()
	{
		Make("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
		// Centred at x 20 with a width of 60, the ground spans x -10 to 50, with its top at y 0,
		// well past the platform at 14.
		Box("Ground", new Vector3(20f, -0.5f, 0f), new Vector3(60f, 1f, 4f));
		TALTADORCharacterController player = Player(new Vector3(0f, 0.5f, 0f));
		MainCamera(player.gameObject);

		GameObject gem = Box("Gem", new Vector3(3f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 1f), true);
		TALTADORMoneyBag bag = gem.AddComponent<TALTADORMoneyBag>();
		bag.PointsValue = 10;
		bag.EffectObject = Make("GemEffect", gem.transform, typeof(ParticleSystem));
		Make("Points", bag.EffectObject.transform, typeof(TextMesh));
		// The effect and its Points text start hidden.
		bag.EffectObject.SetActive(false);

		// A solid box rather than a trigger, with its own Rigidbody. Program finds it by the name
		// "Enemy" and reports it killed once the object is destroyed.
		GameObject enemy = Box("Enemy", new Vector3(8f, 0.5f, 0f), new Vector3(0.8f, 1f, 1f));
		enemy.tag = "Enemy";
		Rigidbody body = enemy.AddComponent<Rigidbody>();
		body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		GameObject enemyArt = Make("EnemyArt", enemy.transform, typeof(Animator), typeof(SpriteRenderer));
		TALTADOREnemyController e = enemy.AddComponent<TALTADOREnemyController>();
		e.EnemyObject = enemyArt;

		// As a trigger centred at 14 with a width of 2, the platform spans x 13 to 15.
		GameObject podium = Box("WinningPlatform", new Vector3(14f, 0.5f, 0f), new Vector3(2f, 1f, 2f), true);
		TALTADORWinningPlatform win = podium.AddComponent<TALTADORWinningPlatform>();
		win.TopGem = Make("TopGem", podium.transform, typeof(Animator));
		win.LeftGem = Make("LeftGem", podium.transform, typeof(Animator));
		win.RightGem = Make("RightGem", podium.transform, typeof(Animator));
		win.DiamondSoundFX = Make("DiamondSFX", podium.transform).AddComponent<AudioSource>();
		win.FireworkSFX = Make("FireworkSFX", podium.transform).AddComponent<AudioSource>();
		win.WinningMusic = Make("WinningMusic", podium.transform).AddComponent<AudioSource>();
		win.TextObject = Make("Count", podium.transform).AddComponent<TextMesh>();
		// These lists get empty arrays rather than being left null.
		win.FireWorks = new GameObject[0];
		win.HideList = new GameObject[0];
		win.DisableList = new GameObject[0];
		win.BackgroundLayer = Make("Background", podium.transform, typeof(SpriteRenderer), typeof(Animator));
		// A thin solid box whose top sits at y 0.1, spanning x 14.5 to 15.5 under the platform's
		// right edge.
		Box("PodiumTop", new Vector3(15f, 0.05f, 0f), new Vector3(1f, 0.1f, 1f));
	}
}
