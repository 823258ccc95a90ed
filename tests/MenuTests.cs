/*
 * Tests the main menu, the options screen, the title fader, the timed faders, the light ray
 * spawner and the music manager by feeding input and running frames on the test host. MenuScene
 * wires the menu, its four buttons, the options screen and the fader into the shared fields mm,
 * om, cam and fader, so each menu test calls it first. The options report to a camera probe, and
 * EffectUpdates and Volumes count and parse what that probe recorded. The fader, music and ray
 * tests build their own objects and check colours, levels and clips at set times.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	/// <summary>
	/// Lit marks the selected menu or options row and Dim the others; the alpha of 0.5 separates
	/// both from the pressed and released mouse colours, whose alpha is 1.
	/// </summary>
	static readonly Color Lit = new Color(.75f, .75f, .75f, .5f), Dim = new Color(.5f, .5f, .5f, .5f);
	/// <summary>
	/// Same order as Boxes() and as the options rows; each name plus "Set" is the pref key, where 1
	/// shows the off texture and 0 the on one.
	/// </summary>
	static readonly string[] Effects = { "shadow", "dof", "bloom", "sunshaft", "contrast", "vignette", "grain" };
	menuManager mm;
	optionsManager om;
	Probe cam;
	deerGodFader fader;

	// The menu scene: options screen, menu with title and four mouse buttons, the title fader, the camera.
	void MenuScene()
	{
		Host.AddLevel("mainLevel", () => { });
		GameObject opts = Make("options"), menu = Make("menu"), f = Make("fader");
		Add<GUITexture>(opts);
		om = Add<optionsManager>(opts);
		// Every public GUIElement field of optionsManager gets its own child object under the same
		// name, so each row, box, slider and text can be reached through om.
		foreach (FieldInfo field in typeof(optionsManager).GetFields().Where(x => typeof(GUIElement).IsAssignableFrom(x.FieldType)))
			field.SetValue(om, Make(field.Name, opts).AddComponent(field.FieldType));
		// Placed and sized so that Point and Click on it hit the back button.
		om.back.transform.localPosition = new Vector3(.8f, .1f, 2);
		om.back.transform.localScale = new Vector3(.2f, .1f, 1);
		Add<optionsBackMouse>(om.back.gameObject);
		om.checkOn = new Texture("on");
		om.checkOff = new Texture("off");
		om.menu = menu;
		// The camera's probe: what the options send to the image effects and the volume.
		cam = Add<Probe>(Make("cam"));
		om.cam = cam.gameObject;

		mm = Add<menuManager>(menu);
		Add<mouseManager>(menu);
		mm.options = opts;
		mm.title = Add<GUITexture>(Make("title", menu));
		Add<GUITexture>(f);
		fader = Add<deerGodFader>(f);
		// An empty level name leaves the level choice to the menu: Continue ends in mainLevel,
		// which was registered above.
		fader.loadLevel = "";
		mm.fader = f;
		string[] names = { "continueButton", "newGameButton", "optionsButton", "quitButton" };
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Make(names[i], menu, .8f, .8f - .2f * i, 1);
			b.transform.localScale = new Vector3(.2f, .1f, 1);
			Add<GUITexture>(b);
			menuButton mb = Add<menuButton>(b);
			mb.menu = menu;
			mb.options = opts;
			// The flag named after the button tells each menuButton which action it performs, and
			// the same name stores the object on the manager.
			typeof(menuButton).GetField(names[i]).SetValue(mb, true);
			typeof(menuManager).GetField(names[i]).SetValue(mm, b);
		}
		Host.Frame();
	}

	/// <summary>
	/// One box per row of Effects, in the same order, so index i pairs Effects[i] with its
	/// checkbox.
	/// </summary>
	GUITexture[] Boxes() { return new[] { om.shadowBox, om.dofBox, om.bloomBox, om.sunshaftsBox, om.contrastBox, om.vignetteBox, om.grainBox }; }

	/// <summary>
	/// Allows ±0.04 around the wanted value, which absorbs the uneven frame timing of fades.
	/// </summary>
	static void Near(float want, float got) { Assert.InRange(got, want - .04f, want + .04f); }

	// What the options sent the camera: effect updates, and each volume.
	int EffectUpdates() { return cam.got.Count(m => m == "updateEffects"); }
	/// <summary>
	/// The prefix "updateVolume " is 13 characters long; the rest is parsed with the invariant
	/// culture so a decimal point always reads the same.
	/// </summary>
	List<float> Volumes() { return cam.got.Where(m => m.StartsWith("updateVolume ")).Select(m => float.Parse(m.Substring(13), CultureInfo.InvariantCulture)).ToList(); }

	/// <summary>
	/// With Continue hidden, the first down lands on New Game and the second on Options, which jump
	/// then opens.
	/// </summary>
	static void OpenOptions() { Press("key1down"); Press("key1down"); Press("p1jump"); }

	[Fact]
	public void MainMenuMovesByKeysOpensOptionsByMouseAndHidesTheIdleCursor()
	{
		MenuScene();
		Assert.False(mm.continueButton.guiTexture.enabled);
		// The start selection is the hidden Continue, so two presses are needed to reach Options.
		Press("key1down");
		Press("key1down");
		Assert.Equal(Lit, mm.optionsButton.guiTexture.color);
		Assert.Equal(Dim, mm.newGameButton.guiTexture.color);

		// Three idle seconds hide the cursor; one frame of mouse motion brings it back, and it
		// stays visible through the next two seconds.
		Host.Run(3);
		Assert.False(Screen.showCursor);
		Input.SetAxis("mousex", .2f);
		Host.Frame();
		Input.SetAxis("mousex", 0);
		Host.Run(2);
		Assert.True(Screen.showCursor);

		// Pressing the mouse over Options darkens it, but letting go over the title must neither
		// open the options nor hide the button.
		Point(mm.optionsButton.transform);
		Mouse(true);
		Assert.Equal(new Color(.25f, .25f, .25f, 1), mm.optionsButton.guiTexture.color);
		Point(mm.title);
		Mouse(false);
		Assert.True(mm.optionsButton.guiTexture.enabled);
		Assert.Equal(new Color(.5f, .5f, .5f, 1), mm.optionsButton.guiTexture.color);
		Click(mm.optionsButton.transform);
		Assert.False(mm.newGameButton.guiTexture.enabled);
		Assert.True(om.back.enabled && om.guiTexture.enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MenuWithoutSaveKeepsContinueOutOfReach()
	{
		MenuScene();
		// With no save, jump on the hidden Continue and a direct load request both do nothing: no
		// level loads and no save file is written.
		Press("p1jump");
		mm.SendMessage("gotLoadGameButton");
		Host.Run(3);
		Assert.Equal("", Application.loadedLevelName);
		Assert.False(File.Exists(SaveFile));

		// Stick up and then down settles on New Game, and Continue is never lit.
		Input.SetAxis("p1vertical", 1);
		Host.Run(.1f);
		Input.SetAxis("p1vertical", -1);
		Host.Run(.1f);
		Assert.Equal(Lit, mm.newGameButton.guiTexture.color);
		Assert.Equal(Dim, mm.continueButton.guiTexture.color);
		Input.SetAxis("p1vertical", 0);
		// Four downs from the start are enough to land on Quit.
		for (int i = 0; i < 4; i++) Press("key1down");
		Press("p1jump");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void NewGameRewritesTheSaveAndResetsAllButGraphicsAndVolume()
	{
		File.WriteAllText(SaveFile, "<0>old</0>");
		PlayerPrefs.SetInt("playerBlock", 7);
		PlayerPrefs.SetInt("firstTimeLoaded", 1);
		PlayerPrefs.SetInt("health", 2);
		PlayerPrefs.SetFloat("lightKarma", 30);
		PlayerPrefs.SetInt("shadowSet", 1);
		PlayerPrefs.SetInt("grainSet", 1);
		PlayerPrefs.SetFloat("volumeSet", -.09f);
		MenuScene();
		Click(mm.newGameButton.transform);

		// The three starter blocks are written 37 apart, at x 0, 37 and 74, replacing the old
		// content.
		Assert.Equal(new[] {
			"<0><type>orchard-save-large01(Clone)</type><x>0</x><y>0</y><z>0</z></0>",
			"<1><type>orchard-uncommon-large01(Clone)</type><x>37</x><y>0</y><z>0</z></1>",
			"<2><type>orchard-common-large02(Clone)</type><x>74</x><y>0</y><z>0</z></2>" }, File.ReadAllLines(SaveFile));
		Assert.Equal(-1, PlayerPrefs.GetInt("playerBlock"));
		Assert.Equal(10, PlayerPrefs.GetInt("health"));
		Assert.Equal(10f, PlayerPrefs.GetFloat("energy"));
		Assert.False(PlayerPrefs.HasKey("lightKarma"));
		// Shadow and grain stay at 1 and the other effects return to 0, so graphics choices
		// survive a new game, as does volume below.
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 1 }, Effects.Select(e => PlayerPrefs.GetInt(e + "Set")));
		Assert.Equal(-.09f, PlayerPrefs.GetFloat("volumeSet"));

		// After a new game playerBlock is -1, so a fresh menu keeps Continue hidden again.
		Host.Reset();
		MenuScene();
		Assert.False(mm.continueButton.guiTexture.enabled);
	}

	[Fact]
	public void ContinueFadesToTheSavedGame()
	{
		PlayerPrefs.SetInt("playerBlock", 5);
		// The reset comes after setting playerBlock, so the saved block of 5 is what makes
		// Continue available.
		Host.Reset();
		MenuScene();
		Host.Run(3);
		Assert.True(mm.continueButton.guiTexture.enabled);
		Press("key1jump");
		Assert.Equal(Lit, mm.continueButton.guiTexture.color);
		Press("p1jump");
		Host.Run(1);
		// One second into the fade the fader is near 0.2 alpha and no level has loaded yet; the
		// load follows within the next 1.6 seconds.
		Assert.InRange(fader.guiTexture.color.a, .15f, .25f);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(1.6f);
		Assert.Equal("mainLevel", Application.loadedLevelName);
		// Continue leaves the saved block alone and writes no save file.
		Assert.Equal(5, PlayerPrefs.GetInt("playerBlock"));
		Assert.False(File.Exists(SaveFile));
	}

	[Fact]
	public void OptionsToggleEffectsMoveVolumeAndGoBackByMouse()
	{
		MenuScene();
		OpenOptions();
		Assert.False(mm.quitButton.guiTexture.enabled);
		Assert.True(om.grain.enabled);
		Assert.Equal(Color.white, om.shadows.color);
		// Only the first row is lit.
		Assert.Equal(new Color(.25f, .25f, .25f, .5f), om.dof.color);
		// The back button starts at a quarter of the dim row alpha, 0.125.
		Assert.Equal(new Color(.25f, .25f, .25f, .125f), om.back.color);
		GUITexture[] boxes = Boxes();
		// Each row starts on, jump turns it off and stores 1, and down moves to the next row,
		// ending on grain.
		for (int row = 0; row < 7; row++)
		{
			Assert.Same(om.checkOn, boxes[row].texture);
			Press("p1jump");
			Assert.Same(om.checkOff, boxes[row].texture);
			Assert.Equal(1, PlayerPrefs.GetInt(Effects[row] + "Set"));
			Press("key1down");
		}
		// key1jump moves back onto grain; toggling it again restores the on texture and 0, for 7 +
		// 1 = 8 effect updates in all.
		Press("key1jump");
		Press("p1jump");
		Assert.Same(om.checkOn, om.grainBox.texture);
		Assert.Equal(0, PlayerPrefs.GetInt("grainSet"));
		Assert.Equal(8, EffectUpdates());

		Press("key1down");
		Assert.Equal(Color.white, om.volumeText.color);
		Assert.Equal(new Color(.25f, .25f, .25f, .5f), om.grain.color);
		// The slider starts at 0.225 and steps by 0.045, so one left gives 0.18, which is stored
		// and sent to the camera once.
		Press("key1left");
		Assert.Equal(.18f, om.volumeSlider.transform.localPosition.x, 4);
		Assert.Equal(.18f, PlayerPrefs.GetFloat("volumeSet"), 4);
		Assert.Equal(.18f, Assert.Single(Volumes()), 4);

		Point(om.back);
		Mouse(true);
		// Mouse down on back darkens it to alpha 0.5; the release closes the options a tenth of a
		// second later.
		Assert.Equal(new Color(.25f, .25f, .25f, .5f), om.back.color);
		Mouse(false);
		Host.Run(.1f);
		Assert.False(om.back.enabled);
		Assert.True(mm.newGameButton.guiTexture.enabled);
		Assert.False(mm.continueButton.guiTexture.enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LowQualityForcesEffectsOffAndLocksShadows()
	{
		// What each quality level 0, 1 and 2 forces off; level 3, restored in the finally block,
		// forces nothing, so later tests see all effects available.
		string[] forced = { "dof bloom sunshaft contrast vignette grain", "dof bloom sunshaft contrast", "dof sunshaft" };
		try
		{
			for (int q = 0; q < 3; q++)
			{
				PlayerPrefs.DeleteAll();
				Host.Reset();
				Host.qualityLevel = q;
				MenuScene();
				GUITexture[] boxes = Boxes();
				for (int i = 1; i < 7; i++)
				{
					// Rows 1 to 6 only; the shadow row at index 0 is checked separately below,
					// since it is locked rather than forced.
					bool off = forced[q].Contains(Effects[i]);
					Assert.Equal(off ? 1 : 0, PlayerPrefs.GetInt(Effects[i] + "Set"));
					Assert.Same(off ? om.checkOff : om.checkOn, boxes[i].texture);
				}
				OpenOptions();
				// Below quality 2 the shadow row shows dim even while selected, jump leaves
				// shadowSet at 0, and its box has no texture; at quality 2 it toggles normally.
				Assert.Equal(q < 2 ? Dim : Color.white, om.shadows.color);
				Press("p1jump");
				Assert.Equal(q < 2 ? 0 : 1, PlayerPrefs.GetInt("shadowSet"));
				Assert.Same(q < 2 ? null : om.checkOff, boxes[0].texture);
				// Exactly one effect update reaches the camera at every quality level.
				Assert.Equal(1, EffectUpdates());
			}
		}
		finally { Host.qualityLevel = 3; }
	}

	[Fact]
	public void VolumeSliderLoadsStepsClampsAndBackGoesToMenuByKey()
	{
		PlayerPrefs.SetInt("firstTimeLoaded", 1);
		PlayerPrefs.SetFloat("volumeSet", -.09f);
		MenuScene();
		OpenOptions();
		// With the first row selected, left does not touch the slider, which stays at the loaded
		// -0.09.
		Press("key1left");
		Assert.Equal(-.09f, om.volumeSlider.transform.localPosition.x);
		// Seven downs from the shadow row reach the volume row.
		for (int i = 0; i < 7; i++) Press("key1down");
		Press("p1jump");
		Input.SetAxis("p1horizontal", 1);
		Host.Run(.1f);
		Input.SetAxis("p1horizontal", 0);
		// A tenth of a second of stick right moves one step, -0.09 + 0.045 = -0.045.
		Assert.Equal(-.045f, om.volumeSlider.transform.localPosition.x, 4);
		// Eight more steps would pass 0.225, so the slider stops there and the stored value
		// matches.
		for (int i = 0; i < 8; i++) Press("key1right");
		Assert.Equal(.225f, om.volumeSlider.transform.localPosition.x);
		Assert.Equal(.225f, PlayerPrefs.GetFloat("volumeSet"));
		int sent = Volumes().Count;
		// At the limit a further step sends no volume update.
		Press("key1right");
		Assert.Equal(sent, Volumes().Count);
		// Twelve lefts from 0.225 would reach -0.315; the slider stops at -0.225, which is the
		// last volume sent, and no volume change sends an effect update.
		for (int i = 0; i < 12; i++) Press("key1left");
		Assert.Equal(-.225f, Volumes().Last());
		Assert.Equal(0, EffectUpdates());

		// Down from the volume row is back; by key the options also stay open for one more short
		// run before closing.
		Press("key1down");
		Press("p1jump");
		Assert.True(om.back.enabled);
		Host.Run(.1f);
		Assert.False(om.back.enabled);
		Assert.True(mm.optionsButton.guiTexture.enabled);
	}

	static deerGodFader Title(string level)
	{
		GameObject go = Make("title");
		Add<GUITexture>(go);
		deerGodFader f = Add<deerGodFader>(go);
		f.loadLevel = level;
		Host.AddLevel("menu", () => { });
		return f;
	}

	[Fact]
	public void TitleClearsWaitsThenFadesBackAndLoadsTheMenu()
	{
		GUITexture title = Title("menu").guiTexture;
		// The first frame resets a zero time scale to 1, so the title fades even when entered from
		// a paused game.
		Time.timeScale = 0;
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		// Traced times: near 0.1 alpha at 2 s, fully clear by 4.4 s, back to about 0.2 at 5.6 s,
		// and the menu loaded by 7.1 s.
		Host.Run(2);
		Near(.1f, title.color.a);
		Host.Run(2.4f);
		Assert.True(title.color.a <= 0);
		Host.Run(1.2f);
		Assert.InRange(title.color.a, .18f, .24f);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(1.5f);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void TitleIsSkippedByJumpClickOrSpaceUnlessItHasNoLevel()
	{
		// After a second, holding jump, the left mouse button or space loads the level within 1.1
		// s; the empty case holds space with no level set, so nothing loads and the title stays
		// nearly clear.
		foreach (string input in new[] { "jump", "click", "space", "" })
		{
			Host.Reset();
			GUITexture title = Title(input == "" ? "" : "menu").guiTexture;
			Host.Run(1);
			Input.SetButton("p1jump", input == "jump");
			Input.SetMouseButton(0, input == "click");
			Input.SetKey("space", input == "space" || input == "");
			Host.Run(1.1f);
			Assert.Equal(input == "" ? "" : "menu", Application.loadedLevelName);
			if (input == "") Assert.True(title.color.a < .1f);
		}
	}

	static GameObject RayPrefab()
	{
		GameObject ray = Make("ray");
		// The tag is what the variant test counts rays by.
		ray.tag = "ray";
		Add<AudioSource>(ray);
		Add<Renderer>(ray);
		lightrayfader lf = Add<lightrayfader>(ray);
		lf.lifeSound = new AudioClip("life", 2);
		lf.rayLight = Add<Light>(Make("glow", ray));
		return Host.Prefab(ray);
	}

	[Fact]
	public void FadersFadeInHoldAndOutAndTheLightRayComesAndGoes()
	{
		GameObject hint = Make("hint");
		GUITexture tex = Add<GUITexture>(hint);
		guiFader gf = Add<guiFader>(hint);
		gf.startDelay = 1;
		gf.timeOnScreen = 2;
		GameObject fog = Make("fog");
		Material mat = Add<Renderer>(fog).material;
		objectFader of = Add<objectFader>(fog);
		of.startDelay = .5f;
		of.timeOnScreen = of.timeOffScreen = 1;
		// The spawner sits at (3, 4) and each ray is expected to appear at that position.
		Add<lightrayspawner>(Make("spawner", null, 3, 4)).lightray = RayPrefab();
		Host.Frame();
		// At 0.9 s the hint still waits for its 1 s delay, the fog is fading in after its 0.5 s
		// delay, and no ray exists yet.
		Host.Run(.9f);
		Assert.Equal(0, tex.color.a);
		Near(.2f, mat.color.a);
		Assert.Null(GameObject.Find("ray(Clone)"));

		// At 3 s the hint is half faded, the fog is near 0.25 alpha, and the ray has appeared,
		// played its life clip once and lit its glow.
		Host.Run(2.1f);
		Near(.5f, tex.color.a);
		Near(.25f, mat.color.a);
		GameObject ray = GameObject.Find("ray(Clone)");
		Assert.Equal(new Vector3(3, 4, 0), ray.transform.position);
		Assert.Equal("life", Assert.Single(ray.audio.played).name);
		Near(1f, ray.transform.Find("glow").light.intensity);

		// At 4.25 s the fog is fully out and the hint on its way out; by 5.25 s the hint object is
		// destroyed and the fog is fading in again.
		Host.Run(1.25f);
		Near(.375f, tex.color.a);
		Assert.True(mat.color.a <= 0);
		Host.Run(1);
		Assert.True(hint == null);
		Near(.35f, mat.color.a);
		Near(2f, ray.transform.Find("glow").light.intensity);
		Near(.5f, ray.renderer.material.GetColor("_TintColor").a);
		// The glow, at 2 at 5.25 s, is back near 1 at 10 s, and the ray is gone by 11.7 s.
		Host.Run(4.75f);
		Near(1f, ray.transform.Find("glow").light.intensity);
		Host.Run(1.7f);
		Assert.True(ray == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FaderVariantsTextNoFadeOutNoLoopAndFakeDeathRay()
	{
		GameObject text = Make("text");
		GUIText gt = Add<GUIText>(text);
		guiFader t = Add<guiFader>(text);
		// With isText set the fader drives the GUIText colour instead of a texture.
		t.isText = true;
		t.timeOnScreen = 1;
		GameObject stay = Make("stay");
		Add<GUITexture>(stay);
		guiFader s = Add<guiFader>(stay);
		// Without fade-out this fader stops at half alpha after one second at double speed and
		// disables itself.
		s.canFadeOut = false;
		s.fadeSpeed = 2;
		GameObject once = Make("once");
		Material mat = Add<Renderer>(once).material;
		objectFader o = Add<objectFader>(once);
		// Without looping the object is destroyed after its single pass, within 2.2 s.
		o.canLoop = false;
		o.fadeTime = 1;
		o.timeOnScreen = 1;
		lightrayspawner sp = Add<lightrayspawner>(Make("spawner"));
		sp.lightray = RayPrefab();
		Host.Frame();
		// fakeDeath brings a ray of its own: one ray exists at 2.2 s and a second by 2.7 s.
		sp.SendMessage("fakeDeath");
		Host.Run(1);
		Near(.5f, gt.color.a);
		Near(.5f, mat.color.a);
		Near(.5f, stay.guiTexture.color.a);
		Assert.False(s.enabled);
		Host.Run(1.2f);
		Assert.True(once == null);
		Near(1f, gt.color.a);
		Assert.Single(GameObject.FindGameObjectsWithTag("ray"));
		Host.Run(.5f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("ray").Length);
		Host.Run(3);
		Assert.True(text == null);
		Near(.5f, stay.guiTexture.color.a);
	}

	[Fact]
	public void MusicStartsLateAndChangesSongAfterLengthPlusGapEvenWhilePaused()
	{
		GameObject music = Make("Music");
		AudioSource a = Add<AudioSource>(music);
		musicManager m = Add<musicManager>(music);
		m.songs = new[] { new AudioClip("a", 10), new AudioClip("b", 20), new AudioClip("c", 30) };
		// First song at 2 s; each next song waits its length plus songDelay, here 3 s.
		m.startDelay = 2;
		m.songDelay = 3;
		Host.Frame();
		Host.Run(1.9f);
		Assert.Empty(a.played);
		Host.Run(.2f);
		AudioClip first = Assert.Single(a.played);
		Assert.True(a.isPlaying);
		// The change still happens at a time scale of 0, so the music keeps going through a pause.
		Time.timeScale = 0;
		// 2.8 s past the length is still inside the 3 s gap; the next 0.3 s crosses it.
		Host.Run(first.length + 2.8f);
		Assert.Single(a.played);
		Host.Run(.3f);
		Assert.Equal(2, a.played.Count);
		Assert.NotSame(first, a.clip);
		Assert.True(a.isPlaying);
	}

	[Fact]
	public void SongsNeverRepeatBackToBackUnlessThereIsOnlyOne()
	{
		AudioSource two = Add<AudioSource>(Make("two")), one = Add<AudioSource>(Make("one"));
		musicManager m2 = Add<musicManager>(two.gameObject), m1 = Add<musicManager>(one.gameObject);
		m2.songs = new[] { new AudioClip("a", 1), new AudioClip("b", 1) };
		m1.songs = new[] { new AudioClip("solo", 1) };
		// Zero delays make the songs change quickly, over ten times in 20 seconds.
		m1.startDelay = m2.startDelay = m1.songDelay = m2.songDelay = 0;
		Host.Run(20);
		Assert.True(two.played.Count > 10);
		for (int i = 1; i < two.played.Count; i++) Assert.NotSame(two.played[i - 1], two.played[i]);
		// A repeat draw is logged and redrawn, and with a single song the same clip plays every
		// time.
		Assert.Contains("Same song repeated, trying again.", Host.Log);
		Assert.True(one.played.Count > 10);
		Assert.True(one.played.All(c => c.name == "solo"));
	}
}
