using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BrainFreezeTests
{
	const string Player = "BrainFreezePlayer(Clone)";

	/// <summary>Past the tutorial, with level 1 running.</summary>
	static Play Level1 ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgBrainFreez", "wait 2", "click btnPlay", "wait 3", "click btnTutorialClose", "wait 3");
		return play;
	}

	/// <summary>Waits for a waterfall of the kind asked for ("Water" clean, "PWater" poisoned) and returns its path.</summary>
	static string Stream (Play play, string kind, string fall = @"WaterFall \(\d\)")
	{
		for (int i = 0; i < 400; i++) {
			Match m = Regex.Match (play.Run ("screen"), "(" + fall + @") \([^\n]*\n\s+" + kind + " ");
			if (m.Success)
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
		return "touch " + Player + " \"" + stream + "\"";
	}

	[Fact]
	public void PlayShowsTheLevelTheTutorialThenLevelOneAndTheHud ()
	{
		var play = Play.InDemoTarget ();
		string tutorial = play.Run ("scan trgBrainFreez", "wait 2", "click btnPlay", "wait 3", "screen");
		Assert.Contains ("BrainFreezeLevel(Clone) (-3, 2, 25)", tutorial);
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
		Vector3 screen = Camera.main.WorldToScreenPoint (new Vector3 (-1, -1.3f, 20));
		play.Run ("tap " + screen.x + " " + screen.y, "wait 2");
		Assert.InRange (Vector3.Distance (GameObject.Find (Player).transform.position, new Vector3 (-1, -1.3f, 20)), 0, 0.5f);
	}

	[Fact]
	public void WaterfallsFillTheBucketEachTimeTheyAppearTheFountainScoresAndPoisonSpills ()
	{
		var play = Level1 ();
		string first = Stream (play, "Water");
		play.Run (Touch (first), "wait 3");
		Assert.InRange (Bucket (), 0.04f, 0.05f);
		Assert.Contains ("HealthSlider [value 0.4", play.Run ("screen"));
		string poured = play.Run ("leave " + Player + " \"" + first + "\"", "touch " + Player + " pref_Fountain", "wait 1", "screen");
		Assert.Equal (0f, Bucket ());
		Assert.Matches ("txtBFScore \\[\"[1-9][0-9]*\"", poured);
		Assert.DoesNotContain ("imgFountainBar [image imgFountainBar, fill 0]", poured);
		play.Run ("leave " + Player + " pref_Fountain", "wait 6");
		string again = Stream (play, "Water", Regex.Escape (first.Split ('/') [0]));
		Assert.NotNull (again);
		play.Run (Touch (again), "wait 2");
		Assert.True (Bucket () > 0.02f, again);
		string poison = Stream (play, "PWater");
		play.Run (Touch (poison), "wait 0.5");
		Assert.Equal (0f, Bucket ());
	}
}
