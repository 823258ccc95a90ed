// The start: the part Unity's player does for the deer game, and no more. It registers the
// scenes (level 0 "menu", "nightScene", "mainLevel") built from the game's own scripts with blank
// placeholder art and sound, loads level 0, runs frames at 60 a second while feeding the input
// read from standard input, and prints what the scripts print, each level load, and at the end
// the level, the player, the terrain blocks (and fawn) and the saved prefs of note.
//
//   dotnet run --project example -- [saveFolder] < example/newgame.txt
//
// saveFolder is persistentDataPath (PlayerPrefs.txt and SaveData.xml); without it the
// PERSISTENT_DATA_PATH variable, else ./savedata, so a second run continues the first one's save.
//
// Input, one change a line, at a time in seconds from the start of the run (unscaled):
//   <time> button <name> down|up     2.5 button p1jump down
//   <time> key <name> down|up        4 key escape down
//   <time> axis <name> <value>       3.0 axis p1horizontal 1
//   <time> mouse <x> <y> [down|up]   5 mouse 640 360 down   (pixels of 1280x720 from the bottom
//                                    left; down/up is the left button, pressed where it moves to;
//                                    the move is the "mousex" axis for that frame)
//   <time> send <object> <method> [arg]   20 send Terrain spawnNewBlock 3
//                                    a message as a script outside this code would send it to the
//                                    named object (arg: int, float or string); not game logic
// Blank lines and '#' comments are skipped. The run ends 3 s after the last line, or on Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		if (args.Length > 0) Host.persistentDataPath = Path.GetFullPath(args[0]);
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var input = new List<KeyValuePair<float, string>>();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			line = line.Split('#')[0].Trim();
			if (line.Length > 0) input.Add(new KeyValuePair<float, string>(float.Parse(line.Split(' ')[0]), line));
		}
		input = input.OrderBy(e => e.Key).ToList();
		float end = (input.Count > 0 ? input.Last().Key : 0) + 3;

		Host.AddLevel("menu", MenuScene);
		Host.AddLevel("nightScene", () => Add<deerGodFader>(Gui(Make("deerGod"), .5f, .5f, 1, 1).gameObject).loadLevel = "mainLevel");
		Host.AddLevel("mainLevel", MainLevel);
		int frame = 0, next = 0;
		Host.LevelLoaded += name => Console.WriteLine("== level " + name + " loaded at " + (frame / 60f).ToString("0.00") + " s");
		Console.WriteLine("save folder: " + Host.persistentDataPath);
		Host.LoadLevel("menu");
		for (; frame / 60f < end && !Host.quitRequested; frame++)
		{
			for (; next < input.Count && input[next].Key <= frame / 60f; next++) Feed(input[next].Value);
			Host.Frame();
			Input.SetAxis("mousex", 0); // the mouse axis is the motion of its frame alone
		}

		Console.WriteLine("== end at " + (frame / 60f).ToString("0.00") + " s" + (Host.quitRequested ? " (quit)" : "") + ", level " + Application.loadedLevelName);
		GameObject player = GameObject.Find("Player");
		playerHealth vitals = player ? player.GetComponent<playerHealth>() : null;
		if (vitals) Console.WriteLine("player at " + Where() + ": health " + vitals.health + ", hunger " + vitals.hunger + ", energy " + vitals.energy + ", experience " + vitals.experience);
		else Console.WriteLine("saved vitals: health " + PlayerPrefs.GetInt("health") + ", hunger " + PlayerPrefs.GetFloat("hunger") + ", energy " + PlayerPrefs.GetFloat("energy") + ", experience " + PlayerPrefs.GetInt("experience"));
		GameObject terrain = GameObject.Find("Terrain"), fawn = GameObject.Find("babyDeer");
		if (terrain) Console.WriteLine("blocks: " + string.Join(", ", terrain.transform.Cast<Transform>().Select(b => b.name + " at " + b.position.x))
			+ (fawn ? "; fawn at " + fawn.transform.position.x.ToString("0.00") + ", " + fawn.transform.position.y.ToString("0.00") : ""));
		GameObject learned = GameObject.Find("learnText(Clone)");
		if (learned) Console.WriteLine("shown: " + learned.guiText.text);
		Console.WriteLine("prefs: " + string.Join(", ", new[] { "playerBlock", "deerType", "jumpPower", "biomeCount", "firstTimeLoaded" }.Select(k => k + " " + PlayerPrefs.GetInt(k)))
			+ ", hunger " + PlayerPrefs.GetFloat("hunger") + ", volumeSet " + PlayerPrefs.GetFloat("volumeSet")
			+ ", currentBiome " + PlayerPrefs.GetString("currentBiome") + ", lastWeatherUsed " + PlayerPrefs.GetString("lastWeatherUsed"));
		string save = Path.Combine(Host.persistentDataPath, "SaveData.xml");
		Console.WriteLine("SaveData.xml: " + (File.Exists(save) ? File.ReadAllLines(save).Count(l => l != "") + " records" : "none"));
		Console.WriteLine("errors: " + Host.Errors.Count);
	}

	static void Feed(string line)
	{
		string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		bool down = p.Last() == "down";
		if (p[1] == "button") Input.SetButton(p[2], down);
		else if (p[1] == "key") Input.SetKey(p[2], down);
		else if (p[1] == "axis") Input.SetAxis(p[2], float.Parse(p[3]));
		else if (p[1] == "mouse")
		{
			Vector3 to = new Vector3(float.Parse(p[2]), float.Parse(p[3]), 0);
			Input.SetAxis("mousex", to.x - Input.mousePosition.x);
			Input.mousePosition = to;
			if (p.Length > 4) Input.SetMouseButton(0, down);
		}
		else if (p[1] == "send")
		{
			int i; float f;
			object arg = p.Length < 5 ? null : int.TryParse(p[4], out i) ? i : float.TryParse(p[4], out f) ? (object)f : p[4];
			if (arg == null) GameObject.Find(p[2]).SendMessage(p[3]); else GameObject.Find(p[2]).SendMessage(p[3], arg);
		}
		else throw new FormatException("unknown input: " + line);
		GameObject box = GameObject.Find("dialogueBox");
		Console.WriteLine("> " + line + (GameObject.Find("Player") ? "   (player at " + Where() + ")" : "") + (box && box.guiText.enabled ? "  dialogue: " + box.guiText.text : ""));
	}

	static string Where() { Vector3 p = GameObject.Find("Player").transform.position; return p.x.ToString("0.00") + ", " + p.y.ToString("0.00"); }

	// Level 0: the main menu, its options screen, the fader and the music.
	static void MenuScene()
	{
		// The options screen is made first: it then reads input before the menu, so the release that
		// opens it from the menu is not read again by it (Unity sets no order between the two).
		GameObject options = Make("Options", null, .5f, .5f), menu = Make("Menu");
		menuManager m = Add<menuManager>(menu);
		m.title = Gui(Make("title", menu), .5f, .8f, .5f, .2f);
		GameObject[] buttons = new GameObject[4];
		string[] names = { "continueButton", "newGameButton", "optionsButton", "quitButton" };
		for (int i = 0; i < 4; i++)
		{
			buttons[i] = Gui(Make(names[i], menu), .5f, .55f - .1f * i, .2f, .08f).gameObject;
			menuButton b = Add<menuButton>(buttons[i]);
			b.menu = menu; b.options = options;
			Set(b, names[i], true);
			Set(m, names[i], buttons[i]);
		}
		m.fader = Gui(Make("fader", null, 0, 0, -1), .5f, .5f, 1, 1).gameObject;
		Add<deerGodFader>(m.fader).loadLevel = "";
		m.options = options;

		optionsManager o = Add<optionsManager>(options);
		Gui(options, .5f, .5f, 1, 1);
		string[,] rows = { { "shadows", "shadowBox" }, { "dof", "dofBox" }, { "bloom", "bloomBox" }, { "sunshafts", "sunshaftsBox" }, { "contrast", "contrastBox" }, { "vignette", "vignetteBox" }, { "grain", "grainBox" } };
		for (int i = 0; i < 7; i++)
		{
			Set(o, rows[i, 0], Add<GUIText>(Make(rows[i, 0], options, -.1f, .3f - .07f * i, 1)));
			Set(o, rows[i, 1], Gui(Make(rows[i, 1], options, .1f, .3f - .07f * i, 1), .04f, .05f));
		}
		o.volumeText = Add<GUIText>(Make("volumeText", options, -.3f, -.2f, 1));
		o.volumeBg = Gui(Make("volumeBg", options, 0, -.2f, 1), .45f, .02f);
		o.volumeSlider = Gui(Make("volumeSlider", options, 0, -.2f, 2), .02f, .05f);
		o.back = Gui(Make("back", options, 0, -.3f, 1), .15f, .06f);
		Add<optionsBackMouse>(o.back.gameObject);
		o.cam = Make("Main Camera");
		Add<Camera>(o.cam);
		o.checkOn = new Texture("check-on"); o.checkOff = new Texture("check-off");
		o.menu = menu;
		Add<mouseManager>(Make("mouseManager"));
		Music();
	}

	// The game: terrain with its block assets, the player, camera, GUI, weather and music.
	static void MainLevel()
	{
		GameObject terrain = Make("Terrain");
		mainTerrain t = Add<mainTerrain>(terrain);
		t.xmlScript = Add<xmlManager>(terrain);
		t.terrain = terrain;
		t.orchardTerrain = new[] { "orchard-elder01", "orchard-uncommon-large01", "orchard-common-large02", "orchard-save-large01", "orchard-common-large01" }.Select(Block).ToArray();
		t.testBlock = t.orchardTerrain[4]; // the block spawnNewBlock makes: the one with a fawn
		t.cliffTerrain = t.swampTerrain = t.snowTerrain = t.caveTerrain = t.desertTerrain = new GameObject[0];

		GameObject player = Make("Player", null, 5, 1.05f, .5f);
		player.tag = "Player";
		Add<CharacterController>(player);
		Add<AudioSource>(player).clip = Sound("run");
		player.audio.loop = true;
		Add<Renderer>(player);
		playerControls c = Add<playerControls>(player);
		c.jumpSound = Sound("jump"); c.dashSound = Sound("dash"); c.useItemSound = Sound("useItem");
		c.dust = Host.Prefab(Particles("dust", null));
		c.featherParticle = Particles("featherParticle", player);
		c.lotusParticle = Particles("lotusParticle", player);
		c.coffeeParticle = Particles("coffeeParticle", player);
		playerHealth h = Add<playerHealth>(player);
		h.deathSound = Sound("death");
		babyAnimator a = Add<babyAnimator>(player);
		a.idleTextures = Art("idle", 2); a.walkTextures = Art("walk", 4); a.runTextures = Art("run", 4); a.jumpTextures = Art("jump", 4);
		a.eatTexture = new Texture("eat");
		Add<teleportRaycast>(Make("teleportProbe", player)).teleportParticle = Host.Prefab(Particles("teleportParticle", null));
		Add<Camera>(Make("Gameplay Camera", Make("001 - Camera"), 0, 0, -10));
		// The three starting blocks stand in the scene (0, 37, 74), the first with its elder as
		// mainTerrain.deleteGame's records name it, with their ids 0-2; they come after the player, whom
		// scripts in them look for.
		for (int i = 0; i < 3; i++)
		{
			GameObject start = (GameObject)UnityEngine.Object.Instantiate(t.orchardTerrain[i], new Vector3(37 * i, 0, 0), Quaternion.identity);
			start.transform.parent = terrain.transform;
			start.GetComponent<blockManager>().blockId = i;
		}

		GameObject gui = Make("GUI");
		GameObject bars = Gui(Make("Bars", gui, .1f, .9f, 1), .05f, .08f).gameObject;
		deerGuiManager g = Add<deerGuiManager>(bars);
		g.healthBar = Gui(Make("healthBar", bars, .715f, 0, 1), 1, .02f);
		g.hungerBar = Gui(Make("hungerBar", bars, .715f, -.03f, 1), 1, .02f);
		g.energyBar = Gui(Make("energyBar", bars, .715f, -.06f, 1), 1, .02f);
		g.invTextures = Art("exp", 10);
		Gui(Make("Fader", gui, 0, 0, -1), .5f, .5f, 1, 1);
		h.essenceFader = Gui(Make("essenceFader", gui, 0, 0, -1), .5f, .5f, 1, 1);
		foreach (string n in new[] { "joystickouter", "joystickinner", "power-mobile", "jump-mobile" }) Gui(Make(n, gui, 0, 0, 1), .05f, .05f, .1f, .1f).enabled = false;
		GameObject box = Make("dialogueBox", gui, .5f, .2f, 1);
		Add<GUIText>(box).enabled = false;
		Add<dialogueBox>(box);
		GameObject pause = Make("pauseMenu", gui);
		Add<pauseManager>(pause);
		string[] kinds = { "isResume", "isMenu", "isQuit" };
		for (int i = 0; i < 3; i++) Set(Add<pauseButtons>(Gui(Make(kinds[i].Substring(2).ToLower(), pause, 0, 0, 10), .5f, .6f - .1f * i, .2f, .08f).gameObject), kinds[i], true);

		GameObject gen = Make("Generators");
		weatherGenerator w = Add<weatherGenerator>(gen);
		w.rain = Weather("rain", gen); w.wind = Weather("wind", gen); w.snow = Weather("snow", gen);
		w.thunder = Make("thunder", gen);
		Add<AudioSource>(w.thunder);
		thunderManager th = Add<thunderManager>(w.thunder);
		th.thunderSound = Sound("thunder");
		th.thunderLight = Make("thunderLight", w.thunder);
		Add<Light>(th.thunderLight).intensity = 0;
		Music();
	}

	static void Music()
	{
		GameObject music = Make("Music");
		Add<AudioSource>(music);
		Add<musicManager>(music).songs = new[] { Sound("song-a", 150), Sound("song-b", 170), Sound("song-c", 190) };
	}

	// A block asset: joined at its Start and End points, 37 long, a ground box as its child, and its
	// blockManager, which answers the block's id to a fawn or heart standing on that ground. The
	// elder block holds the first elder, orchard-common-large01 a fawn (tagged Friendly, as playerHealth seeks).
	static GameObject Block(string name)
	{
		GameObject b = Make(name);
		Make("Start Point", b, .5f);
		Make("End Point", b, 37.5f);
		BoxCollider ground = Add<BoxCollider>(Make("ground", b));
		ground.center = new Vector3(19, -1, .5f);
		ground.size = new Vector3(37, 2, 10);
		Add<blockManager>(b);
		if (name == "orchard-elder01") Elder(b);
		if (name == "orchard-common-large01") Add<babyDeer>(Add<CharacterController>(Make("babyDeer", b, 10, 1.05f, .5f)).gameObject).gameObject.tag = "Friendly";
		return Host.Prefab(b);
	}

	// The first elder: talk in its trigger, and at the talk's end its learnElder child teaches the double jump.
	static void Elder(GameObject block)
	{
		GameObject elder = Make("elderDeer", block, 12, 1, .5f);
		Add<CharacterController>(elder);
		BoxCollider near = Add<BoxCollider>(elder);
		near.isTrigger = true; near.size = new Vector3(8, 2, 2);
		Add<elderDeer>(elder).dialogue = new[] { "Welcome, little one.", "Leap, and leap again in the air." };
		GameObject learn = Particles("learnElder", elder);
		Add<Renderer>(learn); Add<AudioSource>(learn);
		learnElder l = Add<learnElder>(learn);
		l.firstElder = true;
		l.textures = Art("learn", 6); l.heartSound = Sound("heart");
		l.lightRay = Host.Prefab(Make("lightRay"));
		l.learnGUI = Gui(Host.Prefab(Make("learnGUI")), .1f, .1f);
		l.learnText = Add<GUIText>(Host.Prefab(Make("learnText")));
	}

	static GameObject Weather(string name, GameObject parent)
	{
		GameObject go = Particles(name, parent);
		Add<AudioSource>(go).volume = 0;
		Add<particleManager>(go);
		return go;
	}

	static GameObject Particles(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		Add<ParticleSystem>(go).isPlaying = false;
		return go;
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A GUITexture with a blank texture; its rect is the transform's position and scale in screen fractions.
	static GUITexture Gui(GameObject go, float w, float h) { return Gui(go, float.NaN, 0, w, h); }
	static GUITexture Gui(GameObject go, float x, float y, float w, float h)
	{
		if (!float.IsNaN(x)) go.transform.position = new Vector3(x, y, go.transform.position.z);
		go.transform.localScale = new Vector3(w, h, 1);
		GUITexture t = Add<GUITexture>(go);
		t.texture = new Texture(go.name);
		return t;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	static void Set(object script, string field, object value) { script.GetType().GetField(field).SetValue(script, value); }
	static AudioClip Sound(string name, float seconds = 1) { return new AudioClip(name, seconds); }
	static Texture[] Art(string name, int count) { return Enumerable.Range(0, count).Select(i => new Texture(name + i)).ToArray(); }
}
