/// <summary>
/// Creates, hides and resets a game's player for DetectorManager.
/// </summary>
public interface IPlayerController
{
	void InstantiatePlayer ();
	void HidePlayer ();
	void RestartPlayer ();
	void RestartPlayerByWin ();
	void RestartPlayerByGameOver ();
	void RestartByReturnHome ();
	void TriggerWin ();
}
