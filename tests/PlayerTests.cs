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

	// Stands in for the absent receivers (camera, scale, textures, inventory, enemies).
	class Probe : MonoBehaviour
	{
		public string log = "";
		void getSpeed(float s) { log += "speed" + s; }
		void getScale(int t) { log += "scale" + t; }
		void gotHit(int n) { log += "hit" + n; }
		void razorHit(int n) { log += "razor" + n; }
		void hitFromRight() { log += ">"; }
		void hitFromLeft() { log += "<"; }
		void removeMoonflower() { log += "moon"; }
		void useToadTextures() { log += "toad"; }
	}

	static GameObject Box(string name, float x, float y, float w, float h, bool trigger = false, string tag = "Untagged")
	{
		GameObject g = Make(name, null, x, y);
		g.transform.localScale = new Vector3(w, h, 10);
		g.tag = tag;
		Add<BoxCollider>(g).isTrigger = trigger;
		return g;
	}

	GameObject Fx(string name) { GameObject g = Make(name, p); Add<ParticleSystem>(g).isPlaying = false; return g; }

	// The level as the scene holds it: camera, GUI bars, a long floor and the player standing on it.
	void Scene(float x = 0, float y = 1)
	{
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
		Box("ground", 0, -0.5f, 1000, 1);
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
		pc.featherParticle = Fx("feather");
		pc.lotusParticle = Fx("lotus");
		pc.coffeeParticle = Fx("coffee");
	}

	// Past the 4.25 s before control and the 5 s before the player can be hurt.
	static void Go() { Host.Run(5.1f); }

	// The button is down for one frame; the release is seen in the next frame.
	static void Tap(string button) { Input.SetButton(button, true); Host.Frame(); Input.SetButton(button, false); }

	static void Hold(string button, float seconds) { Input.SetButton(button, true); Host.Run(seconds); }

	[Fact]
	public void Job09_RunAndJumpOnlyAfterTheStartDelay()
	{
		Scene();
		Hold("key1right", 4.2f);
		Assert.Equal(0, p.transform.position.x);
		Host.Run(0.4f);
		Assert.Equal("Player", p.tag);
		Assert.Equal(11, cc.velocity.x, 0.01);
		Assert.True(p.audio.isPlaying);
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
	public void Job10_DashHitsWhatItTouchesSpendsEnergyAndShieldsThePlayer()
	{
		PlayerPrefs.SetInt("dashPower", 1);
		Scene();
		Probe foe = Add<Probe>(Box("foe", 4, 1, 1, 1, true, "Enemy"));
		Go();
		Hold("key1right", 0.05f);
		Tap("key1skill");
		Assert.Equal(33, cc.velocity.x, 0.01);
		Assert.Equal(7, ph.energy);
		Host.Run(0.2f);
		Assert.StartsWith("hit1>", foe.log);
		p.BroadcastMessage("OnDamage", 4);
		Assert.Equal(10, ph.health);
		Host.Run(0.1f);
		p.BroadcastMessage("OnDamage", 4);
		Assert.Equal(6, ph.health);
		Input.SetButton("key1right", false);
		Tap("key1jump");
		Host.Run(0.1f);
		Tap("key1skill");
		Assert.True(cc.velocity.y > 0);
	}

	[Fact]
	public void Job11_ItemsFromTheInventoryBoostAndProtect()
	{
		Scene();
		Go();
		Hold("key1right", 0.3f);
		p.BroadcastMessage("usedCoffeebean");
		Host.Run(0.3f);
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
	public void Job12_VitalsLoadDrainRefillRegenerateAndSave()
	{
		Scene();
		PlayerPrefs.SetInt("health", 6); PlayerPrefs.SetFloat("hunger", 3); PlayerPrefs.SetFloat("energy", 4); PlayerPrefs.SetInt("experience", 5);
		Host.Frame();
		Assert.Equal(new object[] { 6, 3f, 4f, 5 }, new object[] { ph.health, ph.hunger, ph.energy, ph.experience });
		Assert.Equal(0.6f, bars.healthBar.transform.localScale.x, 0.01);
		Host.Run(1.1f);
		Assert.Equal(5, ph.energy);
		Host.Run(11.1f);
		Assert.Equal(2, PlayerPrefs.GetFloat("hunger"));
		Assert.Equal(10, PlayerPrefs.GetFloat("energy"));
		Assert.Equal(8, PlayerPrefs.GetInt("health"));
		p.BroadcastMessage("gotFood", 20);
		p.BroadcastMessage("gotHealth", 20);
		Assert.Equal(10, ph.hunger);
		Assert.Equal(10, ph.health);
	}

	[Fact]
	public void StickRunBlendsInAQuarterSecondAndStopsWhenLetGo()
	{
		Scene();
		Go();
		Input.SetAxis("p1horizontal", -1);
		Host.Run(0.05f);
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
		PlayerPrefs.SetInt("deerType", type);
		PlayerPrefs.SetInt("luck", 3);
		Host.Run(4.2f);
		Assert.Equal("speed14", got.log);
		Hold("key1right", 0.4f);
		Assert.Equal("speed14scale" + type, got.log);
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
		Box("ledge", -1.5f, 1, 7, 2);
		Go();
		Input.SetButton("key1right", true);
		while (cc.isGrounded) Host.Frame();
		Host.Run(0.1f);
		Tap("key1jump");
		Assert.Equal(14, cc.velocity.y, 0.01);
		Host.Run(0.3f);
		Tap("key1jump");
		Assert.Equal(power == 1, cc.velocity.y > 13);
		Host.Run(0.2f);
		Tap("key1jump");
		Assert.True(cc.velocity.y < 13);
		Assert.Empty(Host.Errors);
	}

	float Dv() { float v = cc.velocity.y; Host.Frame(); return cc.velocity.y - v; }

	[Fact]
	public void FallIsCappedByTheWorldWingsAndFeatherAndSlowedByHeldJumpAndLotus()
	{
		Scene(0, 40);
		Host.Run(1);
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
		Assert.Equal(14 / 1.65f, cc.velocity.y, 0.01);
	}

	[Fact]
	public void WaterSlowsRunJumpAndDashAndQuicksandHoldsTheFall()
	{
		PlayerPrefs.SetInt("dashPower", 1);
		Scene();
		Box("underwater", 0, 5, 12, 10, true);
		Box("sand", 14, 5, 4, 10, true, "quicksand");
		Go();
		Hold("key1right", 0.4f);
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
		Assert.Equal(11, cc.velocity.x, 0.01);
		while (p.transform.position.x < 12) Host.Frame();
		Assert.Equal(11 / 3.5f, cc.velocity.x, 0.01);
		Tap("key1jump");
		Assert.Equal(4, cc.velocity.y, 0.01);
		Host.Run(0.5f);
		Assert.Equal(-0.5f, cc.velocity.y, 0.01);
	}

	[Fact]
	public void CeilingPushesDownAndDropsTheParentAndABouncyPadLaunchesFromAbove()
	{
		Scene(-6);
		Box("roof", -6, 3.5f, 4, 1);
		Box("pad", 2, 0.25f, 6, 0.5f, true, "bouncy");
		p.transform.parent = Make("platform", null, -6).transform;
		Go();
		Tap("key1jump");
		Host.Run(0.1f);
		Assert.True(cc.velocity.y < 0);
		Assert.Null(p.transform.parent);
		Assert.True(p.transform.position.y < 2);
		Input.SetButton("key1right", true);
		while (p.transform.position.x < 0) Host.Frame();
		Input.SetButton("key1right", false);
		Tap("key1jump");
		Host.Run(0.8f);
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
		Assert.Equal(y, p.transform.position.y);
		p.BroadcastMessage("eagleLetGo");
		Hold("key1right", 1);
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
		Probe foe = Add<Probe>(Box("foe", 0, 0.5f, 1, 1, true, "Friendly"));
		Go();
		Tap("key1skill");
		Assert.Equal(10, ph.energy);
		Tap("key1jump");
		Host.Run(0.2f);
		Tap("key1skill");
		Assert.Equal(-24.75f, cc.velocity.y, 0.01);
		Assert.Equal(8, ph.energy);
		Host.Run(0.3f);
		Assert.StartsWith("hit3razor3<", foe.log);
		foe.log = "";
		Hold("key1left", 0.1f);
		Tap("key1skill");
		Assert.Equal(-11 * 1.3f / 0.75f, cc.velocity.x, 0.01);
		Assert.Equal(8, cc.velocity.y, 0.01);
		Assert.Equal(6, ph.energy);
		Host.Frame();
		Assert.StartsWith("hit3<", foe.log);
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
		Assert.Equal("speed14scale0toad", got.log);
		Hold("key1right", 0.3f);
		Assert.Equal(10, cc.velocity.x, 0.01);
		Tap("key1skill");
		Assert.Equal(10, ph.energy);
		Tap("key1jump");
		Assert.Equal(16, cc.velocity.y, 0.01);
		Host.Run(0.3f);
		Tap("key1jump");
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
		Host.Run(20.5f);
		Assert.Equal(11, cc.velocity.x, 0.01);
		Assert.False(pc.featherParticle.particleSystem.isPlaying || pc.lotusParticle.particleSystem.isPlaying || pc.coffeeParticle.particleSystem.isPlaying);
		Assert.Equal(3, PlayerPrefs.GetInt("luck"));
		Host.Run(10);
		Assert.Equal(0, PlayerPrefs.GetInt("luck"));
		Assert.DoesNotContain("moon", got.log);
		Host.Run(30);
		Assert.Contains("moon", got.log);
		got.log = "";
		p.BroadcastMessage("usedMoonflower");
		Host.Run(59);
		Assert.DoesNotContain("moon", got.log);
	}

	[Fact]
	public void DamageWaitsForGraceTimeAndHazelBlocksAndPineconeHalves()
	{
		Scene();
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
		Host.Run(10.1f);
		Assert.Equal(4, ph.health);
		Host.Run(10);
		Assert.Equal(3, ph.health);
		p.BroadcastMessage("gotFood", 10);
		Host.Run(1.6f);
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
		int need = 100 * (type + 1);
		Scene();
		PlayerPrefs.SetInt("deerType", type);
		PlayerPrefs.SetInt("experience", need - 2);
		Go();
		p.BroadcastMessage("gotExp", 1);
		Assert.Equal(need - 1, ph.experience);
		got.log = "";
		Tap("key1jump");
		Host.Run(1.1f);
		Assert.Equal(grows ? 0 : need, ph.experience);
		Assert.Equal(grows ? "scale" + type : "", got.log);
	}

	[Fact]
	public void FallingOutOfTheWorldKillsThePlayer()
	{
		Scene(0, -480);
		Box("deep", 0, -2000, 10, 1);
		musicManager music = Add<musicManager>(Make("Music"));
		Add<AudioSource>(music.gameObject);
		Host.Run(1.2f);
		Assert.Equal("invisible", p.tag);
		Assert.False(ph.enabled);
		Assert.True(music.audio.volume < 1);
	}
}
