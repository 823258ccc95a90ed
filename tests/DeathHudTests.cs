using UnityEngine;
using Xunit;

public class DeathHudTests : Game
{
	Probe fader, essence, got;
	GameObject player;
	playerHealth health;
	gameplaySelector bar;

	/// <summary>
	/// Returns the texture on the component's renderer material, which is how the tests tell which
	/// animation frame is showing.
	/// </summary>
	static Texture Shown(Component c) { return c.renderer.material.mainTexture; }

	/// <summary>
	/// The GUITexture added beside deerGuiManager is the one the tests read as hud.guiTexture to
	/// see the experience icon, chosen from exp0 to exp9.
	/// </summary>
	static deerGuiManager Hud()
	{
		GameObject bars = Make("Bars", Make("GUI"));
		Add<GUITexture>(bars);
		deerGuiManager hud = Add<deerGuiManager>(bars);
		hud.healthBar = Add<GUITexture>(Make("health", bars));
		hud.hungerBar = Add<GUITexture>(Make("hunger", bars));
		hud.energyBar = Add<GUITexture>(Make("energy", bars));
		hud.invTextures = Textures("exp", 10);
		return hud;
	}

	// Ground block 5 from x -50 to 50 (top y 0.5), spikes over x 0 to 14, the player standing at x 2.
	void Level()
	{
		// These are the stats that the revive test later expects to be restored: health 10 and
		// hunger 10.
		PlayerPrefs.SetInt("health", 10);
		PlayerPrefs.SetFloat("hunger", 10);
		GameObject block = Make("Block");
		Add<blockManager>(block).blockId = 5;
		Add<BoxCollider>(Make("ground", block)).size = new Vector3(100, 1, 10);
		// The 14 wide trigger is centred at x 7, so it covers the player's start at x 2 without
		// blocking movement.
		GameObject spikes = Make("spikes", null, 7, 1);
		spikes.tag = "spikes";
		BoxCollider box = Add<BoxCollider>(spikes);
		box.size = new Vector3(14, 1, 10);
		box.isTrigger = true;
		Make("Gameplay Camera", Make("001 - Camera"));
		GameObject gui = Hud().transform.parent.gameObject;
		fader = Add<Probe>(Make("Fader", gui));
		GameObject m = Make("Music");
		Add<AudioSource>(m);
		Add<musicManager>(m).songs = new[] { new AudioClip("song", 99) };
		player = Make("Player", null, 2, 1.5f);
		player.tag = "Player";
		Add<CharacterController>(player);
		Add<AudioSource>(player);
		Add<playerControls>(player);
		health = Add<playerHealth>(player);
		health.deathSound = new AudioClip("death", 1);
		health.essenceFader = Add<GUITexture>(Make("essence", gui));
		essence = Add<Probe>(health.essenceFader.gameObject);
		// The sparkle clone that appears under the player is how the spike test detects that a
		// teleport took place.
		Add<teleportRaycast>(Make("teleport", player)).teleportParticle = Host.Prefab(Make("sparkle"));
	}

	/// <summary>
	/// Waits 5.1 s so that the hit lands after the start-up grace time, then deals 10, which is the
	/// full health saved by Level.
	/// </summary>
	void Die() { Host.Run(5.1f); player.SendMessage("OnDamage", 10); }

	[Fact]
	public void DeathHandsTheGameToTheFurthestFawn()
	{
		// Both values start nonzero, so the zeros asserted after death show that they were reset.
		PlayerPrefs.SetInt("deerType", 2);
		PlayerPrefs.SetInt("experience", 40);
		Level();
		// The fawns stand at x 20 and 40, and the heir is expected to be the one at 40, the one
		// furthest from the player at x 2.
		Fawn(20, 1.5f);
		GameObject heir = Fawn(40, 1.5f);
		Die();
		// A hit on the dead player does nothing.
		player.SendMessage("OnDamage", 10);

		// Only a single doFade is logged, which shows that the second hit on the dead player sent
		// no further fade.
		Assert.Equal("doFade", Got(fader));
		Assert.Equal("invisible", player.tag);
		Assert.Contains(health.deathSound, player.audio.played);
		Assert.Equal(0, PlayerPrefs.GetInt("deerType"));
		Assert.Equal(0, PlayerPrefs.GetInt("experience"));
		Assert.False(health.enabled);
		// The heir, standing on block 5, saves it and its place for the respawn.
		Host.Run(0.6f);
		Assert.Equal(5, PlayerPrefs.GetInt("playerBlock"));
		Assert.Equal(heir.transform.position.x, PlayerPrefs.GetFloat("playerX"));
	}

