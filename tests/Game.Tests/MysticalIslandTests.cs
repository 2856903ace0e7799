/*
 * Plays the Mystical Island game through Play commands. A player moved by taps catches creatures
 * with a net to earn stars, an enemy makes the player dizzy, a chaser ends the game, and gems
 * carry the island from level to level. Level1 skips the chef's briefing and the tutorial. Count
 * tallies objects by their position lines in a screen dump, and Player reads the player's world
 * position. Some tests poll with bounded retries until an item or panel appears.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MysticalIslandTests
{
	/// <summary>Past the chef's level-1 briefing and the tutorial, with the level running.</summary>
	static Play Level1 ()
	{
		var play = Play.InDemoTarget ();
		play.Run ("scan trgMysticalIsland", "wait 2", "click btnPlay", "wait 4", "click Talk/Btn_Skip", "wait 2", "click btnTutorialClose", "wait 2");
		return play;
	}

	static int Count (string screen, string name)
	{
		// Matches the name followed by a space and an opening parenthesis, the form of a position
		// line. Regex.Escape keeps the parentheses in Star(Clone) literal, and the leading word
		// boundary stops BigStar(Clone) ( from counting as Star(Clone).
		return Regex.Matches (screen, "\\b" + Regex.Escape (name) + " \\(").Count;
	}

	static Vector3 Player ()
	{
		return GameObject.Find ("MysticalIslandPlayer").transform.position;
	}

	[Fact]
	public void PlayShowsTheIslandTheChefBriefingAndTheTutorialOnlyTheFirstTime ()
	{
		var play = Play.InDemoTarget ();
		string briefing = play.Run ("scan trgMysticalIsland", "wait 2", "click btnPlay", "wait 4", "screen");
		Assert.Contains ("MysticalIslandEnvirorment(Clone) (0, 0, 0)", briefing);
		Assert.Contains ("Text_1 [\"Level 1:", briefing);
		Assert.Contains ("imgTutorial", play.Run ("click Talk/Btn_Skip", "wait 2", "screen"));
		string level = play.Run ("click btnTutorialClose", "wait 2", "screen");
		Assert.Contains ("Gardner (3, 0, 3)", level);
		Assert.DoesNotContain ("imgTutorial", level);
		play.Run ("click BtnPause", "wait 1", "click btnHomePause", "wait 2", "click btnPlay", "wait 4", "click Talk/Btn_Skip", "wait 2");
		Assert.Contains ("Gardner (3, 0, 3)", play.Run ("screen"));
		Assert.DoesNotContain ("imgTutorial", play.Run ("screen"));
	}

	[Fact]
	public void ATapOnTheFloorSendsThePlayerThere ()
	{
		var play = Level1 ();
		Vector3 target = new Vector3 (1, 0, -1);
		// Projects the floor point (1, 0, -1) through the main camera so the tap lands on it;
		// after three seconds the player must be within 0.05 of it on x and z.
		Vector3 screen = Camera.main.WorldToScreenPoint (target);
		play.Run ("tap " + screen.x + " " + screen.y, "wait 0.3");
		Assert.Contains (Object.FindObjectsOfType<AudioSource> (), a => a.isPlaying && a.clip.name.EndsWith ("Run"));
		play.Run ("wait 2.7");
		Assert.InRange (Player ().x, 0.95f, 1.05f);
		Assert.InRange (Player ().z, -1.05f, -0.95f);
		play.Run ("swipe right", "wait 2");
		Vector3 left = Player ();
		play.Run ("click MuteButton", "wait 2");
		// Clicking the mute button must not move the player, so positions are compared exactly.
		Assert.Equal (left, Player ());
	}

	[Fact]
	public void TheNetCatchesAButterflyFillsTheMeterAndAStarScoresTen ()
	{
		var play = Level1 ();
		play.Run ("wait 5", "swipe right");
		Assert.Equal (1f, GameObject.Find ("Butterfly(Clone)/GO/Ani").transform.localScale.x);
		string caught = play.Run ("touch NetCollider Butterfly(Clone)", "wait 1", "screen");
		Assert.DoesNotContain ("HealthSlider [value 0]", caught);
		// One caught butterfly leaves three stars in the scene.
		Assert.Equal (3, Count (caught, "Star(Clone)"));
		Assert.Contains ("txtScoreCounter [\"10\"", play.Run ("touch MysticalIslandPlayer Star(Clone)", "wait 1.5", "screen"));
	}

	[Fact]
	public void ALevelSpawnsItsItemsAndEnemiesUpToItsCountsAndARestartDropsPendingSpawns ()
	{
		Random.InitState (7);
		var play = Level1 ();
		play.Run ("click BtnPause", "wait 1", "click btnRestartPause", "wait 1.9");
		// 1.9 seconds after the restart nothing has spawned yet; ten seconds later the counts have
		// reached five butterflies and one spider.
		Assert.Equal (0, Count (play.Run ("screen"), "Butterfly(Clone)"));
		string spawned = play.Run ("wait 10", "screen");
		Assert.Equal (5, Count (spawned, "Butterfly(Clone)"));
		Assert.Equal (1, Count (spawned, "Spider(Clone)"));
	}

	[Fact]
	public void AnEnemyMakesThePlayerDizzyAndTheChaserHitEndsTheGameThenRestartReplays ()
	{
		var play = Level1 ();
		play.Run ("wait 5", "touch NetCollider Butterfly(Clone)", "wait 1", "touch MysticalIslandPlayer Star(Clone)", "wait 1");
		Vector3 screen = Camera.main.WorldToScreenPoint (new Vector3 (3, 0, 0));
		play.Run ("tap " + screen.x + " " + screen.y, "wait 4");
		string dizzy = play.Run ("touch MysticalIslandPlayer Spider(Clone)", "wait 0.5", "screen");
		Assert.Contains ("DizzyParticle", dizzy);
		Assert.Contains ("txtScoreCounter [\"0\"", dizzy);
		// One second after the spider's bite, the chaser must no longer be at its starting
		// position.
		Assert.DoesNotContain ("Gardner (3, 0, 3)", play.Run ("wait 1", "screen"));
		string over = play.Run ("touch Gardner/GardCollider MysticalIslandPlayer", "wait 2", "screen");
		Assert.Contains ("EndScreen", over);
		Assert.Contains ("txtFinalScoreCounter [\"0\"", over);
		string again = play.Run ("click btnRestartEndLevel", "wait 2", "screen");
		Assert.Contains ("MainScreen", again);
		Assert.Contains ("Gardner (3, 0, 3)", again);
		// The net catches a spider too: it makes the player dizzy and removes the spider, and
		// another appears within twelve seconds.
		string netted = play.Run ("wait 12", "swipe right", "wait 0.4", "touch NetCollider Spider(Clone)", "wait 1", "screen");
		Assert.Contains ("DizzyParticle", netted);
		Assert.Equal (0, Count (netted, "Spider(Clone)"));
		Assert.Equal (1, Count (play.Run ("wait 12", "screen"), "Spider(Clone)"));
		Transform spider = GameObject.Find ("Spider(Clone)").transform;
		play.Run ("touch Spider(Clone) Rock", "wait 1");
		// After touching the rock, the spider must sit at a height from 0.45 to 0.55.
		Assert.InRange (spider.position.y, 0.45f, 0.55f);
	}

	[Fact]
	public void GemsMoveTheIslandThroughTheLevelsAndTheLastGemWins ()
	{
		var play = Level1 ();
		string[] items = { "Butterfly", "Flower", "Honey", "Fish" };
		for (int level = 0; level < 4; level++) {
			if (level == 3) {
				// Polls once a second, at most 20 times, until a fish exists; if none appears,
				// GetComponent below runs on null and throws.
				for (int tries = 0; tries < 20 && GameObject.Find ("Fish(Clone)") == null; tries++)
					play.Run ("wait 1");
				Collider net = GameObject.Find ("NetCollider").GetComponent<Collider> (), fish = GameObject.Find ("Fish(Clone)").GetComponent<Collider> ();
				// Contacts are made straight on the two colliders: enter, leave, enter again. One
				// fish must still yield exactly three stars.
				Physics.BeginContact (net, fish);
				Physics.EndContact (net, fish);
				Physics.BeginContact (net, fish);
				Assert.Equal (3, Count (play.Run ("wait 0.5", "screen"), "Star(Clone)"));
			}
			for (int gem = 0; gem < 3; gem++) {
				// The last gem of the last level shows the win screen instead of the GiveGem
				// panel.
				bool last = level == 3 && gem == 2;
				// Catches the level's item and collects a star, retrying up to 20 times, until the
				// expected panel is on screen.
				for (int tries = 0; tries < 20 && !play.Run ("screen").Contains (last ? "WinScreen" : "GiveGem"); tries++)
					play.Run ("wait 2", "touch NetCollider " + items [level] + "(Clone)", "wait 1", "touch MysticalIslandPlayer Star(Clone)");
				if (!last)
					Assert.Contains ("Jem" + (gem + 1) + " [", play.Run ("screen"));
				// The first two gems dismiss the GiveGem panel; the third only waits before the
				// level change.
				play.Run (gem < 2 ? "click GiveGem/Btn_Skip" : "wait 0.1", "wait 2");
			}
			if (level < 3) {
				string next = play.Run ("wait 8", "screen");
				// After level 0 the briefing shows Text_2, so each level's text follows the level
				// number.
				Assert.Contains ("Text_" + (level + 2) + " [", next);
				// The island shifts one unit left per level: x is -1 after level 0, -2 after level
				// 1 and -3 after level 2.
				Assert.Contains ("MysticalIslandEnvirorment(Clone) (" + (-1 - level) + ", 0, 0)", next);
				play.Run ("click Talk/Btn_Skip", "wait 2");
			}
		}
		string win = play.Run ("wait 3", "screen");
		Assert.Contains ("WinScreen", win);
		string score = Regex.Match (win, "txtScoreWin \\[\"([0-9]+)\"").Groups [1].Value;
		Assert.NotEqual ("0", score);
		Assert.Equal (int.Parse (score), PlayerPrefs.GetInt ("MysticalIslandHighScore"));
		play.Run ("click btnHomeWin", "wait 2", "lose");
		// Losing the card from the home screen must not leave the game marked as paused.
		Assert.False (DetectorManager.Instance.isPause);
	}

	[Fact]
	public void PanelsComeBackRightAfterTheCardIsFoundOrTheGameIsLeftFromPause ()
	{
		var play = Level1 ();
		// Losing and then rescanning the card must bring back the main panel without the blocking
		// panel.
		string found = play.Run ("lose", "wait 1", "scan trgMysticalIsland", "wait 2", "screen");
		Assert.Contains ("MainScreen", found);
		Assert.DoesNotContain ("BlockPanel", found);
		play.Run ("click BtnPause", "wait 1", "click btnHomePause", "wait 2");
		// No game sound source may be left muted after going home from pause.
		Assert.DoesNotContain (GeneralAudioManager.Instance.lstAudSrcGameSounds, a => a != null && a.mute);
		play.Run ("click btnPlay", "wait 4", "click Talk/Btn_Skip", "wait 2", "click BtnPause", "wait 1", "click btnRestartPause", "wait 2");
		play.Run ("touch Gardner/GardCollider MysticalIslandPlayer", "wait 2", "click btnHomeEndLevel", "wait 2");
		// Opening settings from home and going back must return to the start panel without the
		// pause panel.
		string back = play.Run ("click btnSettingsHome", "wait 1.5", "click btnBackSettings", "wait 1.5", "screen");
		Assert.Contains ("StartScreen", back);
		Assert.DoesNotContain ("PauseScreen", back);
	}

	[Fact]
	public void PauseContinueHomeCardLossAndTheMuteButton ()
	{
		var play = Level1 ();
		Animator character = GameObject.Find ("MysticalIslandPlayer/Character").GetComponent<Animator> ();
		Assert.Contains ("PauseScreen", play.Run ("click BtnPause", "wait 1", "screen"));
		Assert.True (GameMangerFinder.GMScript.IsGamePaused);
		// Pausing stops the character's animator, and continuing restores its speed to 1.
		Assert.Equal (0f, character.speed);
		string resumed = play.Run ("click btnContinuePause", "wait 1", "screen");
		Assert.Contains ("MainScreen", resumed);
		Assert.False (GameMangerFinder.GMScript.IsGamePaused);
		Assert.Equal (1f, character.speed);

		play.Run ("lose", "wait 1");
		// Losing the card pauses the game and hides the island; finding it again unpauses.
		Assert.True (GameMangerFinder.GMScript.IsGamePaused);
		Assert.DoesNotContain ("MysticalIslandEnvirorment", play.Run ("screen"));
		Assert.Contains ("MysticalIslandEnvirorment", play.Run ("scan trgMysticalIsland", "wait 2", "screen"));
		Assert.False (GameMangerFinder.GMScript.IsGamePaused);

		// Each click toggles the mute state and swaps the button image.
		Assert.Contains ("Mute [image Mute]", play.Run ("click MuteButton", "screen"));
		Assert.True (SoundManager.Instance.isSoundMutedAnyWhere);
		Assert.Contains ("UnMute [image UnMute]", play.Run ("click MuteButton", "screen"));
		Assert.False (SoundManager.Instance.isSoundMutedAnyWhere);

		string home = play.Run ("click BtnPause", "wait 1", "click btnHomePause", "wait 2", "screen");
		Assert.Contains ("StartScreen", home);
		Assert.Equal (GameManager.GameState.MainMenu, GameManager.CurrentGameState);
	}
}
