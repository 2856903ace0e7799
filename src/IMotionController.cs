/// <summary>
/// Moves a character by the animation asked for.
/// </summary>
public interface IMotionController
{
	void PerformMovementByType (CustomTypes.CharacterAnimation playerMovement);
}
