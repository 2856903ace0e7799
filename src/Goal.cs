/*
 * Runs a goal trigger that counts the match clock down, scores balls that enter it and moves a
 * league through its levels. OnEnable closes the countdown gate and reopens it two seconds later,
 * after which FixedUpdate lowers timeMatch and shows it as mm:ss. Update ends the level when
 * timeMatch runs out. OnTriggerEnter scores local goals, lights the five goal icons and, at five
 * goals, calls nextLevel or GameEnd. All of these read and write shared flags on the
 * LeagueGameManager found by name, and LoadNextLevel returns that manager to player selection.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Goal : MonoBehaviour
{
	private float timeLeft = 300f;

	private string time = string.Empty;

	public Ball Ball;

	public GameObject goalKeeper;

	public CoreGame ingame;

	public MeshFilter red;

	private Vector3[] arrayOriginalVertices;

	public AudioClip goal_sound;

	public Sprite goalSprite;

	public Sprite defaultGoalSprite;

	/// <summary>
	/// Only indexes 1 to 5 are filled and read, by ReferenceGoalsSprites, nextLevel and the score
	/// index in OnTriggerEnter, so the array needs at least six slots.
	/// </summary>
	public Image[] goalCounter;

	public Text goalTimer;

	private DateTime initTimer;

	public bool canCountDown;

	public LeagueGameManager lolManager;

	public float nextLevelDelay;

	public GameObject Staduim_1;

	public GameObject Staduim_2;

	public Sprite[] LevelsSprites;

	public GameObject LevelCompletedUI;

	public GameObject GoalUI;

	public DateTime initDate;

	private TimeSpan timeRemaining;

	private TimeSpan pausedTimeSpan;

	public int currentScore;

	/// <summary>
	/// Points per goal scored with at least 150 seconds left; worstGoal is used below that.
	/// </summary>
	public int bestGoal = 35;

	public int worstGoal = 15;

	public float timeMatch;

	public int minutes;

	public int seconds;

	public GameObject timerSound;

	public GameObject GameWinSound;

	public GameObject GameOverSound;

	private int timeMatchOptions;

	public AudioSource ChearingUp;

	public AudioSource Ambiance;

	public GameObject goalKeeperObj;

	private void Start()
	{
		if (goalKeeper)
		{
			goalKeeper.GetComponent<GoalKeeper>().goal = this;
		}
		lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
		Ball = FindObjectOfType<Ball>();
		StartCoroutine(ReferenceGoalsSprites(2f));
	}

	private void OnEnable()
	{
		if (lolManager == null)
		{
			lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
		}
		// Picks up a level completed before the object was disabled, unless the game already
		// ended; clearing the flag stops it from firing again on a later enable.
		if (lolManager.isLevelCompleted && lolManager.currentState != LeagueGameManager.LOL_State.IS_GAMEOVER && lolManager.currentState != LeagueGameManager.LOL_State.IS_GAMEWIN)
		{
			Debug.Log("LEvel Compelted");
			lolManager.isLevelCompleted = false;
			lolManager.FreezePlayers();
			StartCoroutine(LoadNextLevel(0f));
		}
		canCountDown = false;
		// Falls back to 5 when the TimeMatch key has never been saved.
		timeMatchOptions = ((!PlayerPrefs.HasKey("TimeMatch")) ? 5 : PlayerPrefs.GetInt("TimeMatch"));
		goalTimer = lolManager.goalTimer;
		DetectorManager.Instance.localUIController.BtnPause.interactable = true;
		StartCoroutine(countDownTimer(2f));
	}

	private IEnumerator ReferenceGoalsSprites(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Binds icons by name, from goal_1 to goal_5, after the delay and resets each to the empty
		// sprite.
		int x = 1;
		while (x <= 5)
		{
			goalCounter[x] = GameObject.Find("goal_" + x).GetComponent<Image>();
			goalCounter[x].sprite = defaultGoalSprite;
			x++;
		}
	}

	private IEnumerator countDownTimer(float delay)
	{
		yield return new WaitForSeconds(delay);
		initTimer = DateTime.Now.AddMinutes(5.0);
		canCountDown = true;
	}

	private void FixedUpdate()
	{
		if (goalTimer == null)
		{
			goalTimer = lolManager.goalTimer;
		}
		if (!lolManager.isTimerPaused && timeMatch > 0f && canCountDown)
		{
			timeMatch -= Time.deltaTime;
			// Example: timeMatch 125.37 gives hundredths 12537, so minutes 2 and seconds 537 / 100
			// = 5, shown as "02:05".
			int hundredths = (int)(timeMatch * 100f);
			minutes = hundredths / 6000;
			seconds = hundredths % 6000 / 100;
			time = string.Format("{0:00}:{1:00}", minutes, seconds);
			if (goalTimer != null)
			{
				goalTimer.text = time;
			}
		}
		// The activeSelf check turns the warning sound on once, when under 15 seconds remain.
		if (!lolManager.isTimerPaused && canCountDown && timeMatch < 15f && !timerSound.activeSelf)
		{
			timerSound.SetActive(true);
		}
	}

	private void Update()
	{
		if (lolManager.isTimerPaused || !canCountDown)
		{
			return;
		}
		// FixedUpdate stops subtracting only after timeMatch goes past zero, so it can end
		// slightly negative; the <= test still catches that.
		if (timeMatch <= 0f)
		{
			timerSound.SetActive(false);
			// Fewer than five goals at time-up loses the league and sends CurrentLevel back to 0.
			if (ingame.score_local < 5)
			{
				lolManager.currentState = LeagueGameManager.LOL_State.IS_GAMEOVER;
				lolManager.isGameOver = true;
				lolManager.isTutorial = false;
				lolManager.playerTeammateSelector.Reset();
				Ambiance.mute = true;
				if (lolManager.LolPauseSounds == null)
				{
					lolManager.LolPauseSounds = GameObject.Find("LOL_Environment(Clone)").GetComponent<LOLSoundManager>();
				}
				lolManager.LolPauseSounds.MuteAllOnEnd();
				lolManager.GetComponent<AudioSource>().Stop();
				DetectorManager.Instance.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.EndPanel);
				GameOverSound.SetActive(true);
				lolManager.FreezePlayers();
				lolManager.CurrentLevel = 0;
				lolManager.ResetPlayers = true;
			}
			else
			{
				lolManager.FreezePlayers();
				lolManager.isLevelCompleted = true;
				// Levels are counted from 0, so winning while CurrentLevel is 2 or more ends the
				// game instead of advancing.
				if (lolManager.CurrentLevel >= 2)
				{
					StartCoroutine(GameEnd(3.5f));
				}
				else
				{
					nextLevel();
				}
			}
		}
	}

	public void nextLevel()
	{
		for (int i = 1; i <= 5; i++)
		{
			goalCounter[i] = GameObject.Find("goal_" + i).GetComponent<Image>();
			goalCounter[i].sprite = defaultGoalSprite;
		}
		// The sprite is taken before the increment: finishing level 0 shows LevelsSprites[0], then
		// CurrentLevel becomes 1.
		lolManager.LevelNumber.sprite = LevelsSprites[lolManager.CurrentLevel];
		lolManager.CurrentLevel++;
		DetectorManager.Instance.localUIController.imgTutorial.sprite = lolManager.Tutorial_2;
		LevelEffects();
		StartCoroutine(LoadNextLevel(3.5f));
	}

	private IEnumerator GameEnd(float delay)
	{
		// The state is set before LevelEffects so that method sees IS_GAMEWIN and sets the final
		// level sprite.
		lolManager.currentState = LeagueGameManager.LOL_State.IS_GAMEWIN;
		lolManager.GetComponent<AudioSource>().Stop();
		LevelEffects();
		yield return new WaitForSeconds(delay);
		lolManager.FreezePlayers();
		if (lolManager.LolPauseSounds == null)
		{
			lolManager.LolPauseSounds = GameObject.Find("LOL_Environment(Clone)").GetComponent<LOLSoundManager>();
		}
		lolManager.LolPauseSounds.MuteAllOnEnd();
		lolManager.isGameWin = true;
		lolManager.isTutorial = false;
		lolManager.playerTeammateSelector.Reset();
		GameWinSound.SetActive(true);
		DetectorManager.Instance.localUIController.BtnPause.interactable = false;
		lolManager.TrophyCup.SetActive(true);
		// Shows the accumulated LOLOScore, not only this level's currentScore.
		DetectorManager.Instance.localUIController.txtScoreWin.text = string.Empty + PlayerPrefs.GetInt("LOLOScore", 0);
		StartCoroutine(ShowWinScreen(3f));
	}

	private IEnumerator ShowWinScreen(float delay)
	{
		yield return new WaitForSeconds(delay);
		DetectorManager.Instance.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.WinScreen);
		// Sends the same stored total to FacebookInit after the win panel opens.
		FacebookInit.Instance.UpdateScore(CustomTypes.TargetType.LeagueOfLeage, PlayerPrefs.GetInt("LOLOScore", 0));
	}

	private IEnumerator LoadNextLevel(float delay)
	{
		yield return new WaitForSeconds(delay);
		lolManager.currentState = LeagueGameManager.LOL_State.IS_PLAYERSELECTION;
		// The keeper's animations are stopped and the component disabled while players are chosen
		// again.
		GoalKeeper gK = goalKeeperObj.GetComponent<GoalKeeper>();
		gK.stopAnims();
		goalKeeperObj.GetComponent<GoalKeeper>().enabled = false;
		lolManager.FreezePlayers();
		lolManager.playerTeammateObj.SetActive(true);
		lolManager.isPlayerSelection = true;
		// Resets the clock text for the next level; the displayed value only changes again once
		// FixedUpdate counts.
		goalTimer.text = "05:00";
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ball")
		{
			Vector3 velocity = other.gameObject.GetComponent<Rigidbody>().velocity;
			// Converts the ball's velocity into the goal's local axes, so z measures motion along
			// the goal's own forward direction.
			velocity = transform.InverseTransformDirection(velocity);
			// A ball moving faster than 0.5 in local -z counts, and so does any ball still held by
			// a LolPlayer, whatever its speed.
			if (velocity.z < -0.5f || (Ball.owner && Ball.owner.GetComponent<LolPlayer>()))
			{
				Ball.owner = null;
				// The GOAL state check keeps a ball from scoring again while ingame is already in
				// GOAL.
				if (goalKeeper && goalKeeper.tag == "GoalKeeper_Opponent" && ingame.GetState() != CoreGame.InGameState.GOAL)
				{
					ingame.score_local++;
					// score_local is the icon index, so the first goal lights goal_1.
					goalCounter[ingame.score_local].sprite = goalSprite;
					ingame.scoredbylocal = true;
					ingame.scoredbyvisiting = false;
					StartCoroutine(FadeOut(ChearingUp, 0.5f));
					GetComponent<AudioSource>().Play();
					// Example: a goal with 200 seconds left adds 35, one with 100 seconds left
					// adds 15.
					if (timeMatch < 150f)
					{
						currentScore += worstGoal;
					}
					else if (timeMatch >= 150f)
					{
						currentScore += bestGoal;
					}
					DetectorManager.Instance.localUIController.txtScoreMain.text = string.Empty + currentScore;
					if (ingame.score_local < 5)
					{
						Debug.Log("score_local less than 5");
						GoalEffects();
					}
					if (ingame.score_local >= 5)
					{
						Debug.Log("Gaol move to next level");
						lolManager.isLevelCompleted = true;
						// Adds this level's currentScore to the saved running total.
						PlayerPrefs.SetInt("LOLOScore", PlayerPrefs.GetInt("LOLOScore", 0) + currentScore);
						if (lolManager.CurrentLevel >= 2)
						{
							StartCoroutine(GameEnd(3.5f));
						}
						else
						{
							nextLevel();
						}
					}
				}
				if (goalKeeper && goalKeeper.tag == "GoalKeeper" && ingame.GetState() != CoreGame.InGameState.GOAL)
				{
					ingame.score_visiting++;
					ingame.scoredbylocal = false;
					ingame.scoredbyvisiting = true;
					GetComponent<AudioSource>().Play();
				}
				// Runs for every qualifying ball entry, even when the keeper's tag matches neither
				// branch.
				ingame.timeToChangeState = 0f;
				ingame.SetState(CoreGame.InGameState.PRE_GOAL);
			}
		}
	}

	private IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
	{
		float startVolume = audioSource.volume;
		Debug.Log("Audio Fade Out");
		while (audioSource.volume > 0f)
		{
			// Volume drops by startVolume / FadeTime per second: from 1 with FadeTime 0.5 it
			// reaches zero in about half a second; the source is then stopped and its volume
			// restored.
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
			yield return null;
		}
		audioSource.Stop();
		audioSource.volume = startVolume;
	}

	private void GoalEffects()
	{
		lolManager.GoalUIEffect.SetActive(true);
	}

	private void LevelEffects()
	{
		// A level left through nextLevel already had its sprite set there, so it is only set here
		// when the last level ends the game.
		if (lolManager.currentState == LeagueGameManager.LOL_State.IS_GAMEWIN)
		{
			lolManager.LevelNumber.sprite = LevelsSprites[lolManager.CurrentLevel];
		}
		lolManager.LevelCompleted.SetActive(true);
	}

	private IEnumerator EndEffects(float delay, GameObject obj)
	{
		yield return new WaitForSeconds(delay);
		// Hides obj after the delay.
		obj.SetActive(false);
	}
}
