/*
 * Routes image-target detection to one of four mini-games and keeps the scene, UI, audio and
 * analytics timer in step with whether a target is visible. RecognizeTargetByType maps a tag to a
 * TargetType and starts ShowTargetByType. That coroutine copies the matching creator, player and
 * game manager into the three active interface fields, then reads that game's own state to decide
 * whether to re-show its environment or load its menu UI. HideTarget undoes this when the target
 * is lost and pauses a game already under way. The Start, Restart, Win and ReturnHome methods
 * drive those same active objects, so a detection must have set them first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using CustomTypes;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DetectorManager : MonoBehaviour
{
	public TargetType ActiveTarget;
	public UIController localUIController;

	public BrainFreezeEnviromentCreator brainFreezCreator;
	public BrainFreezPlayer brainFreezPlayer;
	public BrainFreezeGameControllerNewBehaviourScript brainFreezManager;

	public LeagueEnviromentCreator LeagueOfLeaguesCreator;
	public LeaguePlayer LeaguePlayer;
	public LeagueGameManager LeagueGameManager;

	public MysticalIslandCreator mysticalIslandCreator;
	public MysticalIslandPlayer mysticalIslandPlayer;
	public GameManager MysticalIslandGameManager;

	public CastleRaiderCreator castelRaiderCreator;
	public CastleRaiderPlayer castelRaiderPlayer;
	public CastelRaiderGameManager castelRaiderGameManager;

	private Transform transTarget;
	private TargetType lastActiveTarget = TargetType.Idle;
	public GameObject noTargetDetected;
	public bool isTargetDetected, isPause;
	private bool isGameInst, isStartAnimate, isRestingScene, isWaitingTutorial;
	Coroutine coTargetDetection;
	IEnviromentCreator activeCreator;
	IPlayerController activePlayer;
	IGameManager activeGameManager;

	private static DetectorManager instance = null;
	/// <summary>
	/// Finds the scene's DetectorManager on first access and caches it, so later calls skip the
	/// search.
	/// </summary>
	public static DetectorManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<DetectorManager> ();

			return instance;
		}
	}

	/// <summary>
	/// Keeps isPause in step with pause changes raised by the castle game. The handler is removed
	/// in OnDisable, so a disabled manager gets no callbacks.
	/// </summary>
	void OnEnable()
	{
		CastelRaiderGameManager.OnGamePause += CastelRaiderGameManager_OnGamePause;
	}

	void OnDisable()
	{
		CastelRaiderGameManager.OnGamePause -= CastelRaiderGameManager_OnGamePause;
	}

	void Start ()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// isStartAnimate ignores further detections until the coroutine ends its final 0.5 s wait or
	/// HideTarget clears the flag. A tag matching no case still sets the flag but starts no
	/// coroutine, so detections stay ignored until HideTarget runs.
	/// </summary>
	internal void RecognizeTargetByType (string tag, Transform transLocal)
	{
		if (isStartAnimate)
			return;

		isStartAnimate = true;

		switch (tag)
		{
			case "trgBrainFreez":
				
				coTargetDetection = StartCoroutine (ShowTargetByType (TargetType.BrainFreez, transLocal));
				break;

			case "trgMysticalIsland":

				coTargetDetection = StartCoroutine (ShowTargetByType (TargetType.MysticalIsland, transLocal));
				break;

			case "trgLegueOfLeagues":

				coTargetDetection = StartCoroutine (ShowTargetByType (TargetType.LeagueOfLeage, transLocal));
				break;
			
			case "trgCastelRaider":

				coTargetDetection = StartCoroutine (ShowTargetByType (TargetType.CastelRaider, transLocal));
				break;
		}
	}

	IEnumerator ShowTargetByType (TargetType curentTrg, Transform transTarget)
	{
		// Only a switch between two different games reloads the splash scene; the first detection
		// from Idle or a repeat of the same target does not. isRestingScene then turns HideTarget
		// into a no-op while the scene changes.
		if (lastActiveTarget != curentTrg && lastActiveTarget != TargetType.Idle)
		{
			isRestingScene = true;
			AnalyticsManager.Instance.PauseTimer (true);
			SceneManager.LoadScene ("SplashScreen");
		}

		// Kills every running tween without completing it, so a half-played scale-up from
		// HideTarget cannot fight the scale-down below.
		DOTween.KillAll (false);
		ActiveTarget = curentTrg;
		lastActiveTarget = ActiveTarget;

		

		isTargetDetected = true;
		noTargetDetected.transform.DOScale (0.0f, 0.25f).SetEase (Ease.InBack).OnComplete (() => {noTargetDetected.SetActive(false);});
		// Waits 0.26 s, just past the 0.25 s tween, so OnComplete has deactivated the overlay
		// before any game content appears.
		yield return new WaitForSeconds (0.26f);

		this.transTarget = transTarget;

		switch (curentTrg)
		{
			case TargetType.MysticalIsland: 

				activeCreator = mysticalIslandCreator;
				activePlayer = mysticalIslandPlayer;
				activeGameManager = MysticalIslandGameManager;

				// Outside the main menu a session is already running, so the environment is
				// re-shown. isGameInst is set so a later target loss pauses the game. From the
				// menu, the session time is recorded and the game's menu UI is loaded instead.
				if (GameManager.CurrentGameState != GameManager.GameState.MainMenu)
				{
					activeCreator.ShowEnviromentElements (transTarget);
					isGameInst = true;
				}
				else
				{
					AnalyticsManager.Instance.RecoredGameSessionTime(TargetType.MysticalIsland);
					localUIController.LoadGameUIByTargetType (TargetType.MysticalIsland);
				}
				
				AnalyticsManager.Instance.PauseTimer (false);

				break;


			case TargetType.BrainFreez:
				
				activeCreator = brainFreezCreator;
				activePlayer = brainFreezPlayer;
				activeGameManager = brainFreezManager;

				// This game reports its state as a string, and this branch leaves isGameInst
				// unchanged.
				if (brainFreezManager.GameState != "inMainMenu")
				{
					activeCreator.ShowEnviromentElements (transTarget);
					activePlayer.InstantiatePlayer ();
				}
				else
				{
					AnalyticsManager.Instance.RecoredGameSessionTime(TargetType.BrainFreez);
					localUIController.LoadGameUIByTargetType (TargetType.BrainFreez);
				}
				
				AnalyticsManager.Instance.PauseTimer (false);
				break;

			case TargetType.LeagueOfLeage:
				
				activeCreator = LeagueOfLeaguesCreator;
				activePlayer = LeaguePlayer;
				activeGameManager = LeagueGameManager;

				// Once the league environment exists, the game is frozen and the UI panel matching
				// its saved state is restored. For example, IS_TUTORIAL reopens the counter and
				// tutorial with pause disabled. On a first detection the game starts at once.
				if (LeagueOfLeaguesCreator.isInstantiated)
				{
					LeagueOfLeaguesCreator.ShowEnviromentElements (transTarget);
					LeagueGameManager.FreezeGame ();
					localUIController.GoalsCounter.SetActive (true);

					if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_GAMEWIN)
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.WinScreen);
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_GAMEOVER)
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.EndPanel);
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_PLAYERSELECTION)
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_TUTORIAL)
					{
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.Tutorial);
						DetectorManager.Instance.localUIController.BtnPause.interactable = false;
					}
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_PAUSED)
					{
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.PausePanel);
						DetectorManager.Instance.localUIController.BtnPause.interactable = true;
					}
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_LEVELCOMPLETED)
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_GOAL)
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
					else if (LeagueGameManager.currentState == LeagueGameManager.LOL_State.IS_PLAYING)
					{
						DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
						DetectorManager.Instance.localUIController.BtnPause.interactable = true;
					}
				}
				else
				{
					AnalyticsManager.Instance.RecoredGameSessionTime(TargetType.LeagueOfLeage);
					localUIController.LoadGameUIByTargetType (TargetType.LeagueOfLeage);
					LeagueGameManager.StartGame ();
					localUIController.GoalsCounter.SetActive (true);
				}
					
				AnalyticsManager.Instance.PauseTimer (false);
					break;
			
			case TargetType.CastelRaider:

				activeCreator = castelRaiderCreator;
				activePlayer = castelRaiderPlayer;
				activeGameManager = castelRaiderGameManager;

				// Branches are tested in order and the first match wins. Win shows the win screen
				// whatever isPause holds. A paused game in any other state resumes into the pause
				// panel. A game that is neither paused nor fresh on the main screen, such as
				// MainScreen after isGameInst was set, falls through to loading the game UI.
				if (castelRaiderGameManager.gameStatus == GameState.MainScreen && !isGameInst)
				{
					activeCreator.ShowEnviromentElements (transTarget);
					activePlayer.InstantiatePlayer ();
				}
				else if (castelRaiderGameManager.gameStatus == GameState.mainScreenPause && isPause)
				{
					activeCreator.ShowEnviromentElements (transTarget);
					activePlayer.InstantiatePlayer ();
					localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
					isPause = false;
				}
				else if (castelRaiderGameManager.gameStatus == GameState.Loose && isPause)
				{
					localUIController.ActivateUIPanelByType (UIPanelType.EndPanel);
					activeCreator.ShowEnviromentElements (transTarget);
					activePlayer.InstantiatePlayer ();
				}
				else if (castelRaiderGameManager.gameStatus == GameState.Win)
				{
					localUIController.ActivateUIPanelByType (UIPanelType.WinScreen);
					activeCreator.ShowEnviromentElements (transTarget);
					activePlayer.InstantiatePlayer ();
					isPause = false;
				}
				else if (isPause)
				{
					activeCreator.ShowEnviromentElements (transTarget);
					activePlayer.InstantiatePlayer ();
					CastelRaiderGameManager.PauseGameEvent (true);
					localUIController.ActivateUIPanelByType (UIPanelType.PausePanel);
				}
				else
				{
					AnalyticsManager.Instance.RecoredGameSessionTime(TargetType.CastelRaider);
					localUIController.LoadGameUIByTargetType (TargetType.CastelRaider);
				}
					
				// Reopens the tutorial if the target was lost while WaitForTutorial was still
				// waiting.
				if (isWaitingTutorial)
				{
					localUIController.ActivateUIPanelByType (UIPanelType.Tutorial);
				}


				castelRaiderGameManager.ResetWaitPause ();
				AnalyticsManager.Instance.PauseTimer (false);

				break;
		}

		GeneralAudioManager.Instance.SwitchAudioByDetectedTarget (curentTrg);
		GeneralAudioManager.Instance.TriggerSoundsByTarget (true);
		// The 0.5 s hold before clearing isStartAnimate debounces rapid repeat detections.
		yield return new WaitForSeconds (0.5f);
		isStartAnimate = false;
	}

	public void HideTarget ()
	{
		// isRestingScene stays true once set, so target losses are ignored until the splash scene
		// replaces this object.
		if (isRestingScene)
			return;


		ActiveTarget = TargetType.Idle;
		DOTween.KillAll (false);
		isStartAnimate = false;
		isTargetDetected = false;
		HideHitLayer ();

		if (activeCreator != null)
			activeCreator.HideEnviromentElements ();

		// Stopping the coroutine here keeps a pending detection from showing the environment after
		// its target is gone.
		if (coTargetDetection != null)
		{
			StopCoroutine (coTargetDetection);
			coTargetDetection = null;
		}

		if (activePlayer != null)
			activePlayer.HidePlayer ();

		if (localUIController != null)
			localUIController.TriggerTargetLost ();

		if (noTargetDetected != null)
		{
			noTargetDetected.SetActive (true);
			noTargetDetected.transform.DOScale (2.0f, 0.25f).SetEase (Ease.OutBack);
		}

		AnalyticsManager.Instance.PauseTimer (true);

		// Only an instantiated game is paused. isPause then steers the next detection into the
		// resume branches. isGameInst is set by StartGameSequence and the island branch, and
		// cleared by the ReturnHome methods.
		if (activeGameManager != null && isGameInst)
		{
			activeGameManager.PauseGameByTargetLoose ();
			isPause = true;
		}

		localUIController.IneruptAnimation ();

		if (GeneralAudioManager.Instance != null)
			GeneralAudioManager.Instance.TriggerSoundsByTarget (false);
	}

	/// <summary>
	/// Relies on the active fields and transTarget left by ShowTargetByType. Calling it before any
	/// detection dereferences null.
	/// </summary>
	public void StartGameSequence ()
	{
		isGameInst = true;
		activeCreator.ShowEnviromentElements (transTarget);
		activePlayer.InstantiatePlayer ();
		activeGameManager.StartGame ();
		localUIController.ActivateUIPanelByType (UIPanelType.GameCounter);
	}

	/// <summary>
	/// Each restart variant resets player, environment and game manager through its own hooks, then
	/// shows the panel for that outcome.
	/// </summary>
	public void RestartGameSequence ()
	{
		isPause = false;
		activePlayer.RestartPlayer ();
		activeCreator.RestartEnviroment ();
		activeGameManager.RestartLevel ();
		localUIController.ActivateUIPanelByType (UIPanelType.GamePanelPauseReplay);
	}

	internal void RestartGameSequenceByWin ()
	{
		isPause = false;
		print ("<b>Restarting Game Sequence by win</b>");
		activePlayer.RestartPlayerByWin ();
		activeCreator.RestartEnviromentByWin ();
		activeGameManager.RestartGameByWin ();
		localUIController.ActivateUIPanelByType (UIPanelType.GamePanelWin);
	}

	/// <summary>
	/// Reads the final score after the game manager's TriggerWin, so the win screen shows the score
	/// from that point.
	/// </summary>
	public void StartWinSequence ()
	{
		activeCreator.TriggerWin ();
		activePlayer.TriggerWin ();
		activeGameManager.TriggerWin ();
		localUIController.SetWinScreenScore (activeGameManager.GetFinalScore());
		localUIController.ActivateUIPanelByType (UIPanelType.WinScreen);
		GeneralAudioManager.Instance.PlayWinAudio ();
	}

	internal void RestartGameSequenceByGameOver ()
	{
		isPause = false;
		// Restores normal time before restarting, in case the game had changed Time.timeScale.
		Time.timeScale = 1.0f;
		activeCreator.RestartEnviroment ();
		activePlayer.RestartPlayerByGameOver ();
		activeGameManager.RestartLevelByGameOver ();
		GeneralAudioManager.Instance.PlayLevelReplaySounds ();
		localUIController.ActivateUIPanelByType (UIPanelType.GamePanelLoos);
	}

	/// <summary>
	/// The three ReturnHome methods differ only in the panel shown. Each switches to the menu music
	/// and starts the audio cleanup coroutine by name.
	/// </summary>
	internal void ReturnHomeByLoose ()
	{
		print ("Returning home");
		isPause = false;
		activeCreator.RestartByReturnHome ();
		activePlayer.RestartByReturnHome ();
		activeGameManager.RestartByReturnHome ();
		GeneralAudioManager.Instance.PlayGameLoop (SoundLoopType.MainMenu);
		StartCoroutine ("DelayRemoveAudioSrcLst");
		localUIController.ActivateUIPanelByType (UIPanelType.HomeLoose);
		isPause = false;
		isGameInst = false;
	}

	internal void ReturnHomeByPause ()
	{
		print ("Returning home from pause");
		isPause = false;
		isGameInst = false;
		activeCreator.RestartByReturnHome ();
		activePlayer.RestartByReturnHome ();
		activeGameManager.RestartByReturnHome ();
		GeneralAudioManager.Instance.PlayGameLoop (SoundLoopType.MainMenu);
		StartCoroutine ("DelayRemoveAudioSrcLst");
		localUIController.ActivateUIPanelByType (UIPanelType.HomePause);
	}

	internal void ReturnHomeByWin ()
	{
		print ("Returning home from win");
		isPause = false;
		isGameInst = false;
		activeCreator.RestartByReturnHome ();
		activePlayer.RestartByReturnHome ();
		activeGameManager.RestartByReturnHome ();
		GeneralAudioManager.Instance.PlayGameLoop (SoundLoopType.MainMenu);
		StartCoroutine ("DelayRemoveAudioSrcLst");
		localUIController.ActivateUIPanelByType (UIPanelType.HomeWin);
	}

	/// <summary>
	/// Prunes empty audio source references every frame for one second, then stops all sound
	/// effects.
	/// </summary>
	IEnumerator DelayRemoveAudioSrcLst ()
	{
		float timer = Time.time + 1.0f;
		while (timer > Time.time)
		{
			GeneralAudioManager.Instance.RemoveEmptyReferenceAudioSources ();
			yield return null;
		}

		GeneralAudioManager.Instance.StopAllSFX ();
	}

	/// <summary>
	/// The parameter shadows the field, so this. is needed to write the field.
	/// </summary>
	void CastelRaiderGameManager_OnGamePause (bool isPause)
	{
		this.isPause = isPause;
	}

	public void SetHeathPercentage (float Percentage)
	{
		localUIController.SetHealthByPercentge (Percentage);
	}

	internal void TriggerPauseGameEvent (bool isPause)
	{
		activeGameManager.PauseGame (isPause);
	}

	/// <summary>
	/// Must be run as a coroutine. isWaitingTutorial stays true until the UI controller's
	/// tutorial-close wait finishes.
	/// </summary>
	internal IEnumerator WaitForTutorial ()
	{
		isWaitingTutorial = true;
		localUIController.ActivateUIPanelByType (UIPanelType.Tutorial);
		yield return StartCoroutine (localUIController.WaitForTutorialClose ());
		isWaitingTutorial = false;
	}

	/// <summary>
	/// These members are thin pass-throughs that let game code reach the UI controller through
	/// Instance.
	/// </summary>
	public void ChangeUIElementByType (UIElementType uiElementType, Sprite sprite)
	{
		localUIController.ChangeUIImageByTypeType (uiElementType, sprite);
	}

	public void TriggerJimByIndex (int index, bool isActive)
	{
		localUIController.TriggerJimByIndex (index, isActive);
	}

	public void ActivateUIPanelByType (UIPanelType panelType)
	{
		localUIController.ActivateUIPanelByType (panelType);
	}

	public void ShowHitLayer ()
	{
		localUIController.ShowHitLayer ();
	}

	public void HideHitLayer ()
	{
		localUIController.HideHitLayer ();
	}
}
