using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissingPartsTests : Game
{
	// Probe: records the block id a terrain block receives and the talk messages the player gets.
	public class Probe : MonoBehaviour
	{
		public int id = -1;
		public string got = "";
		void receiveId(int i) { id = i; }
		void startedTalking() { got += "started "; }
		void stoppedTalking() { got += "stopped "; }
	}


	static mainTerrain BuildTerrain()
	{
		GameObject go = Make("Terrain");
		mainTerrain t = Add<mainTerrain>(go);
		t.xmlScript = Add<xmlManager>(go);
		t.terrain = go;
		t.orchardTerrain = new[] { "save-large01", "uncommon-large01", "common-large02" }.Select(n => Block<Probe>("orchard-" + n)).ToArray();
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
		t.testBlock = t.orchardTerrain[0];
		Host.Run(0.1f);
		t.SendMessage("spawnNewBlock", 3);
		GameObject block = GameObject.Find("orchard-save-large01(Clone)");
		Assert.Equal(new Vector3(116.5f, 0, 0), block.transform.position);
		Assert.Equal("<3><type>orchard-save-large01(Clone)</type><x>116.5</x><y>0</y><z>0</z></3>", File.ReadAllLines(SaveFile)[3]);

		Host.LoadLevel("game");
		Host.Run(0.2f);
		Assert.Equal(1, t.transform.childCount);
		Transform restored = t.transform.GetChild(0);
		Assert.Equal("orchard-save-large01(Clone)", restored.name);
		Assert.Equal(new Vector3(116.5f, 0, 0), restored.position);
		Assert.Equal(3, restored.GetComponent<Probe>().id);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NewGameFadesIntoTheStartLevel()
	{
		// An earlier save: without one newGame saves an empty XmlDocument, which .NET refuses.
		File.WriteAllText(SaveFile, "<9><type>old</type></9>");
		Host.AddLevel("nightScene", () => { });
		menuManager menu = Add<menuManager>(Make("Menu"));
		menu.continueButton = Make("continue"); menu.newGameButton = Make("new"); menu.optionsButton = Make("opts"); menu.quitButton = Make("quit");
		foreach (GameObject b in new[] { menu.continueButton, menu.newGameButton, menu.optionsButton, menu.quitButton }) Add<GUITexture>(b);
		menu.title = Add<GUITexture>(Make("title"));
		menu.options = Make("options");
		menu.fader = Make("fader");
		Add<GUITexture>(menu.fader);
		Add<deerGodFader>(menu.fader).loadLevel = "";
		Host.Frame();
		Press("key1down");
		Press("p1jump");
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(1);
		Assert.Equal("nightScene", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	static GameObject DialogueBox()
	{
		GameObject box = Make("dialogueBox");
		Add<GUIText>(box);
		Add<dialogueBox>(box);
		return box;
	}

	[Fact]
	public void QuestGiverTalksThroughTheDialogueBox()
	{
		GUIText box = DialogueBox().guiText;
		GameObject player = Make("Player");
		player.tag = "Player";
		Add<CharacterController>(player);
		Probe probe = Add<Probe>(player);
		GameObject npcGo = Make("npc", null, 0.5f);
		Add<BoxCollider>(npcGo).isTrigger = true;
		npcManager npc = Add<npcManager>(npcGo);
		npc.requiredItem = "oldKey"; npc.postBroadcast = ""; npc.questId = 4;
		npc.firstDialogue = new[] { "a", "b" };
		npc.completedDialogue = new[] { "c" };
		npc.postDialogue = new string[0];
		npc.rewardObject = Host.Prefab(Make("reward"));
		Host.Frame();
		Press("key1down");
		Assert.Equal("a", box.text);
		Press("key1skill");
		Assert.Equal("b", box.text);
		Press("key1skill");
		Assert.False(box.enabled);
		Assert.Equal("started stopped ", probe.got);
		Host.Run(0.2f);
		Assert.Equal(4, PlayerPrefs.GetInt("questNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("questStage"));

		PlayerPrefs.SetInt("oldKey", 1);
		Press("key1down");
		Assert.Equal("c", box.text);
		Press("key1skill");
		Host.Run(0.2f);
		Assert.Equal(2, PlayerPrefs.GetInt("questStage"));
		Assert.NotNull(GameObject.Find("reward(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ElderTalkEndsInLearning()
	{
		DialogueBox();
		Add<Camera>(Make("Gameplay Camera", Make("001 - Camera")));
		Make("GUI");
		GameObject player = Make("Player");
		player.tag = "Player";
		Add<BoxCollider>(player);
		GameObject elder = Make("elder");
		Add<CharacterController>(elder);
		Add<elderDeer>(elder).dialogue = new[] { "listen" };
		GameObject learn = Make("learn", elder);
		Add<Renderer>(learn); Add<ParticleSystem>(learn); Add<AudioSource>(learn);
		learnElder le = Add<learnElder>(learn);
		le.firstElder = true;
		le.lightRay = Host.Prefab(Make("ray"));
		GameObject gui = Make("learnGUI"), text = Make("learnText");
		le.learnGUI = Add<GUITexture>(gui); le.learnText = Add<GUIText>(text);
		Host.Prefab(gui); Host.Prefab(text);
		Host.Frame();
		elder.SendMessage("OnTriggerEnter", player.collider);
		Press("key1down");
		Press("key1skill");
		Assert.Equal(1, PlayerPrefs.GetInt("jumpPower"));
		Assert.Equal("Learned Double Jump", GameObject.Find("learnText(Clone)").guiText.text);
		Assert.Empty(Host.Errors);
	}

	static void Click(GameObject button)
	{
		Input.mousePosition = new Vector3(button.transform.position.x * Screen.width, button.transform.position.y * Screen.height, 0);
		Host.Frame();
		Input.SetMouseButton(0, true); Host.Frame();
		Input.SetMouseButton(0, false); Host.Frame();
	}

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
		Assert.Equal(0, Time.timeScale);
		Assert.True(buttons.All(b => b.guiTexture.enabled));
		Click(buttons[0]);
		Assert.Equal(1, Time.timeScale);
		Assert.True(buttons.All(b => !b.guiTexture.enabled));
		Escape();
		Click(buttons[2]);
		Assert.True(Host.quitRequested);
		Click(buttons[1]);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void DeathFadesTheMusicOut()
	{
		GameObject music = Make("Music");
		AudioSource source = Add<AudioSource>(music);
		musicManager mm = Add<musicManager>(music);
		mm.songs = new[] { new AudioClip("song", 100) };
		mm.startDelay = 0;
		GameObject gui = Make("GUI");
		Make("Bars", gui); Make("Fader", gui);
		Host.Run(2 / 60f);
		Assert.True(source.isPlaying);
		GameObject player = Make("Player", null, 0, -600);
		Add<AudioSource>(player);
		Add<playerHealth>(player);
		Host.Run(1);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Assert.True(source.isPlaying);
		Host.Run(1.2f);
		Assert.True(source.volume <= 0);
		Assert.False(source.isPlaying);
		Assert.Empty(Host.Errors);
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
		Host.Run(4.5f);
		Press("p1jump");
		Host.Run(0.1f);
		Assert.Same(jump[1], player.renderer.material.mainTexture);
		Press("p1jump");
		Assert.Same(jump[0], player.renderer.material.mainTexture);
		Assert.Empty(Host.Errors);
	}
}
