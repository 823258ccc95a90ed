/*
 * Exercises quest givers, quest items and triggers, sub-quests, shrines and elders, deer,
 * breakables, hazards, teleporting and projectiles by building small scenes with the Game harness.
 * Each test sets the PlayerPrefs that hold progress, advances frames or seconds through Host, and
 * then checks saved prefs, which named objects can still be found, visible state, and the messages
 * recorded on objects that carry a Probe. The static helpers near the top assemble recurring
 * pieces (player, ground, stage, giver, shrine, elder, doe, breakable, charging ball), so each
 * test only sets the fields it cares about. Loops that build a scene more than once call
 * Host.Reset before each build.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class QuestTests : Game
{
	/// <summary>
	/// Keeps only the space-separated names that GameObject.Find still finds, in the order given,
	/// so one string states which objects survived; with only b gone, "a b c" gives "a c".
	/// </summary>
	static string Alive(string names) { return string.Join(" ", names.Split(' ').Where(n => GameObject.Find(n) != null)); }
	/// <summary>
	/// Reads each space-separated key with PlayerPrefs.GetInt, in order, so several saved ints
	/// compare against one array.
	/// </summary>
	static int[] Prefs(string keys) { return keys.Split(' ').Select(k => PlayerPrefs.GetInt(k)).ToArray(); }
	/// <summary>
	/// Instances made from the registered object are later looked up as its name plus "(Clone)", as
	/// the reward, sparkle and ray checks do.
	/// </summary>
	static GameObject Prefab(string name) { return Host.Prefab(Make(name)); }
	/// <summary>
	/// Like Prefab, but adds T first and returns that component, for fields typed as a component
	/// rather than a GameObject.
	/// </summary>
	static T Asset<T>(string name) where T : Component { T c = Add<T>(Make(name)); Host.Prefab(c.gameObject); return c; }

	/// <summary>
	/// Tagged "Player" and given a CharacterController so Walk can move it; the Probe lets Got
	/// report what the player is sent, as the hurt zone and shrine tests read.
	/// </summary>
	static GameObject Player(float x, float y = 1)
	{
		GameObject p = Make("Player", null, x, y);
		p.tag = "Player";
		Add<CharacterController>(p); Add<Probe>(p);
		return p;
	}

	// Moves a controller to (x, y) and runs the frame that reports its triggers.
	static void Walk(GameObject go, float x, float y = 1)
	{
		// Moving by the offset to the target, instead of setting the position, sends the step
		// through the controller, and z is left as it was.
		go.GetComponent<CharacterController>().Move(new Vector3(x, y, go.transform.position.z) - go.transform.position);
		Host.Frame();
	}

	// Ground with its top at y 0, under the root of block 7 (or the id given).
	static void Ground(int id = 7)
	{
		GameObject block = Make("block");
		Add<blockManager>(block).blockId = id;
		// A box 1 high centred at y -0.5 spans -1 to 0, which is how the top lands at y 0; 400
		// wide, it covers every position these tests walk to.
		Box(Make("ground", block, 0, -0.5f), 400, 1, false);
	}

	// The dialogue box, the gameplay camera and the GUI.
	static GUIText Stage()
	{
		GUIText box = Dialogue();
		// The camera's parent sits at z -10, ten units in front of the z 0 plane the scenes are
		// built on.
		Add<Camera>(Make("Gameplay Camera", Make("001 - Camera", null, 0, 0, -10)));
		Add<Probe>(Make("GUI"));
		return box;
	}

	/// <summary>
	/// Indices 0, 1 and 2 are the giver's first, completed and post dialogue in Talk; the progress
	/// table picks the expected line by index.
	/// </summary>
	static readonly string[] Lines = { "Find my acorn", "My acorn!", "Thanks again" };

	// A quest giver (quest 3, acorn); the player walks up and presses the talk button. A common
	// acorn is one the player picked up in the level, as the inventory keeps it.
	GUIText Talk(GameObject reveal = null, bool common = false)
	{
		GUIText box = Stage();
		GameObject p = Player(-6), go = Make("npc");
		Ground(); Box(go, 4);
		npcManager n = Add<npcManager>(go);
		n.requiredItem = "acorn"; n.itemIsCommon = common; n.postBroadcast = ""; n.questId = 3;
		n.firstDialogue = new[] { Lines[0] }; n.completedDialogue = new[] { Lines[1] }; n.postDialogue = new[] { Lines[2] };
		n.activateItem = reveal; n.rewardObject = Prefab("reward");
		Host.Frame();
		if (common) PlayerPrefs.SetInt("acorn", 1);
		// At x -1.5 the player is inside the giver's 4-wide box around x 0, so the talk key that
		// follows is taken by the giver.
		Walk(p, -1.5f);
		Press("key1down");
		return box;
	}

	/// <summary>
	/// questNum 5 is already past the giver's quest 3, so the post line is told, jump closes the
	/// box, no reward clone appears and the saved progress stays 5/1.
	/// </summary>
	[Fact]
	public void GiverPastItsQuestTellsPostDialogue()
	{
		// A later quest has begun.
		PlayerPrefs.SetInt("questNum", 5); PlayerPrefs.SetInt("questStage", 1); PlayerPrefs.SetInt("acorn", 1);
		GUIText box = Talk();
		Assert.Equal("Thanks again", box.text);
		// The giver is expected with a negative x scale once the player, standing to its left, has
		// talked to it.
		Assert.True(GameObject.Find("npc").transform.localScale.x < 0);
		Press("p1jump");
		Host.Run(0.2f);
		Assert.False(box.enabled);
		Assert.Null(GameObject.Find("reward(Clone)"));
		Assert.Equal(new[] { 5, 1 }, Prefs("questNum questStage"));
	}

	[Fact]
	public void ProgressAndItemChooseTheGiversDialogue()
	{
		// questNum, questStage, acorn saved, acorn common (the GUI is asked to find it), line told
		foreach (int[] c in new[] { new[] { 2, 5, 0, 0, 0 }, new[] { 3, 1, 0, 0, 0 }, new[] { 3, 1, 0, 1, 1 }, new[] { 3, 1, 1, 0, 2 }, new[] { 3, 2, 0, 0, 2 }, new[] { 4, 0, 0, 0, 2 } })
		{
			// Host.Reset gives each case a new scene, and all three prefs are set every time so no
			// case inherits the previous one's values.
			Host.Reset();
			PlayerPrefs.SetInt("questNum", c[0]); PlayerPrefs.SetInt("questStage", c[1]); PlayerPrefs.SetInt("acorn", c[2]);
			// For quest 3 stage 1 the acorn decides: none gives the first line, a common acorn
			// (which Talk saves only after the first frame) gives the completed line, and an acorn
			// saved from the start gives the post line. An earlier quest gives the first line; a
			// later stage or quest gives the post line.
			Assert.Equal(Lines[c[4]], Talk(null, c[3] == 1).text);
			// Only the common-item case sends the GUI a checkForCommon message naming the item;
			// every other case expects the GUI's record to be empty.
			Assert.Equal(c[3] == 1 ? "checkForCommon acorn" : "", Got(GameObject.Find("GUI")));
		}
	}

	/// <summary>
	/// The hidden acornItem passed as activateItem is shown after the first talk: skill then down
	/// empties the box, the item is active 0.1 s later, and a frame with p1vertical held up brings
	/// the first line back.
	/// </summary>
	[Fact]
	public void FirstTalkRevealsTheItemToFetch()
	{
		GameObject acorn = Make("acornItem");
		acorn.SetActive(false);
		GUIText box = Talk(acorn);
		Press("key1skill");
		Press("key1down");
		Assert.Equal("", box.text);
		Host.Run(0.1f);
		Assert.True(acorn.activeSelf);
		Input.SetAxis("p1vertical", 1);
		Host.Frame();
		Assert.Equal(Lines[0], box.text);
	}

	[Fact]
	public void QuestItemTakenSavesItAndShowsItsIcon()
	{
		Stage();
		GameObject p = Player(-5), item = Make("acornItem", null, 2, 1);
		Box(item, 1, 1, false); Box(item, 2);
		questItem q = Add<questItem>(item);
		q.itemName = "acorn"; q.questId = 3; q.isRelic = true; q.relicNumber = 4;
		q.guiTxtr = new Texture("acornIcon");
		q.guiAnimation = Asset<GUITexture>("icon").gameObject;
		q.takeParticle = Prefab("sparkle");
		Host.Frame();
		Walk(p, 1);
		// The first touch, one frame after the scene starts, does not take the item; the player
		// leaves, waits 0.5 s and touches it again.
		Assert.Equal(0, PlayerPrefs.GetInt("acorn"));
		Walk(p, -5);
		Host.Run(0.5f);
		Walk(p, 1);
		// Taking it saves acorn 1, moves progress to quest 3 stage 2 and, as a relic, saves its
		// relicNumber 4 as relicStage.
		Assert.Equal(new[] { 1, 3, 2, 4 }, Prefs("acorn questNum questStage relicStage"));
		GameObject icon = GameObject.Find("icon(Clone)");
		Assert.Equal("acornIcon", icon.guiTexture.texture.name);
		// Expected x is (2 / (5 × 16/9) + 1) / 2 = (0.225 + 1) / 2 ≈ 0.6125, the item's x 2 scaled
		// and then shifted from -1..1 to 0..1; y is fixed at 0.6.
		Assert.Equal(new Vector3((2 / (5 * 16 / 9f) + 1) / 2, 0.6f, 0), icon.transform.position);
		// The pick-up leaves its sparkle clone behind while the item itself is gone.
		Assert.Equal("sparkle(Clone)", Alive("sparkle(Clone) acornItem"));
	}

	[Fact]
	public void QuestPiecesGoOnceProgressIsPast()
	{
		PlayerPrefs.SetInt("questNum", 3); PlayerPrefs.SetInt("questStage", 3);
		// The player starts inside t0, which is past.
		Player(10);
		// Pairs are (quest, stage) against the saved 3/3: (3,2) is behind, (3,3) current, (2,9) an
		// earlier quest, (4,0) a later one; only the last trigger has canReuse off.
		int[] ids = { 3, 3, 2, 4 }, stages = { 2, 3, 9, 0 };
		for (int i = 0; i < 4; i++)
		{
			questItem q = Add<questItem>(Make("i" + i));
			Box(q.gameObject, 1);
			q.questId = ids[i]; q.questStage = stages[i];
			questTrigger t = Add<questTrigger>(Make("t" + i, null, 10 * i + 10));
			Box(t.gameObject, 2);
			t.questId = ids[i]; t.questStage = stages[i]; t.canReuse = i != 3;
		}
		Host.Frame();
		// Items behind progress go in the first frame, while every trigger is still there.
		Assert.Equal("i1 i3 t0 t1 t2 t3", Alive("i0 i1 i2 i3 t0 t1 t2 t3"));
		Host.Run(0.3f);
		// By 0.3 s the triggers behind progress are gone as well, and the one the player started
		// in did not move the saved progress back.
		Assert.Equal("t1 t3", Alive("t0 t1 t2 t3"));
		Assert.Equal(new[] { 3, 3 }, Prefs("questNum questStage"));
		// alreadyUsed removes only the trigger with canReuse off; t1, reusable, stays.
		GameObject.Find("t1").SendMessage("alreadyUsed");
		GameObject.Find("t3").SendMessage("alreadyUsed");
		Host.Frame();
		Assert.Equal("t1", Alive("t1 t3"));
	}

	/// <summary>
	/// Entering the bridge trigger saves its triggerName as 1 and its quest 5 stage 1, then removes
	/// the trigger; the camp counts a rescue only for a friendly deer, not the player.
	/// </summary>
	[Fact]
	public void QuestTriggerAndRescueCampSaveWhoEntered()
	{
		GameObject p = Player(-5);
		questTrigger t = Add<questTrigger>(Make("bridge"));
		Box(t.gameObject, 2);
		t.triggerName = "bridgeCrossed"; t.questId = 5; t.questStage = 1;
		Box(Add<rescueManager>(Make("camp", null, 10)).gameObject, 2);
		GameObject deer = Make("DeerFriendly");
		// Registered as a prefab, so the deer walked into the camp later is a clone named
		// "DeerFriendly(Clone)".
		Add<CharacterController>(deer); Host.Prefab(deer);
		Host.Frame();
		Walk(p, 0);
		Host.Run(0.3f);
		Assert.Equal(new[] { 1, 5, 1 }, Prefs("bridgeCrossed questNum questStage"));
		Assert.Null(GameObject.Find("bridge"));
		Walk(p, 10);
		// The player standing in the camp at x 10 leaves rescueDeer at 0; the deer clone moved
		// from x 14 to 11 sets it.
		Assert.Equal(0, PlayerPrefs.GetInt("rescueDeer"));
		Walk((GameObject)Object.Instantiate(deer, new Vector3(14, 1, 0), Quaternion.identity), 11);
		Assert.Equal(1, PlayerPrefs.GetInt("rescueDeer"));
	}

	/// <summary>
	/// Skunks finish their step once every listed object is removed; the pond needs foodTotal
	/// feedings and then its breakable rock destroyed; the lever forwards its message to the sub.
	/// </summary>
	[Fact]
	public void SubQuestSkunksAndLeverFinishTheirSteps()
	{
		skunkManager s = Add<skunkManager>(Make("skunks"));
		s.finishString = "skunksGone"; s.objects = new[] { Make("s1"), Make("s2") };
		subQuestManager q = Add<subQuestManager>(Make("pond"));
		q.questId = 6; q.questStage = 2; q.requiredItem = "subFixed"; q.foodTotal = 2;
		(q.breakable = Make("rock")).SetActive(false);
		(q.bubbles = Make("bubbles")).SetActive(false);
		q.placeholder = Make("rubble");
		GameObject hatch = Make("hatch", q.sub = Make("sub"));
		Add<Probe>(hatch);
		messageSender m = Add<messageSender>(Make("lever"));
		m.targetObject = q.sub; m.message = "ping";
		Host.Frame();
		s.SendMessage("removeObject");
		// One removal of the two listed objects leaves the finish pref unset; after the second,
		// and a frame, it is 1 and the skunk manager is gone.
		Assert.Equal(0, PlayerPrefs.GetInt("skunksGone"));
		s.SendMessage("removeObject");
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("skunksGone"));
		Assert.Equal("", Alive("skunks"));
		q.SendMessage("subtractFood");
		// With foodTotal 2, after the first food the rubble placeholder still stands and the
		// inactive rock is not found; the second food swaps them.
		Assert.Equal("rubble", Alive("rock rubble"));
		q.SendMessage("subtractFood");
		Assert.Equal("rock", Alive("rock rubble"));
		Object.Destroy(q.breakable);
		Host.Frame(); Host.Frame();
		// Two frames after the rock is destroyed, quest 6 stage 2 and subFixed are saved and the
		// bubbles are shown.
		Assert.Equal(new[] { 6, 2, 1 }, Prefs("questNum questStage subFixed"));
		Assert.True(q.bubbles.activeSelf);
		Host.Run(1.6f);
		m.SendMessage("sendTheMessage");
		// The hatch, a child of the sub, has been sent startAnimation by now, and the lever's ping
		// aimed at the sub is recorded on it after that.
		Assert.Equal("startAnimation,ping", Got(hatch));
	}

	/// <summary>
	/// The player walks into the flower spot, steals the flower at the man, and the broken heart
	/// plays out; the man then follows the player to the path, which saves the wedding task and
	/// sends the couple running to the door at x 20.
	/// </summary>
	[Fact]
	public void CoupleLosesTheFlowerFollowsAndRunsIntoChurch()
	{
		GameObject p = Player(-10), man = Make("man", null, 0, 1);
		Ground();
		Add<CharacterController>(man); Box(man, 6);
		fancyPeople f = Add<fancyPeople>(man);
		f.holdingFlower = f.hasHeart = true;
		(f.flowerItem = Make("flower", man)).SetActive(false);
		heartBroken h = Add<heartBroken>(f.heartHolder = f.heartObject = Make("heart", man));
		Add<Renderer>(h.gameObject);
		h.heartTextures = Textures("t", 5);
		(f.churchTrigger = Make("church")).SetActive(false);
		Box(Add<stealFlower>(Make("steal", man)).gameObject, 1);
		flowerTrigger ft = Add<flowerTrigger>(Make("flowerSpot", null, -6));
		Box(ft.gameObject, 1); ft.triggerObject = man; ft.takeParticle = Prefab("petals");
		moveFancyPeople mv = Add<moveFancyPeople>(Make("path", null, -15));
		Box(mv.gameObject, 1); mv.fancyMan = man; mv.fancyWoman = Make("woman"); mv.spawnPoint = Make("door", null, 20, 1);
		Add<Probe>(mv.fancyWoman);
		mv.questId = 8; mv.questStage = 3; mv.requiredTask = "wedding";
		Host.Frame();
		// At x -6 the player is inside the flower spot, which shows the flower the man holds; the
		// heart only appears about a second later.
		Walk(p, -6);
		Assert.True(f.flowerItem.activeSelf);
		Assert.False(h.renderer.enabled);
		Host.Run(1.1f);
		Assert.True(h.renderer.enabled);
		// Stepping through -2.5 to 0 reaches the steal trigger on the man; the broken heart then
		// steps through its textures, t2 after 0.25 s.
		Walk(p, -2.5f);
		Walk(p, 0);
		Host.Run(0.25f);
		Assert.Equal("t2", h.renderer.material.mainTexture.name);
		Host.Run(0.3f);
		// Once the heart has gone, the church trigger is active and can be found.
		Assert.Equal("church", Alive("heart church"));
		Walk(p, -10);
		Host.Run(0.5f);
		// With the flower taken, the man follows the player left, facing left with a negative x
		// scale.
		Assert.True(man.transform.position.x < -1 && man.transform.localScale.x < 0);
		Walk(p, -15);
		Host.Run(2);
		Assert.Equal(new[] { 8, 3, 1 }, Prefs("questNum questStage wedding"));
		Assert.Equal("doRunIn", Got(mv.fancyWoman));
		// The man ends between x 25 and 27, beyond the door spawn point at x 20.
		Assert.InRange(man.transform.position.x, 25, 27);
	}

	/// <summary>
	/// The learnSkill sits on a child "light" under an object with the given name; the Probe on
	/// that parent records what the shrine sends it.
	/// </summary>
	static learnSkill Shrine(string name, bool first)
	{
		GameObject go = Make("light", Make(name));
		Add<Probe>(go.transform.parent.gameObject);
		Add<Renderer>(go); Add<ParticleSystem>(go); Add<AudioSource>(go);
		learnSkill s = Add<learnSkill>(go);
		s.beginningElder = first; s.textures = Textures("t", 6); s.lightRay = Prefab("ray");
		s.learnText = Asset<GUIText>(name + "Text"); s.learnGUI = Asset<GUITexture>("icon");
		return s;
	}

	[Fact]
	public void ShrineChargedTwoSecondsTeachesOneSkillOnce()
	{
		Stage();
		GameObject p = Player(-5);
		PlayerPrefs.SetInt("dashPower", 1);
		// Shrine a is the beginning elder and teaches Double Jump; b is not, and with dashPower
		// already set it teaches Razor Hoof.
		learnSkill a = Shrine("a", true), b = Shrine("b", false);
		Host.Frame();
		foreach (learnSkill s in new[] { a, b }) { s.SendMessage("playerTarget", p); s.SendMessage("increase"); }
		Host.Run(1.5f);
		// Decreasing before the charge completes turns b off; its next increase charges it again,
		// showing t1 0.6 s in and teaching 2.1 s after the restart, the same time a needed.
		b.SendMessage("decrease");
		Assert.False(b.renderer.enabled);
		b.SendMessage("increase");
		Host.Run(0.6f);
		Assert.Equal("Learned Double Jump", GameObject.Find("aText(Clone)").guiText.text);
		Assert.Equal("t1", b.renderer.material.mainTexture.name);
		// At 2.1 s only a's skill is saved.
		Assert.Equal(new[] { 1, 0 }, Prefs("jumpPower razorPower"));
		Host.Run(1.5f);
		Assert.Equal("Learned Razor Hoof", GameObject.Find("bText(Clone)").guiText.text);
		// A third charge of b teaches nothing more: the light ends off and antlerPower stays 0.
		b.SendMessage("increase");
		Host.Run(2.5f);
		Assert.False(b.renderer.enabled);
		Assert.Equal(new[] { 1, 1, 0 }, Prefs("dashPower razorPower antlerPower"));
		// Each shrine that taught sent one addPower to the player, and b's parent got finished.
		Assert.Equal("addPower,addPower", Got(p));
		Assert.Equal("finished", Got(GameObject.Find("b")));
	}

	/// <summary>
	/// The elder has the talk box, a key prompt 2 above it, and a learnElder child that is the
	/// first elder and belongs to quest 4.
	/// </summary>
	static showKey Elder()
	{
		GameObject e = Make("elder", null, 0, 1);
		Add<CharacterController>(e); Box(e, 4);
		Add<elderDeer>(e).dialogue = new[] { "Hello" };
		showKey k = Add<showKey>(e);
		Add<Renderer>(k.key = Make("key", e, 0, 2));
		GameObject go = Make("learn", e);
		Add<Renderer>(go); Add<ParticleSystem>(go); Add<AudioSource>(go);
		learnElder l = Add<learnElder>(go);
		l.firstElder = true; l.questId = 4; l.textures = Textures("t", 6); l.lightRay = Prefab("ray");
		l.learnText = Asset<GUIText>("text"); l.learnGUI = Asset<GUITexture>("icon");
		return k;
	}

	/// <summary>
	/// An elder whose powers are all known removes itself; otherwise talking shows its line and
	/// hides the key prompt, and the skill press shows a light ray only when jumpPower was unknown,
	/// saving it either way.
	/// </summary>
	[Fact]
	public void ElderTalksOnceThenTeachesItsPowerUnlessKnown()
	{
		foreach (string k in new[] { "jumpPower", "dashPower", "razorPower", "antlerPower" }) PlayerPrefs.SetInt(k, 1);
		Player(-6); Elder();
		Host.Frame();
		// With every power already known, the elder is gone after the first frame.
		Assert.Equal("", Alive("elder"));
		foreach (int known in new[] { 1, 0 })
		{
			Host.Reset();
			// DeleteAll clears the powers the first scene set, so only jumpPower decides this
			// case.
			PlayerPrefs.DeleteAll(); PlayerPrefs.SetInt("jumpPower", known);
			GUIText box = Stage();
			GameObject p = Player(-6);
			Ground();
			showKey key = Elder();
			Host.Frame();
			Walk(p, -1.5f);
			Assert.True(key.key.renderer.enabled);
			Press("key1down");
			Assert.Equal("Hello", box.text);
			Assert.False(key.key.renderer.enabled);
			Press("key1skill");
			// The key is no longer found after the skill press in either case; the ray clone
			// appears only when the power was unknown.
			Assert.Equal(known == 1 ? "" : "ray(Clone)", Alive("ray(Clone) key"));
			Assert.Equal(1, PlayerPrefs.GetInt("jumpPower"));
			Press("key1down");
			Assert.False(box.enabled);
		}
		// The loop ends with the unknown case, whose taught text is checked here.
		Assert.Equal("Learned Double Jump", GameObject.Find("text(Clone)").guiText.text);
	}

	/// <summary>
	/// The key prompt shows in range, hides and shows on deactivateKey and activateKey, mirrors the
	/// npc's facing, and hides when the player walks away; hovering a skill icon makes its parent
	/// ask for that skill's info.
	/// </summary>
	[Fact]
	public void KeyPromptFollowsRangeAndFacingHoverNamesSkill()
	{
		GameObject p = Player(-6), npc = Make("npc");
		Box(npc, 4);
		showKey k = Add<showKey>(npc);
		Add<Renderer>(k.key = Make("key", npc, 0, 2));
		k.key.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		Host.Frame();
		Walk(p, -1.5f);
		Assert.True(k.key.renderer.enabled);
		npc.transform.localScale = new Vector3(-1, 1, 1);
		k.SendMessage("deactivateKey");
		Host.Frame();
		Assert.False(k.key.renderer.enabled);
		// With the npc at x scale -1, the key's local x scale of 0.5 is expected as -0.5.
		Assert.Equal(-0.5f, k.key.transform.localScale.x);
		k.SendMessage("activateKey");
		Host.Frame();
		Assert.True(k.key.renderer.enabled);
		Walk(p, -6);
		Assert.False(k.key.renderer.enabled);

		GameObject skills = Make("skills"), dash = Make("Dash", skills, 0.5f, 0.5f);
		Add<Probe>(skills); Add<infoSkill>(dash);
		Add<GUITexture>(dash).transform.localScale = new Vector3(0.1f, 0.1f, 1);
		Input.mousePosition = new Vector3(640, 360, 0);
		Host.Frame();
		// The parent of the hovered Dash icon is sent checkForInfo with the child's name.
		Assert.Equal("checkForInfo Dash", Got(skills));
	}

	// A doe on the ground with her heart, which fills into the given fawn.
	static heart Doe(GameObject fawn = null)
	{
		GameObject doe = Make("doe", null, 0, 1);
		Add<CharacterController>(doe).radius = 0.2f;
		femaleDeer d = Add<femaleDeer>(doe);
		heart h = Add<heart>(d.heart = Make("heart", doe));
		Add<Renderer>(h.gameObject).enabled = false;
		Add<ParticleSystem>(h.gameObject); Add<AudioSource>(h.gameObject);
		h.textures = Textures("t", 5); h.lightRay = Prefab("ray"); h.babyDeer = fawn;
		return h;
	}

	/// <summary>
	/// Counts the log lines a fawn produces when given its id; the doe tests compare that count
	/// against the ground's block id.
	/// </summary>
	static int IdLines(int id) { return Host.Log.Count(l => l == "got id for baby: " + id); }

	/// <summary>
	/// With deerType 1 and the player 1.5 away, the heart appears after about a second, shows t2
	/// around 3.6 s, and is gone by 6.2 s, leaving the ray clone and the fawn.
	/// </summary>
	[Fact]
	public void DoeFillsHeartIntoAFawnWithTheBlockId()
	{
		PlayerPrefs.SetInt("deerType", 1);
		Player(1.5f); Ground();
		heart h = Doe(Fawn(0, 1, true));
		Host.Run(1.1f);
		Assert.True(h.renderer.enabled);
		Host.Run(2.5f);
		Assert.Equal("t2", h.renderer.material.mainTexture.name);
		Host.Run(2.6f);
		Assert.False(h.renderer.enabled);
		Assert.Equal("ray(Clone) babyDeer", Alive("ray(Clone) babyDeer"));
		// The fawn is reported twice with the ground's block id 7.
		Assert.Equal(2, IdLines(7));
	}

	/// <summary>
	/// The doe shows its heart only when deerType is 1, the player is close and not tagged
	/// invisible, and it has not been used; an increase sent straight to the heart still brings the
	/// fawn, and a far doe wanders within bounds.
	/// </summary>
	[Fact]
	public void DoePatrolsAndLovesOnlyAVisibleDeerNearby()
	{
		GameObject p = Player(1.5f);
		Ground(0);
		heart h = Doe(Fawn(0, 1, true));
		Transform far = Doe().transform.parent, doe = h.transform.parent;
		far.position = new Vector3(100, 1, 0);
		Host.Run(2);
		Assert.False(h.renderer.enabled);
		// deerType 1 is what the doe needs; with the player 1.5 away the heart shows within 0.1 s.
		PlayerPrefs.SetInt("deerType", 1);
		Host.Run(0.1f);
		Assert.True(h.renderer.enabled);
		// At x 2.5 the player is too far and the heart hides.
		Walk(p, 2.5f);
		Assert.False(h.renderer.enabled);
		p.tag = "invisible";
		Walk(p, 1.5f);
		Host.Run(1.5f);
		Assert.False(h.renderer.enabled);
		p.tag = "Player";
		// After alreadyUsed the doe no longer shows its heart, even with a visible player next to
		// it.
		doe.SendMessage("alreadyUsed");
		Host.Run(1.5f);
		Assert.False(h.renderer.enabled);
		h.SendMessage("increase");
		Host.Run(5.1f);
		Assert.Equal("babyDeer", Alive("babyDeer"));
		// A direct increase still makes the fawn; its id is 0, the block id this ground was given.
		Assert.Equal(1, IdLines(0));
		float reach = 0;
		// Over 600 frames the far doe, with no player near, strays at least 1 and at most 20 from
		// x 100.
		for (int i = 0; i < 600; i++) { Host.Frame(); reach = Math.Max(reach, Math.Abs(far.position.x - 100)); }
		Assert.InRange(reach, 1, 20);
	}

	[Fact]
	public void FawnChasesEatsJumpsAndTakesHits()
	{
		GameObject p = Player(50); Ground();
		GameObject f = Fawn(0), food = Make("berries", null, 2, 1);
		food.tag = "Food";
		Box(food, 1); Add<Probe>(food);
		// The wall spans y 0 to 1.5 at x 6, between the food at x 2 and the player at x 14.5.
		Box(Make("wall", null, 6, 0.75f), 1, 1.5f, false);
		// It waits for the far player, falling faster all the while, and lands when the player comes.
		Host.Run(4);
		p.transform.position = new Vector3(14.5f, 1, 0);
		Host.Frame();
		Assert.Equal(1, f.transform.position.y, 3);
		float top = 0;
		for (int i = 0; i < 240; i++) { Host.Frame(); top = Math.Max(top, f.transform.position.y); }
		Assert.Equal("stoleFood", Got(food));
		// Rising above 2.5 shows the fawn jumped the wall, and ending between 6.5 and 14 shows it
		// crossed without reaching the player.
		Assert.True(top > 2.5f);
		Assert.InRange(f.transform.position.x, 6.5f, 14);
		for (int i = 0; i < 4; i++) f.SendMessage("OnDamage", 3);
		// Four hits of 3 leave the fawn at health 1.
		Assert.Equal(1, f.GetComponent<babyHealth>().health);
		f.SendMessage("spikeHit");
		Host.Frame();
		// Unity's overloaded == reports a destroyed object as null, so this checks that spikeHit
		// destroyed the fawn.
		Assert.True(f == null);
	}

	[Fact]
	public void FawnPatrolsAgainOnceThePlayerIsFar()
	{
		GameObject p = Player(14.5f); Ground();
		GameObject f = Fawn(0);
		Host.Run(1.1f);
		// A second after starting near the player the fawn runs at 9 along x; once the player is
		// 20 behind, its speed drops to at most 4 either way.
		Assert.Equal(9, f.GetComponent<CharacterController>().velocity.x, 1);
		p.transform.position = new Vector3(f.transform.position.x - 20, 1, 0);
		Host.Run(5);
		Assert.InRange(f.GetComponent<CharacterController>().velocity.x, -4.01f, 4.01f);
	}

	/// <summary>
	/// The object floats at y 3 with a solid box; each of its items drop prefabs is a separate nut
	/// tagged "Food" with a Rigidbody, so Drops can count the clones.
	/// </summary>
	static objectHealth Breakable(string name, int items, bool limit, int dropLimit = 0)
	{
		GameObject go = Make(name, null, 0, 3);
		Box(go, 1, 1, false); Add<Renderer>(go);
		objectHealth o = Add<objectHealth>(go);
		o.deathPrefab = Prefab("debris");
		o.itemDrop = Enumerable.Range(0, items).Select(i => { GameObject d = Make("nut"); d.tag = "Food"; Add<Rigidbody>(d); return Host.Prefab(d); }).ToArray();
		o.useDropLimit = limit; o.dropLimit = dropLimit;
		return o;
	}

	/// <summary>
	/// Counts every object tagged "Food", which here means the nut clones dropped so far.
	/// </summary>
	static int Drops() { return GameObject.FindGameObjectsWithTag("Food").Length; }

	/// <summary>
	/// With luck 2, the crate ignores a plain hit, takes a projectile hit and later hits, and when
	/// it breaks drops its limit of 0 plus the luck; the thorn, needing the razor hoof, falls only
	/// to razorHit.
	/// </summary>
	[Fact]
	public void BreakableTakesDashProjectileOrRazorHitsAndDropsLimitPlusLuck()
	{
		PlayerPrefs.SetInt("luck", 2);
		objectHealth o = Breakable("crate", 1, true), razor = Breakable("thorn", 0, true);
		o.health = 3; razor.needsRazorHoof = true;
		Host.Frame();
		o.SendMessage("gotHit", 1);
		razor.SendMessage("gotHit", 1);
		// Neither plain hit counts: the crate stays at 3, and the thorn, which needs the razor
		// hoof, at 1.
		Assert.Equal(new[] { 3, 1 }, new[] { o.health, razor.health });
		razor.SendMessage("razorHit", 1);
		o.SendMessage("projectileHit", 1);
		o.SendMessage("gotHit", 1);
		// After the projectile hit and another plain hit, the crate is at 1 and has dropped
		// nothing.
		Assert.Equal(1, o.health);
		Assert.Equal(0, Drops());
		o.SendMessage("gotHit", 1);
		// Breaking drops dropLimit 0 plus luck 2 = 2 nuts, although itemDrop holds a single
		// prefab.
		Assert.Equal(2, Drops());
		Vector3 v = GameObject.FindGameObjectWithTag("Food").rigidbody.velocity;
		// Each drop is thrown with an x speed of at most 14 either way and a y speed between 10
		// and 22.
		Assert.True(Math.Abs(v.x) <= 14 && v.y >= 10 && v.y <= 22);
		Host.Frame();
		// A frame later only the debris clone is left; both breakables are gone.
		Assert.Equal("debris(Clone)", Alive("debris(Clone) crate thorn"));
	}

	/// <summary>
	/// Without a limit every item is dropped; a used breakable drops nothing even with a limit of
	/// 5; a touch-destroyed one hides after about a second and drops dropDelay later.
	/// </summary>
	[Fact]
	public void DropsByLimitUseAndTouchedDestroy()
	{
		PlayerPrefs.SetInt("luck", 2);
		GameObject p = Player(-10);
		objectHealth all = Breakable("all", 3, false), used = Breakable("used", 1, true, 5), touched = Breakable("touched", 1, false);
		all.needsDash = used.needsDash = false;
		touched.transform.position = new Vector3(5, 1, 0);
		touched.collider.isTrigger = touched.destroyOnTouch = true;
		touched.dropDelay = 0.5f;
		Host.Frame();
		all.SendMessage("gotHit", 1);
		Assert.Equal(3, Drops());
		used.SendMessage("alreadyUsed");
		used.SendMessage("gotHit", 1);
		// Once alreadyUsed, the breakable drops nothing.
		Assert.Equal(3, Drops());
		Walk(p, 5);
		Host.Run(0.9f);
		Assert.True(touched.renderer.enabled);
		Host.Run(0.2f);
		// The touched object hides between 0.9 and 1.1 s after the player arrives, still without
		// dropping.
		Assert.False(touched.renderer.enabled);
		Assert.Equal(3, Drops());
		Host.Run(0.5f);
		// 0.5 s later, dropDelay, three more drops appear and the object is gone.
		Assert.Equal(6, Drops());
		Assert.Equal("", Alive("touched"));
	}

	[Fact]
	public void HurtZoneHurtsOncePerHalfSecond()
	{
		Stage();
		GameObject p = Player(-10), wolf = Make("wolf", null, 20, 1);
		// The zone sits 3 below its parent at y 4, so at y 1, the height the player walks at.
		hurtTrigger h = Add<hurtTrigger>(Make("zone", Make("thorns", null, 0, 4), 0, -3));
		Box(h.gameObject, 2); h.blood = Prefab("blood");
		wolf.tag = "Enemy";
		Box(wolf, 1, 1, false); Add<Probe>(wolf); Add<Rigidbody>(wolf).isKinematic = true;
		Box(Add<hurtTrigger>(Make("zone2", null, 20, 1)).gameObject, 2);
		Host.Frame();
		Walk(p, 0);
		Host.Frame();
		Assert.Equal("OnDamage 1", Got(p));
		// The blood appears at (0, 2.5), 1.5 above the zone's centre.
		Assert.Equal(new Vector3(0, 2.5f, 0), GameObject.Find("blood(Clone)").transform.position);
		Host.Run(0.4f);
		Assert.Equal("OnDamage 1", Got(p));
		Host.Run(0.2f);
		// Staying in the zone, the player is hurt a second time between 0.4 and 0.6 s after the
		// first.
		Assert.Equal("OnDamage 1,OnDamage 1", Got(p));
		// An "Enemy"-tagged kinematic body inside the second zone is hurt on the same schedule but
		// is sent gotHit instead.
		Assert.Equal("gotHit 1,gotHit 1", Got(wolf));
	}

	[Fact]
	public void TeleportLandsAheadPastSpikes()
	{
		GameObject p = Player(0, 5);
		teleportRaycast t = Add<teleportRaycast>(Make("probe", p));
		t.teleportParticle = Prefab("flash");
		Box(Make("spikes", null, 10, -0.5f), 4, 1, false).tag = "spikes";
		Box(Make("ground", null, 30, -0.5f), 20, 1, false);
		Host.Frame();
		// The probe is expected 10 ahead of the player along x and 100 above it: from (0, 5) that
		// gives (10, 105).
		Assert.Equal(new Vector3(10, 105, 0), t.transform.position);
		p.BroadcastMessage("teleport");
		// Spikes cover x 8 to 12 and the ground starts at x 20; the teleport puts the player at
		// (23, 1.5) on the ground beyond the spikes, with the flash parented to the player.
		Assert.Equal(new Vector3(23, 1.5f, 0), p.transform.position);
		Assert.Equal(p.transform, GameObject.Find("flash(Clone)").transform.parent);
		p.transform.localScale = new Vector3(-1, 1, 1);
		Host.Frame();
		// Facing left from (23, 1.5), the probe is at 23 - 10 and 1.5 + 100.
		Assert.Equal(new Vector3(13, 101.5f, 0), t.transform.position);
	}

	// A projectile charging in the hand of a caster facing the given way.
	static iceandfireball Ball(float facing, bool ice)
	{
		GameObject caster = Make("caster");
		caster.transform.localScale = new Vector3(facing, 1, 1);
		// The ball starts as a child of the caster, 1.5 along x; its parent's x scale gives the
		// facing.
		GameObject go = Make("ball", caster, 1.5f);
		Add<Renderer>(go); Box(go, 1, 1); Add<Rigidbody>(go).isKinematic = true;
		iceandfireball b = Add<iceandfireball>(go);
		b.chargeTextures = Textures("t", 4); b.blastTextures = Textures("t", 3); b.isIce = ice;
		return b;
	}

	[Fact]
	public void ChargedFireballHitsBySpeed()
	{
		iceandfireball b = Ball(1, false);
		GameObject explosion = Make("boom");
		Add<ParticleSystem>(Make("sparks", explosion));
		b.explosionParticle = Host.Prefab(explosion);
		GameObject rock = Make("rock", null, 12, 0);
		Box(rock, 1, 10, false); Add<Probe>(rock);
		Host.Frame();
		Host.Run(1);
		// The expectation counts 61 frames of growth at 1.65/360 each from 0.35: 0.35 + 0.2796 ≈
		// 0.63.
		Assert.Equal(0.35f + 1.65f * 61 / 360, b.transform.localScale.x, 3);
		Press("p1power");
		Assert.Null(b.transform.parent);
		// Release leaves the ball unparented, with a speed of 12 plus 4/60 for each of 62 charged
		// frames, times 1.5: 1.5 × (12 + 4.13) ≈ 24.2.
		Assert.Equal(1.5f * (12 + 62 * 4 / 60f), b.rigidbody.velocity.x, 2);
		Host.Run(1);
		// The hit reaches the rock as gotHit 2 followed by projectileHit 2, and the ball is
		// destroyed.
		Assert.Equal("gotHit 2,projectileHit 2", Got(rock));
		Assert.True(b == null);
		// The explosion's particle size follows the same 62-frame charge: 62/360 × 12 + 1 ≈ 3.07.
		Assert.Equal(62 / 360f * 12 + 1, GameObject.Find("sparks").particleSystem.startSize, 2);
	}

	[Fact]
	public void IceBallAutoReleasesFreezesAndLightsFires()
	{
		iceandfireball b = Ball(-1, true);
		b.maxSize = 1;
		GameObject torch = Make("torch", null, -8, 0), wolf = Make("wolf", null, -16, 0);
		torch.tag = "pushabletrigger";
		Box(torch, 1, 10); Box(wolf, 1, 10, false);
		Add<Probe>(torch); Add<Probe>(wolf);
		Host.Run(2.3f);
		// With maxSize 1, the ball lets go by itself between 2.3 and 2.4 s.
		Assert.NotNull(b.transform.parent);
		Host.Run(0.1f);
		Assert.Null(b.transform.parent);
		Press("p1power");
		// Pressing power after the ball has already gone must log no errors, and the ball keeps
		// flying nearly level.
		Assert.Equal("", string.Join("\n", Host.Errors));
		Assert.True(b.rigidbody.velocity.y < 0.5f);
		Host.Run(1);
		// Flying left, it passes the "pushabletrigger" torch, which is sent gotFrozen 9 and
		// lightFire, then hits the wolf and is destroyed.
		Assert.Equal("gotFrozen 9,lightFire", Got(torch));
		Assert.Equal("gotFrozen 9", Got(wolf));
		Assert.True(b == null);
	}

	[Fact]
	public void WitchFireballHomesThenCursesToToad()
	{
		GameObject p = Player(-20), witch = Make("witch", null, 10, 5), ball = Make("fireball", witch);
		witch.transform.localScale = new Vector3(2, 2, 2);
		Add<Probe>(witch); Add<AudioSource>(ball);
		Add<CharacterController>(ball).isTrigger = true;
		Add<witchFireball>(ball).impactParticle = Prefab("smoke");
		ball.SendMessage("getTarget", p);
		ball.SendMessage("returnTo", witch);
		// A second ball at a mark level with the witch flies straight at it.
		GameObject flat = Make("flat", witch);
		Add<AudioSource>(flat);
		Add<CharacterController>(flat).isTrigger = true;
		Add<witchFireball>(flat);
		flat.SendMessage("getTarget", Make("mark", null, -20, 5));
		Host.Run(0.25f);
		Assert.Equal(0.275f, ball.transform.localScale.x, 2);
		Host.Run(0.25f);
		// By 0.5 s the homing ball has left the witch; the one aimed at the mark level with it
		// flies straight along y 5.
		Assert.Null(ball.transform.parent);
		Assert.True(flat != null);
		Assert.InRange(flat.transform.position.x, 0, 9.5f);
		Assert.Equal(5, flat.transform.position.y, 3);
		Object.Destroy(flat);
		Walk(p, -20, 40);
		Host.Run(0.5f);
		Vector3 at = ball.transform.position;
		Host.Frame();
		Vector3 step = ball.transform.position - at;
		// With the player high above, the ball steps left and up toward it.
		Assert.True(step.x < 0 && step.y > 0);
		at = ball.transform.position;
		Walk(p, -20, -40);
		// One frame after the player drops to y -40, the ball still moves in the direction it had.
		Assert.Equal(step.normalized, (ball.transform.position - at).normalized);
		Walk(p, ball.transform.position.x, ball.transform.position.y);
		// Touching the player sends turnToToad to the player and resetCounter to the witch, and
		// leaves a smoke clone in place of the ball.
		Assert.Equal("turnToToad", Got(p));
		Assert.Equal("resetCounter", Got(witch));
		Assert.Equal("smoke(Clone)", Alive("smoke(Clone) fireball"));
	}
}
