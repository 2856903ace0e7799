using UnityEngine;

/// <summary>
/// The soccer ball: who holds it, who touched it last, and the shoot button's flags.
/// </summary>
public class Ball : MonoBehaviour
{
	public GameObject owner;
	public GameObject lastInputPlayer;
	public bool pressiPhoneShootButton;
	public bool pressiPhoneShootButtonEnded;
}
