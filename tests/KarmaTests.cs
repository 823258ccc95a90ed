using UnityEngine;
using Xunit;

public class KarmaTests : Game
{
	[Fact]
	public void KarmaMessagesShareTheBudgetAndSetTitleAndBars()
	{
		GameObject gui = Make("GUI");
		karmaManager karma = Add<karmaManager>(gui);
		karma.darkBar = Add<GUITexture>(Make("darkBar", gui));
		karma.lightBar = Add<GUITexture>(Make("lightBar", gui));
		karma.alignmentStatus = Add<GUIText>(Make("alignment", gui));
		Host.Frame();
		Assert.Equal("Neutral", karma.alignmentStatus.text);

		gui.BroadcastMessage("addDarkKarma", 40f);
		gui.BroadcastMessage("addLightKarma", 80f);

		Assert.Equal(80f, PlayerPrefs.GetFloat("lightKarma"));
		Assert.Equal(20f, PlayerPrefs.GetFloat("darkKarma"));
		Assert.Equal("Spiritual", karma.alignmentStatus.text);
		Assert.Equal(0.001325f * 80, karma.lightBar.transform.localScale.x, 5);
		Assert.Equal(-0.015f - 0.001325f * 10, karma.darkBar.transform.localPosition.x, 5);
	}
}
