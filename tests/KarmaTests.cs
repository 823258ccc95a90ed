/*
 * Drives the karma manager and the player's karma message only through sent messages, then reads
 * the karma prefs, the bar transforms and the alignment text. The first test sets both karma prefs
 * before the manager starts, then adds dark or light karma step by step. The second registers a
 * floater prefab as a resource and checks where its clone appears and what its text child
 * received.
 */
using UnityEngine;
using Xunit;

public class KarmaTests : Game
{
	// The karma manager on "GUI" with its two bars and title, started.
	static karmaManager Karma()
	{
		GameObject gui = Make("GUI");
		karmaManager karma = Add<karmaManager>(gui);
		karma.darkBar = Add<GUITexture>(Make("darkBar", gui));
		karma.lightBar = Add<GUITexture>(Make("lightBar", gui));
		karma.alignmentStatus = Add<GUIText>(Make("alignment", gui));
		// This frame is where the manager reads the two karma prefs, so the test sets them before
		// calling this helper.
		Host.Frame();
		return karma;
	}

	[Fact]
	public void DarkKarmaTakesFromLightEitherSnapsAt100AndTitlesFollow()
	{
		PlayerPrefs.SetFloat("darkKarma", 30);
		PlayerPrefs.SetFloat("lightKarma", 50);
		karmaManager karma = Karma();
		GameObject gui = karma.gameObject;
		Assert.Equal("Benevolent", karma.alignmentStatus.text);

		// From here on the two values sum to 100: 30 dark plus 40 is 70, which leaves 30 light.
		// The titles match light minus dark, so 30 - 70 = -40 reads Corrupt, where the start, 50 -
		// 30 = 20, read Benevolent.
		gui.BroadcastMessage("addDarkKarma", 40f);
		Assert.Equal(30f, PlayerPrefs.GetFloat("lightKarma"));
		Assert.Equal("Corrupt", karma.alignmentStatus.text);
		// Half the dark bar's width, at 0.001325 per point, sits left of -0.015: 70 points give
		// 0.046375, so x is -0.061375.
		Assert.Equal(-0.015f - 0.001325f * 70 / 2, karma.darkBar.transform.localPosition.x, 5);
		gui.BroadcastMessage("addDarkKarma", 25f);
		Assert.Equal("Evil", karma.alignmentStatus.text);
		gui.BroadcastMessage("addDarkKarma", 50f);
		// Dark is held at 100 rather than 145, and light cannot drop below 0.
		Assert.Equal(100f, PlayerPrefs.GetFloat("darkKarma"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("lightKarma"));
		gui.BroadcastMessage("addLightKarma", 105f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("darkKarma"));
		Assert.Equal(0.1325f, karma.lightBar.transform.localScale.x, 5);
		Assert.Equal(0f, karma.darkBar.transform.localScale.x);
		// 5 dark against 95 light is +90, Godly; 48 more dark gives 47 - 53 = -6, Deviant.
		gui.BroadcastMessage("addDarkKarma", 5f);
		Assert.Equal("Godly", karma.alignmentStatus.text);
		gui.BroadcastMessage("addDarkKarma", 48f);
		Assert.Equal("Deviant", karma.alignmentStatus.text);
		// On a band's end: 25 is the top of Benevolent, -100 the bottom of Evil.
		gui.BroadcastMessage("addLightKarma", 15.5f);
		Assert.Equal("Benevolent", karma.alignmentStatus.text);
		gui.BroadcastMessage("addDarkKarma", 62.5f);
		Assert.Equal("Evil", karma.alignmentStatus.text);
	}

	[Fact]
	public void KarmaMessageFloatsSixteenAboveTheFloaters()
	{
		GameObject floater = Make("karmaFloater");
		Add<Probe>(Make("text", floater));
		Host.AddResource("karmaFloater", Host.Prefab(floater));
		// Floaters group at (10, 5); the clone is expected 16 higher, at (10, 21, 0).
		Make("001 - Floaters", null, 10, 5);
		GameObject player = Make("Player");
		Add<playerKarmaScript>(player);
		player.SendMessage("displayKarmaMessage", "Light +5");

		GameObject shown = GameObject.Find("001 - Floaters/karmaFloater(Clone)");
		Assert.Equal(new Vector3(10, 21, 0), shown.transform.position);
		Assert.Equal("updateKarmaText Light +5", Got(shown.transform.Find("text")));
	}
}
