/*
 * Checks analytics, Steam achievements, purchases and ads, saved scores, and the mesh and asset
 * tools. Most tests build objects with Scenes, advance frames with StandIn, then read back what
 * UnityAnalytics, SteamUserStats and PlayerPrefs recorded. FlatLevel builds a plain level,
 * optionally with spikes. WriteResource puts files where Resources.Load reads them. NoisyGrid
 * gives the smoothing filters a flat mesh with one raised vertex.
 */
using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

/// <summary>J34-J41: analytics, Steam, purchases and ads, game data, and the mesh and asset tools.</summary>
public class ServiceAndToolTests : GameTest
{
	/// <summary>
	/// Unlike PlayerTests.FlatLevel, this one does not call StartLevel, so callers run it inside
	/// StartLevel or a SceneBuilder.
	/// </summary>
	static TALTADORCharacterController FlatLevel(float hazardX = 0f)
	{
		Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 4f));
		TALTADORCharacterController player = Scenes.Player(new Vector3(0f, 0.5f, 0f));
		Scenes.MainCamera(player.gameObject);
		// A hazardX of 0 or less adds no spikes; otherwise a one-unit trigger tagged EnemyStatic
		// stands on the ground at that x.
		if (hazardX > 0f) Scenes.Box("Spikes", new Vector3(hazardX, 0.5f, 0f), Vector3.one, true).tag = "EnemyStatic";
		return player;
	}

	/// <summary>A test resource, written beside the program where Resources.Load reads.</summary>
	static void WriteResource(string file, string text)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", file);
		// Creates any subfolders in the file name too, such as Mats, before writing.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>A 3 x 3 grid in the z = 0 plane whose middle vertex (4) sticks out to z = 1.</summary>
	static Mesh NoisyGrid()
	{
		Mesh m = new Mesh();
		m.vertices = new Vector3[9];
		// i % 3 gives x and i / 3 gives y; for example, i = 5 gives (2, 1, 0), and only i = 4 gets
		// z = 1.
		for (int i = 0; i < 9; i++) m.vertices[i] = new Vector3(i % 3, i / 3, i == 4 ? 1f : 0f);
		// Eight triangles, two per grid cell; vertex 4 appears in six of them, so it is linked to
		// six neighbours.
		m.triangles = new int[] { 0, 3, 1, 1, 3, 4, 1, 4, 2, 2, 4, 5, 3, 6, 4, 4, 6, 7, 4, 7, 5, 5, 7, 8 };
		return m;
	}

	[Fact]
	public void J34_AnalyticsGetsTheLevelEventFromTheLoadingScreenAndTheLostEventFromADeath()
	{
		// Maps level names to builders: LoadScreen builds the loading screen, and any other name
		// builds a flat level with spikes at x = 3.
		StandIn.SceneBuilder = name => { if (name == "LoadScreen") Scenes.LoadScreen(); else FlatLevel(3f); };
		Scenes.Persistent();
		Application.LoadLevel("LoadScreen");
		StandIn.Frame(60);
		// Single fails unless exactly one Level event was recorded, and its LevelName must be
		// Level_15.
		Assert.Equal("Level_15", UnityAnalytics.Events.Single(e => e.Name == "Level").Values["LevelName"]);
		// The Go button loads the level, which the builder above makes with spikes at x = 3.
		TALTADORGameData.ContextMenuController.OnGoButtonClicked();
		StandIn.Press(KeyCode.RightArrow);
		// Running right for 60 frames into the spikes kills the player, and the LostInLevel event
		// must carry the same level name.
		StandIn.Frame(60);
		Assert.Equal("Level_15", UnityAnalytics.Events.Single(e => e.Name == "LostInLevel").Values["LevelName"]);
	}

	[Fact]
	public void EveryOtherAnalyticsCallSendsItsEventNameAndValues()
	{
		TALTADORAnalytics a = Scenes.Make("Analytics", null, typeof(TALTADORAnalytics)).GetComponent<TALTADORAnalytics>();
		a.AddVideoUnavailableEvent("Rewarded");
		a.AddLevelCompleteEvent("Level_15", 12);
		a.AddCharacterUnlockEvent("Sparta");
		a.AddSelectedCharacter("Layla");
		a.AddChapterUnlockEvent("Caves");
		// Each event is flattened to its name followed by its key=value pairs, so the comparison
		// checks names, values and call order, and that no other event was recorded.
		Assert.Equal(new[] { "UnAvailableVideo NoVideoAvailable=Rewarded", "LevelComplete LevelCompleteName=Level_15 CoinsCount=12",
			"UnlockedCharacter UnlockedCharacterName=Sparta", "SelectedCharacter SelectedCharacterName=Layla", "UnlockedChapter UnlockedChapterName=Caves" },
			UnityAnalytics.Events.Select(e => e.Name + " " + string.Join(" ", e.Values.Select(v => v.Key + "=" + v.Value))));
	}

	[Fact]
	public void J35_SteamGetsTheAchievementsSavedScoresEarnedAndTheOneAFreedHeroGives()
	{
		// Every forest level gets a score of 90, and the caves level at index 5 gets 10.
		foreach (string level in TALTADORLoadScreen.ForestsLevels) PlayerPrefs.SetInt(level, 90);
		PlayerPrefs.SetInt(TALTADORLoadScreen.CavesLevels[5], 10);
		StartLevel(() => FlatLevel());
		// The achievements are sorted before comparing, so the order they were awarded in does not
		// matter; no other achievements may be present.
		Assert.Equal(new[] { "DragonSlayer", "MasterOfTheForests", "NewHeroInTown", "SpiderTerminator" }, SteamUserStats.Achievements.OrderBy(a => a));

		// A cage holding Sparta, struck once by an attacking weapon.
		GameObject cage = Scenes.Box("Cage", new Vector3(5f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
		TALTADORCage c = cage.AddComponent<TALTADORCage>();
		c.CharacterName = "Sparta";
		c.Hits = 0;
		c.HitEffect = Scenes.Make("HitEffect", cage.transform, typeof(ParticleSystem));
		c.ExplodeEffect = Scenes.Make("ExplodeEffect", cage.transform);
		c.RigidBodyObject = Scenes.Make("Bars", cage.transform, typeof(Rigidbody));
		c.Prisoner = Scenes.Make("Prisoner", cage.transform);
		Scenes.Make("PrisonerArt", c.Prisoner.transform, typeof(Animator));
		// A trigger weapon placed on the cage's centre, so the two overlap at once.
		GameObject weapon = Scenes.Box("Weapon", new Vector3(5f, 1f, 0f), Vector3.one, true);
		weapon.tag = "Weapon";
		weapon.AddComponent<Rigidbody>().isKinematic = true;
		weapon.AddComponent<TALTADORPlayerWeapon>().Attacking = true;
		// Two frames let the trigger contact between weapon and cage be reported.
		StandIn.Frame(2);
		Assert.Contains("Unlock.Sparta", SteamUserStats.Achievements);
		// 99 under the character's name is the same value the purchases below must store.
		Assert.Equal(99, PlayerPrefs.GetInt("Sparta"));
	}

	[Fact]
	public void J36_PurchasesUnlockAndTurnAdsOffWhileAdmobAndFacebookRaiseTheirEvents()
	{
		Scenes.Persistent();
		TALTADORAdmob admob = Scenes.Make("Admob", null, typeof(TALTADORAdmob)).GetComponent<TALTADORAdmob>();
		TALTADORFacebook facebook = Scenes.Make("Facebook", null, typeof(TALTADORFacebook)).GetComponent<TALTADORFacebook>();
		// Three frames let both components start before the counters are attached.
		StandIn.Frame(3);
		int requests = 0, shows = 0, logins = 0;
		// Handlers are added only now, so only events raised after this point are counted.
		admob.OnRequestInterstitialAdEvent += id => requests++;
		admob.OnShowAdEvent += () => shows++;
		facebook.OnRequestFacebookLoginEvent += () => logins++;
		TALTADORFacebook.Instance.Login();
		Assert.Equal(1, logins);

		// The standalone build's buy, video and leaderboard calls run through and buy nothing.
		TALTADORInAppPurchase.BuyGame();
		// Buying twice must still store nothing.
		TALTADORInAppPurchase.BuyGame();
		TALTADORInAppPurchase.BuyCharacter("Layla");
		TALTADORGameData.ContextMenuController.ShowVideoAd();
		TALTADORGameData.ContextMenuController.BuyCharacter();
		ENKGPS.Instance.ShowLeaderboard();
		ENKGPS.Instance.ShowAchievements();
		Assert.False(PlayerPrefs.HasKey("UnlockGame") || PlayerPrefs.HasKey("Layla"));

		// Across these six calls, exactly one interstitial request and one show are expected.
		admob.PrepareFullScreenAd();
		admob.setAdStatus(true);
		admob.FailedToRecieveAd(); // a failed load leaves nothing to show
		admob.ShowFullScreenAd();
		admob.setAdStatus(true);
		admob.ShowFullScreenAd();
		Assert.Equal((1, 1), (requests, shows));

		// Each character purchase must store 99 under that character's name.
		foreach (string product in new[] { "Sparta", "Layla", "Anoushka", "Duke", "Robo", "Elf" })
		{
			TALTADORInAppPurchase.FullFill("Unlock." + product);
			Assert.Equal(99, PlayerPrefs.GetInt(product));
		}
		// Character purchases alone must leave ads allowed.
		Assert.True(TALTADORGameData.AllowAds);
		TALTADORInAppPurchase.FullFill("Unlock.AllLevelNoAds");
		Assert.False(TALTADORGameData.AllowAds);
		// With ads off, the same prepare and show calls must raise neither event, so the counts
		// stay at (1, 1).
		admob.PrepareFullScreenAd();
		admob.setAdStatus(true);
		admob.ShowFullScreenAd();
		Assert.Equal((1, 1), (requests, shows));
	}

	[Fact]
	public void J37_TotalCoinsSumTheSavedScoresAndCreateOnceMakesItsPrefabOnceAcrossLoads()
	{
		PlayerPrefs.SetInt("Level_15", 40);
		PlayerPrefs.SetInt("Level_29", 90);
		PlayerPrefs.SetInt("NotALevel", 500);
		// 40 + 90 = 130; NotALevel's 500 must not be counted.
		Assert.Equal(130, TALTADORGameData.getTotalCoins());

		// A new game: the flag is static, so earlier tests' music objects have set it.
		TALTADORDontDestroy.Created = false;
		WriteResource("MusicTest.prefab", "AudioSource\nTALTADORDontDestroy\n");
		GameObject prefab = (GameObject)Resources.Load("MusicTest");
		// The component is added while its object is inactive, and the object is activated only
		// after the fields are set, so Awake and OnEnable run with PrefabTemplate and KeepOnly
		// already assigned.
		System.Func<bool, GameObject> createOnce = keepOnly => {
			GameObject go = new GameObject("CreateOnce");
			go.SetActive(false);
			TALTADORCreateOnce c = go.AddComponent<TALTADORCreateOnce>();
			c.PrefabTemplate = prefab;
			c.KeepOnly = keepOnly;
			go.SetActive(true);
			return go;
		};
		// The keeper, with KeepOnly true, is created in the current scene before any load.
		GameObject keeper = createOnce(true);
		// Each loaded level builds another CreateOnce, this time with KeepOnly false.
		StandIn.SceneBuilder = name => createOnce(false);
		Application.LoadLevel("MainMenu2");
		StandIn.Frame();
		Application.LoadLevel("Level_15");
		StandIn.Frame();
		// After two level loads, only one TALTADORDontDestroy object may exist.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<TALTADORDontDestroy>());
		// The keeper must survive both loads.
		Assert.True(keeper != null);
	}

	[Fact]
	public void J38_TestSmoothFilterSmoothsACopyTowardTheNeighboursAndLeavesTheSharedMesh()
	{
		Mesh shared = new Mesh(); // an octahedron of radius 1, its top pushed up to 3
		// Index 2 is the raised top at y = 3, and index 3 is the bottom at y = -1.
		shared.vertices = new[] { new Vector3(1f, 0f, 0f), new Vector3(-1f, 0f, 0f), new Vector3(0f, 3f, 0f), new Vector3(0f, -1f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, -1f) };
		// Every face uses either the top vertex 2 or the bottom vertex 3.
		shared.triangles = new[] { 2, 4, 0, 2, 0, 5, 2, 5, 1, 2, 1, 4, 3, 0, 4, 3, 5, 0, 3, 1, 5, 3, 4, 1 };
		GameObject model = Scenes.Make("Model");
		SkinnedMeshRenderer skin = Scenes.Make("Skin", model.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = shared;
		model.AddComponent<TestSmoothFilter>();
		StandIn.Frame();
		// The renderer must end up with a new mesh rather than the shared one.
		Assert.NotSame(shared, skin.sharedMesh);
		Assert.Equal(3f, shared.vertices[2].y);
		// Six passes that each build on the last: one Laplacian step of the original would give 0.5 and 0.
		Assert.InRange(skin.sharedMesh.vertices[0].y, 0.33f, 0.34f);
		Assert.InRange(skin.sharedMesh.vertices[2].y, 0.36f, 0.37f);
	}

	[Fact]
	public void HcFilterAlphaPullsTheResultBackTowardTheOriginal()
	{
		Mesh m = NoisyGrid();
		// One Laplacian step, passed to hcFilter as the previous positions.
		Vector3[] previous = SmoothFilter.laplacianFilter(m.vertices, m.triangles);
		float free = SmoothFilter.hcFilter(m.vertices, previous, m.triangles, 0f, 0.5f)[4].z;
		float pulled = SmoothFilter.hcFilter(m.vertices, previous, m.triangles, 1f, 0.5f)[4].z;
		// Only the fourth argument differs, 0 versus 1; with 1, vertex 4 must stay more than 0.2
		// higher. The message shows both values if it fails.
		Assert.True(pulled > free + 0.2f, pulled + " vs " + free);
	}

	[Fact]
	public void J39_TangentsOfATexturedQuadFollowUAndFlipWithMirroredUVs()
	{
		foreach (float u in new[] { 1f, -1f })
		{
			Mesh quad = new Mesh();
			quad.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
			// Every normal faces -z.
			quad.normals = Enumerable.Repeat(Vector3.back, 4).ToArray();
			// U runs along x with sign u, and V runs along y.
			quad.uv = new[] { new Vector2(0, 0), new Vector2(u, 0), new Vector2(0, 1), new Vector2(u, 1) };
			quad.triangles = new[] { 0, 2, 1, 1, 2, 3 };
			GameObject go = Scenes.Make("Quad", null, typeof(MeshFilter));
			go.GetComponent<MeshFilter>().sharedMesh = quad;
			go.AddComponent<TALTADORTangents>();
			StandIn.Frame();
			// Every tangent must be (u, 0, 0, -u): for u = 1 it points along +x with w = -1, and
			// the mirrored UVs flip both, to -x with w = 1.
			Assert.All(quad.tangents, t => Assert.Equal(new Vector4(u, 0, 0, -u), t));
		}
	}

	[Fact]
	public void J40_AtlasAndTextureBrowsersStepForwardAndBackThroughTheirEntries()
	{
		// {0} is filled with the entries by string.Format.
		string atlas = "<TALTADORUnityAssets><AtlasName>Test</AtlasName><unityAssets>{0}</unityAssets></TALTADORUnityAssets>";
		string entry = "<TALTADORUnityAssetInfo><Name>A</Name></TALTADORUnityAssetInfo>";
		WriteResource("AtlasTest.xml", string.Format(atlas, entry + entry + entry));
		GameObject a = Scenes.Make("Atlas", null, typeof(MeshRenderer));
		TALTADORAtlasToTexture browser = a.AddComponent<TALTADORAtlasToTexture>();
		browser.AssetsFile = "AtlasTest";
		StandIn.Frame();
		browser.nextAsset();
		browser.nextAsset();
		browser.nextAsset();
		// From index 0, three nexts go 1, 2 and back to 0, so the index wraps at the end.
		Assert.Equal(0, browser.CurrentIndex);
		browser.previousAsset();
		// previousAsset from 0 wraps to the last index, 2.
		Assert.Equal(2, browser.CurrentIndex);
		// The atlas shrinks to two entries: forceInfoUpdate has it read again.
		WriteResource("AtlasTest.xml", string.Format(atlas, entry + entry));
		browser.forceInfoUpdate();
		browser.nextAsset();
		browser.previousAsset();
		// After re-reading only two entries, next then previous must land on index 1.
		Assert.Equal(1, browser.CurrentIndex);

		// The editor lists the project's Assets/Resources; Resources.Load reads the build's copy.
		string folder = Path.Combine("Assets", "Resources", "Mats");
		Directory.CreateDirectory(folder);
		foreach (string n in new[] { "Red", "Green", "Blue" })
		{
			File.WriteAllText(Path.Combine(folder, n + ".mat"), "");
			WriteResource(Path.Combine("Mats", n + ".mat"), "");
		}
		TALTADORTextureHolder holder = Scenes.Make("Holder", null, typeof(MeshRenderer)).AddComponent<TALTADORTextureHolder>();
		holder.AssetsFolder = folder;
		StandIn.Frame();
		string[] names = new string[4];
		// Four steps over three materials, so the fourth must wrap back to the first.
		for (int i = 0; i < 4; i++)
		{
			holder.nextAsset();
			names[i] = holder.CurrentMaterialName;
			// CurrentMaterialName must match "Mats/" plus the name of the material actually on the
			// renderer.
			Assert.Equal(names[i], "Mats/" + holder.renderer.sharedMaterial.name);
		}
		Assert.Equal(3, names.Take(3).Distinct().Count());
		Assert.Equal(names[0], names[3]);
		Assert.All(names, n => Assert.Matches("^Mats/(Red|Green|Blue)$", n));
		// previousAsset from the wrapped fourth position must go back to the third material.
		holder.previousAsset();
		Assert.Equal(names[2], "Mats/" + holder.renderer.sharedMaterial.name);
	}

	[Fact]
	public void J41_PlayAllAnimationsPlaysEachClipInTurn()
	{
		GameObject preview = Scenes.Make("Preview");
		Animation anim = Scenes.Make("Model", preview.transform, typeof(Animation)).GetComponent<Animation>();
		string[] clips = { "Idle", "Run", "Jump" };
		foreach (string n in clips) anim.AddClip(new AnimationClip(), n);
		preview.AddComponent<PlayAllAnimations>();
		// Thirty frames into the first clip.
		StandIn.Frame(30);
		// Checks each clip 60 frames apart, then Idle again, so playback must wrap back to the
		// first clip. The clip name is the failure message.
		foreach (string n in clips.Append("Idle"))
		{
			Assert.True(anim.IsPlaying(n), n);
			StandIn.Frame(60);
		}
	}
}