	/// <summary>
	/// The columns are dark karma (light karma is a quarter of it), last kill, reincarnation type,
	/// expected fade, expected playerBlock and expected reincarnationType. With no fawn present,
	/// only the first row (80 karma, a last kill, type 0) gets a punishment that keeps block 7 and
	/// sets type 3. The other rows lack a kill or karma, or are already reborn, and end in a delete
	/// fade with playerBlock -1. The stub reads a missing key as 0, so -1 must have been saved.
	/// </summary>
	[Theory]
	[InlineData(80f, 3, 0, "doPunishFade", 7, 3)]
	[InlineData(80f, 0, 0, "doDeleteFade", -1, 0)]
	[InlineData(0f, 3, 0, "doDeleteFade", -1, 0)]
	[InlineData(80f, 3, 2, "doDeleteFade", -1, 2)]
	public void DeathWithoutAFawnEndsInPunishmentOrGameOver(float dark, int lastKill, int reborn, string fade, int playerBlock, int rebornAfter)
	{
		PlayerPrefs.SetFloat("darkKarma", dark);
		PlayerPrefs.SetFloat("lightKarma", dark / 4);
		PlayerPrefs.SetInt("lastKill", lastKill);
		PlayerPrefs.SetInt("reincarnationType", reborn);
		// Block 7 is saved before the death, so the punishment row can show that the block was
		// kept and the game-over rows can show that it was replaced.
		PlayerPrefs.SetInt("playerBlock", 7);
		Level();
		Die();
		// As in the fawn test, the saves that follow a death are only checked after a further
		// delay, so this run comes before any assert.
		Host.Run(0.6f);

		Assert.Equal(fade, Got(fader));
		Assert.Equal(playerBlock, PlayerPrefs.GetInt("playerBlock"));
		Assert.Equal(rebornAfter, PlayerPrefs.GetInt("reincarnationType"));
	}

