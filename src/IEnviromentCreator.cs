using UnityEngine;

/// <summary>
/// Builds, shows, hides and resets a game's environment on the card.
/// </summary>
public interface IEnviromentCreator
{
	void ShowEnviromentElements (Transform parent);
	void HideEnviromentElements ();
	void RestartEnviroment ();
	void RestartEnviromentByWin ();
	void RestartByReturnHome ();
	void TriggerWin ();
}
