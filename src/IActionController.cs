/// <summary>
/// Checks a character's actions once a frame.
/// </summary>
public interface IActionController
{
	void CheckAction ();
}
