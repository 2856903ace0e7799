/// <summary>
/// Turns the environment at a corner.
/// </summary>
public interface IEnviromentAnimator
{
	void TurnEnviroment (CustomTypes.TurnDirection turnDirection);
}
