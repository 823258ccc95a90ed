/*
 * Tests the player's movement, items, vitals, damage and growth by running the scene built by
 * Scene and feeding buttons, axes and messages. The tests read velocity from the
 * CharacterController, vitals from playerHealth and prefs, and the messages the Probe on the
 * player recorded. Most tests first call Go so that the start delay on control and damage has
 * passed. Velocities are checked to two decimals against multiples of the base run speed of 11 and
 * jump speed of 14.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
	GameObject p;
	playerControls pc;
	playerHealth ph;
	CharacterController cc;
	deerGuiManager bars;
	Probe got;

	// The level as the scene holds it: camera, GUI bars, a long floor and the player standing on it.
	void Scene(float x = 0, float y = 1)
	{
		// Vitals start full at 10; a test that wants other values sets the prefs after Scene and
		// before the first frame.
		PlayerPrefs.SetInt("health", 10); PlayerPrefs.SetFloat("hunger", 10); PlayerPrefs.SetFloat("energy", 10);
		Make("Gameplay Camera", Make("001 - Camera"));
		GameObject gui = Make("GUI");
		Make("Fader", gui);
		bars = Add<deerGuiManager>(Make("Bars", gui));
		Add<GUITexture>(bars.gameObject);
		bars.healthBar = Add<GUITexture>(Make("health", gui));
		bars.hungerBar = Add<GUITexture>(Make("hunger", gui));
		bars.energyBar = Add<GUITexture>(Make("energy", gui));
		bars.invTextures = new Texture[10];
		// A 1000-wide floor with its top at y 0, so the player at y 1 stands on it.
		Box(Make("ground", null, 0, -0.5f), 1000, 1, false);
		p = Make("Player", null, x, y, 0.5f);
		cc = Add<CharacterController>(p);
		Add<AudioSource>(p);
		Add<Renderer>(p);
		pc = Add<playerControls>(p);
		ph = Add<playerHealth>(p);
		got = Add<Probe>(p);
		babyAnimator a = Add<babyAnimator>(p);
		a.idleTextures = a.walkTextures = a.runTextures = a.jumpTextures = new[] { new Texture("a"), new Texture("b") };
		pc.jumpSound = new AudioClip("jump", 1);
		pc.useItemSound = new AudioClip("item", 1);
		pc.dust = Host.Prefab(Make("dust"));
		pc.featherParticle = Fx("feather", p);
		pc.lotusParticle = Fx("lotus", p);
		pc.coffeeParticle = Fx("coffee", p);
	}

	// Past the 4.25 s before control and the 5 s before the player can be hurt.
	static void Go() { Host.Run(5.1f); }

	// The button is down for one frame; the release is seen in the next frame.
	static void Tap(string button) { Input.SetButton(button, true); Host.Frame(); Input.SetButton(button, false); }

	/// <summary>
	/// Unlike Tap, the button stays down afterwards until the test releases it.
	/// </summary>
	static void Hold(string button, float seconds) { Input.SetButton(button, true); Host.Run(seconds); }

	[Fact]
	public void RunAndJumpOnlyAfterTheStartDelay()
	{
		Scene();
		// Before 4.25 s holding right does not move the player; by 4.6 s it runs at 11 and the
		// step sound plays.
		Hold("key1right", 4.2f);
		Assert.Equal(0, p.transform.position.x);
		Host.Run(0.4f);
		Assert.Equal("Player", p.tag);
		Assert.Equal(11, cc.velocity.x, 0.01);
		Assert.True(p.audio.isPlaying);
		// A ground jump sets upward speed 14, gives one experience, plays the jump clip and spawns
		// dust; 1.5 s later the player is back on the floor at y 1.
		Tap("key1jump");
		Assert.Equal(14, cc.velocity.y, 0.01);
		Assert.Equal(1, PlayerPrefs.GetInt("experience"));
		Assert.Contains(pc.jumpSound, p.audio.played);
		Assert.NotNull(GameObject.Find("dust(Clone)"));
		Host.Run(1.5f);
		Assert.True(cc.isGrounded);
		Assert.Equal(1, p.transform.position.y, 0.01);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DashHitsWhatItTouchesSpendsEnergyAndShieldsThePlayer()
	{
		PlayerPrefs.SetInt("dashPower", 1);
		Scene();
		Probe foe = Add<Probe>(Box(Make("foe", null, 4, 1), 1, 1).gameObject);
		foe.tag = "Enemy";
		Go();
		Hold("key1right", 0.05f);
		Tap("key1skill");
		// The dash is three times the run speed, 33, and costs 3 of the 10 energy.
		Assert.Equal(33, cc.velocity.x, 0.01);
		Assert.Equal(7, ph.energy);
		Host.Run(0.2f);
		Assert.StartsWith("gotHit 1,hitFromRight", Got(foe));
		// Damage right after the dash is ignored; 0.3 s after it, 4 damage takes health from 10 to
		// 6.
		p.BroadcastMessage("OnDamage", 4);
		Assert.Equal(10, ph.health);
		Host.Run(0.1f);
		p.BroadcastMessage("OnDamage", 4);
		Assert.Equal(6, ph.health);
		Input.SetButton("key1right", false);
		Tap("key1jump");
		Host.Run(0.1f);
		Tap("key1skill");
		// Dashing in the air after a jump keeps an upward speed.
		Assert.True(cc.velocity.y > 0);
	}

	[Fact]
	public void ItemsFromTheInventoryBoostAndProtect()
	{
		Scene();
		Go();
		Hold("key1right", 0.3f);
		p.BroadcastMessage("usedCoffeebean");
		Host.Run(0.3f);
		// Coffee raises the run to 1.5 times 11, 16.5, and shows its particles.
		Assert.Equal(16.5f, cc.velocity.x, 0.01);
		Assert.True(pc.coffeeParticle.particleSystem.isPlaying);
		Assert.Contains(pc.useItemSound, p.audio.played);
		p.BroadcastMessage("usedLuck");
		Assert.Equal(3, PlayerPrefs.GetInt("luck"));
		p.BroadcastMessage("usedHazel");
		p.BroadcastMessage("OnDamage", 5);
		Assert.Equal(10, ph.health);
	}

	[Fact]
	public void VitalsLoadDrainRefillRegenerateAndSave()
	{
		Scene();
		PlayerPrefs.SetInt("health", 6); PlayerPrefs.SetFloat("hunger", 3); PlayerPrefs.SetFloat("energy", 4); PlayerPrefs.SetInt("experience", 5);
		Host.Frame();
		Assert.Equal(new object[] { 6, 3f, 4f, 5 }, new object[] { ph.health, ph.hunger, ph.energy, ph.experience });
		// Each bar's x scale is its value over 10, so health 6 gives 0.6.
		Assert.Equal(0.6f, bars.healthBar.transform.localScale.x, 0.01);
		Host.Run(1.1f);
		Assert.Equal(5, ph.energy);
		// Traced: energy gains 1 in about a second and is full by 12.2 s, hunger falls from 3 to
		// 2, and health reaches 8; all three are saved.
		Host.Run(11.1f);
		Assert.Equal(2, PlayerPrefs.GetFloat("hunger"));
		Assert.Equal(10, PlayerPrefs.GetFloat("energy"));
		Assert.Equal(8, PlayerPrefs.GetInt("health"));
		p.BroadcastMessage("gotFood", 20);
		p.BroadcastMessage("gotHealth", 20);
		Assert.Equal(10, ph.hunger);
		// Food and health beyond the maximum stop at 10.
		Assert.Equal(10, ph.health);
	}

	[Fact]
	public void StickRunBlendsInAQuarterSecondAndStopsWhenLetGo()
	{
		Scene();
		Go();
		Input.SetAxis("p1horizontal", -1);
		Host.Run(0.05f);
		// The run blends over a quarter second: after 0.05 s it is 0.05 / 0.25 = 20% of -11; after
		// release the same time leaves 80%.
		Assert.Equal(-11 * 0.2f, cc.velocity.x, 0.01);
		Host.Run(0.25f);
		Assert.Equal(-11, cc.velocity.x, 0.01);
		Input.SetAxis("p1horizontal", 0);
		Host.Run(0.05f);
		Assert.Equal(-11 * 0.8f, cc.velocity.x, 0.01);
		Host.Run(0.25f);
		Assert.Equal(0, cc.velocity.x, 0.01);
	}

	[Theory, InlineData(5, 16f, 20.5f, 5), InlineData(7, 14f, 24f, 0)]
	public void DeerTypeSetsSpeedJumpAndPowerLimitAfterTheDelay(int type, float speed, float jump, int limit)
	{
		Scene();
		// Deer type is read only after the start delay: type 5 runs at 16, jumps 20.5 and limits
		// powers to 5; type 7 runs at 14, jumps 24, has limit 0; luck is reset either way.
		PlayerPrefs.SetInt("deerType", type);
		PlayerPrefs.SetInt("luck", 3);
		Host.Run(4.2f);
		// Before the delay only the base speed of 14 is reported; the scale for the type follows
		// once control starts.
		Assert.Equal("getSpeed 14", Got(got));
		Hold("key1right", 0.4f);
		Assert.Equal("getSpeed 14,getScale " + type, Got(got));
		Assert.Equal(limit, PlayerPrefs.GetInt("powerLimit"));
		Assert.Equal(0, PlayerPrefs.GetInt("luck"));
		Assert.Equal(speed, cc.velocity.x, 0.01);
		Tap("key1jump");
		Assert.Equal(jump, cc.velocity.y, 0.01);
	}

	[Theory, InlineData(0), InlineData(1)]
	public void LateJumpOffALedgeAndASecondJumpOnlyWithJumpPower(int power)
	{
		PlayerPrefs.SetInt("jumpPower", power);
		Scene(0, 3);
		// A 7-wide ledge at x -1.5 reaching up to y 2 holds the player at y 3 until they walk off
		// its right end.
		Box(Make("ledge", null, -1.5f, 1), 7, 2, false);
		Go();
		Input.SetButton("key1right", true);
		while (cc.isGrounded) Host.Frame();
		Host.Run(0.1f);
		Tap("key1jump");
		// 0.1 s after leaving the ledge a jump still gives the full 14.
		Assert.Equal(14, cc.velocity.y, 0.01);
		Host.Run(0.3f);
		Tap("key1jump");
		// A second jump in the air only works with jumpPower; a third never does.
		Assert.Equal(power == 1, cc.velocity.y > 13);
		Host.Run(0.2f);
		Tap("key1jump");
		Assert.True(cc.velocity.y < 13);
		// Quick presses after a ground jump: the second is the air jump if there is one, a third none.
		for (int i = 0; i < 120 && !cc.isGrounded; i++) Host.Frame();
		Tap("key1jump");
		Host.Frame();
		Tap("key1jump");
		Assert.Equal(power == 1, cc.velocity.y > 13);
		Host.Frame();
		Tap("key1jump");
		Assert.True(cc.velocity.y < 13);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// The change in vertical speed across one frame.
	/// </summary>
	float Dv() { float v = cc.velocity.y; Host.Frame(); return cc.velocity.y - v; }

	[Fact]
	public void FallIsCappedByTheWorldWingsAndFeatherAndSlowedByHeldJumpAndLotus()
	{
		Scene(0, 40);
		Host.Run(1);
		// After a second of falling the speed is held at -50; wings cap it at -10 and the feather
		// at -4.
		Assert.Equal(-50, cc.velocity.y, 0.01);
		p.BroadcastMessage("usedWings");
		Host.Frame();
		Assert.Equal(-10, cc.velocity.y, 0.01);
		p.BroadcastMessage("usedFeather");
		Host.Frame();
		Assert.Equal(-4, cc.velocity.y, 0.01);
		Assert.True(pc.featherParticle.particleSystem.isPlaying);
		Host.Run(4);
		Input.SetButton("key1jump", true);
		Host.Frame();
		// Holding jump halves the drop per frame, 25 against 50; with the lotus it is 15 against
		// 30.
		Assert.Equal(-1.25f * 25 / 60, Dv(), 0.01);
		Input.SetButton("key1jump", false);
		Host.Frame();
		Assert.Equal(-1.25f * 50 / 60, Dv(), 0.01);
		Host.Run(1);
		p.BroadcastMessage("usedLotus");
		Input.SetButton("key1jump", true);
		Host.Frame();
		Assert.Equal(-1.25f * 15 / 60, Dv(), 0.01);
		Input.SetButton("key1jump", false);
		Host.Frame();
		Assert.Equal(-1.25f * 30 / 60, Dv(), 0.01);
		Host.Run(0.2f);
		Tap("key1jump");
		// A jump under the lotus is 14 divided by 1.65.
		Assert.Equal(14 / 1.65f, cc.velocity.y, 0.01);
	}

	[Fact]
	public void WaterSlowsRunJumpAndDashAndQuicksandHoldsTheFall()
	{
		PlayerPrefs.SetInt("dashPower", 1);
		Scene();
		// Water spans x -6 to 6 and quicksand x 12 to 16, both from y 0 to 10 around the running
		// path.
		Box(Make("underwater", null, 0, 5), 12, 10);
		Box(Make("sand", null, 14, 5), 4, 10).tag = "quicksand";
		Go();
		Hold("key1right", 0.4f);
		// In water the run is 11 / 3.5 and a dash gives 11 × 2.25 / 2.625; the jumps, including
		// the second press, give only 4.
		Assert.Equal(11 / 3.5f, cc.velocity.x, 0.01);
		Tap("key1skill");
		Assert.Equal(11 * 2.25f / 2.625f, cc.velocity.x, 0.01);
		Host.Run(0.3f);
		Tap("key1jump");
		Assert.Equal(4, cc.velocity.y, 0.01);
		Host.Run(0.2f);
		Tap("key1jump");
		Assert.Equal(4, cc.velocity.y, 0.01);
		while (p.transform.position.x < 8) Host.Frame();
		// Between the two areas the run is back to 11.
		Assert.Equal(11, cc.velocity.x, 0.01);
		while (p.transform.position.x < 12) Host.Frame();
		Assert.Equal(11 / 3.5f, cc.velocity.x, 0.01);
		Tap("key1jump");
		Assert.Equal(4, cc.velocity.y, 0.01);
		Host.Run(0.5f);
		// In quicksand the run is slowed as in water, and half a second after a jump the fall is
		// held at -0.5.
		Assert.Equal(-0.5f, cc.velocity.y, 0.01);
	}

	[Fact]
	public void CeilingPushesDownAndDropsTheParentAndABouncyPadLaunchesFromAbove()
	{
		Scene(-6);
		Box(Make("roof", null, -6, 3.5f), 4, 1, false);
		// A bouncy pad at x 2 with its top at y 0.5 sits to the right of the roof.
		Box(Make("pad", null, 2, 0.25f), 6, 0.5f).tag = "bouncy";
		p.transform.parent = Make("platform", null, -6).transform;
		Go();
		Tap("key1jump");
		Host.Run(0.1f);
		Assert.True(cc.velocity.y < 0);
		// Hitting the roof turns the jump downward and detaches the player from the platform.
		Assert.Null(p.transform.parent);
		Assert.True(p.transform.position.y < 2);
		Input.SetButton("key1right", true);
		while (p.transform.position.x < 0) Host.Frame();
		Input.SetButton("key1right", false);
		Tap("key1jump");
		Host.Run(0.8f);
		// A jump from the pad lifts the player above y 5 within 0.8 s.
		Assert.True(p.transform.position.y > 5);
	}

	[Fact]
	public void LocksStopThePlayerUntilTheirReleaseButDeathOnlyForDialogue()
	{
		Scene();
		Go();
		Tap("key1jump");
		Host.Run(0.1f);
		p.BroadcastMessage("grabbedByEagle");
		float y = p.transform.position.y;
		Host.Run(0.5f);
		// The eagle holds the player at the same height in the air.
		Assert.Equal(y, p.transform.position.y);
		p.BroadcastMessage("eagleLetGo");
		Hold("key1right", 1);
		// Each pair is a lock message and its release; usedDoor releases by itself. After died,
		// getControl does not restore the run, while stoppedTalking in the last pair does.
		foreach (string pair in new[] { "startedTalking stoppedTalking", "caughtInWeb breakFromWeb", "fakeDeath resumeLife", "usedDoor", "died getControl", "resumeLife stoppedTalking" })
		{
			string[] m = pair.Split(' ');
			p.BroadcastMessage(m[0]);
			Host.Run(0.3f);
			Assert.Equal(0, cc.velocity.x, 0.01);
			if (m.Length > 1) p.BroadcastMessage(m[1]);
			Host.Run(0.6f);
			Assert.Equal(pair.EndsWith("getControl") ? 0 : 11, cc.velocity.x, 0.01);
		}
	}

	[Fact]
	public void AttackKindFollowsMotionPowersAndEnergyAndAntlersHitForThree()
	{
		PlayerPrefs.SetInt("razorPower", 1);
		PlayerPrefs.SetInt("antlerPower", 1);
		Scene();
		Probe foe = Add<Probe>(Box(Make("foe", null, 0, 0.5f), 1, 1).gameObject);
		foe.tag = "Friendly";
		Go();
		// A standing skill press does nothing and costs no energy.
		Tap("key1skill");
		Assert.Equal(10, ph.energy);
		Tap("key1jump");
		Host.Run(0.2f);
		Tap("key1skill");
		// In the air the razor dive falls at -24.75, costs 2 energy, and hits the foe below for 3
		// with a razor hit.
		Assert.Equal(-24.75f, cc.velocity.y, 0.01);
		Assert.Equal(8, ph.energy);
		Host.Run(0.3f);
		Assert.StartsWith("gotHit 3,razorHit 3,hitFromLeft", Got(foe));
		foe.got.Clear();
		Hold("key1left", 0.1f);
		Tap("key1skill");
		// Moving, the antler charge goes 11 × 1.3 / 0.75 with an upward 8, costs 2 energy and hits
		// for 3.
		Assert.Equal(-11 * 1.3f / 0.75f, cc.velocity.x, 0.01);
		Assert.Equal(8, cc.velocity.y, 0.01);
		Assert.Equal(6, ph.energy);
		Host.Frame();
		Assert.StartsWith("gotHit 3,hitFromLeft", Got(foe));
		Host.Run(0.4f);
		p.BroadcastMessage("attacked");
		p.BroadcastMessage("attacked");
		while (ph.energy < 1) Host.Frame();
		Tap("key1skill");
		Assert.Equal(-11, cc.velocity.x, 0.01);
		while (ph.energy < 2) Host.Frame();
		Tap("key1skill");
		Assert.Equal(-11 * 1.3f / 0.75f, cc.velocity.x, 0.01);
	}

	[Fact]
	public void ToadCurseSlowsAndGroundsThePlayerForTenSeconds()
	{
		PlayerPrefs.SetInt("jumpPower", 1);
		PlayerPrefs.SetInt("dashPower", 1);
		Scene();
		Go();
		p.SendMessage("turnToToad");
		// The toad curse sets scale 0, asks for toad textures and passes the message on to the
		// player.
		Assert.Equal("getSpeed 14,getScale 0,useToadTextures,turnToToad", Got(got));
		Hold("key1right", 0.3f);
		Assert.Equal(10, cc.velocity.x, 0.01);
		Tap("key1skill");
		Assert.Equal(10, ph.energy);
		Tap("key1jump");
		Assert.Equal(16, cc.velocity.y, 0.01);
		Host.Run(0.3f);
		Tap("key1jump");
		// As a toad the run is 10, the dash costs nothing and does nothing, the jump is 16 and no
		// air jump happens despite jumpPower; by about 10 s the run is back to 11.
		Assert.True(cc.velocity.y < 10);
		Host.Run(9.5f);
		Assert.Equal(11, cc.velocity.x, 0.01);
	}

	[Fact]
	public void TimedItemsWearOff()
	{
		Scene();
		Go();
		Hold("key1right", 0.3f);
		foreach (string item in "Feather Coffeebean Lotus Luck Wings Moonflower".Split(' ')) p.BroadcastMessage("used" + item);
		// By 20.5 s speed boosts and particles have worn off, but luck stays at 3 until about 30
		// s, and the moonflower lasts about 60 s.
		Host.Run(20.5f);
		Assert.Equal(11, cc.velocity.x, 0.01);
		Assert.False(pc.featherParticle.particleSystem.isPlaying || pc.lotusParticle.particleSystem.isPlaying || pc.coffeeParticle.particleSystem.isPlaying);
		Assert.Equal(3, PlayerPrefs.GetInt("luck"));
		Host.Run(10);
		Assert.Equal(0, PlayerPrefs.GetInt("luck"));
		Assert.DoesNotContain("removeMoonflower", got.got);
		Host.Run(30);
		Assert.Contains("removeMoonflower", got.got);
		got.got.Clear();
		p.BroadcastMessage("usedMoonflower");
		Host.Run(59);
		// A new moonflower starts its own full time, so 59 s later it is still active.
		Assert.DoesNotContain("removeMoonflower", got.got);
	}

	[Fact]
	public void DamageWaitsForGraceTimeAndHazelBlocksAndPineconeHalves()
	{
		Scene();
		// Damage before 5 s is ignored; at 5.1 s 3 damage leaves 7, and the bar shows 0.7.
		Host.Run(4.9f);
		p.BroadcastMessage("OnDamage", 3);
		Assert.Equal(10, ph.health);
		Host.Run(0.2f);
		p.BroadcastMessage("OnDamage", 3);
		Assert.Equal(7, ph.health);
		Assert.Equal(0.7f, bars.healthBar.transform.localScale.x, 0.01);
		p.BroadcastMessage("usedHazel");
		p.BroadcastMessage("OnDamage", 3);
		Assert.Equal(7, ph.health);
		Host.Run(20.1f);
		p.BroadcastMessage("usedPinecone");
		int h = ph.health;
		// Under the pinecone eight 1-point hits take between 1 and 7 health; once it has worn off
		// all four later hits count.
		for (int i = 0; i < 8; i++) p.BroadcastMessage("OnDamage", 1);
		Assert.InRange(ph.health, h - 7, h - 1);
		Host.Run(30.1f);
		h = ph.health;
		for (int i = 0; i < 4; i++) p.BroadcastMessage("OnDamage", 1);
		Assert.Equal(h - 4, ph.health);
	}

	[Fact]
	public void StarvationHurtsEveryTenSecondsAndFoodAndHoneycombRegenerate()
	{
		Scene();
		PlayerPrefs.SetInt("health", 5);
		PlayerPrefs.SetFloat("hunger", 0);
		// With hunger at 0, health drops by 1 every ten seconds.
		Host.Run(10.1f);
		Assert.Equal(4, ph.health);
		Host.Run(10);
		Assert.Equal(3, ph.health);
		p.BroadcastMessage("gotFood", 10);
		Host.Run(1.6f);
		// Food brings back 1 health within 1.6 s and the honeycomb 2 more within 1.1 s.
		Assert.Equal(4, PlayerPrefs.GetInt("health"));
		p.BroadcastMessage("usedHoneycomb");
		Host.Run(1.1f);
		Assert.Equal(6, ph.health);
		Host.Run(29);
		p.BroadcastMessage("OnDamage", 5);
		Host.Run(1.1f);
		Assert.Equal(5, ph.health);
	}

	[Theory, InlineData(1, true), InlineData(4, false)]
	public void GrowsUpAtAHundredExperiencePerDeerTypeBelowFour(int type, bool grows)
	{
		// Type 1 needs 200 experience; type 4 would need 500 but stops growing, so its experience
		// is kept.
		int need = 100 * (type + 1);
		Scene();
		PlayerPrefs.SetInt("deerType", type);
		PlayerPrefs.SetInt("experience", need - 2);
		Go();
		p.BroadcastMessage("gotExp", 1);
		Assert.Equal(need - 1, ph.experience);
		got.got.Clear();
		// The jump's experience point reaches the need; growing resets experience to 0 and reports
		// the new scale.
		Tap("key1jump");
		Host.Run(1.1f);
		Assert.Equal(grows ? 0 : need, ph.experience);
		Assert.Equal(grows ? 0 : need, PlayerPrefs.GetInt("experience"));
		Assert.Equal(grows ? "getScale " + type : "", Got(got));
	}

	[Fact]
	public void FallingOutOfTheWorldKillsThePlayerAndFadesTheMusicOut()
	{
		Scene(0, -480);
		Box(Make("deep", null, 0, -2000), 10, 1, false);
		musicManager music = Add<musicManager>(Make("Music"));
		AudioSource source = Add<AudioSource>(music.gameObject);
		music.songs = new[] { new AudioClip("song", 100) };
		music.startDelay = 0;
		// Falling from y -480 soon ends with the player tagged invisible and its health script
		// disabled.
		for (int i = 0; i < 120 && p.tag != "invisible"; i++) Host.Frame();
		Assert.Equal("invisible", p.tag);
		Assert.False(ph.enabled);
		Assert.True(source.isPlaying);
		Host.Run(1);
		// The music fades to about half in one second and stops once the volume reaches 0.
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Host.Run(1.1f);
		Assert.True(source.volume <= 0);
		Assert.False(source.isPlaying);
	}
}
