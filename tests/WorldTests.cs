/*
 * Covers level generation and the ambient world: mainTerrain block chains driven by PlayerPrefs
 * counters and quest progress, loading and deleting saves, weather regions and thunder, the day
 * and night sky, scenery motion, timed objects, moving platforms and pushing loose bodies. Terrain
 * builds a mainTerrain whose per-biome block arrays are filled by reflection from block names, and
 * Spawn asks it for a block id and reads the newest child's name, so each spawn is checked by the
 * block it came from. Chain and Forced clear the prefs and seed only the counters a test needs
 * before spawning the entrance.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Game
{
	// A started terrain; each block goes to the biome its name (or "biome/" before it) begins with.
	static mainTerrain Terrain(params string[] blocks)
	{
		GameObject go = Make("Terrain");
		mainTerrain t = Add<mainTerrain>(go);
		t.terrain = go;
		// IndexOf gives -1 when there is no slash, so Substring(0) keeps the whole name;
		// "cliff/cave-statue-fire01" goes into cliffTerrain as a block named cave-statue-fire01.
		foreach (string biome in new[] { "orchard", "cliff", "swamp", "snow", "cave", "desert" })
			typeof(mainTerrain).GetField(biome + "Terrain").SetValue(t, blocks.Where(b => b.StartsWith(biome)).Select(b => Block(b.Substring(b.IndexOf('/') + 1))).ToArray());
		Host.Frame();
		return t;
	}

	static string Spawn(mainTerrain t, int id)
	{
		t.SendMessage("spawnNewBlock", id);
		// The new block is expected to be the terrain's last child; cutting "(Clone)" lets the
		// name match the one given to Terrain.
		return t.transform.GetChild(t.transform.childCount - 1).name.Replace("(Clone)", "");
	}

	// An orchard of 20 blocks from fresh prefs but one key; its entrance (id 3) is spawned.
	static mainTerrain Chain(string key, int value, params string[] blocks)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("biomeCount", 20);
		PlayerPrefs.SetInt(key, value);
		mainTerrain t = Terrain(blocks.Concat(new[] { "orchard-entrance01" }).ToArray());
		Spawn(t, 3);
		return t;
	}

	// The saved biome (orchard) is empty and no quest block came for 30 blocks, so the quest's
	// biome is rolled at once; its entrance (id 3) is spawned.
	static mainTerrain Forced(int questNum, float dark, float light, params string[] blocks)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("questCount", -31);
		PlayerPrefs.SetInt("questNum", questNum);
		PlayerPrefs.SetInt("questStage", 1);
		PlayerPrefs.SetInt("uncommonCount", 100);
		PlayerPrefs.SetInt("powerLimit", 5);
		PlayerPrefs.SetFloat("darkKarma", dark);
		PlayerPrefs.SetFloat("lightKarma", light);
		mainTerrain t = Terrain(blocks);
		Spawn(t, 3);
		return t;
	}

	/// <summary>
	/// A chain resumes from the saved biome and position: the first load spawns the entrance, a
	/// reload goes on to the next blocks and the exit, and after the exit the next biome is rolled
	/// and its blocks follow.
	/// </summary>
	[Fact]
	public void TerrainChainFollowsSavedPrefsJoinsBlocksAndRollsNextBiome()
	{
		PlayerPrefs.SetString("currentBiome", "orchard");
		PlayerPrefs.SetInt("biomeCount", 3);
		PlayerPrefs.SetFloat("lastPosX", 50);
		PlayerPrefs.SetFloat("lastPosY", 2);
		PlayerPrefs.SetInt("saveCount", 100);
		string[] blocks = { "orchard-entrance01", "orchard-save-large01", "orchard-common-large02", "orchard-exit01", "cliff-entrance01", "cliff-common-large01" };
		mainTerrain t = Terrain(blocks);

		Assert.Equal("orchard-entrance01", Spawn(t, 3));
		// The level loaded again goes on past the entrance, in this biome as in the next.
		UnityEngine.Object.Destroy(t.gameObject);
		Host.Frame();
		t = Terrain(blocks);
		Assert.Equal("orchard-common-large02", Spawn(t, 4));
		Assert.Equal("orchard-exit01", Spawn(t, 5));
		// Children are in spawn order, so after the reload index 0 is block 4 and index 1 is the
		// exit.
		Transform exit = t.transform.GetChild(1);
		Assert.Equal(new Vector3(75, 4, 0), exit.position);
		Assert.Equal(80f, PlayerPrefs.GetFloat("lastPosX"));
		Assert.Equal(5f, PlayerPrefs.GetFloat("lastPosY"));
		// Each spawned block is sent its id.
		Assert.Equal("receiveId 5", Got(exit));

		// At most 300 frames are allowed for the next biome to be rolled; cliff is the only other
		// biome given blocks, and its new count falls between 18 and 23.
		for (int i = 0; i < 300 && PlayerPrefs.GetString("currentBiome") == "orchard"; i++) Host.Frame();
		Assert.Equal("cliff", PlayerPrefs.GetString("currentBiome"));
		Assert.InRange(PlayerPrefs.GetInt("biomeCount"), 18, 23);
		Assert.Equal("cliff-entrance01", Spawn(t, 6));
		UnityEngine.Object.Destroy(t.gameObject);
		Host.Frame();
		Assert.Equal("cliff-common-large01", Spawn(Terrain(blocks), 7));
	}

	[Fact]
	public void SpecialBlocksComeWhenTheirCounterRunsOutAndResetIt()
	{
		// Each counter at 0 brings its block on the next spawn and is reset: uncommonCount to 3,
		// saveCount to 10, altarCount to 20.
		Assert.Equal("orchard-uncommon-large01", Spawn(Chain("uncommonCount", 0, "orchard-uncommon-large01"), 4));
		Assert.Equal(3, PlayerPrefs.GetInt("uncommonCount"));
		Assert.Equal("orchard-save-large01", Spawn(Chain("saveCount", 0, "orchard-save-large01"), 4));
		Assert.Equal(10, PlayerPrefs.GetInt("saveCount"));
		Assert.Equal("orchard-altar01", Spawn(Chain("altarCount", 0, "orchard-altar01"), 4));
		Assert.Equal(20, PlayerPrefs.GetInt("altarCount"));

		// With saveCount far from 0, the save block is passed over and the puzzle is spawned for
		// every id from 4 to 7.
		mainTerrain t = Chain("saveCount", 400, "orchard-save-large01", "orchard-puzzle01");
		for (int id = 4; id < 8; id++) Assert.Equal("orchard-puzzle01", Spawn(t, id));
	}

	/// <summary>
	/// Without dashPower the dash block is never chosen in four spawns whatever the other block is;
	/// with it, it is.
	/// </summary>
	[Fact]
	public void DashBlocksComeOnlyWithTheDashPower()
	{
		mainTerrain one = Chain("dashPower", 0, "orchard-common-dash01", "orchard-puzzle01");
		mainTerrain two = Chain("dashPower", 0, "orchard-common-dash01", "orchard-common-large02");
		for (int id = 4; id < 8; id++)
		{
			Assert.Equal("orchard-puzzle01", Spawn(one, id));
			Assert.Equal("orchard-common-large02", Spawn(two, id));
		}
		Assert.Equal("orchard-common-dash01", Spawn(Chain("dashPower", 1, "orchard-common-dash01"), 4));
	}

	[Fact]
	public void StuckQuestForcesItsBiomeAndItsBlock()
	{
		// Quest 6, stage 1 wants the oasis of the desert.
		mainTerrain t = Forced(6, 0, 0, "desert-entrance01", "desert-oasis01");
		Assert.Equal("desert", PlayerPrefs.GetString("currentBiome"));
		Assert.Equal("desert-oasis01", Spawn(t, 4));
		// Spawning the quest block resets questCount to 10.
		Assert.Equal(10, PlayerPrefs.GetInt("questCount"));
		// Altars are put off by 5 more blocks (both counters started at 0 and count down together).
		Assert.Equal(5, PlayerPrefs.GetInt("altarCount") - PlayerPrefs.GetInt("saveCount"));
	}

	static mainTerrain Statues(float dark, float light)
	{
		// Quest 2 sends the chain to the cliffs.
		return Forced(2, dark, light, "cliff-entrance01", "cliff-statue-light01", "cliff/cave-statue-fire01", "cliff-uncommon-large01");
	}

	[Fact]
	public void KarmaStatueOfTheLeaningSideComesOncePerNewBiome()
	{
		mainTerrain t = Statues(0, 10);
		// The statue comes as the first block of the new biome; the next spawn moves on to the
		// uncommon block.
		Assert.Equal("cliff-statue-light01", Spawn(t, 4));
		Assert.Equal("cliff-uncommon-large01", Spawn(t, 5));
		// Dark-leaning karma picks the fire statue, which is filed under cliff although named for
		// the cave.
		Assert.Equal("cave-statue-fire01", Spawn(Statues(10, 0), 4));
		// Mostly light karma: the light statue, 99 times in 100.
		Assert.Equal("cliff-statue-light01", Spawn(Statues(1, 99), 4));
		// Every dark power is had: a light statue, whatever the karma.
		t = Statues(50, 50);
		PlayerPrefs.SetInt("darkPowerRank", 5);
		Assert.Equal("cliff-statue-light01", Spawn(t, 4));
	}

	[Fact]
	public void RemovedBlockIdIsLoadedAgain()
	{
		mainTerrain t = Chain("none", 0);
		// A save line: the id as the outer tag, then the clone's name and its x, y and z.
		string record = "<3><type>orchard-entrance01(Clone)</type><x>1</x><y>2</y><z>0</z></3>";
		t.SendMessage("loadBlock", record);
		// Chain has already spawned block 3, so loading the record for id 3 adds nothing and the
		// child count stays 1.
		Assert.Equal(1, t.transform.childCount);

		// Once id 3 is removed, the same line loads a block at (1, 2, 0), which is sent its id and
		// then alreadyUsed.
		t.SendMessage("removeBlockId", 3);
		t.SendMessage("loadBlock", record);
		Host.Run(0.2f);
		Transform again = t.transform.GetChild(1);
		Assert.Equal(new Vector3(1, 2, 0), again.position);
		Assert.Equal("receiveId 3,alreadyUsed", Got(again));
	}

	[Fact]
	public void DeleteGameWritesStarterBlocksAndKeepsOnlyGraphicsAndVolume()
	{
		File.WriteAllText(SaveFile, "<9><type>x</type></9>\n");
		PlayerPrefs.SetInt("bloomSet", 1);
		PlayerPrefs.SetFloat("volumeSet", 0.3f);
		PlayerPrefs.SetInt("health", 2);
		PlayerPrefs.SetFloat("lastPosX", 40);
		Terrain("orchard-entrance01").SendMessage("deleteGame");

		string[] lines = File.ReadAllLines(SaveFile);
		// The old line is gone; the save file now holds three starter lines, the first an
		// orchard-elder01 block with id 0.
		Assert.Equal(3, lines.Length);
		Assert.StartsWith("<0><type>orchard-elder01(Clone)", lines[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("bloomSet"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("volumeSet"));
		// Other prefs are reset rather than kept: health back to 10, playerBlock -1, lastPosX 0.
		Assert.Equal(10, PlayerPrefs.GetInt("health"));
		Assert.Equal(-1, PlayerPrefs.GetInt("playerBlock"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("lastPosX"));
	}

	// Generators over a player; after 3 minutes the weather is on, at once or after its wait.
	static weatherGenerator Weather()
	{
		GameObject player = Make("Player", null, 0, 10);
		player.tag = "Player";
		Add<CharacterController>(player);
		weatherGenerator w = Add<weatherGenerator>(Make("Generators"));
		w.rain = Fx("rain");
		w.snow = Fx("snow");
		w.wind = Fx("wind");
		w.thunder = Fx("thunder");
		foreach (GameObject fx in new[] { w.rain, w.snow, w.wind, w.thunder }) Add<particleManager>(fx);
		Host.Frame();
		Host.Frame(180);
		return w;
	}

	static string Playing(weatherGenerator w)
	{
		// Names of the effects whose particle system is playing, always in the order rain, snow,
		// wind, thunder.
		return string.Join(" ", new[] { w.rain, w.snow, w.wind, w.thunder }.Where(g => g.particleSystem.isPlaying).Select(g => g.name));
	}

	[Fact]
	public void WeatherTakesTheSavedRegionAndTheRegionThePlayerEnters()
	{
		// Seed 1 rolls weather at once: it plays in the saved region.
		Random.seed = 1;
		PlayerPrefs.SetString("lastWeatherUsed", "snow");
		weatherGenerator w = Weather();
		Assert.Equal("snow", Playing(w));

		GameObject zone = Make("zone", null, 10, 10);
		Add<BoxCollider>(zone).isTrigger = true;
		Add<weatherTrigger>(zone).orchardWeather = true;
		Host.Frame();
		GameObject.Find("Player").GetComponent<CharacterController>().Move(new Vector3(10, 0, 0));
		Host.Frame();
		Assert.Equal("rain", Playing(w));
		Assert.Equal("orchard", PlayerPrefs.GetString("lastWeatherUsed"));
		// The generators follow the player, 5 above it: the player at (10, 10) gives (10, 15).
		Assert.Equal(new Vector3(10, 15, 0), w.transform.position);

		// wentIndoors stops every effect.
		w.SendMessage("wentIndoors");
		Assert.Equal("", Playing(w));
	}

	[Fact]
	public void EachRegionHasItsWeatherAndStoppedWeatherOnlyMovesTheRegion()
	{
		weatherGenerator w = Weather();
		// Without a saved region, the region falls back to orchard.
		Assert.Equal("orchard", PlayerPrefs.GetString("lastWeatherUsed"));
		w.SendMessage("useSnowWeather");
		Assert.Equal("snow", Playing(w));
		// Desert: no snow, and rain only with thunder.
		w.SendMessage("useDesertWeather");
		Assert.False(w.snow.particleSystem.isPlaying);
		// In the desert, rain plays exactly when thunder does.
		Assert.Equal(w.thunder.particleSystem.isPlaying, w.rain.particleSystem.isPlaying);
		w.SendMessage("useSwampWeather");
		Assert.StartsWith("rain", Playing(w));
		Assert.DoesNotContain("thunder", Playing(w));
		w.SendMessage("useCaveWeather");
		Assert.Equal("", Playing(w));
		Assert.Equal("cave", PlayerPrefs.GetString("lastWeatherUsed"));

		w.SendMessage("useSwampWeather");
		// After stopWeather and 90 s, switching region only records it; nothing starts playing.
		w.SendMessage("stopWeather");
		Host.Frame(90);
		Assert.Equal("", Playing(w));
		w.SendMessage("useOrchardWeather");
		Assert.Equal("", Playing(w));
		Assert.Equal("orchard", PlayerPrefs.GetString("lastWeatherUsed"));
	}

	[Fact]
	public void ThunderFlashesAndRumblesOnlyWhileOn()
	{
		GameObject go = Make("thunder");
		thunderManager thunder = Add<thunderManager>(go);
		AudioSource audio = Add<AudioSource>(go);
		thunder.thunderLight = Make("flash");
		Light flash = Add<Light>(thunder.thunderLight);
		thunder.thunderSound = new AudioClip("boom", 3);
		Host.Run(20);
		Assert.Empty(audio.played);

		go.SendMessage("startParticle");
		float brightest = 0;
		// 18 s of frames at 60 a second allow at least one strike; the peak light intensity is
		// sampled every frame.
		for (int i = 0; i < 18 * 60; i++) { Host.Frame(); brightest = Mathf.Max(brightest, flash.intensity); }
		Assert.Contains(thunder.thunderSound, audio.played);
		Assert.InRange(brightest, 0.3f, 0.6f);

		go.SendMessage("stopParticle");
		Host.Run(1);
		// Counting starts 1 s after stopParticle; no sound is added over the next 20 s, and the
		// light ends at or below 0.
		int heard = audio.played.Count;
		Host.Run(20);
		Assert.Equal(heard, audio.played.Count);
		Assert.True(flash.intensity <= 0);
	}

	static sun Body(string name, float y, bool invert)
	{
		sun b = Add<sun>(Make(name, null, 0, y));
		b.invert = invert;
		return b;
	}

	[Fact]
	public void DayRaisesTheSunSetsTheMoonFadesStarsAndBringsMorningFog()
	{
		GameObject sky = Make("Sky");
		Transform sunT = Body("sun", -20, false).transform, moon = Body("moon", 20, true).transform;
		sunT.parent = moon.parent = sky.transform;
		GameObject starField = Make("stars", sky);
		Add<stars>(starField);
		Add<Renderer>(starField).material.color = new Color(1, 1, 1, 0.5f);
		Add<morningFog>(Make("fog", sky));
		Host.Frame();

		sky.BroadcastMessage("doDay");
		Host.Run(10);
		// After 10 s of day the sun has not yet moved from -20, while the moon has come down from
		// 20 to between 9 and 13.
		Assert.Equal(-20f, sunT.localPosition.y);
		Assert.InRange(moon.localPosition.y, 9, 13);
		// Stars fade at 1/32 of alpha a second: 0.5 - 10/32 = 0.1875 after 10 s.
		Assert.Equal(0.5f - 10 / 32f, starField.renderer.material.color.a, 2);
		Assert.Equal(70, RenderSettings.fogEndDistance, 0);

		Host.Run(10);
		Assert.InRange(sunT.localPosition.y, -1, 3);
		// The sun's scale follows its height: at y 2 it is expected as -2/2 + 20 = 19.
		Assert.Equal(-sunT.localPosition.y / 2 + 20, sunT.localScale.x, 4);
		Assert.InRange(RenderSettings.fogEndDistance, 45, 55);

		sky.BroadcastMessage("doNight");
		Host.Run(10);
		// 0.3125 equals 10 × 1/32, the same rate at which day faded the stars.
		Assert.Equal(0.3125f, starField.renderer.material.color.a, 2);
	}

	[Fact]
	public void SunAndMoonSaveTheirStateAndANewRunGoesOn()
	{
		sun s = Body("sun", 20, false), m = Body("moon", -20, true);
		Host.Frame();
		s.SendMessage("doNight");
		m.SendMessage("doNight");
		Host.Run(5);
		Assert.True(s.transform.localPosition.y < 19);
		Assert.Equal(-20f, m.transform.localPosition.y);
		Host.Run(7);
		Assert.True(m.transform.localPosition.y > -20);
		// The two flags are saved as bool strings, "True".
		Assert.Equal("True", PlayerPrefs.GetString("sunNight"));
		Assert.Equal("True", PlayerPrefs.GetString("moonDay"));

		float sunPos = PlayerPrefs.GetFloat("sunPos"), moonPos = PlayerPrefs.GetFloat("moonPos");
		Host.Reset();
		s = Body("sun", 0, false);
		m = Body("moon", 0, true);
		Host.Frame();
		// A new run starts each body from its saved position and carries on the same way: after
		// one frame the sun is a little lower and the moon a little higher, by less than 0.5.
		Assert.InRange(s.transform.localPosition.y, sunPos - 0.5f, sunPos - 0.0001f);
		Assert.InRange(m.transform.localPosition.y, moonPos + 0.0001f, moonPos + 0.5f);
	}

	[Fact]
	public void SceneryLayersScrollFollowTheCameraWrapBobAndSpin()
	{
		Transform cam = Make("Gameplay Camera", Make("001 - Camera"), 0, 3).transform;
		parallax hills = Add<parallax>(Make("hills", null, 0, 1));
		hills.canScroll = true;
		hills.lockY = false;
		Transform clouds = Add<parallax>(Make("clouds", null, 0, 1)).transform;
		Transform bird = Add<sinWave>(Make("bird", null, 0, 2)).transform;
		Transform star = Add<spinProjectile>(Make("star")).transform;
		Host.Frame(0.5f);
		// Hills scroll left at 0.5 a second, -0.25 after 0.5 s, and with lockY off are expected at
		// the camera's y 3.
		Assert.Equal(new Vector3(-0.25f, 3, 0), hills.transform.position);
		Assert.Equal(4f, clouds.position.y);
		// The bird bobs about its start y 2 by sin(8t)/6.
		Assert.Equal(2 + Mathf.Sin(8 * Time.time) / 6, bird.localPosition.y, 4);
		// 45° after 0.5 s is a spin of 90° a second.
		Assert.Equal(45f, star.eulerAngles.z, 3);

		cam.position = new Vector3(500, 3, 0);
		Host.Frame(0.5f);
		// After the camera jumps to x 500, clouds are at 800 and hills at 799.5, which is 800 less
		// their 0.5 of scroll over the two half-second frames.
		Assert.Equal(799.5f, hills.transform.position.x, 3);
		Assert.Equal(800f, clouds.position.x, 3);
	}

	[Fact]
	public void ToadstoolGrowsAndObjectsEndAfterTheirLifetime()
	{
		Transform cap = Add<growingToadstool>(Make("toadstool", null, 0, 1)).transform;
		objectLife leaf = Add<objectLife>(Make("leaf"));
		objectLife spark = Add<objectLife>(Make("spark"));
		spark.completeDestroy = true;
		Host.Frame();
		// After one frame the toadstool sits at y -1.75 with a scale between 0.1 and 0.2; it has
		// grown to 2 by 30.5 s.
		Assert.Equal(-1.75f, cap.position.y, 4);
		Assert.InRange(cap.localScale.x, 0.1f, 0.2f);

		Host.Run(7.5f);
		Assert.True(leaf.gameObject.activeSelf && spark != null);
		Host.Run(23);
		Assert.Equal(2, cap.localScale.x, 3);
		// Both lifetimes end between 7.5 and 30.5 s: the plain objectLife only deactivates its
		// object, while completeDestroy destroys it.
		Assert.False(leaf.gameObject.activeSelf);
		Assert.True(spark == null);
	}

	[Fact]
	public void PlatformCarriesARiderWhoLandsFromAboveAfterItsStartDelay()
	{
		GameObject lift = Make("lift");
		Add<BoxCollider>(lift).isTrigger = true;
		Add<platformMover>(lift);
		GameObject low = Make("low", null, 3, -10);
		Add<BoxCollider>(low).isTrigger = true;
		Add<platformMover>(low);
		GameObject deer = Make("Player", null, 0, 1);
		deer.tag = "Player";
		Add<CharacterController>(deer);
		Add<Probe>(deer);
		PlayerPrefs.SetInt("deerType", 2);
		Host.Run(0.5f);
		// Standing in the lift during its start delay does not attach the deer.
		Assert.Null(deer.transform.parent);

		deer.transform.position = new Vector3(0, -0.9f, 0);
		Host.Frame();
		Host.Frame();
		deer.transform.position = new Vector3(0, 1, 0);
		Host.Frame();
		// Arriving from below, the deer is not taken as a rider.
		Assert.Null(deer.transform.parent);

		deer.transform.position = new Vector3(0, 5, 0);
		Host.Frame();
		deer.transform.position = new Vector3(0, 1, 0);
		Host.Frame();
		Assert.Equal(lift.transform, deer.transform.parent);
		lift.transform.position = new Vector3(3, 0, 0);
		// As a child the deer moves with the lift: moving the lift to x 3 puts it at (3, 1).
		Assert.Equal(new Vector3(3, 1, 0), deer.transform.position);

		deer.transform.position = new Vector3(3, 5, 0);
		Host.Frame();
		Assert.Null(deer.transform.parent);
		// Leaving the lift unparents the deer and sends it getScale 2, matching the deerType 2
		// saved above.
		Assert.Equal("getScale 2", Got(deer));
		// Left behind, the lift no longer takes the rider off a lower platform.
		deer.transform.position = new Vector3(3, -9.4f, 0);
		Host.Frame();
		Assert.Equal(low.transform, deer.transform.parent);
		deer.transform.position = new Vector3(3, 5, 0);
		Host.Frame();

		// Made solid and rising 1 a second, it keeps a rider that falls onto it standing on its top.
		Add<BoxCollider>(lift);
		for (int i = 0; i < 180; i++)
		{
			deer.GetComponent<CharacterController>().Move(new Vector3(0, -0.2f, 0));
			lift.transform.position = lift.transform.position + new Vector3(0, 1f / 60, 0);
			Host.Frame();
		}
		// After 3 s of rising, the rider is about 1.5 above the lift's position.
		Assert.InRange(deer.transform.position.y - lift.transform.position.y, 1.48f, 1.51f);
	}

	[Fact]
	public void ControllerPushesLooseBodiesSidewaysOnly()
	{
		GameObject deer = Make("Player");
		CharacterController controller = Add<CharacterController>(deer);
		Add<objectPusher>(deer);
		Rigidbody log = Add<Rigidbody>(Make("log", null, 1.5f));
		Add<BoxCollider>(log.gameObject);
		log.useGravity = false;
		Rigidbody rock = Add<Rigidbody>(Make("rock", null, 0, -1.5f));
		Add<BoxCollider>(rock.gameObject);

		controller.Move(new Vector3(1, 0, 0));
		// A sideways push sets the body's velocity to 4 along the move, with no y part.
		Assert.Equal(new Vector3(4, 0, 0), log.velocity);
		controller.Move(new Vector3(0, -1, 0));
		// A push straight down leaves the rock's velocity at zero.
		Assert.Equal(Vector3.zero, rock.velocity);
		log.velocity = Vector3.zero;
		log.isKinematic = true;
		controller.Move(new Vector3(1, 0, 0));
		// A kinematic body is not pushed.
		Assert.Equal(Vector3.zero, log.velocity);

		// Pushed along the ground, the rock slows to a stop once the push is over.
		Add<BoxCollider>(Make("ground", null, 0, -2.5f)).size = new Vector3(20, 1, 1);
		deer.transform.position = new Vector3(-1.5f, -1, 0);
		controller.Move(new Vector3(1, 0, 0));
		Assert.Equal(new Vector3(4, 0, 0), rock.velocity);
		Host.Run(2);
		Vector3 at = rock.transform.position;
		Host.Frame();
		// Within 2 s on the ground, the pushed rock has stopped and no longer moves from one frame
		// to the next.
		Assert.Equal(Vector3.zero, rock.velocity);
		Assert.Equal(at, rock.transform.position);
	}
}
