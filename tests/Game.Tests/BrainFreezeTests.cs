/*
 * Plays the BrainFreeze game through Play command strings and checks both the screen text and
 * component fields: the player's Bucket and the controller's LevelNum, GameState, LevelWaterAmount
 * and isPaused. Level1 gets every test past the tutorial. Stream polls the screen for a usable
 * waterfall, Touch and leave commands stand for the player entering and leaving an object, and
 * Bucket reads the water carried. All helpers find objects by name through GameObject.Find and
 * reach the controller through DetectorManager.Instance. As a result, state is read from whatever
 * scene the current Play built.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BrainFreezeTests
{
	/// <summary>
	/// Name of the spawned player instance, used by GameObject.Find and as the first object in
	/// touch and leave commands.
	/// </summary>
	const string Player = "BrainFreezePlayer(Clone)";

	/// <summary>Past the tutorial, with level 1 running.</summary>
	static Play Level1 ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgBrainFreez", "wait 2", "click btnPlay", "wait 3", "click btnTutorialClose", "wait 3");
		return play;
	}

	/// <summary>Waits for a waterfall of the kind asked for ("Water" clean, "PWater" poisoned) that the player has not left yet, and returns its path.</summary>
	static string Stream (Play play, string kind, string fall = @"WaterFall \(\d\)")
	{
		// Polls up to 400 times, half a second apart, which is about 200 simulated seconds. On
		// timeout it returns null, so a caller using the path fails on it.
		for (int i = 0; i < 400; i++) {
			Match m = Regex.Match (play.Run ("screen"), "(" + fall + @") \([^\n]*\n\s+" + kind + " ");
			// A matching stream whose collider is off is skipped, and polling continues.
			if (m.Success && GameObject.Find (m.Groups [1].Value + "/" + kind).GetComponent<Collider> ().enabled)
				return m.Groups [1].Value + "/" + kind;
			play.Run ("wait 0.5");
		}
		return null;
	}

	static float Bucket ()
	{
		return GameObject.Find (Player).GetComponent<BrainFreezePlayer> ().Bucket;
	}

	static string Touch (string stream)
	{
		// The object path is quoted because names such as "WaterFall (2)/Water" contain spaces.
		return "touch " + Player + " \"" + stream + "\"";
	}

	[Fact]
	public void PlayShowsTheLevelTheTutorialThenLevelOneAndTheHud ()
	{
		var play = Play.InDemoTarget ();
		GameObject.FindWithTag ("trgBrainFreez").transform.rotation = Quaternion.Euler (0, 90, 0);
		string tutorial = play.Run ("scan trgBrainFreez", "wait 2", "click btnPlay", "wait 3", "screen");
		Assert.Contains ("BrainFreezeLevel(Clone) (-3, 2, 25)", tutorial);
		// With xUnit precision 1, the angle from 270 degrees about y, rounded to one decimal, must
		// be 0.
		Assert.Equal (0f, Quaternion.Angle (GameObject.Find ("BrainFreezeLevel(Clone)").transform.rotation, Quaternion.Euler (0, 270, 0)), 1);
		Assert.Contains ("imgTutorial [image BrainFreeze/Tutorial]", tutorial);
		Assert.Contains ("txtLevelNumb [\"Level 1\"", play.Run ("click btnTutorialClose", "wait 1", "screen"));
		string hud = play.Run ("wait 2", "screen");
		Assert.DoesNotContain ("txtLevelNumb", hud);
		foreach (string part in new[] { "txtBFScore [\"0\"", "txtBones [\"x0\"", "txtCoins [\"x0\"", "imgFountainBar", "ShotButton", "HealthSlider" })
			Assert.Contains (part, hud);
	}

	[Fact]
	public void ATapOnTheFloorSendsThePlayerThere ()
	{
		var play = Level1 ();
		// Projects a floor point through the main camera so that the tap lands on that spot.
		Vector3 screen = Camera.main.WorldToScreenPoint (new Vector3 (-1, -1.3f, 20));
		play.Run ("tap " + screen.x + " " + screen.y, "wait 2");
		Assert.InRange (Vector3.Distance (GameObject.Find (Player).transform.position, new Vector3 (-1, -1.3f, 20)), 0, 0.5f);
		Vector3 left = GameObject.Find (Player).transform.position;
		// A press on the UI must be neither logged nor acted on as a floor tap; the position check
		// below confirms the player did not move.
		Assert.DoesNotContain ("Does Not Click On UI", play.Run ("click ShotButton", "wait 2"));
		Assert.Equal (left, GameObject.Find (Player).transform.position);
		Vector3 along = new Vector3 (left.x + 2, -1.2f, left.z);
		screen = Camera.main.WorldToScreenPoint (along);
		play.Run ("tap " + screen.x + " " + screen.y, "wait 2");
		Assert.InRange (Vector3.Distance (GameObject.Find (Player).transform.position, along), 0, 0.5f);
	}

	[Fact]
	public void WaterfallsFillTheBucketEachTimeTheyAppearTheFountainScoresAndPoisonSpills ()
	{
		var play = Level1 ();
		string first = Stream (play, "Water");
		play.Run (Touch (first), "wait 3");
		// Three seconds at a clean stream is expected to leave between 0.04 and 0.05 in the
		// bucket.
		Assert.InRange (Bucket (), 0.04f, 0.05f);
		Assert.Contains ("HealthSlider [value 0.4", play.Run ("screen"));
		// The player leaves the stream before touching the fountain, which should empty the bucket
		// and give a nonzero score.
		string poured = play.Run ("leave " + Player + " \"" + first + "\"", "touch " + Player + " pref_Fountain", "wait 1", "screen");
		Assert.Equal (0f, Bucket ());
		Assert.Matches ("txtBFScore \\[\"[1-9][0-9]*\"", poured);
		Assert.DoesNotContain ("imgFountainBar [image imgFountainBar, fill 0]", poured);
		play.Run ("leave " + Player + " pref_Fountain", "wait 6");
		// Polls for the same waterfall, with its name escaped so its parentheses match literally,
		// to prove it fills the bucket again after reappearing.
		string again = Stream (play, "Water", Regex.Escape (first.Split ('/') [0]));
		Assert.NotNull (again);
		play.Run (Touch (again), "wait 2");
		Assert.True (Bucket () > 0.02f, again);
		string poison = Stream (play, "PWater");
		// Half a second at a poisoned stream must spill everything.
		play.Run (Touch (poison), "wait 0.5");
		Assert.Equal (0f, Bucket ());
	}

	static string WaitFor (Play play, string text)
	{
		// Up to 100 polls, half a second apart. On timeout the last screen is returned anyway, so
		// the caller's assertion shows what was there.
		for (int i = 0; i < 100; i++) {
			string screen = play.Run ("screen");
			if (screen.Contains (text))
				return screen;
			play.Run ("wait 0.5");
		}
		return play.Run ("screen");
	}

	/// <summary>Fills the bucket at a clean waterfall and waits for a thief; returns the thief's name.</summary>
	static string FillTheBucketAndWaitForAThief (Play play)
	{
		string stream = Stream (play, "Water");
		play.Run (Touch (stream), "wait 7", "leave " + Player + " \"" + stream + "\"");
		// Either thief instance may come first; the optional " (1)" group captures whichever name
		// appears first on the screen.
		return Regex.Match (WaitFor (play, "Heavy Male2"), @"Heavy Male2( \(1\))?").Value;
	}

	/// <summary>Fills the bucket, freezes the first thief and collects its five coins.</summary>
	static string FreezeAThiefAndCollectItsCoins (Play play)
	{
		string thief = FillTheBucketAndWaitForAThief (play);
		// A 3 second hold is expected to freeze the thief into Ice(Clone) with five coins; its own
		// line, name followed by " (", must be gone.
		play.Run ("hold ShotButton", "wait 3", "release");
		string frozen = play.Run ("screen");
		Assert.Contains ("Ice(Clone)", frozen);
		Assert.DoesNotContain (thief + " (", frozen);
		Assert.Equal (5, Regex.Matches (frozen, @"Coin\(Clone\) \(").Count);
		for (int i = 0; i < 5; i++)
			play.Run ("touch " + Player + " Coin(Clone)");
		return play.Run ("wait 1", "screen");
	}

	[Fact]
	public void AThiefSpillsTheBucketTheFreezeGunTurnsOneToIceAndItsCoinsOpenTheStore ()
	{
		var play = Level1 ();
		string rich = FreezeAThiefAndCollectItsCoins (play);
		Assert.Contains ("txtCoins [\"x5\"", rich);
		Assert.Contains ("StoreButton", rich);

		string stream = Stream (play, "Water");
		play.Run (Touch (stream), "wait 2", "leave " + Player + " \"" + stream + "\"");
		string thief = Regex.Match (WaitFor (play, "Heavy Male2"), @"Heavy Male2( \(1\))?").Value;
		Assert.True (Bucket () > 0);
		// Touching a thief while carrying water is expected to empty the bucket.
		play.Run ("touch " + Player + " \"" + thief + "\"", "wait 0.5");
		Assert.Equal (0f, Bucket ());
	}

	[Fact]
	public void AShotReleasedBeforeItsAimDelayLeavesTheNextShotThatDelay ()
	{
		var play = Level1 ();
		FillTheBucketAndWaitForAThief (play);
		// The first hold is released before its aim delay, so no shot is expected. The next 0.5
		// second hold must still leave the bucket untouched, and only a further second lowers it.
		play.Run ("hold ShotButton", "wait 0.5", "release", "wait 1");
		float full = Bucket ();
		play.Run ("hold ShotButton", "wait 0.5");
		Assert.Equal (full, Bucket ());
		play.Run ("wait 1");
		Assert.True (Bucket () < full);
	}

	[Fact]
	public void TheStoreSellsADogAndUpgradesForCoinsSaysOopsWithTooFewAndABoneWakesADog ()
	{
		var play = Level1 ();
		FreezeAThiefAndCollectItsCoins (play);
		Assert.Contains ("StoreMenu", play.Run ("click StoreButton", "wait 1", "screen"));
		string bought = play.Run ("click btnBuyDog", "wait 0.5", "screen");
		// The dog costs 3 of the 5 coins; the 2 left are too few for the gun upgrade, which shows
		// Oops.
		Assert.Contains ("txtCoins [\"x2\"", bought);
		Assert.Contains ("Dog(Clone)", bought);
		Assert.Contains ("Text [\"Oops", play.Run ("click btnUpgradeGun", "wait 0.5", "screen"));
		Assert.DoesNotContain ("Oops", play.Run ("click btnCloseMessage", "wait 1", "screen"));
		Assert.DoesNotContain ("StoreMenu", play.Run ("click btnCloseStore", "wait 1", "screen"));
		DogScript dog = GameObject.Find ("Dog(Clone)").GetComponent<DogScript> ();
		// The dog is expected dizzy after 40 seconds. Touching the Bone offers btnThrowBone, whose
		// click must wake it. Both logs are joined for the failure message.
		string log = play.Run ("wait 40", "touch " + Player + " Bone", "wait 1", "screen");
		Assert.True (dog.isDizzy);
		log += play.Run ("click btnThrowBone(Clone)", "wait 2", "screen");
		Assert.False (dog.isDizzy, log);
		// Waits up to 100 seconds until both thieves exist, then sends the dog against each.
		for (int i = 0; i < 200 && (GameObject.Find ("Heavy Male2") == null || GameObject.Find ("Heavy Male2 (1)") == null); i++)
			play.Run ("wait 0.5");
		play.Run ("touch Dog(Clone) \"Heavy Male2\"", "touch Dog(Clone) \"Heavy Male2 (1)\"", "wait 0.5");
		Assert.False (GameObject.Find ("Heavy Male2 (1)").GetComponent<ThievesScript> ().Coted);
	}

	static BrainFreezeGameControllerNewBehaviourScript Controller ()
	{
		return DetectorManager.Instance.brainFreezManager;
	}

	/// <summary>Carries buckets of clean water to the fountain until the level changes or the game is won.</summary>
	static string FillTheFountain (Play play)
	{
		int level = Controller ().LevelNum;
		// Up to 12 pours, stopping when LevelNum changes or GameState leaves "inPlay". Each pour
		// uses up to 10 streams and watches each for up to 14 half seconds, or until the stream is
		// gone.
		for (int i = 0; i < 12 && Controller ().LevelNum == level && Controller ().GameState == "inPlay"; i++) {
			for (int j = 0; j < 10 && Bucket () < 0.095f; j++) {
				string stream = Stream (play, "Water");
				play.Run (Touch (stream));
				for (int t = 0; t < 14 && Bucket () < 0.095f && GameObject.Find (stream) != null; t++)
					play.Run ("wait 0.5");
				play.Run ("leave " + Player + " \"" + stream + "\"");
			}
			play.Run ("touch " + Player + " pref_Fountain", "wait 0.5", "leave " + Player + " pref_Fountain");
		}
		// The final 3 seconds give the level change or win screen time to show.
		return play.Run ("wait 3", "screen");
	}

	[Fact]
	public void AFullFountainMovesToTheNextLevelAndAfterLevelThreeTheGameIsWonAndCanBeWonAgain ()
	{
		var play = Level1 ();
		string level2 = FillTheFountain (play);
		Assert.Contains ("music BrainFreeze/Loop2", level2);
		Assert.Contains ("Walls (2) (", level2);
		string level3 = FillTheFountain (play);
		Assert.Contains ("music BrainFreeze/Loop3", level3);
		Assert.Contains ("Walls (3) (", level3);
		string win = FillTheFountain (play);
		Assert.Contains ("WinScreen", win);
		string score = Regex.Match (win, "txtScoreWin \\[\"([0-9]+)\"").Groups [1].Value;
		// The score shown on the win screen must be the one stored as the high score.
		Assert.Equal (int.Parse (score), PlayerPrefs.GetInt ("BrainFreezeHighScore"));
		play.Run ("click btnHomeWin", "wait 2", "click btnPlay", "wait 3", "click btnTutorialClose", "wait 3");
		// A new game after winning starts back at level 1, so the first full fountain again brings
		// Loop2.
		Assert.Contains ("music BrainFreeze/Loop2", FillTheFountain (play));
	}

	[Fact]
	public void TheFloodEndsTheGameAndRestartBeginsTheLevelAgain ()
	{
		var play = Level1 ();
		// With no pouring, 150 seconds of flooding is expected to end the game.
		string over = play.Run ("wait 150", "screen");
		Assert.Contains ("EndScreen", over);
		Assert.Equal ("inLoseMenu", Controller ().GameState);
		play.Run ("click btnRestartEndLevel", "wait 2");
		Assert.Equal ("inPlay", Controller ().GameState);
		// With precision 1, the flood must be back at -1.4 to one decimal.
		Assert.Equal (-1.4f, Controller ().LevelWaterAmount, 1);
		Assert.Contains ("MainScreen", play.Run ("screen"));
	}

	[Fact]
	public void PauseFreezesTheWorldAndHomeAndCardLossWork ()
	{
		var play = Level1 ();
		// The waterfall is taken before pausing so that its GWater can be checked growing after
		// the resume.
		RandomizeWaterFall fall = GameObject.Find (Stream (play, "Water")).transform.parent.GetComponent<RandomizeWaterFall> ();
		Assert.Contains ("PauseScreen", play.Run ("click BtnPause", "wait 1", "screen"));
		Assert.True (Controller ().isPaused);
		float flood = Controller ().LevelWaterAmount;
		play.Run ("wait 20");
		// Twenty seconds of pause must not raise the flood at all.
		Assert.Equal (flood, Controller ().LevelWaterAmount);
		Assert.Contains ("MainScreen", play.Run ("click btnContinuePause", "wait 1", "screen"));
		Assert.False (Controller ().isPaused);
		float puddle = fall.GWater.transform.localScale.x;
		play.Run ("wait 1");
		Assert.True (fall.GWater.transform.localScale.x > puddle);

		// Losing the card mid-game is expected to pause and hide the level; scanning again shows
		// PauseScreen instead of resuming.
		play.Run ("lose", "wait 1");
		Assert.Equal ("inPauseMenu", Controller ().GameState);
		Assert.DoesNotContain ("BrainFreezeLevel(Clone)", play.Run ("screen"));
		Assert.Contains ("PauseScreen", play.Run ("scan trgBrainFreez", "wait 2", "screen"));

		play.Run ("click btnRestartPause", "wait 3");
		Assert.Equal ("inPlay", Controller ().GameState);
		// Home from pause must leave the BrainFreeze HUD and set GameState to inMainMenu; Play
		// then brings the HUD back.
		string home = play.Run ("click BtnPause", "wait 1", "click btnHomePause", "wait 2", "screen");
		Assert.Contains ("StartScreen", home);
		Assert.DoesNotContain ("BFUI", home);
		Assert.Equal ("inMainMenu", Controller ().GameState);
		Assert.Contains ("BFUI", play.Run ("click btnPlay", "wait 3", "screen"));
	}
}
