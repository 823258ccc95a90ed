/*
 * Tests the terrain save and restore, a new game from the menu, an NPC quest, the pause menu and
 * the double jump animation, each on a scene built inside its test. The terrain and pause tests
 * register levels whose builders run on each load, so objects made there are rebuilt by every
 * Host.LoadLevel. Save-file checks compare the text lines that the terrain and menu write.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissingPartsTests : Game
{
	static mainTerrain BuildTerrain()
	{
		GameObject go = Make("Terrain");
		mainTerrain t = Add<mainTerrain>(go);
		t.xmlScript = Add<xmlManager>(go);
		t.terrain = go;
		// The three orchard blocks named in the starter save, so restored block types can be
		// found.
		t.orchardTerrain = new[] { "save-large01", "uncommon-large01", "common-large02" }.Select(n => Block("orchard-" + n)).ToArray();
		// Every other terrain set is empty, so only orchard blocks are available.
		t.cliffTerrain = t.swampTerrain = t.snowTerrain = t.caveTerrain = t.desertTerrain = new GameObject[0];
		return t;
	}

	[Fact]
	public void SpawnedBlockIsSavedAndRestoredOnTheNextLevel()
	{
		File.WriteAllLines(SaveFile, new[] {
			"<0><type>orchard-save-large01(Clone)</type><x>0</x><y>0</y><z>0</z></0>",
			"<1><type>orchard-uncommon-large01(Clone)</type><x>37</x><y>0</y><z>0</z></1>",
			"<2><type>orchard-common-large02(Clone)</type><x>74</x><y>0</y><z>0</z></2>" });
		mainTerrain t = null;
		Host.AddLevel("game", () => t = BuildTerrain());
		Host.LoadLevel("game");
		// Set after the load, because the level builder makes a new terrain each time.
		t.testBlock = t.orchardTerrain[0];
		Host.Run(0.1f);
		t.SendMessage("spawnNewBlock", 3);
		GameObject block = GameObject.Find("orchard-save-large01(Clone)");
		// Block 3 is placed at x 116.5 and appended as the fourth save line, in the same tag
		// format as the starter blocks.
		Assert.Equal(new Vector3(116.5f, 0, 0), block.transform.position);
		Assert.Equal("<3><type>orchard-save-large01(Clone)</type><x>116.5</x><y>0</y><z>0</z></3>", File.ReadAllLines(SaveFile)[3]);

		// The second load builds a fresh terrain from the file; only the spawned block is expected
		// back as a child, with its saved id and a note that it was already used.
		Host.LoadLevel("game");
		Host.Run(0.2f);
		Assert.Equal(1, t.transform.childCount);
		Transform restored = t.transform.GetChild(0);
		Assert.Equal("orchard-save-large01(Clone)", restored.name);
		Assert.Equal(new Vector3(116.5f, 0, 0), restored.position);
		Assert.Equal("receiveId 3,alreadyUsed", Got(restored));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NewGameOnAFreshSaveWritesTheStarterBlocksAndFadesIntoTheStartLevel()
	{
		Host.AddLevel("nightScene", () => { });
		menuManager menu = Add<menuManager>(Make("Menu"));
		// Plain objects without menuButton: the menuManager alone handles the key selection here.
		menu.continueButton = Make("continue"); menu.newGameButton = Make("new"); menu.optionsButton = Make("opts"); menu.quitButton = Make("quit");
		foreach (GameObject b in new[] { menu.continueButton, menu.newGameButton, menu.optionsButton, menu.quitButton }) Add<GUITexture>(b);
		menu.title = Add<GUITexture>(Make("title"));
		menu.options = Make("options");
		menu.fader = Make("fader");
		Add<GUITexture>(menu.fader);
		Add<deerGodFader>(menu.fader).loadLevel = "";
		Host.Frame();
		// Down from the hidden Continue selects New Game, which writes the three starter lines and
		// loads nightScene a second later.
		Press("key1down");
		Press("p1jump");
		Assert.Equal(3, File.ReadAllLines(SaveFile).Length);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(1);
		Assert.Equal("nightScene", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void QuestGiverTalksThroughTheDialogueBox()
	{
		GUIText box = Dialogue();
		GameObject player = Make("Player");
		player.tag = "Player";
		Add<CharacterController>(player);
		Add<Probe>(player);
		// The NPC's trigger at x 0.5 overlaps the player at the origin, so talking is possible
		// without moving.
		GameObject npcGo = Make("npc", null, 0.5f);
		Add<BoxCollider>(npcGo).isTrigger = true;
		npcManager npc = Add<npcManager>(npcGo);
		npc.requiredItem = "oldKey"; npc.postBroadcast = ""; npc.questId = 4;
		npc.firstDialogue = new[] { "a", "b" };
		npc.completedDialogue = new[] { "c" };
		npc.postDialogue = new string[0];
		npc.rewardObject = Host.Prefab(Make("reward"));
		Host.Frame();
		// key1down starts the talk, each key1skill shows the next line, and after the last line
		// the box closes and the player is told the talk ended.
		Press("key1down");
		Assert.Equal("a", box.text);
		Press("key1skill");
		Assert.Equal("b", box.text);
		Press("key1skill");
		Assert.False(box.enabled);
		Assert.Equal("startedTalking,stoppedTalking", Got(player));
		Host.Run(0.2f);
		// The quest number and stage are stored shortly after the first talk ends.
		Assert.Equal(4, PlayerPrefs.GetInt("questNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("questStage"));

		// Holding the required item switches to the completed dialogue, which moves the quest to
		// stage 2 and spawns the reward.
		PlayerPrefs.SetInt("oldKey", 1);
		Press("key1down");
		Assert.Equal("c", box.text);
		Press("key1skill");
		Host.Run(0.2f);
		Assert.Equal(2, PlayerPrefs.GetInt("questStage"));
		Assert.NotNull(GameObject.Find("reward(Clone)"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// The key is down for one frame and up the next, so one pause toggle is seen.
	/// </summary>
	static void Escape() { Input.SetKey("escape", true); Host.Frame(); Input.SetKey("escape", false); Host.Frame(); }

	[Fact]
	public void PauseMenuResumesQuitsAndGoesToMenu()
	{
		GameObject[] buttons = null;
		Host.AddLevel("menu", () => { });
		Host.AddLevel("game", () =>
		{
			GameObject pause = Make("pause");
			Add<pauseManager>(pause);
			// Buttons stacked at y 0.6, 0.5 and 0.4 under the pause object, so each can be clicked
			// on its own.
			buttons = new[] { 0.6f, 0.5f, 0.4f }.Select(y => Make("button", pause, 0.5f, y)).ToArray();
			foreach (GameObject b in buttons) { b.transform.localScale = new Vector3(0.2f, 0.08f, 1); Add<GUITexture>(b); }
			Add<pauseButtons>(buttons[0]).isResume = true;
			Add<pauseButtons>(buttons[1]).isMenu = true;
			Add<pauseButtons>(buttons[2]).isQuit = true;
		});
		Host.LoadLevel("game");
		Host.Frame();
		Assert.False(buttons[0].guiTexture.enabled);
		Escape();
		// Escape stops time and shows all three buttons; Resume restores time 1 and hides them.
		Assert.Equal(0, Time.timeScale);
		Assert.True(buttons.All(b => b.guiTexture.enabled));
		Click(buttons[0].transform);
		Assert.Equal(1, Time.timeScale);
		Assert.True(buttons.All(b => !b.guiTexture.enabled));
		Escape();
		Click(buttons[2].transform);
		Assert.True(Host.quitRequested);
		// The quit request changes nothing on the host, so the menu button can still be clicked
		// afterwards.
		Click(buttons[1].transform);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void DoubleJumpRestartsTheJumpFrames()
	{
		PlayerPrefs.SetInt("jumpPower", 1);
		Add<Camera>(Make("Gameplay Camera", Make("001 - Camera")));
		Add<BoxCollider>(Make("ground", null, 0, -2)).size = new Vector3(100, 1, 10);
		GameObject player = Make("Player");
		Add<CharacterController>(player);
		Add<AudioSource>(player);
		Add<Renderer>(player);
		Add<playerControls>(player).dust = Host.Prefab(Make("dust"));
		babyAnimator anim = Add<babyAnimator>(player);
		Texture[] jump = { new Texture("j0"), new Texture("j1"), new Texture("j2"), new Texture("j3") };
		anim.jumpTextures = jump;
		anim.idleTextures = anim.walkTextures = anim.runTextures = new[] { new Texture("i0"), new Texture("i1") };
		// 4.5 s passes the start delay before the player can move.
		Host.Run(4.5f);
		Press("p1jump");
		Host.Run(0.1f);
		Assert.Same(jump[1], player.renderer.material.mainTexture);
		// An air jump restarts the jump frames at the first texture.
		Press("p1jump");
		Assert.Same(jump[0], player.renderer.material.mainTexture);
		Assert.Empty(Host.Errors);
	}
}
