/*
 * Implements IPlayerController for the league mode with methods that only write a log line or do
 * nothing, so calling them changes no game state.
 */
using UnityEngine;
public partial class LeaguePlayer : MonoBehaviour, IPlayerController
{
    private void Start()
    {
    }
    private void Update()
    {
    }
    public void InstantiatePlayer()
    {
        Debug.Log("League of Leagues - player instantiated");
    }
    public void HidePlayer()
    {
        Debug.Log("Hide Player ");
    }
    public void RestartPlayer()
    {
        Debug.Log("Restart Player");
    }
    public void RestartPlayerByGameOver()
    {
        Debug.Log("Restart By GameOver");
    }
    public void RestartPlayerByWin()
    {
        Debug.Log("Restart By ByWin");
    }
    public void RestartByReturnHome()
    {
        Debug.Log("Restart By ReturnHome");
    }
    public void TriggerWin()
    {
    }
}
