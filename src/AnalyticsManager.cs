/*
 * Measures how long a game session runs and reports it as a "GameSessionTime" analytics custom
 * event. One instance persists across scene loads. RecoredGameSessionTime starts a coroutine that
 * adds frame time to gameTimer. The coroutine skips frames while PauseTimer has set the pause
 * flag. On the next scene load other than index 0, the total is sent keyed by the game type's
 * name, and the coroutine, timer and current game are then cleared.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Assets.Scripts;
using System.Collections;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour
{

    /// <summary>
    /// Idle means no session is being timed; OnLevelWasLoaded reports only when this differs from
    /// Idle.
    /// </summary>
    private CustomTypes.TargetType currentGame = CustomTypes.TargetType.Idle;
    
    private float gameTimer = 0;

    private bool pauseTimer = false;

    private Coroutine timerCor = default(Coroutine);

    #region Instance
    private static AnalyticsManager instance = null;

    public static AnalyticsManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AnalyticsManager>();
            return instance;
        }
    }
    #endregion



    #region Unity methods

    private void Awake()
    {
        // The count includes this object, so any second copy destroys itself and only one manager
        // survives across scenes.
        if (FindObjectsOfType<AnalyticsManager>().Length > 1)
        {
            Destroy(gameObject);
        }                
        DontDestroyOnLoad(gameObject);        
    }

    // Use this for initialization
    void Start()
    {
        
    }

    private void OnLevelWasLoaded(int level)
    {
        // Loading scene 0 leaves a running session untouched, so its time keeps accumulating until
        // another scene loads.
        if (level == 0)
            return;
        if (currentGame != CustomTypes.TargetType.Idle)
        {
            string eventName = "GameSessionTime";
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add(currentGame.ToString(), gameTimer);
            Analytics.CustomEvent(eventName, eventData);
            if (timerCor != null)
                StopCoroutine(timerCor);
            timerCor = null;
            gameTimer = 0;
            currentGame = CustomTypes.TargetType.Idle;
        }
    }

    public void RecoredGameSessionTime(CustomTypes.TargetType gameType)
    {
        // Passing the game already being timed leaves the running timer alone instead of
        // restarting it.
        if (gameType == currentGame)
            return;
        // An earlier timer coroutine is stopped first, so switching games directly leaves one
        // running.
        if (timerCor != null)
            StopCoroutine(timerCor);
        timerCor = StartCoroutine(BegainRecordTimer());
        currentGame = gameType;
    }

    public void PauseTimer(bool isPause)
    {
        pauseTimer = isPause;
    }

    private IEnumerator BegainRecordTimer()
    {
        while (true)
        {
            // While paused the coroutine yields every frame without adding time, so paused spans
            // are excluded from the total.
            while (pauseTimer)
                yield return null;

            gameTimer += Time.deltaTime;
            yield return null;
        }
    }

    #endregion
}
