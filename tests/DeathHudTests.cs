using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeathHudTests : Game
{
	// Stands in for the receivers outside this code: faders, the inventory, the floater text.
	public class Probe : MonoBehaviour
	{
		public List<object> got = new List<object>();
		void doFade() { got.Add("doFade"); }
		void doPunishFade() { got.Add("doPunishFade"); }
		void doDeleteFade() { got.Add("doDeleteFade"); }
		void fadeIn() { got.Add("fadeIn"); }
		void fadeOut() { got.Add("fadeOut"); }
		void checkAssignType(Vector2 slot) { got.Add(slot); }
		void updateKarmaText(string text) { got.Add(text); }
	}

	Probe fader, essence, got;
	GameObject player;
	playerHealth health;
	AudioSource music;
	gameplaySelector bar;

	static Texture[] Textures(string name, int count) { return Enumerable.Range(0, count).Select(i => new Texture(name + i)).ToArray(); }
	static Texture Shown(Component c) { return c.renderer.material.mainTexture; }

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
		PlayerPrefs.SetInt("health", 10);
		PlayerPrefs.SetFloat("hunger", 10);
		GameObject block = Make("Block");
		Add<blockManager>(block).blockId = 5;
		Add<BoxCollider>(Make("ground", block)).size = new Vector3(100, 1, 10);
		GameObject spikes = Make("spikes", null, 7, 1);
		spikes.tag = "spikes";
		BoxCollider box = Add<BoxCollider>(spikes);
		box.size = new Vector3(14, 1, 10);
		box.isTrigger = true;
		Make("Gameplay Camera", Make("001 - Camera"));
		GameObject gui = Hud().transform.parent.gameObject;
		fader = Add<Probe>(Make("Fader", gui));
		GameObject m = Make("Music");
		music = Add<AudioSource>(m);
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
		Add<teleportRaycast>(Make("teleport", player)).teleportParticle = Host.Prefab(Make("sparkle"));
	}

	static GameObject Fawn(float x)
	{
		GameObject fawn = Make("fawn", null, x, 1.5f);
		fawn.tag = "Friendly";
		Add<CharacterController>(fawn);
		Add<babyDeer>(fawn);
		return fawn;
	}

	void Die() { Host.Run(5.1f); player.SendMessage("OnDamage", 10); }

	[Fact]
	public void DeathHandsTheGameToTheFurthestFawn()
	{
		PlayerPrefs.SetInt("deerType", 2);
		PlayerPrefs.SetInt("experience", 40);
		Level();
		Fawn(20);
		GameObject heir = Fawn(40);
		Die();

		Assert.Equal(new object[] { "doFade" }, fader.got);
		Assert.Equal("invisible", player.tag);
		Assert.Contains(health.deathSound, player.audio.played);
		Assert.Equal(0, PlayerPrefs.GetInt("deerType"));
		Assert.Equal(0, PlayerPrefs.GetInt("experience"));
		Assert.False(health.enabled);
		// The heir, standing on block 5, saves it and its place for the respawn.
		Host.Run(0.6f);
		Assert.Equal(5, PlayerPrefs.GetInt("playerBlock"));
		Assert.Equal(heir.transform.position.x, PlayerPrefs.GetFloat("playerX"));
		Host.Run(1.5f);
		Assert.True(music.volume <= 0);
	}

	[Theory]
	[InlineData(100f, 80f, 3, 0, "doFade", 12, 0)]
	[InlineData(0f, 80f, 3, 0, "doPunishFade", 7, 3)]
	[InlineData(0f, 80f, 0, 0, "doDeleteFade", -1, 0)]
	[InlineData(0f, 0f, 3, 0, "doDeleteFade", -1, 0)]
	[InlineData(0f, 80f, 3, 2, "doDeleteFade", -1, 2)]
	public void DeathEndsInHeirPunishmentOrGameOver(float fawnX, float dark, int lastKill, int reborn, string fade, int playerBlock, int rebornAfter)
	{
		PlayerPrefs.SetFloat("darkKarma", dark);
		PlayerPrefs.SetFloat("lightKarma", dark / 4);
		PlayerPrefs.SetInt("lastKill", lastKill);
		PlayerPrefs.SetInt("reincarnationType", reborn);
		PlayerPrefs.SetInt("playerBlock", 7);
		Level();
		// A fawn beyond the blocks keeps the id its heart gave it and saves it with its place.
		if (fawnX > 0) Fawn(fawnX).BroadcastMessage("receiveId", 12);
		Die();
		Host.Run(0.6f);

		Assert.Equal(new object[] { fade }, fader.got);
		Assert.Equal(playerBlock, PlayerPrefs.GetInt("playerBlock"));
		Assert.Equal(rebornAfter, PlayerPrefs.GetInt("reincarnationType"));
		Assert.Equal(fawnX, PlayerPrefs.GetFloat("playerX"));
	}

	[Theory]
	[InlineData(1f, 25f)]
	[InlineData(-1f, -8f)]
	public void LifeEssenceRevivesOnceAndSpikeDeathsTeleportAheadToSafeGround(float facing, float landX)
	{
		Level();
		player.transform.localScale = new Vector3(facing, 1, 1);
		PlayerPrefs.SetInt("killedInSpikes", 1);
		PlayerPrefs.SetInt("lifeEssence", 1);
		PlayerPrefs.SetInt("health", 1);
		PlayerPrefs.SetFloat("hunger", 0);
		Add<hurtTrigger>(GameObject.Find("spikes"));
		Host.Run(0.4f);
		// Facing right, the probe 10 ahead finds spikes, steps past them and lands on the ground.
		Assert.Equal(landX, player.transform.position.x, 3);
		Assert.NotNull(GameObject.Find("Player/sparkle(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("killedInSpikes"));

		// Back on the spikes (a hit each 0.5 s), the first hit after the grace time kills.
		player.transform.position = new Vector3(2, 1.5f, 0.5f);
		Host.Run(5.4f);
		Assert.Equal(new object[] { "fadeIn" }, essence.got);
		Host.Run(2.1f);
		Assert.Equal(landX, player.transform.position.x, 3);
		Assert.Equal(10, health.health);
		Assert.Equal(10f, health.hunger);
		Assert.Equal(0, PlayerPrefs.GetInt("lifeEssence"));
		player.SendMessage("OnDamage", 10);
		Host.Run(2.5f);
		Assert.Equal(new object[] { "fadeIn", "fadeOut" }, essence.got);
		Assert.Equal(10, health.health);
		Assert.Empty(fader.got);
		Assert.Equal(1f, music.volume);

		player.SendMessage("OnDamage", 10);
		Assert.Equal(new object[] { "doDeleteFade" }, fader.got);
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

		Assert.Equal(0.7f, hud.healthBar.transform.localScale.x, 5);
		Assert.Equal(0.565f, hud.healthBar.transform.localPosition.x, 5);
		Assert.Equal(0.4f, hud.hungerBar.transform.localScale.x, 5);
		Assert.Equal(0.3f, hud.energyBar.transform.localScale.x, 5);
		Assert.Same(hud.invTextures[1], hud.guiTexture.texture);
		p.SendMessage("gotExp", 20);
		Assert.Same(hud.invTextures[2], hud.guiTexture.texture);
		Host.Run(1.1f);
		Assert.Equal(0.4f, hud.energyBar.transform.localScale.x, 5);
	}

	[Fact]
	public void ExperienceIconResetsAtTheTopAndStopsForGrownDeerAndBarsStopAtZero()
	{
		PlayerPrefs.SetInt("deerType", 1);
		deerGuiManager hud = Hud();
		Host.Frame();
		hud.SendMessage("updateExp", 200);
		Assert.Same(hud.invTextures[9], hud.guiTexture.texture);
		Host.Run(1.1f);
		Assert.Same(hud.invTextures[0], hud.guiTexture.texture);
		PlayerPrefs.SetInt("deerType", 4);
		hud.SendMessage("updateExp", 30);
		Assert.Same(hud.invTextures[0], hud.guiTexture.texture);

		hud.SendMessage("updateHealth", -3);
		Assert.Equal(0f, hud.healthBar.transform.localScale.x);
		Assert.Equal(0.215f, hud.healthBar.transform.localPosition.x, 5);
	}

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

	void SelectorAt(int slot) { Assert.Equal(bar.slots[slot - 1].transform.position.x, bar.selector.transform.position.x); }

	[Fact]
	public void PowerBarSelectsASlotAndSendsItsPowerToThePlayer()
	{
		PowerBar();
		bar.SendMessage("updateSlotId", new Vector3(2, 17, 3));
		Assert.Equal("3", bar.amounts[2].text);
		Input.SetKey("3", true);
		Host.Frame();
		SelectorAt(3);
		Assert.Same(bar.slots[2].texture, bar.mobilePowerButton.texture);
		Press("key1power");
		Assert.Equal(new object[] { new Vector2(3, 17) }, got.got);
		bar.SendMessage("updateSlotId", new Vector3(2, 17, 1));
		Assert.Null(bar.amounts[2].text);
	}

	[Fact]
	public void BumpersStopAtTheEndsNamesSelectAndTheBarHidesAfterThreeSeconds()
	{
		PowerBar();
		Host.Run(4.5f);
		Assert.Equal(-0.1f, bar.transform.position.y, 4);
		Press("p1leftbumper");
		Assert.Equal(0.045f, bar.transform.position.y, 4);
		Press("key1power");
		for (int i = 0; i < 7; i++) Press("key1barright");
		SelectorAt(6);
		bar.SendMessage("switchAssign", "slot2");
		bar.SendMessage("switchAssign", "slot7");
		SelectorAt(2);
		Press("p1power");
		Assert.Equal(new object[] { new Vector2(1, 0), new Vector2(2, 0) }, got.got);
	}

	[Fact]
	public void PowerUseWaitsOutToadAndPauseAndIsBarredAfterReincarnation()
	{
		PowerBar();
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
		Assert.False(heart.renderer.enabled);
		heart.SendMessage("activateHeart");
		Host.Run(1.05f);
		Assert.True(heart.renderer.enabled);

		heart.SendMessage("breakHeart");
		Host.Run(0.25f);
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
		Host.Frame(2.35f);
		Assert.Equal(new Vector2(0.75f, 0.75f), a.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), a.renderer.material.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(0.75f, 0.25f), b.renderer.material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void DeerAnimatorIdlesThenRestsAndWalksBySpeedOnceFinished()
	{
		GameObject deer = Make("elder");
		Add<CharacterController>(deer).velocity = new Vector3(-4, 0, 0);
		Add<Renderer>(deer);
		deerAnimator anim = Add<deerAnimator>(deer);
		anim.idleTextures = Textures("idle", 4);
		anim.walkTextures = Textures("walk", 4);
		anim.canWalk = false;
		Host.Frame();
		Assert.Same(anim.idleTextures[0], Shown(anim));
		Host.Run(0.3f);
		Assert.Same(anim.idleTextures[2], Shown(anim));
		Host.Run(1);
		Assert.Same(anim.idleTextures[2], Shown(anim));

		deer.SendMessage("finished");
		Host.Run(0.1f);
		Assert.Same(anim.walkTextures[1], Shown(anim));
	}

	[Fact]
	public void DeerFramesFollowIdleWalkRunJumpFallAndEat()
	{
		GameObject deer = Make("Player");
		CharacterController cc = Add<CharacterController>(deer);
		Add<Renderer>(deer);
		babyAnimator anim = Add<babyAnimator>(deer);
		anim.idleTextures = Textures("idle", 2);
		anim.walkTextures = Textures("walk", 4);
		anim.runTextures = Textures("run", 4);
		anim.jumpTextures = Textures("jump", 8);
		anim.eatTexture = new Texture("eat");
		cc.isGrounded = true;
		Host.Frame();
		Assert.Same(anim.idleTextures[0], Shown(anim));
		Host.Run(2.1f);
		Assert.Same(anim.idleTextures[1], Shown(anim));
		cc.velocity = new Vector3(3, 0, 0);
		Host.Run(0.2f);
		Assert.Same(anim.walkTextures[1], Shown(anim));
		cc.velocity = new Vector3(-9, 0, 0);
		Host.Run(0.1f);
		Assert.Same(anim.runTextures[2], Shown(anim));

		cc.isGrounded = false;
		cc.velocity = new Vector3(0, 10, 0);
		Host.Run(0.2f);
		Assert.Same(anim.jumpTextures[2], Shown(anim));
		deer.SendMessage("resetJump");
		Host.Frame();
		Assert.Same(anim.jumpTextures[0], Shown(anim));
		cc.velocity = new Vector3(0, -5, 0);
		Host.Frame();
		Assert.Same(anim.jumpTextures[4], Shown(anim));
		deer.SendMessage("eatAnimation");
		Assert.Same(anim.eatTexture, Shown(anim));
	}
}
