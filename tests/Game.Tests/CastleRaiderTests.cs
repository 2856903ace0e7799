/*
 * Plays the Castle Raider game end to end through Play's command strings and checks both printed
 * screens and live game state. Level1 gives a seeded level that is already scrolling. Blocks reads
 * the creator's private track list by reflection, and Run walks the knight through a range of
 * those blocks by touching their triggers and swiping at turns and barrels. Every helper reaches
 * the game through the DetectorManager.Instance singleton, so it reads whichever game the current
 * Play is driving. Block names feed Touch, which builds a touch and leave command pair that
 * Play.Run splits on the newline.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CastleRaiderTests
{
	/// <summary>
	/// Name of the knight instance as it appears in the scene, used both in touch commands and in
	/// GameObject.Find.
	/// </summary>
	const string Knight = "Knight(Clone)";

	/// <summary>Past the tutorial, with level 1 scrolling; the seed picks the track.</summary>
	static Play Level1 (int seed = 1)
	{
		var play = Play.InDemoTarget ();
		// Seeded after InDemoTarget because the Play constructor seeds with 1; seeding earlier
		// would be overwritten and every seed would give the same track.
		Random.InitState (seed);
		play.Run ("scan trgCastelRaider", "wait 2", "click btnPlay", "wait 3", "click btnTutorialClose", "wait 2");
		return play;
	}

	/// <summary>The track's blocks in the order the knight meets them (the creator's private track list).</summary>
	static System.Collections.Generic.List<GameObject> Track ()
	{
		// Reads the private lstTrackBlocks field by reflection; if the field is renamed, GetField
		// returns null and the GetValue call throws instead of returning an empty list.
		return (System.Collections.Generic.List<GameObject>)typeof (CastleRaiderCreator).GetField ("lstTrackBlocks", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue (DetectorManager.Instance.castelRaiderCreator);
	}

	static string[] Blocks ()
	{
		// Block names double as path segments under the platform transform, so they are what Touch
		// and Transform.Find take.
		return Track ().Select (b => b.name).ToArray ();
	}

	/// <summary>The knight passes through a trigger of a block: it touches it and leaves it.</summary>
	static string Touch (string block, string trigger)
	{
		string path = " \"" + block + "/" + trigger + "\"";
		// Example: Touch("Straight(Clone)0", "ShowTrigger") gives touch Knight(Clone)
		// "Straight(Clone)0/ShowTrigger", a newline, then the matching leave command; the quotes
		// keep the path one argument.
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
		// Same reflection pattern as Track, on the manager's private gameStatus field, cast to the
		// enum the assertions compare against.
		return (CustomTypes.GameState)typeof (CastelRaiderGameManager).GetField ("gameStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue (Manager ());
	}

	static bool IsTurn (string block)
	{
		// Turns are recognised only by the name prefix, so any block whose name starts with
		// neither Right nor Left is driven straight through.
		return block.StartsWith ("Right") || block.StartsWith ("Left");
	}

	/// <summary>Runs the knight through blocks [from, to): each block's show trigger, a correct swipe at each turn, a jump at each barrel.</summary>
	static void Run (Play play, string[] blocks, int from, int to)
	{
		// Each block is shown first, then a barrel is jumped, then a turn is taken, so a block
		// with both gets the jump before the swipe.
		for (int i = from; i < to; i++) {
			play.Run (Touch (blocks [i], "ShowTrigger"));
			Transform block = Platform ().Find (blocks [i]);
			// Without the includeInactive flag only active barrels count here, whereas BarrelBlock
			// below also finds inactive ones.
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
		// FindIndex gives -1 when no block is a turn; the test relies on the seeded track holding
		// at least two turns.
		int turn = System.Array.FindIndex (blocks, IsTurn);
		Run (play, blocks, 0, turn + 1);
		// The last argument rounds both angles to one decimal place, so the platform must have
		// turned a quarter turn.
		Assert.Equal (90f, Quaternion.Angle (Platform ().rotation, Quaternion.identity), 1);
		Assert.Equal (CustomTypes.GameState.Playing, Status ());
		// The search starts one past the first turn, so it finds the second turn.
		int next = System.Array.FindIndex (blocks, turn + 1, IsTurn);
		Run (play, blocks, turn + 1, next);
		// The opposite of the turn's own direction, so TurnTrigger is reached after a wrong swipe.
		string wrong = blocks [next].StartsWith ("Right") ? "left" : "right";
		string crash = play.Run (Touch (blocks [next], "ShowTrigger"), Touch (blocks [next], "SwipeActivator"), "swipe " + wrong, Touch (blocks [next], "TurnTrigger"), "wait 1", "screen");
		Assert.Contains ("EndScreen", crash);
		Assert.Equal (CustomTypes.GameState.Loose, Status ());
	}

	[Fact]
	public void AnUpSwipeDriftingSidewaysAtATurnOnlyJumps ()
	{
		var play = Level1 ();
		string[] blocks = Blocks ();
		int turn = System.Array.FindIndex (blocks, IsTurn);
		Run (play, blocks, 0, turn);
		play.Run (Touch (blocks [turn], "ShowTrigger"), Touch (blocks [turn], "SwipeActivator"));
		// Three pointer samples at from, from + drift and from + 2 * drift: for a Right turn, 0,
		// 20 and 40 pixels sideways against 0, 150 and 300 up, so the gesture is mostly upward.
		Vector3 from = new Vector3 (Screen.width / 2, Screen.height / 2, 0), drift = new Vector3 (blocks [turn].StartsWith ("Right") ? 20 : -20, 150, 0);
		for (int i = 0; i < 3; i++) {
			// The second argument is true for the first two samples and false for the last.
			Input.SetPointer (from + drift * i, i < 2);
			play.Run ("wait 0.02");
		}
		play.Run (Touch (blocks [turn], "TurnTrigger"), "wait 1");
		Assert.Equal (0f, Quaternion.Angle (Platform ().rotation, Quaternion.identity), 1);
		Assert.Equal (CustomTypes.GameState.Loose, Status ());
	}

	/// <summary>The first block of the track that carries a barrel, or -1.</summary>
	static int BarrelBlock (string[] blocks)
	{
		// Unlike the check in Run, inactive barrels are found too, and Find throws if a name has
		// no matching child.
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
		// On failure the message lists every block name, so the seeded track can be inspected.
		Assert.True (barrel > 0, string.Join (",", blocks));
		Run (play, blocks, 0, barrel + 1);
		Assert.Equal (CustomTypes.GameState.Playing, Status ());
		play.Run ("click BtnPause", "wait 1", "click btnRestartPause", "wait 3");
		// Reuses the names read before the restart, so it relies on the restarted track having the
		// same blocks in the same order.
		Run (play, blocks, 0, barrel);
		string crash = play.Run (Touch (blocks [barrel], "ShowTrigger"), Touch (blocks [barrel], "Barrel(Clone)/BarrelTrigger"), "wait 1", "screen");
		Assert.Contains ("EndScreen", crash);
	}

	/// <summary>Spawns the enemy of a straight block and returns the path of the enemy.</summary>
	static string Enemy (Play play, string block)
	{
		play.Run (Touch (block, "EnemySpawner"));
		// The spawned enemy is taken to be the spawner's first child once the spawner trigger has
		// been passed.
		return block + "/EnemySpawner/" + Platform ().Find (block + "/EnemySpawner").GetChild (0).name;
	}

	/// <summary>The knight's health as the health bar shows it, out of 4.</summary>
	static float Health ()
	{
		// The slider value is scaled to quarters and rounded: 0.75 * 4 gives 3.
		return Mathf.RoundToInt (DetectorManager.Instance.localUIController.sldrHealth.value * 4);
	}

	[Fact]
	public void CoinsScoreASwordKillsEnemiesForTenAndAPotionHeals ()
	{
		var play = Level1 (37);
		string[] blocks = Blocks ();
		// The range end is exclusive, so this runs blocks 0 and 1.
		Run (play, blocks, 0, 2);
		Assert.Contains ("txtScoreCounter [\"1\"", play.Run (Touch (blocks [1], "Coins6(Clone)/Coin1"), "screen"));
		Run (play, blocks, 2, 3);
		Assert.Contains ("imgOverLay", play.Run (Touch (Enemy (play, blocks [2]), "EnemyWeapon"), "wait 0.05", "screen"));
		Assert.Contains ("HealthSlider [value 0.75]", play.Run ("wait 1", "screen"));
		Run (play, blocks, 3, 4);
		Assert.Contains ("imgSwordCounter", play.Run (Touch (blocks [3], "SwordPickup(Clone)"), "screen"));
		Run (play, blocks, 4, 5);
		string enemy = Enemy (play, blocks [4]);
		play.Run (Touch (enemy, "EnemyWeapon"), "wait 0.5");
		Assert.Equal (3f, Health ());
		// A touch with no leave, on the enemy itself rather than its weapon, is the sword hit that
		// takes the score from 1 to 11.
		Assert.Contains ("txtScoreCounter [\"11\"", play.Run ("touch " + Knight + " \"" + enemy + "\"", "wait 0.5", "screen"));
		Assert.DoesNotContain ("imgSwordCounter", play.Run ("wait 3", "screen"));
		Run (play, blocks, 5, 6);
		play.Run (Touch (blocks [5], "Potion(Clone)"), "wait 0.5");
		Assert.Equal (4f, Health ());
	}

	[Fact]
	public void ASwordKillAfterAPlantsBiteKeepsItsWeaponOff ()
	{
		var play = Level1 (7);
		string[] blocks = Blocks ();
		Run (play, blocks, 0, 2);
		play.Run (Touch (blocks [1], "SwordPickup(Clone)"));
		Run (play, blocks, 2, 3);
		string plant = Enemy (play, blocks [2]);
		Assert.EndsWith ("PlantMonster(Clone)", plant);
		play.Run ("wait 0.8", "touch " + Knight + " \"" + plant + "\"", "wait 1");
		Assert.False (GameObject.Find (plant + "/EnemyWeapon").GetComponent<Collider> ().enabled);
	}

	[Fact]
	public void EnemyHitsTakeHealthAndAtZeroTheGameEnds ()
	{
		var play = Level1 (37);
		string[] blocks = Blocks ();
		// Each step holds a first block, an end block (exclusive) and the block whose enemy
		// strikes. The third step's range 5 to 5 runs nothing and only triggers block 2's spawner
		// again, so four hits take health from 4 to 0.
		foreach (int[] step in new[] { new[] { 0, 3, 2 }, new[] { 3, 5, 4 }, new[] { 5, 5, 2 }, new[] { 5, 7, 4 } }) {
			Run (play, blocks, step [0], step [1]);
			play.Run (Touch (Enemy (play, blocks [step [2]]), "EnemyWeapon"), "wait 0.5");
		}
		Assert.Equal (0f, Health ());
		Assert.Contains ("EndScreen", play.Run ("wait 1", "screen"));
	}

	[Fact]
	public void EachEndBlockLeadsToTheNextLevelAndTheThirdWins ()
	{
		var play = Level1 (4);
		string[] materials = { "CastleLevel1", "CastleLevel2", "CastleLevel3" };
		for (int level = 0; level < 3; level++) {
			string[] blocks = Blocks ();
			Assert.Equal ("End(Clone)", blocks.Last ());
			Assert.Equal (materials [level], Platform ().Find (blocks [1] + "/Floor").GetComponent<MeshRenderer> ().sharedMaterial.name);
			// On level 0 this is the first block holding coins. Later levels use 0, so the first
			// Run covers only block 0 and the second Run picks up from block 1.
			int coins = level > 0 ? 0 : System.Array.FindIndex (blocks, b => Platform ().Find (b).GetComponentInChildren<CRCoinsParent> (true) != null);
			Run (play, blocks, 0, coins + 1);
			if (level == 0)
				play.Run (Touch (blocks [coins] + "/" + Platform ().Find (blocks [coins]).GetComponentInChildren<CRCoinsParent> (true).name, "Coin1"));
			// Stops before the last block, End(Clone), whose Treasure trigger is touched on its
			// own.
			Run (play, blocks, coins + 1, blocks.Length - 1);
			play.Run (Touch ("End(Clone)", "Treasure"), "wait 8");
		}
		string win = play.Run ("screen");
		Assert.Contains ("WinScreen", win);
		// Captures the digits of the win score; with no match the group is empty, and int.Parse
		// below throws.
		string score = System.Text.RegularExpressions.Regex.Match (win, "txtScoreWin \\[\"([0-9]+)\"").Groups [1].Value;
		Assert.NotEqual ("0", score);
		Assert.Equal (int.Parse (score), PlayerPrefs.GetInt ("CastleRaiderHighScore"));
		play.Run ("click btnReplayWin", "wait 2");
		Assert.Equal ("End(Clone)", Blocks ().Last ());
		Assert.True (Moved (play, 1) > 3);
		play.Run ("click BtnPause", "wait 1", "click btnSettingsPause", "wait 1", "click btnSoundEffect");
		Assert.True (GeneralAudioManager.Instance.IsSFXMuted);
		play.Run ("click btnSoundEffect");
		Assert.False (GeneralAudioManager.Instance.IsSFXMuted);
	}

	static float Moved (Play play, float seconds)
	{
		float z = Platform ().position.z;
		play.Run ("wait " + seconds);
		// Absolute distance, so a platform that moves backwards also counts as moved.
		return Mathf.Abs (Platform ().position.z - z);
	}

	[Fact]
	public void PauseHoldsThePlatformEvenInAStartWaitAndCardLossRestartAndHomeWork ()
	{
		var play = Level1 ();
		Assert.Contains ("PauseScreen", play.Run ("click BtnPause", "wait 1", "screen"));
		// A paused platform must not move at all, so this is an exact comparison.
		Assert.Equal (0f, Moved (play, 1));
		play.Run ("click btnContinuePause", "wait 1");
		Assert.True (Moved (play, 1) > 3);

		string[] blocks = Blocks ();
		int barrel = BarrelBlock (blocks);
		Run (play, blocks, 0, barrel);
		play.Run (Touch (blocks [barrel], "ShowTrigger"), Touch (blocks [barrel], "Barrel(Clone)/BarrelTrigger"), "wait 2");
		Assert.Contains ("PauseScreen", play.Run ("click btnRestartEndLevel", "wait 0.7", "click BtnPause", "wait 0.1", "screen"));
		Assert.Equal (0f, Moved (play, 2));
		play.Run ("click btnContinuePause", "wait 1");
		Assert.True (Moved (play, 1) > 3);

		play.Run ("lose", "wait 1");
		Assert.Equal (0f, Moved (play, 1));
		Assert.Contains ("PauseScreen", play.Run ("scan trgCastelRaider", "wait 2", "screen"));
		play.Run ("click btnRestartPause", "wait 3");
		Assert.True (Moved (play, 1) > 3);
		Assert.Contains ("StartScreen", play.Run ("click BtnPause", "wait 1", "click btnHomePause", "wait 2", "screen"));
		Assert.Empty (Blocks ());
	}
}
