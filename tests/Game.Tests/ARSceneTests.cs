/*
 * Drives the AR card flow through a Play session, feeding Run command strings such as scan, lose,
 * wait, click and screen, and asserting on the text Run returns. Every test starts from
 * Play.InDemoTarget. Some tests also check state outside the screen text: PlayerPrefs,
 * GeneralAudioManager.Instance and FacebookInit.Instance.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ARSceneTests
{
	[Fact]
	public void ScanningACardShowsItsThemedMenuAndAnotherCardReloadsIntoItsOwn ()
	{
		var play = Play.InDemoTarget ();
		string menu = play.Run ("scan trgMysticalIsland", "wait 2", "screen");
		Assert.Contains ("music MysticalIsland/MainUI", menu);
		Assert.Contains ("imgLogo [image MysticalIsland/Logo]", menu);
		Assert.Contains ("Text [\"Play\" MysticalIsland]", menu);
		// Losing one card and scanning a different one is expected to pass through the
		// SplashScreen scene first; the second card's theme is asserted only after a further 6
		// seconds.
		Assert.Contains ("scene SplashScreen", play.Run ("lose", "scan trgBrainFreez", "wait 1", "screen"));
		string other = play.Run ("wait 6", "screen");
		Assert.Contains ("music BrainFreeze/MainUI", other);
		Assert.Contains ("imgLogo [image BrainFreeze/Logo]", other);
	}

	[Fact]
	public void LosingTheCardHidesPanelsAndPausesUntilItIsFoundAgain ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgMysticalIsland", "wait 2");
		string lost = play.Run ("lose", "wait 1", "screen");
		Assert.DoesNotContain ("StartScreen", lost);
		Assert.DoesNotContain ("music", lost);
		Assert.Contains ("NoTargetDetected [image NoTargetDetected, scale 2]", lost);
		string found = play.Run ("scan trgMysticalIsland", "wait 2", "screen");
		Assert.Contains ("imgLogo [image MysticalIsland/Logo]", found);
		Assert.Contains ("music MysticalIsland/MainUI", found);
		Assert.DoesNotContain ("NoTargetDetected", found);
	}

	[Fact]
	public void SettingsMuteMusicAndEffectsAndCreditsOpenAndClose ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgMysticalIsland", "wait 2", "click btnSettingsHome", "wait 1");
		string muted = play.Run ("click btnMusicEffect", "click btnSoundEffect", "screen");
		Assert.Contains ("btnMusicEffect [image MysticalIsland/BtnMusicMute", muted);
		Assert.Contains ("btnSoundEffect [image MysticalIsland/BtnSoundEffectsMute", muted);
		Assert.Contains ("music MysticalIsland/MainUI (muted)", muted);
		// Muting stores 0, so 0 means muted here and 1 unmuted. The -1 default makes a missing key
		// fail the assertion instead of passing as a default.
		Assert.Equal (0, PlayerPrefs.GetInt ("IsMusicMuted", -1));
		Assert.Equal (0, PlayerPrefs.GetInt ("IsSFXMuted", -1));
		Assert.True (GeneralAudioManager.Instance.IsSFXMuted);
		string unmuted = play.Run ("click btnMusicEffect", "click btnSoundEffect", "screen");
		Assert.Contains ("btnMusicEffect [image MysticalIsland/BtnMusic,", unmuted);
		// Carriage returns are stripped so that the newline right after the track name proves that
		// "(muted)" no longer follows it on any platform.
		Assert.Contains ("music MysticalIsland/MainUI\n", unmuted.Replace ("\r", ""));
		Assert.Equal (1, PlayerPrefs.GetInt ("IsSFXMuted", -1));
		Assert.Contains ("CreditsScreen", play.Run ("click btnCredits", "wait 1", "screen"));
		Assert.DoesNotContain ("CreditsScreen", play.Run ("click btnCloseCredits", "screen"));
		string back = play.Run ("click btnBackSettings", "wait 1.5", "screen");
		Assert.Contains ("StartScreen", back);
		Assert.DoesNotContain ("SettingsScreen", back);
	}

	[Fact]
	public void LeaderboardShowsTheNoInternetPopup ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgBrainFreez", "wait 2");
		// The stub Application always reports NotReachable, so the leaderboard button is expected
		// to open NoInternetPopUp.
		Assert.Contains ("NoInternetPopUp", play.Run ("click BtnLeaderBoard", "wait 1", "screen"));
	}

	[Fact]
	public void SessionTimeCountsWhileTheGameIsShownAndIsSentOnTheNextSceneLoad ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgMysticalIsland", "wait 3", "lose", "wait 5");
		string log = play.Run ("scan trgBrainFreez", "wait 6");
		// The event is expected in the log of the run that scans the second card, not when the
		// first card is lost.
		var sent = Regex.Match (log, @"Analytics event GameSessionTime: MysticalIsland=([0-9.]+)");
		Assert.True (sent.Success, log);
		// Of the 3 seconds between scan and lose, between 2.6 and 2.9 must count; the 5 seconds
		// with the card lost must add nothing. The invariant culture reads the logged decimal
		// point on any locale.
		Assert.InRange (float.Parse (sent.Groups [1].Value, System.Globalization.CultureInfo.InvariantCulture), 2.6f, 2.9f);
	}

	[Fact]
	public void ScoreUploadKeepsOnlyABetterHighScoreThenTriesToPublish ()
	{
		var play = Play.InDemoTarget ();
		FacebookInit.Instance.UpdateScore (CustomTypes.TargetType.MysticalIsland, 120);
		FacebookInit.Instance.UpdateScore (CustomTypes.TargetType.MysticalIsland, 80);
		// The score of 80 that follows 120 must not replace the stored high score.
		Assert.Equal (120, PlayerPrefs.GetInt ("MysticalIslandHighScore"));
		// The upload is expected to reach CheckAndSaveScore within the next 2 simulated seconds.
		Assert.Contains ("enter CheckAndSaveScore", play.Run ("wait 2"));
	}
}
