/*
 * Drives the demo target through scripted commands and reads screen dumps to check that a held
 * button scales up and back, Escape closes opened screens, and a pop-up grows from zero scale.
 */
using UnityEngine;
using Xunit;

public class SmallUITests
{
	[Fact]
	public void BouncePopUpScalerAndCloseParentDoTheirWork ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgMysticalIsland", "wait 2", "click btnSettingsHome", "wait 1");
		Assert.Contains ("btnCredits [image MysticalIsland/BtnCredits, button, scale 1.2]", play.Run ("hold btnCredits", "wait 0.3", "screen"));
		string credits = play.Run ("release", "wait 1", "screen");
		Assert.Contains ("btnCredits [image MysticalIsland/BtnCredits, button]", credits);
		Assert.Contains ("txtDesign [\"Design\"]", credits);
		Assert.DoesNotContain ("CreditsScreen", play.Run ("key Escape", "screen"));

		play.Run ("click btnBackSettings", "wait 1.5", "click BtnLeaderBoard");
		// Checked right after the click, with no wait, so the pop-up is still at its starting
		// scale.
		Assert.Equal (0f, GameObject.Find ("UI/NoInternetPopUp").transform.localScale.x, 1);
		Assert.Contains ("NoInternetPopUp\n", play.Run ("wait 1", "screen").Replace ("\r", ""));
		Assert.DoesNotContain ("NoInternetPopUp", play.Run ("key Escape", "screen"));
	}
}
