/// <summary>
/// Shows and hides the track blocks ahead of the runner.
/// </summary>
public interface IBlockVisibilityTriggers
{
	void ShowNextBlock ();
	void HideNextBlock ();
}
