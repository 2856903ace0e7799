using UnityEngine;

/// <summary>
/// The score and clock display of a match.
/// </summary>
public class ScorerTimeHUD : MonoBehaviour
{
}
