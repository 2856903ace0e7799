/*
 * Drives the League of Leagues football game through Play commands, from scanning its card through
 * matches, level ends and the final win. Match returns a running first match. Score hands the ball
 * to the user's player, shoots it, and passes it through the opponent goal trigger, returning the
 * screen printed just after the goal. FiveGoals repeats Score to finish a level, and Clock reads
 * the match timer from a screen dump. State is read from DetectorManager.Instance and from scene
 * objects found by type.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LeagueTests
{
	/// <summary>Past the tutorial, with the first match running.</summary>
	static Play Match ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgLegueOfLeagues", "wait 2", "click btnPlay", "wait 3", "click btnTutorialClose", "wait 3");
		return play;
	}

	static LeagueGameManager Manager ()
	{
		return DetectorManager.Instance.LeagueGameManager;
	}

	/// <summary>The user's player takes the ball, the shoot button kicks it off the player's feet, and it crosses the goal line; play then restarts.</summary>
	static string Score (Play play)
	{
		// The shot must leave the ball without an owner before the goal trigger is touched, which
		// the next line checks first.
		play.Run ("touch Ball Player_Team1", "leave Ball Player_Team1", "tap 1120 140", "wait 0.2");
		Assert.Null (Object.FindObjectOfType<Ball> ().owner);
		// The screen is dumped half a second after the goal. The six-second wait afterwards still
		// lands in the returned text and gives play time to restart before the next Score.
		return play.Run ("touch Ball \"GoalOpponent/Goal_Trigger\"", "leave Ball \"GoalOpponent/Goal_Trigger\"", "wait 0.5", "screen", "wait 6");
	}

	[Fact]
	public void ScanShowsTheGoalCounterAndPlayBuildsTheStadiumThenTheMatchStarts ()
	{
		var play = Play.InDemoTarget ();
		string menu = play.Run ("scan trgLegueOfLeagues", "wait 2", "screen");
		Assert.Contains ("StartScreen", menu);
		Assert.Contains ("goal_5 [image goal_5]", menu);
		Assert.Contains ("TeamLocal [image Italy]", menu);
		Assert.Contains ("TeamLocal [image Brazil]", play.Run ("click btnDownLocal", "click btnDownLocal", "screen"));
		Assert.Equal ("Brazil", PlayerPrefs.GetString ("Local"));
		// The expected kit colour is built from 223 over 255, the 0 to 1 scale Unity colours use.
		Assert.Equal (new Color (1, 223 / 255f, 0), GameObject.Find ("TeamLocal/KitPreview").GetComponent<SkinnedMeshRenderer> ().materials [0].color);
		string tutorial = play.Run ("click btnPlay", "wait 3", "screen");
		Assert.Contains ("LOL_Environment(Clone)", tutorial);
		Assert.Contains ("imgTutorial", tutorial);
		Assert.DoesNotContain ("Player_Team1", tutorial);
		string match = play.Run ("click btnTutorialClose", "wait 3", "screen");
		Assert.Contains ("Player_Team1 (0, 0, -2)", match);
		Assert.Contains ("Oponent3 (3, 0, 4)", match);
		Assert.Contains ("music LeagueOfLeagues/Loop1", match);
		// After three seconds of play the timer must read somewhere from 04:50 to 04:59.
		Assert.Matches ("txtGoalTimer \\[\"04:5[0-9]\"", match);
	}

	[Fact]
	public void TheTeamsChosenOnTheStartPanelWearTheirKitsOnThePitch ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgLegueOfLeagues", "wait 2", "click btnDownLocal", "click btnDownLocal", "click btnDownVisit");
		string match = play.Run ("click btnPlay", "wait 3", "click btnTutorialClose", "wait 3", "screen");
		// Each pattern finds a player's line and requires the very next line to be its Model entry
		// carrying the kit colour as 0 to 255 components.
		Assert.Matches ("Player_Team1 [^\n]*\n\\s+Model [^\n]*\\[kit 255,223,0 ", match);
		Assert.Matches ("Oponent1 [^\n]*\n\\s+Model [^\n]*\\[kit 0,82,180 ", match);
	}

	static string Clock (Play play)
	{
		// If the screen shows no timer line, the match fails and an empty string comes back.
		return Regex.Match (play.Run ("screen"), "txtGoalTimer \\[\"([0-9:]+)\"").Groups [1].Value;
	}

	[Fact]
	public void PauseAndCardLossHoldTheClockTheCardBringsBackThePauseAndContinueRunsIt ()
	{
		var play = Match ();
		Assert.Contains ("PauseScreen", play.Run ("click BtnPause", "wait 1", "screen"));
		string clock = Clock (play);
		play.Run ("wait 10");
		Assert.Equal (clock, Clock (play));
		play.Run ("lose", "wait 10");
		Assert.Equal (clock, Clock (play));
		Assert.Contains ("PauseScreen", play.Run ("scan trgLegueOfLeagues", "wait 2", "screen"));
		play.Run ("click btnContinuePause", "wait 5");
		Assert.NotEqual (clock, Clock (play));
	}

	[Fact]
	public void AShotIntoTheirGoalScoresByTheClockTheKeeperThrowsBackAndAnOwnGoalCountsForTheVisitors ()
	{
		var play = Match ();
		string goal = Score (play);
		// The points for a goal depend on the clock: the same shot gives 35 here and 50 after the
		// 150-second wait below.
		Assert.Contains ("txtScoreCounter [\"35\"", goal);
		Assert.Contains ("goal_1 [image GoalScored]", goal);
		Assert.Contains ("Text [\"GOAL!\"]", goal);
		Ball ball = Object.FindObjectOfType<Ball> ();
		Assert.Null (ball.owner);
		Assert.False (ball.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (LolPlayer.Player_State.MOVE_AUTOMATIC, GameObject.Find ("Player_Team1").GetComponent<LolPlayer> ().state);
		play.Run ("wait 150");
		Assert.Contains ("txtScoreCounter [\"50\"", Score (play));
		CoreGame core = Object.FindObjectOfType<CoreGame> ();
		// After the user's two goals, an own goal must raise the visitors to 1 and leave the local
		// score at 2.
		play.Run ("touch Ball Player_Team1", "touch Ball \"GoalOwn/Goal_Trigger\"", "wait 0.5");
		Assert.Equal (1, core.score_visiting);
		Assert.Equal (2, core.score_local);
	}

	/// <summary>Five goals complete a level.</summary>
	static string FiveGoals (Play play)
	{
		for (int i = 0; i < 5; i++)
			Score (play);
		// Each Score already ends with a six-second wait; five more seconds pass before the screen
		// is dumped.
		return play.Run ("wait 5", "screen");
	}

	[Fact]
	public void FiveGoalsOpenTheTeammatePickerTheNextLevelHasTheHelperAndLevelThreeWins ()
	{
		var play = Match ();
		Assert.Contains ("TeammatePicker", FiveGoals (play));
		play.Run ("click btnTeammate1", "click btnConfirm", "wait 3", "click btnTutorialClose", "wait 3");
		Assert.Contains ("Teammate1 (-3, 0, -4)", play.Run ("screen"));
		Assert.Contains ("TeammatePicker", FiveGoals (play));
		string level3 = play.Run ("click btnTeammate2", "click btnConfirm", "wait 3", "screen");
		Assert.Contains ("Teammate2 (0, 0, -4)", level3);
		string win = FiveGoals (play);
		Assert.Contains ("TrophyCup", win);
		Assert.Contains ("WinScreen", win);
		Assert.Contains ("txtScoreWin [\"525\"", win);
		Assert.Equal (525, PlayerPrefs.GetInt ("LOLOScore"));
		play.Run ("click btnHomeWin", "wait 2", "click btnPlay", "wait 3");
		Assert.Equal (LeagueGameManager.LOL_State.IS_TUTORIAL, Manager ().currentState);
		Assert.DoesNotContain ("TeammatePicker", play.Run ("screen"));
	}

	[Fact]
	public void WhenTheClockRunsOutWithFewerThanFiveGoalsTheEndPanelShowsAndRestartAndHomeWork ()
	{
		var play = Match ();
		// With no goals, 300 seconds is enough to run the match clock out.
		string over = play.Run ("wait 300", "screen");
		Assert.Contains ("EndScreen", over);
		Assert.Equal (LeagueGameManager.LOL_State.IS_GAMEOVER, Manager ().currentState);
		string again = play.Run ("click btnRestartEndLevel", "wait 3", "screen");
		Assert.Contains ("Player_Team1", again);
		Assert.Equal (LeagueGameManager.LOL_State.IS_PLAYING, Manager ().currentState);
		play.Run ("wait 300");
		string home = play.Run ("click btnHomeEndLevel", "wait 2", "screen");
		Assert.Contains ("StartScreen", home);
		Assert.DoesNotContain ("Game Resume Called", home);
		Assert.DoesNotContain ("LOL_Environment(Clone)", home);
	}
}
