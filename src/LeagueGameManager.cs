/*
 * Holds the league mode's state, meaning currentState, the level number and the pause, tutorial,
 * timer and end flags, which the stadium creator, teammate selector and other components read and
 * write directly. Start, end, pause and restart entry points set those fields. They hand stadium
 * work to lolCreator and audio to GeneralAudioManager.Instance and GM. FreezePlayers and
 * unFreezePlayers only toggle isMyPlayerPaused and isTimerPaused, so freezing takes effect only
 * where other code checks those flags. The restart methods differ mainly in whether they rebuild
 * the stadium and which state they leave.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeagueGameManager : MonoBehaviour, IGameManager
{
    public enum LOL_State
    {
        IS_IDLE,
        IS_MAINMENU,
        IS_GAMEWIN,
        IS_GAMEOVER,
        IS_TROPHY,
        IS_PLAYERSELECTION,
        IS_PAUSED,
        IS_RESTART,
        IS_TUTORIAL,
        IS_LEVELCOMPLETED,
        IS_GOAL,
        IS_PLAYING
    }
    /// <summary>
    /// currentState and the isGameOver, isGameWin and isTutorial booleans are set by different
    /// methods; TriggerWin sets IS_GAMEWIN without setting isGameWin, and the creator's targetLost
    /// reads only the booleans.
    /// </summary>
    public LOL_State currentState;
    public bool isMyPlayerPaused;
    public bool showPauseMenu;
    public int CurrentLevel;
    public bool ResetPlayers;
    public bool isGameOver;
    public bool isGameWin;
    public bool isTutorial;
    public bool isPlayerSelection;
    public UIController localUIController;
    public GameObject closetutorialButton;
    public GameObject GoalUIEffect;
    public Image LevelNumber;
    public GameObject LevelCompleted;
    public LeagueEnviromentCreator lolCreator;
    public Text[] LOLTexts;
    public Font fntLOL;
    public Sprite Tutorial_2;
    public Sprite Tutorial_1;
    public GameObject playerTeammateObj;
    public PlayerTeammateSelecter playerTeammateSelector;
    public int[] selectedPartners;
    public bool NoTackleAction;
    public GameObject TrophyCup;
    public LOLSoundManager LolPauseSounds;
    public AudioSource Ambience;
    public bool BGMusicMuted;
    public bool SFxMuted;
    public GeneralAudioManager GM;
    private GoalKeeper GK;
    private GameObject[] oponentPlayers;
    private GameObject Player;
    private GameObject GoalObj;
    public Image[] goalCounter;
    public Sprite defaultGoalSprite;
    public bool isLevelCompleted;
    public Text goalTimer;
    /// <summary>
    /// The timer starts paused and isPlaying starts true; FreezePlayers and unFreezePlayers change
    /// the timer flag together with isMyPlayerPaused.
    /// </summary>
    public bool isTimerPaused = true;
    public bool isPlaying = true;
    private void Awake()
    {
        // Awake gives selectedPartners four zeroed slots, and the reset paths replace it with a
        // fresh four-slot array.
        this.selectedPartners = new int[4];
    }
    public void closeTut()
    {
        // State moves to IS_PLAYING before CloseTutorial runs, and the pause button becomes usable
        // again after initTutorialButton disabled it.
        this.currentState = LOL_State.IS_PLAYING;
        this.lolCreator.CloseTutorial();
        DetectorManager.Instance.localUIController.BtnPause.interactable = true;
    }
    public void MuteBGMusic()
    {
        this.BGMusicMuted = true;
    }
    public void MuteSFXMusic()
    {
    }
    private void Update()
    {
    }
    public void StartGame()
    {
        Debug.Log("StartGame - League Of Leagues");
        // A new game begins in IS_TUTORIAL with the pause button disabled until the close-tutorial
        // button is pressed.
        this.currentState = LOL_State.IS_TUTORIAL;
        this.initTutorialButton();
        this.setLOLFont();
    }
    public void EndGame()
    {
        Debug.Log("EndGame - League Of Leagues");
        this.Ambience.Stop();
        // EndGame clears the level and end flags and freezes players, but leaves currentState and
        // the stadium untouched.
        this.CurrentLevel = 0;
        this.ResetPlayers = true;
        this.isGameWin = false;
        this.isGameOver = false;
        this.isPlayerSelection = false;
        this.selectedPartners = new int[4];
        this.FreezePlayers();
        this.GM.RemoveEmptyReferenceAudioSources();
        DetectorManager.Instance.localUIController.imgTutorial.sprite = this.Tutorial_1;
    }
    public void RestartLevel()
    {
        Debug.Log("RestartGame - League Of Leagues");
    }
    public void RestartLevelByGameOver()
    {
        Debug.Log("RestartGame By GameOver - League Of Leagues");
        this.CurrentLevel = 0;
        this.ResetPlayers = true;
        this.isGameWin = false;
        this.isGameOver = false;
        this.isPlayerSelection = false;
        this.selectedPartners = new int[4];
        this.lolCreator.RestartEnviroment();
        this.GM.RemoveEmptyReferenceAudioSources();
        this.currentState = LOL_State.IS_PLAYING;
        DetectorManager.Instance.localUIController.imgTutorial.sprite = this.Tutorial_1;
    }
    public void RestartByReturnHome()
    {
        Debug.Log("RestartGame By RestartByReturnHome - League Of Leagues");
        // Clearing isInstantiated before the creator destroys the stadium lets the next
        // ShowEnviromentElements build a fresh one.
        this.lolCreator.isInstantiated = false;
        this.CurrentLevel = 0;
        this.ResetPlayers = true;
        this.isGameWin = false;
        this.isLevelCompleted = false;
        this.isGameOver = false;
        this.isPlayerSelection = false;
        this.selectedPartners = new int[4];
        this.lolCreator.RestartByReturnHome();
        this.FreezePlayers();
        this.GM.RemoveEmptyReferenceAudioSources();
        this.currentState = LOL_State.IS_TUTORIAL;
        DetectorManager.Instance.localUIController.imgTutorial.sprite = this.Tutorial_1;
    }
    public void RestartGameByWin()
    {
        Debug.Log("RestartGame RestartGameByWin");
        this.CurrentLevel = 0;
        this.ResetPlayers = true;
        this.isGameWin = false;
        this.isLevelCompleted = false;
        this.isGameOver = false;
        this.isPlayerSelection = false;
        this.selectedPartners = new int[4];
        this.lolCreator.RestartEnviroment();
        this.GM.RemoveEmptyReferenceAudioSources();
        this.currentState = LOL_State.IS_PLAYING;
        DetectorManager.Instance.localUIController.imgTutorial.sprite = this.Tutorial_1;
    }
    public IEnumerator ResetGoals(float delay)
    {
        // After the delay, indices 1 to 5 of goalCounter are refilled from objects named goal_1 to
        // goal_5 and set to defaultGoalSprite, so the array needs at least six slots and those
        // objects must exist.
        yield return new WaitForSeconds(delay);
        int x = 1;
        while (x <= 5)
        {
            this.goalCounter[x] = GameObject.Find("goal_" + x).GetComponent<Image>();
            this.goalCounter[x].sprite = this.defaultGoalSprite;
            x++;
        }
    }
    public void PauseGame(bool isPause)
    {
        if (this.LolPauseSounds == null)
        {
            // The sound manager is looked up once, by the name Unity gives an instantiated copy,
            // the first time PauseGame runs.
            this.LolPauseSounds = GameObject.Find("LOL_Environment(Clone)").GetComponent<LOLSoundManager>();
        }
        if (isPause)
        {
            this.currentState = LOL_State.IS_PAUSED;
            // Pausing deactivates the Goal_Trigger object's timerSound, and resuming does not
            // reactivate it.
            GameObject.Find("Goal_Trigger").GetComponent<Goal>().timerSound.SetActive(false);
            GeneralAudioManager.Instance.StopGameLoop(0.3f);
            this.FreezePlayers();
        }
        else
        {
            this.currentState = LOL_State.IS_PLAYING;
            GeneralAudioManager.Instance.PlayGameLoop(1);
            this.lolCreator.ShowHidePlayers();
            this.unFreezePlayers();
        }
    }
    public void PauseGameByTargetLoose()
    {
        Debug.Log("Target Loose");
        Debug.Log("Current State " + this.currentState);
        // The paused state is not written during tutorial, end or selection screens, so those
        // states survive, but players are frozen and the loop stopped in every case.
        if (this.currentState != LOL_State.IS_TUTORIAL && this.currentState != LOL_State.IS_GAMEWIN && this.currentState != LOL_State.IS_GAMEOVER && this.currentState != LOL_State.IS_PLAYERSELECTION)
        {
            this.currentState = LOL_State.IS_PAUSED;
        }
        this.FreezePlayers();
        GeneralAudioManager.Instance.StopGameLoop(0.3f);
        if (this.GoalUIEffect != null)
        {
            this.GoalUIEffect.SetActive(false);
        }
    }
    public void TriggerWin()
    {
        Debug.Log("Game Ended - LOL Manager");
        this.currentState = LOL_State.IS_GAMEWIN;
        this.FreezePlayers();
    }
    public int GetFinalScore()
    {
        // Reads the integer stored under the LOLOScore key, returning 0 when none exists.
        return PlayerPrefs.GetInt("LOLOScore", 0);
    }
    public void FreezePlayers()
    {
        this.isMyPlayerPaused = true;
        this.isTimerPaused = true;
    }
    public void FreezeGame()
    {
        this.isMyPlayerPaused = true;
        this.isTimerPaused = true;
    }
    public void unFreezePlayers()
    {
        this.isMyPlayerPaused = false;
        this.isTimerPaused = false;
    }
    public void LoadNextLevel()
    {
        this.lolCreator.LoadLevel();
    }
    public void AddTeamMate(int[] partners)
    {
        // The caller's array is kept by reference, not copied, so later in-place changes such as
        // the selector's Reset show up here.
        this.selectedPartners = partners;
        this.LoadNextLevel();
    }
    public void RemoveEmptySources()
    {
        this.GM.RemoveEmptyReferenceAudioSources();
    }
    private void setLOLFont()
    {
        Color lOLTextColor = new Color(1f, 1f, 1f);
        Color lOLTextOutlineColor = new Color(0f, 0f, 0f, 1f);
        // Each text gets the league font in white; a text without an Outline raises an exception
        // that is logged, and the loop moves on to the next text.
        for (int i = 0; i < this.LOLTexts.Length; i++)
        {
            this.LOLTexts[i].font = this.fntLOL;
            this.LOLTexts[i].color = lOLTextColor;
            try
            {
                Outline outline = this.LOLTexts[i].GetComponent<Outline>();
                outline.effectColor = lOLTextOutlineColor;
                outline.effectDistance = new Vector2(2f, 2f);
            }
            catch (Exception ex)
            {
                Debug.Log("Catch on LOL Font Loading " + ex.Message);
            }
        }
    }
    private void initTutorialButton()
    {
        DetectorManager.Instance.localUIController.BtnPause.interactable = false;
        // The listener is removed before it is added, so one click calls closeTut once however
        // often StartGame runs.
        this.closetutorialButton.GetComponent<Button>().onClick.RemoveListener(this.closeTut);
        this.closetutorialButton.GetComponent<Button>().onClick.AddListener(this.closeTut);
    }
}
