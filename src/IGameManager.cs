/// <summary>
/// A game's rules and flow, as DetectorManager drives them for the card in view.
/// </summary>
public interface IGameManager
{
	void StartGame ();
	void RestartLevel ();
	void RestartLevelByGameOver ();
	void RestartGameByWin ();
	void RestartByReturnHome ();
	void TriggerWin ();
	int GetFinalScore ();
	void PauseGame (bool isPause);
	void PauseGameByTargetLoose ();
}