	[Fact]
	public void LifeEssenceRevivesOnceAndSpikeDeathsTeleportAheadToSafeGround()
	{
		Level();
		// These are saved before any frame runs, so they are the values in place when the scene
		// first updates: a pending spike death, one essence and near-empty stats.
		PlayerPrefs.SetInt("killedInSpikes", 1);
		PlayerPrefs.SetInt("lifeEssence", 1);
		PlayerPrefs.SetInt("health", 1);
		PlayerPrefs.SetFloat("hunger", 0);
		// hurtTrigger is added to the spikes only in this test.
		Add<hurtTrigger>(GameObject.Find("spikes"));
		Host.Run(0.4f);
		// Facing right, the probe 10 ahead finds spikes, steps past them and lands on the ground.
		Assert.Equal(25, player.transform.position.x, 3);
		Assert.NotNull(GameObject.Find("Player/sparkle(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("killedInSpikes"));

		// Back on the spikes (a hit each 0.5 s), the first hit after the grace time kills.
		player.transform.position = new Vector3(2, 1.5f, 0.5f);
		Host.Run(5.4f);
		// This death uses up the life essence: the essence fader fades in, and the main fader
		// stays silent.
		Assert.Equal("fadeIn", Got(essence));
		Host.Run(2.1f);
		// The revive returns the player to the same safe spot at x 25, not to the spikes where the
		// death happened.
		Assert.Equal(25, player.transform.position.x, 3);
		Assert.Equal(10, health.health);
		Assert.Equal(10f, health.hunger);
		Assert.Equal(0, PlayerPrefs.GetInt("lifeEssence"));
		// A lethal hit in the window after the revive does no damage, and the essence fader then
		// fades out.
		player.SendMessage("OnDamage", 10);
		Host.Run(2.5f);
		Assert.Equal("fadeIn,fadeOut", Got(essence));
		Assert.Equal(10, health.health);
		Assert.Empty(fader.got);

		// With the essence spent and no fawn in the scene, the next lethal hit goes straight to
		// game over.
		player.SendMessage("OnDamage", 10);
		Assert.Equal("doDeleteFade", Got(fader));
	}

	[Fact]
	public void APitFallAfterAnEssenceReviveKills()
	{
		Level();
		PlayerPrefs.SetInt("lifeEssence", 1);
		// The point x -20 is on the ground and clear of the spikes, while y -600 lies far below
		// the ground top at 0.5.
		Vector3 ground = new Vector3(-20, 1.5f, 0), pit = new Vector3(-20, -600, 0);
		player.transform.position = ground;
		// The wait of 5.1 s passes the start-up grace time before the first fall.
		Host.Run(5.1f);
		player.transform.position = pit;
		Host.Run(3);
		Assert.Equal("fadeIn", Got(essence));
		player.transform.position = ground;
		Host.Run(2);
		Assert.Equal("fadeIn,fadeOut", Got(essence));
		Assert.Empty(fader.got);
		player.transform.position = pit;
		// After the revive window, a single frame in the pit is enough for the second fall to end
		// the game.
		Host.Frame();
		Assert.Equal("doDeleteFade", Got(fader));
	}

	[Fact]
	public void HudShowsTheSavedStatsAndExperienceIcon()
	{
		PlayerPrefs.SetInt("health", 7);
		PlayerPrefs.SetFloat("hunger", 4);
		PlayerPrefs.SetFloat("energy", 3);
		PlayerPrefs.SetInt("experience", 30);
		PlayerPrefs.SetInt("deerType", 1);
		deerGuiManager hud = Hud();
		GameObject p = Make("Player");
		Add<playerHealth>(p);
		Host.Frame();

		// The bar's x is 0.215 plus half its scale, so 0.215 + 0.35 = 0.565. This keeps its left
		// edge at 0.215 whatever the scale.
		Assert.Equal(0.7f, hud.healthBar.transform.localScale.x, 5);
		Assert.Equal(0.565f, hud.healthBar.transform.localPosition.x, 5);
		Assert.Equal(0.4f, hud.hungerBar.transform.localScale.x, 5);
		Assert.Equal(0.3f, hud.energyBar.transform.localScale.x, 5);
		// For deer type 1, 30 experience shows icon 1, and after 20 more (50 in total) the icon is
		// 2.
		Assert.Same(hud.invTextures[1], hud.guiTexture.texture);
		p.SendMessage("gotExp", 20);
		Assert.Same(hud.invTextures[2], hud.guiTexture.texture);
		Host.Run(1.1f);
		// Energy saved as 3 reads 4 after 1.1 s, a gain of one unit in that time.
		Assert.Equal(0.4f, hud.energyBar.transform.localScale.x, 5);
	}

	[Fact]
	public void ExperienceIconResetsAtTheTopAndStopsForGrownDeerAndBarsStopAtZero()
	{
		PlayerPrefs.SetInt("deerType", 1);
		deerGuiManager hud = Hud();
		Host.Frame();
		// A total of 200 shows the top icon, index 9, and 1.1 s later the icon is back at index 0.
		hud.SendMessage("updateExp", 200);
		Assert.Same(hud.invTextures[9], hud.guiTexture.texture);
		Host.Run(1.1f);
		Assert.Same(hud.invTextures[0], hud.guiTexture.texture);
		// Deer type 4 keeps icon 0 even when experience is added.
		PlayerPrefs.SetInt("deerType", 4);
		hud.SendMessage("updateExp", 30);
		Assert.Same(hud.invTextures[0], hud.guiTexture.texture);

		// Health pushed below zero clamps the bar to scale 0, and the position formula then gives
		// exactly the left edge, 0.215.
		hud.SendMessage("updateHealth", -3);
		Assert.Equal(0f, hud.healthBar.transform.localScale.x);
		Assert.Equal(0.215f, hud.healthBar.transform.localPosition.x, 5);
	}

	/// <summary>
	/// Builds six slots at x 0.3 to 0.8 with textures power0 to power5 on a bar at height 0.045. A
	/// probe named Player records the checkAssignType messages that the bar sends.
	/// </summary>
	void PowerBar()
	{
		GameObject gui = Make("GUI"), b = Make("PowerBar", gui, 0, 0.045f);
		bar = Add<gameplaySelector>(b);
		bar.selector = Add<GUITexture>(Make("selector", b));
		bar.slots = new GUITexture[6];
		bar.amounts = new GUIText[6];
		for (int i = 0; i < 6; i++)
		{
			bar.slots[i] = Add<GUITexture>(Make("slot" + (i + 1), b, 0.3f + 0.1f * i));
			bar.slots[i].texture = new Texture("power" + i);
			bar.amounts[i] = Add<GUIText>(Make("amount" + i, b));
		}
		bar.mobilePowerButton = Add<GUITexture>(Make("power-mobile", gui));
		got = Add<Probe>(Make("Player"));
		Host.Frame();
	}

	/// <summary>
	/// The slot number here is 1-based.
	/// </summary>
	void SelectorAt(int slot) { Assert.Equal(bar.slots[slot - 1].transform.position.x, bar.selector.transform.position.x); }

	[Fact]
	public void PowerBarSelectsASlotAndSendsItsPowerToThePlayer()
	{
		PowerBar();
		// In the vector, x is the 0-based slot index (2 means slot 3), y is the power id 17 and z
		// is the amount shown, so slot 3 is later sent as (3, 17).
		bar.SendMessage("updateSlotId", new Vector3(2, 17, 3));
		Assert.Equal("3", bar.amounts[2].text);
		Input.SetKey("3", true);
		Host.Frame();
		SelectorAt(3);
		Assert.Same(bar.slots[2].texture, bar.mobilePowerButton.texture);
		Press("key1power");
		Assert.Equal("checkAssignType (3.0, 17.0)", Got(got));
		// An amount of 1 leaves the slot with no text at all rather than showing 1.
		bar.SendMessage("updateSlotId", new Vector3(2, 17, 1));
		Assert.Null(bar.amounts[2].text);
	}

	[Fact]
	public void BumpersStopAtTheEndsNamesSelectAndTheBarHidesAfterThreeSeconds()
	{
		PowerBar();
		// After 4.5 s with no input, more than the three seconds, the bar has moved down to y
		// -0.1.
		Host.Run(4.5f);
		Assert.Equal(-0.1f, bar.transform.position.y, 4);
		// The left bumper brings the bar back without moving the selector from slot 1, which is
		// why the first power press below sends slot 1.
		Press("p1leftbumper");
		Assert.Equal(0.045f, bar.transform.position.y, 4);
		Press("key1power");
		// Seven right presses from slot 1 still end on slot 6. After that, the name slot2 selects,
		// and slot7, for which no slot exists, changes nothing.
		for (int i = 0; i < 7; i++) Press("key1barright");
		SelectorAt(6);
		bar.SendMessage("switchAssign", "slot2");
		bar.SendMessage("switchAssign", "slot7");
		SelectorAt(2);
		Press("p1power");
		Assert.Equal("checkAssignType (1.0, 0.0),checkAssignType (2.0, 0.0)", Got(got));
	}

	[Fact]
	public void PowerUseWaitsOutToadAndPauseAndIsBarredAfterReincarnation()
	{
		PowerBar();
		// Every press while a toad is ignored. Ten seconds later, a press while timeScale is 0 is
		// also ignored, and only the unpaused press gets through.
		bar.transform.parent.BroadcastMessage("playerIsToad");
		Press("key1power");
		Host.Run(10);
		Time.timeScale = 0;
		Press("key1power");
		Time.timeScale = 1;
		Assert.Empty(got.got);
		Press("key1power");
		Assert.Single(got.got);

		Host.Reset();
		// The second scene has reincarnation type 4 saved before the bar exists, and there no
		// press reaches the player.
		PlayerPrefs.SetInt("reincarnationType", 4);
		PowerBar();
		Press("key1power");
		Assert.Empty(got.got);
	}

	[Fact]
	public void BrokenHeartAppearsThenPlaysItsFramesAndGoes()
	{
		GameObject heart = Make("heart");
		Add<Renderer>(heart);
		heartBroken broken = Add<heartBroken>(heart);
		broken.heartTextures = Textures("heart", 5);
		Host.Frame();
		// After the first frame the heart is hidden, and activateHeart shows it within 1.05 s.
		Assert.False(heart.renderer.enabled);
		heart.SendMessage("activateHeart");
		Host.Run(1.05f);
		Assert.True(heart.renderer.enabled);

		heart.SendMessage("breakHeart");
		Host.Run(0.25f);
		// At 0.25 s into the break, the third frame (index 2) is showing, and by 0.55 s the heart
		// object is gone.
		Assert.Same(broken.heartTextures[2], Shown(broken));
		Host.Run(0.3f);
		Assert.True(heart == null);
	}

	[Fact]
	public void SheetAnimationPicksTheCellByTime()
	{
		AnimatedTextureExtendedUV a = Add<AnimatedTextureExtendedUV>(Make("a")), b = Add<AnimatedTextureExtendedUV>(Make("b"));
		Add<Renderer>(a.gameObject);
		Add<Renderer>(b.gameObject);
		b.totalCells = 8;
		b.rowNumber = 1;
		// This is a single step of 2.35 s, so the chosen cell depends on time rather than on a
		// count of frames.
		Host.Frame(2.35f);
		Assert.Equal(new Vector2(0.75f, 0.75f), a.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), a.renderer.material.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(0.75f, 0.25f), b.renderer.material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void DeerAnimatorIdlesThenRestsAndWalksBySpeedOnceFinished()
	{
		GameObject deer = Make("elder");
		CharacterController cc = Add<CharacterController>(deer);
		Add<Renderer>(deer);
		deerAnimator anim = Add<deerAnimator>(deer);
		anim.idleTextures = Textures("idle", 4);
		anim.walkTextures = Textures("walk", 4);
		anim.canWalk = false;
		Host.Frame();
		// With canWalk false, idle frame 0 shows at the start and frame 2 after 0.3 s. Frame 2 is
		// still showing after another second, so the idle holds.
		Assert.Same(anim.idleTextures[0], Shown(anim));
		Host.Run(0.3f);
		Assert.Same(anim.idleTextures[2], Shown(anim));
		Host.Run(1);
		Assert.Same(anim.idleTextures[2], Shown(anim));

		// Once finished is received, moving left at speed 4 for 0.1 s shows walk frame 1.
		deer.SendMessage("finished");
		Drive(cc, new Vector3(-4, 0, 0), 0.1f);
		Assert.Same(anim.walkTextures[1], Shown(anim));
	}

	// Moves the controller at the given speed for a while, a frame at a time, as its script would:
	// pressed down a little, so it stays grounded on ground.
	static void Drive(CharacterController cc, Vector3 speed, float seconds)
	{
		// The 1e-4 margin keeps float error from adding a frame: six additions of 1/60 can come
		// out just under 0.1, which would otherwise allow a seventh step.
		for (float t = 0; t < seconds - 1e-4f; t += 1f / 60f)
		{
			cc.Move(speed / 60f + new Vector3(0, -0.01f, 0));
			Host.Frame();
		}
	}

	[Fact]
	public void DeerFramesFollowIdleWalkRunJumpFallAndEat()
	{
		// The ground is 1 high and centred at y -0.5, so its top is at y 0, under the deer
		// standing at y 1.
		Box(Make("ground", null, 0, -0.5f), 100, 1, false);
		GameObject deer = Make("Player", null, 0, 1);
		CharacterController cc = Add<CharacterController>(deer);
		Add<Renderer>(deer);
		babyAnimator anim = Add<babyAnimator>(deer);
		anim.idleTextures = Textures("idle", 2);
		anim.walkTextures = Textures("walk", 4);
		anim.runTextures = Textures("run", 4);
		anim.jumpTextures = Textures("jump", 8);
		anim.eatTexture = new Texture("eat");
		Drive(cc, Vector3.zero, 1 / 60f);
		Assert.Same(anim.idleTextures[0], Shown(anim));
		Host.Run(2.1f);
		Assert.Same(anim.idleTextures[1], Shown(anim));
		// Speed 3 shows a walk frame, and speed 9 to the left shows a run frame.
		Drive(cc, new Vector3(3, 0, 0), 0.2f);
		Assert.Same(anim.walkTextures[1], Shown(anim));
		Drive(cc, new Vector3(-9, 0, 0), 0.1f);
		Assert.Same(anim.runTextures[2], Shown(anim));

		// Rising at 10 shows jump frame 2, and a single frame falling at 5 moves it to jump frame
		// 4.
		Drive(cc, new Vector3(0, 10, 0), 0.2f);
		Assert.Same(anim.jumpTextures[2], Shown(anim));
		Drive(cc, new Vector3(0, -5, 0), 1 / 60f);
		Assert.Same(anim.jumpTextures[4], Shown(anim));
		// The eat texture shows at once and stays through the next frame, and within 0.25 s
		// another frame replaces it.
		deer.SendMessage("eatAnimation");
		Assert.Same(anim.eatTexture, Shown(anim));
		Host.Frame();
		Assert.Same(anim.eatTexture, Shown(anim));
		Host.Run(0.25f);
		Assert.NotSame(anim.eatTexture, Shown(anim));
	}
}
