using UnityEngine;

/// <summary>
/// Sits on each card target. The AR camera reports here when the card comes into view and when it
/// is lost; the card's tag tells DetectorManager which game it is.
/// </summary>
public class TargetTrackingHandler : MonoBehaviour
{
	public void OnTrackingFound ()
	{
		DetectorManager.Instance.RecognizeTargetByType (tag, transform);
	}

	public void OnTrackingLost ()
	{
		DetectorManager.Instance.HideTarget ();
	}
}
