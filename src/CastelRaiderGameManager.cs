/*
 * Holds the game state and a hub of static events: static raiser methods fire events that this
 * component's own handlers subscribe to while it is enabled, and the handlers update gameStatus,
 * coins, health and the score shown through DetectorManager. Each start or restart goes through
 * WaitForStartTouch, which may run the tutorial once, waits out a pending pause hold, then sets
 * Playing and raises OnGameStart. Ending a level raises levelCounter; up to 3 it fades to white,
 * regenerates the level, fades back and waits again, and past 3 it starts the win sequence and
 * posts the score. Taking the sword runs a timed countdown that drives a fill image and raises
 * OnSwordHide when it ends or is cut short.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CastelRaiderGameManager : MonoBehaviour , IGameManager{

	public CastleRaiderPlayer castelRaiderPlayer;
	public CastleRaiderCreator castelRaiderCreator;
	internal CustomTypes.GameState gameStatus;
	internal bool canSwipe;
	internal CastleRaiderPlayer castleRaiderPlayer;

	public int levelCounter = 1;
	public int CollectedCoins = 0;
	public Image imgFade;
	private int score;
	/// <summary>
	/// The score at the last completed level; restarts after a loss roll score back to this instead
	/// of zero.
	/// </summary>
	private int lastLevelScore;
	private bool isTouchStart;
	private bool canTakeTouch;
	private bool isTutorialFound;

	internal bool isTransitionActive;
	internal bool hasSword;

	public Image imgSwordCounter;
	/// <summary>
	/// Sword duration in seconds; CountDownSowrd runs a copy of it down to zero.
	/// </summary>
	public float sowrdCounter = 3.0f;
	/// <summary>
	/// Set when a pause arrives after a start wait was begun; WaitForStartTouch idles while it is
	/// true, until ResetWaitPause clears it.
	/// </summary>
	private bool pauseWaiting;
	private Coroutine swordCor;
	private Coroutine corRestartGame;


	public delegate void GameStart ();
	public static event GameStart OnGameStart;

	public delegate void GameEnd ();
	public static event GameEnd OnGameEnd;	

	public delegate void GameRestart();
	public static event GameRestart OnGameRestart;

	public delegate void GamePause(bool isPause);
	public static event GamePause OnGamePause;

	public delegate void LevelEnd();
	public static event LevelEnd OnLevelEnd;

	public delegate void LevelRegenerate();
	public static event LevelRegenerate OnLevelRegenerate;

	public delegate void SowrdTaken();
	public static event SowrdTaken OnSowrdTaken;

	public delegate void SwordHide();
	public static event SwordHide OnSwordHide;

	public delegate void PotionCollect();
	public static event PotionCollect OnPotionCollect;


	private static CastelRaiderGameManager instance = null;
	/// <summary>
	/// Found in the scene on first access and cached; stays null while no instance exists.
	/// </summary>
	public static CastelRaiderGameManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<CastelRaiderGameManager> (); 
			}
			return instance;
		}
	}
		
	/// <summary>
	/// The static events keep these handlers only while this component is enabled; OnDisable
	/// removes the same six, without which the static events would still point at a disabled
	/// manager.
	/// </summary>
	void OnEnable(){
		OnGameStart += CastelRaiderGameManager_OnGameStart;
		OnGameEnd += CastelRaiderGameManager_OnGameEnd;
		OnLevelEnd += CastelRaiderGameManager_OnLevelEnd;
		OnGamePause += CastelRaiderGameManager_OnGamePause;
		OnGameRestart += CastelRaiderGameManager_OnGameRestart;
		OnPotionCollect += CastelRaiderGameManager_OnPotionCollect;
	}

	void OnDisable(){
		OnGameStart -= CastelRaiderGameManager_OnGameStart;
		OnGameEnd -= CastelRaiderGameManager_OnGameEnd;
		OnLevelEnd -= CastelRaiderGameManager_OnLevelEnd;
		OnGamePause -= CastelRaiderGameManager_OnGamePause;
		OnGameRestart -= CastelRaiderGameManager_OnGameRestart;
		OnPotionCollect -= CastelRaiderGameManager_OnPotionCollect;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Only the first finger's Began phase counts, and only while canTakeTouch is set;
		// isTouchStart then stays true until WaitForStartTouch clears it.
		if (Input.touchCount >= 1 && Input.touches[0].phase == TouchPhase.Began && !isTouchStart && canTakeTouch ) {
			isTouchStart = true;
		}
	}

	private void CastelRaiderGameManager_OnGameStart(){
		gameStatus = CustomTypes.GameState.Playing;
	}

	public void SubtractPlayerHealth(){
		// Health is clamped to 0 to 4 and shown as a fraction of 4, e.g. 3 gives 0.75; reaching 0
		// raises OnGameEnd directly.
		castelRaiderPlayer.playerHealth = Mathf.Clamp (castelRaiderPlayer.playerHealth - 1, 0 , 4);
		castelRaiderPlayer.PlayHurtAudio ();

		DetectorManager.Instance.SetHeathPercentage (castelRaiderPlayer.playerHealth / 4.0f);
		if (castelRaiderPlayer.playerHealth == 0) {
			OnGameEnd ();
		}
	}

	public static void StartGameEvent(){
		if (OnGameStart != null)
			OnGameStart ();
	}
		
	private void CastelRaiderGameManager_OnGameRestart(){
		CollectedCoins = 0;
	}

	private void CastelRaiderGameManager_OnGamePause(bool isPause){
		if (isPause)
			gameStatus = CustomTypes.GameState.Pause;
		else
			gameStatus = CustomTypes.GameState.Playing;
	}

	public void AddCollectedCoin(){
		CollectedCoins++;
		// Each coin also adds one point to the score, besides the separate coin count.
		AddScore (1);
	}

	public void AddScore(int score){
		this.score += score;
		DetectorManager.Instance.localUIController.SetScoreText (this.score);
	}

	private void CastelRaiderGameManager_OnPotionCollect(){
		// Same 0 to 4 clamp as damage, so a potion at full health leaves it at 4.
		castelRaiderPlayer.playerHealth = Mathf.Clamp (castelRaiderPlayer.playerHealth + 1, 0 , 4);
		DetectorManager.Instance.SetHeathPercentage (castelRaiderPlayer.playerHealth / 4.0f);
	}

	/// <summary>
	/// Unlike TakeSowrd, which only raises the event, this also starts the timed countdown.
	/// </summary>
	internal void CollectPlayerWapon(){
		if (OnSowrdTaken != null) {
			OnSowrdTaken ();
			// The countdown starts only when something listens to OnSowrdTaken; a new sword
			// replaces a countdown still running.
			if (swordCor != null)
				StopCoroutine (swordCor);
			swordCor = StartCoroutine (CountDownSowrd ());
		}
	}

	internal void HideSword(){
		if (OnSwordHide != null)
			OnSwordHide ();
	}

	IEnumerator CountDownSowrd(){
		// Counts a local copy down by frame time, setting fillAmount to the remaining fraction
		// before each step; with 3 s, after 1.5 s the image is half filled.
		float tempSowrdCounter = sowrdCounter;
		imgSwordCounter.gameObject.SetActive (true);
		while (true) {
			// While paused the counter does not run down and the image is hidden; it is shown
			// again on resume.
			while (gameStatus == CustomTypes.GameState.Pause) {
				yield return null;
				imgSwordCounter.gameObject.SetActive (false);
			}

			if (!imgSwordCounter.gameObject.activeInHierarchy) {
				imgSwordCounter.gameObject.SetActive (true);
			}

			imgSwordCounter.fillAmount = (tempSowrdCounter / sowrdCounter);
			tempSowrdCounter = Mathf.Clamp (tempSowrdCounter - Time.deltaTime, 0, sowrdCounter);

			// The clamp lands the counter exactly on 0, so this equality check ends the loop.
			if (tempSowrdCounter == 0)
				break;			
			yield return null;
		}
		imgSwordCounter.gameObject.SetActive (false);
		HideSword ();

		// Cleared so callers that check swordCor do not try to stop a finished countdown.
		swordCor = null;
	}


	public static void RegenerateLevel(){
		if (OnLevelRegenerate != null)
			OnLevelRegenerate ();
	}

	public static void PauseGameEvent(bool isPause){
		if (OnGamePause != null)
			OnGamePause (isPause);
	}

	public static void EndGameEvent(){
		if (OnGameEnd != null)
			OnGameEnd ();
	}

	public static void RestartGameEvent(){
		if (OnGameRestart != null)
			OnGameRestart ();
	}

	/// <summary>
	/// Restarts the current level after a loss: score rolls back to lastLevelScore, the health bar
	/// shows full, a start wait begins, restart listeners run, then any sword countdown is stopped.
	/// </summary>
	public void RestartLevel(){
		gameStatus = CustomTypes.GameState.Idle;
		score = lastLevelScore;
		DetectorManager.Instance.localUIController.SetScoreText (score);
		DetectorManager.Instance.SetHeathPercentage (1.0f);
		// The handle lets PauseGameByTargetLoose know a start wait was begun.
		corRestartGame = StartCoroutine (WaitForStartTouch ());

		if (OnGameRestart != null)
			OnGameRestart ();

		if (swordCor != null) {
			StopSwordCounterCoroutine ();
		}

	}

	/// <summary>
	/// Ends the sword early by emptying and hiding the fill image, raising OnSwordHide and stopping
	/// the coroutine; callers check swordCor first because StopCoroutine needs a non-null handle.
	/// </summary>
	private void StopSwordCounterCoroutine(){
		imgSwordCounter.fillAmount = 0;
		imgSwordCounter.gameObject.SetActive (false);
		HideSword ();
		StopCoroutine (swordCor);
		swordCor = null;
	}

	public static void EndLevel(){
		if(OnLevelEnd != null)
			OnLevelEnd ();
	}

	public static void TakeSowrd(){
		if(OnSowrdTaken != null)
			OnSowrdTaken ();
	}

	public static void CollectPotion(){
		if (OnPotionCollect != null)
			OnPotionCollect ();
	}

	public void StartGame(){
		gameStatus = CustomTypes.GameState.Idle;
		StartCoroutine (WaitForStartTouch ());
	}

	public void EndGame(){
	}

	/// <summary>
	/// On first run it waits for the tutorial and starts loop 1; then it waits 0.75 s, idles while
	/// pauseWaiting is set, waits 0.25 s more, enables start touch and the pause button, clears the
	/// touch flags and begins play.
	/// </summary>
	IEnumerator WaitForStartTouch(){

		if (!isTutorialFound) {
			isTutorialFound = true;
			// Yielding the nested coroutine holds this one until the tutorial wait finishes.
			yield return StartCoroutine (DetectorManager.Instance.WaitForTutorial ());
			GeneralAudioManager.Instance.PlayGameLoop (1);
		}

		yield return new WaitForSeconds (0.75f);

		while (pauseWaiting) {
			yield return null;
		}

		yield return new WaitForSeconds (0.25f);

		DetectorManager.Instance.localUIController.isStartTouch = true;

		if (!DetectorManager.Instance.localUIController.BtnPause.interactable)
			DetectorManager.Instance.localUIController.EnablePauseButton ();
		
		isTouchStart = false;
		canTakeTouch = false;

		
		BegineGame ();
	}

	public void BegineGame(){
		gameStatus = CustomTypes.GameState.Playing;
		StartGameEvent ();
	}

	/// <summary>
	/// Same rollback and start wait as RestartLevel, but it raises no restart event and leaves a
	/// running sword countdown alone.
	/// </summary>
	public void RestartLevelByGameOver(){
		gameStatus = CustomTypes.GameState.Idle;
		score = lastLevelScore;
		DetectorManager.Instance.localUIController.SetScoreText (score);
		DetectorManager.Instance.SetHeathPercentage (1.0f);
		corRestartGame = StartCoroutine (WaitForStartTouch ());
	}



	/// <summary>
	/// Shows the next-level text with levelCounter for the length of the start wait and hides it
	/// once play begins.
	/// </summary>
	IEnumerator WaitForLevelTransition(){
		DetectorManager.Instance.localUIController.ShowNextLevelText (true , levelCounter);
		yield return StartCoroutine (WaitForStartTouch ());
		DetectorManager.Instance.localUIController.ShowNextLevelText (false , 0);
	}

	/// <summary>
	/// levelCounter is raised first, so finishing level 1 makes it 2 and triggers index 0 with a
	/// transition; finishing level 3 makes it 4, triggers index 2 and starts the win sequence,
	/// skipped once status is Win.
	/// </summary>
	private void CastelRaiderGameManager_OnLevelEnd(){
		levelCounter ++;

		if (levelCounter <= 3) {
			// The score now becomes the rollback point for later restarts.
			lastLevelScore = score;
			DetectorManager.Instance.TriggerJimByIndex (levelCounter-2 , true);
			StartCoroutine (BegainTransitionSequence ());
			if (swordCor != null) {
				StopSwordCounterCoroutine ();
			}   
		} else if (gameStatus != CustomTypes.GameState.Win){
			DetectorManager.Instance.TriggerJimByIndex (levelCounter-2 , true);
			DetectorManager.Instance.StartWinSequence ();
			FacebookInit.Instance.UpdateScore (CustomTypes.TargetType.CastelRaider , score);
		}
	}

	public void HitBarels(){
		castelRaiderCreator.HitBarels ();
	}


	/// <summary>
	/// Fades imgFade toward white, regenerates the level behind it, fades back to clear, then
	/// starts the next start wait and the new level's music loop.
	/// </summary>
	IEnumerator BegainTransitionSequence(){
		Debug.Log("<color=#aa0000>Transition to the next level</color>");
		imgFade.gameObject.SetActive (true);
		isTransitionActive = true;

		Debug.Log("<color=#00aa00> Fade Start </color>");
		GeneralAudioManager.Instance.PlayLevelTransitionSound (levelCounter);

		while (true) {
			// A pause hides the fade and freezes it; each unpaused frame lerps by twice the frame
			// time and snaps to white once alpha passes 0.98.
			if (gameStatus == CustomTypes.GameState.Pause) {
				imgFade.gameObject.SetActive (false);
				yield return null;
			}
			else {
				imgFade.gameObject.SetActive (true);
				imgFade.color = Color.Lerp (imgFade.color, Color.white, Time.deltaTime * 2);
				if(imgFade.color.a > 0.98f){
					imgFade.color = Color.white;
					break;
				}	
				yield return null;
			}
		}

		if (gameStatus == CustomTypes.GameState.Pause)
			yield return null;
		else {
			Debug.Log("<color=#00aa00> Transition Regeenrate </color>");
			if (levelCounter <= 3) {
				RegenerateLevel();
			}
		}
		
		Debug.Log("<color=#00aa00> Fade end </color>");
		while (true) {
			if (gameStatus == CustomTypes.GameState.Pause){
				imgFade.gameObject.SetActive (false);
				yield return null;
			}
			else {
				imgFade.gameObject.SetActive (true);
				imgFade.color = Color.Lerp (imgFade.color, new Color (1, 1, 1, 0), Time.deltaTime * 2);
				if(imgFade.color.a < 0.02f){
					imgFade.color = Color.clear;
					break;
				}	
			yield return null;
			}
		}
		
		imgFade.gameObject.SetActive (false);

		yield return null;

		// The start wait runs as its own coroutine, so isTransitionActive clears and the music
		// starts without waiting for it.
		StartCoroutine (WaitForLevelTransition ());
		isTransitionActive = false;

		GeneralAudioManager.Instance.PlayGameLoop (levelCounter);
		
	}
	


	/// <summary>
	/// Sets Loose, plays the game-over audio, shows the end panel and cancels any sword countdown.
	/// </summary>
	private void CastelRaiderGameManager_OnGameEnd(){
		Debug.Log ("End game on game over : ");
		gameStatus = CustomTypes.GameState.Loose;
		GeneralAudioManager.Instance.PlayGameOverAudio ();

		DetectorManager.Instance.localUIController.ActivateUIPanelByType (CustomTypes.UIPanelType.EndPanel);

		if (swordCor != null) {
			StopSwordCounterCoroutine();
		}
	}

	/// <summary>
	/// Pauses only from Playing; once a start wait has been begun, pauseWaiting holds that wait
	/// until ResetWaitPause.
	/// </summary>
	public void PauseGameByTargetLoose(){
		Debug.Log ("Pausing the game in Status : " + gameStatus );
		if (gameStatus == CustomTypes.GameState.Playing) {
			gameStatus = CustomTypes.GameState.Pause;
		}
		if (corRestartGame != null) 
			pauseWaiting = true;

	}

	/// <summary>
	/// Pauses or resumes as asked, also during the wait before a start, so the platform stays
	/// held behind the pause panel.
	/// </summary>
	public void PauseGame(bool isPause){
		// Status is set before the event is raised, so every listener sees the new state.
		if (isPause) {
			gameStatus = CustomTypes.GameState.Pause;
			PauseGameEvent (true);
		} else {
			gameStatus = CustomTypes.GameState.Playing;
			PauseGameEvent (false);
		}
	}

	/// <summary>
	/// Resets the whole run, including the tutorial flag, so the next WaitForStartTouch shows the
	/// tutorial again; it starts no wait itself.
	/// </summary>
	public void RestartByReturnHome(){
		score = 0;
		lastLevelScore = 0;
		levelCounter = 1;
		canSwipe = false;
		CollectedCoins = 0;
		isTouchStart = false;
		canTakeTouch = false;
		isTutorialFound = false;

		isTransitionActive = false;
		gameStatus = CustomTypes.GameState.Idle;
		DetectorManager.Instance.localUIController.DisablePauseButton ();
		DetectorManager.Instance.SetHeathPercentage (1.0f);
		DetectorManager.Instance.localUIController.SetScoreText (0);
		// All three indices used by level ends, 0 to 2, are switched off.
		DetectorManager.Instance.TriggerJimByIndex (0 , false);
		DetectorManager.Instance.TriggerJimByIndex (1 , false);
		DetectorManager.Instance.TriggerJimByIndex (2 , false);

		GeneralAudioManager.Instance.RemoveEmptyReferenceAudioSources ();

		if (swordCor != null) {
			StopSwordCounterCoroutine ();
		}
	}

	/// <summary>
	/// Win status also keeps OnLevelEnd from repeating the win sequence.
	/// </summary>
	public void TriggerWin(){
		gameStatus = CustomTypes.GameState.Win;
		if (swordCor != null) {
			StopSwordCounterCoroutine ();
		}
	}

	public int GetFinalScore(){
		return score;
	}

	/// <summary>
	/// Resets counters and score and goes straight to Playing, with no start wait.
	/// </summary>
	public void RestartGameByWin(){
		DetectorManager.Instance.TriggerJimByIndex (0 , false);
		DetectorManager.Instance.TriggerJimByIndex (1 , false);
		DetectorManager.Instance.TriggerJimByIndex (2 , false);
		GeneralAudioManager.Instance.PlayGameLoop (CustomTypes.SoundLoopType.Level1 , 0 , 1.15f);
		CollectedCoins = 0;
		levelCounter = 1;
		score = 0;
		lastLevelScore = 0;
		DetectorManager.Instance.localUIController.SetScoreText (score);
		gameStatus = CustomTypes.GameState.Playing;
	}

	/// <summary>
	/// Acts only when a start wait was recorded, clearing its handle and releasing the pauseWaiting
	/// hold.
	/// </summary>
	internal void ResetWaitPause(){
		if (corRestartGame != null) {
			corRestartGame = null;
			pauseWaiting = false;
		}
	}
}
