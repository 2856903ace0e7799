using System.Linq;
using UnityEngine;
using Xunit;

public class CastleRaiderTests
{
	const string Knight = "Knight(Clone)";

	/// <summary>Past the tutorial, with level 1 scrolling.</summary>
	static Play Level1 ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgCastelRaider", "wait 2", "click btnPlay", "wait 3", "click btnTutorialClose", "wait 2");
		return play;
	}

	/// <summary>The track's blocks in the order they were built.</summary>
	static string[] Blocks ()
	{
		Transform platform = DetectorManager.Instance.castelRaiderCreator.transform;
		return Enumerable.Range (0, platform.childCount).Select (i => platform.GetChild (i)).Where (t => t.GetComponent<CastleRaiderEnviromentItem> () != null).Select (t => t.name).ToArray ();
	}

	/// <summary>The knight passes through a trigger of a block: it touches it and leaves it.</summary>
	static string Touch (string block, string trigger)
	{
		string path = " \"" + block + "/" + trigger + "\"";
		return "touch " + Knight + path + "\nleave " + Knight + path;
	}

	static Transform Platform ()
	{
		return DetectorManager.Instance.castelRaiderCreator.transform;
	}

	static CastelRaiderGameManager Manager ()
	{
		return DetectorManager.Instance.castelRaiderGameManager;
	}

	/// <summary>The game's state, an internal field of the manager.</summary>
	static CustomTypes.GameState Status ()
	{
		return (CustomTypes.GameState)typeof (CastelRaiderGameManager).GetField ("gameStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue (Manager ());
	}

	static bool IsTurn (string block)
	{
		return block.StartsWith ("Right") || block.StartsWith ("Left");
	}

	/// <summary>Runs the knight through blocks [from, to): each block's show trigger, a correct swipe at each turn, a jump at each barrel.</summary>
	static void Run (Play play, string[] blocks, int from, int to)
	{
		for (int i = from; i < to; i++) {
			play.Run (Touch (blocks [i], "ShowTrigger"));
			Transform block = Platform ().Find (blocks [i]);
			if (block.GetComponentInChildren<BarelsBlock> () != null)
				play.Run ("swipe up", Touch (blocks [i], "Barrel(Clone)/BarrelTrigger"), "wait 0.7");
			if (IsTurn (blocks [i]))
				play.Run (Touch (blocks [i], "SwipeActivator"), "swipe " + (blocks [i].StartsWith ("Right") ? "right" : "left"), Touch (blocks [i], "TurnTrigger"), "wait 0.5");
		}
	}

	[Fact]
	public void PlayBuildsTheTrackShowsTheKnightAndTheTutorialThenTheTrackScrolls ()
	{
		var play = Play.InDemoTarget ();
		string built = play.Run ("scan trgCastelRaider", "wait 2", "click btnPlay", "wait 3", "screen");
		Assert.Contains ("Straight(Clone)0 (0, 0, 0)", built);
		Assert.Contains ("Knight(Clone) (0, 0.85, 0.5)", built);
		Assert.Contains ("imgTutorial", built);
		Assert.Contains ("End(Clone)", string.Join (",", Blocks ()));
		play.Run ("click btnTutorialClose", "wait 2");
		Assert.Equal (CustomTypes.GameState.Playing, Status ());
		float z = Platform ().position.z;
		string running = play.Run ("wait 1", "screen");
		Assert.True (Platform ().position.z < z - 3);
		Assert.Contains ("music Run", running);
	}

	[Fact]
	public void TheRightSwipeTurnsThePathAndAWrongOneCrashes ()
	{
		var play = Level1 ();
		string[] blocks = Blocks ();
		int turn = System.Array.FindIndex (blocks, IsTurn);
		Run (play, blocks, 0, turn + 1);
		Assert.Equal (90f, Quaternion.Angle (Platform ().rotation, Quaternion.identity), 1);
		Assert.Equal (CustomTypes.GameState.Playing, Status ());
		int next = System.Array.FindIndex (blocks, turn + 1, IsTurn);
		Run (play, blocks, turn + 1, next);
		string wrong = blocks [next].StartsWith ("Right") ? "left" : "right";
		string crash = play.Run (Touch (blocks [next], "ShowTrigger"), Touch (blocks [next], "SwipeActivator"), "swipe " + wrong, Touch (blocks [next], "TurnTrigger"), "wait 1", "screen");
		Assert.Contains ("EndScreen", crash);
		Assert.Equal (CustomTypes.GameState.Loose, Status ());
	}

	/// <summary>The first block of the track that carries a barrel, or -1.</summary>
	static int BarrelBlock (string[] blocks)
	{
		return System.Array.FindIndex (blocks, b => Platform ().Find (b).GetComponentInChildren<BarelsBlock> (true) != null);
	}

	[Fact]
	public void AnUpSwipeJumpsOverABarrelAndABarrelTouchedWithoutAJumpEndsTheGame ()
	{
		var play = Level1 ();
		Transform knight = GameObject.Find (Knight).transform;
		play.Run ("key UpArrow", "wait 0.28");
		Assert.True (knight.localPosition.y > 0.95f);
		play.Run ("wait 1");
		string[] blocks = Blocks ();
		int barrel = BarrelBlock (blocks);
		Assert.True (barrel > 0, string.Join (",", blocks));
		Run (play, blocks, 0, barrel + 1);
		Assert.Equal (CustomTypes.GameState.Playing, Status ());
		play.Run ("click BtnPause", "wait 1", "click btnRestartPause", "wait 3");
		Run (play, blocks, 0, barrel);
		string crash = play.Run (Touch (blocks [barrel], "ShowTrigger"), Touch (blocks [barrel], "Barrel(Clone)/BarrelTrigger"), "wait 1", "screen");
		Assert.Contains ("EndScreen", crash);
	}
}
