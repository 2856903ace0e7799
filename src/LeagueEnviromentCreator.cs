/*
 * Owns the league stadium: it instantiates StadiumPrefab under this object, shows or hides it, and
 * on restart or level load swaps in a fresh copy. Along the way it sets the league manager's
 * freeze, tutorial and timer flags and chooses UI panels. The manager is found by object name in
 * Start, so methods that use it expect Start to have run. The stadium is built on the first
 * ShowEnviromentElements call and only reactivated after that until isInstantiated is cleared.
 * GameResume waits, restarts the game loop and shows the players.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LeagueEnviromentCreator : MonoBehaviour, IEnviromentCreator
{
    public GameObject StadiumPrefab;
    public UIController localUIController;
    public bool isInstantiated;
    public LeagueGameManager lolManager;
    public GameObject GoalObj;
    private GameObject stadiumEnvironment;
    private void Start()
    {
        this.lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
    }
    private void Update()
    {
    }
    public void targetLost()
    {
        // The pause panel opens only while neither isGameOver nor isGameWin is set, so losing
        // tracking on an end screen keeps that screen.
        if (!this.lolManager.isGameOver && !this.lolManager.isGameWin)
        {
            this.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.PausePanel);
        }
    }
    public void CloseTutorial()
    {
        StartCoroutine(this.localUIController.WaitForTutorialClose());
        // GameResume waits 0.25 seconds, so the flags set below are already in place when the
        // players are shown.
        StartCoroutine(this.GameResume(0.25f));
        this.lolManager.isTimerPaused = false;
        this.lolManager.isTutorial = false;
        this.lolManager.isPlaying = true;
        this.lolManager.unFreezePlayers();
    }
    public IEnumerator GameResume(float delay)
    {
        yield return new WaitForSeconds(delay);
        GeneralAudioManager.Instance.PlayGameLoop(1);
        Debug.Log("Game Resume Called");
        this.InitPlayers();
    }
    public void InitPlayers()
    {
        GameObject inGame = GameObject.Find("InGame");
        if (inGame != null)
        {
            inGame.GetComponent<CoreGame>().ShowPlayers();
        }
    }
    public void ShowHidePlayers()
    {
        GameObject inGame = GameObject.Find("InGame");
        if (inGame != null)
        {
            inGame.GetComponent<CoreGame>().ShowHidePlayers();
        }
    }
    private void OnEnable()
    {
    }
    public void ShowEnviromentElements(Transform targetTrans)
    {
        Debug.Log("<color=#00aa00> CurrentGameState </color>:   " + GameManager.CurrentGameState);
        this.localUIController.imgHealthBG.enabled = false;
        if (!this.isInstantiated)
        {
            this.isInstantiated = true;
            Debug.Log("isInstantiated " + this.isInstantiated);
            this.SpawnEnvElements(targetTrans);
            if (this.lolManager.CurrentLevel < 2)
            {
                // Levels below 2 open the tutorial and keep players and timer frozen until
                // CloseTutorial releases them.
                this.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.Tutorial);
                this.lolManager.isTutorial = true;
                this.lolManager.isTimerPaused = true;
                this.lolManager.FreezePlayers();
            }
            this.lolManager.RemoveEmptySources();
        }
        else
        {
            this.stadiumEnvironment.SetActive(true);
        }
    }
    public void HideEnviromentElements()
    {
        Debug.Log("HideEnvironmentElements");
        if (this.stadiumEnvironment != null)
        {
            this.stadiumEnvironment.SetActive(false);
        }
    }
    public void RestartEnviroment()
    {
        // stadiumEnvironment must already exist or SetActive throws; the old copy is hidden at
        // once, while Destroy removes it only after the frame, once the new copy exists.
        GameObject oldEnvironment = this.stadiumEnvironment;
        oldEnvironment.SetActive(false);
        this.lolManager.unFreezePlayers();
        this.stadiumEnvironment = Instantiate(this.StadiumPrefab) as GameObject;
        this.stadiumEnvironment.transform.parent = transform;
        Destroy(oldEnvironment);
        this.localUIController.txtScoreMain.text = "0";
        // The tutorial only returns while isTutorial is still set below level 2, and it refreezes
        // what the unFreezePlayers call above released.
        if (this.lolManager.isTutorial && this.lolManager.CurrentLevel < 2)
        {
            this.lolManager.FreezePlayers();
            this.lolManager.isTimerPaused = true;
            this.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.Tutorial);
        }
        // currentState is read as it stands on entry; the manager's restart methods set IS_PLAYING
        // only after this method returns.
        if (this.lolManager.currentState == LeagueGameManager.LOL_State.IS_PLAYING)
        {
            this.lolManager.unFreezePlayers();
        }
        DetectorManager.Instance.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
        this.lolManager.RemoveEmptySources();
        Debug.Log("IS Game Win " + this.lolManager.currentState);
        if (this.lolManager.currentState != LeagueGameManager.LOL_State.IS_GAMEWIN || this.lolManager.currentState != LeagueGameManager.LOL_State.IS_GAMEOVER)
        {
            // ResetGoals waits 1.5 seconds, giving the new stadium time to exist before the goal
            // images are looked up by name.
            StartCoroutine(this.lolManager.ResetGoals(1.5f));
        }
        StartCoroutine(this.GameResume(0.25f));
        if (this.lolManager.currentState == LeagueGameManager.LOL_State.IS_PLAYING)
        {
            this.lolManager.unFreezePlayers();
        }
    }
    public void LoadLevel()
    {
        GameObject oldEnvironment = this.stadiumEnvironment;
        oldEnvironment.SetActive(false);
        this.lolManager.unFreezePlayers();
        this.stadiumEnvironment = Instantiate(this.StadiumPrefab) as GameObject;
        this.stadiumEnvironment.transform.parent = transform;
        Destroy(oldEnvironment);
        this.localUIController.txtScoreMain.text = "0";
        if (this.lolManager.isTutorial && this.lolManager.CurrentLevel < 2)
        {
            this.lolManager.FreezePlayers();
            this.lolManager.isTimerPaused = true;
            this.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.Tutorial);
        }
        this.lolManager.RemoveEmptySources();
    }
    public void RestartByReturnHome()
    {
        GameObject oldEnvironment = this.stadiumEnvironment;
        oldEnvironment.SetActive(false);
        // No replacement is made here; the manager clears isInstantiated first, so the next
        // ShowEnviromentElements call builds one.
        Destroy(oldEnvironment);
        this.localUIController.txtScoreMain.text = "0";
        this.lolManager.RemoveEmptySources();
    }
    public void RestartEnviromentByWin()
    {
        GameObject oldEnvironment = this.stadiumEnvironment;
        oldEnvironment.SetActive(false);
        // Unlike the other restarts, players are frozen and no new stadium is created.
        this.lolManager.FreezePlayers();
        Destroy(oldEnvironment);
        this.localUIController.txtScoreMain.text = "0";
        DetectorManager.Instance.localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
        this.lolManager.RemoveEmptySources();
    }
    public void TriggerWin()
    {
        Debug.Log("Game End Trigger Win");
        this.lolManager.FreezePlayers();
    }
    private void SpawnEnvElements(Transform trans)
    {
        this.stadiumEnvironment = Instantiate(this.StadiumPrefab) as GameObject;
        // Setting transform.parent keeps the copy's world position while making it a child of this
        // object.
        this.stadiumEnvironment.transform.parent = transform;
    }
}
