/*
 * Tells one follower to stop following the player, chosen by LevelNum of the GameManager on
 * "MysticalIslandGameManager". Levels 1 to 4 map to GardScript, ForestorScript, BearScript and
 * CrocodileScript, and any other number does nothing.
 */
using UnityEngine;

public class StopFollowPlayer : MonoBehaviour {

	GameManager GMScript;
	public GardnerController GardScript;
	public GardnerController ForestorScript;
	public GardnerController BearScript;
	public CrocodileController CrocodileScript;

	// Use this for initialization
	void Start () 
	{
		// The lookup runs in Start, so StopFollow needs that object to exist by then.
		GMScript = GameObject.Find ("MysticalIslandGameManager").GetComponent <GameManager> ();
	}

	public void StopFollow () 
	{
		switch (GMScript.LevelNum) 
		{
		case 1:
			GardScript.StopFollowPlayer();
			break;
		case 2:
			ForestorScript.StopFollowPlayer();
			break;
		case 3:
			BearScript.StopFollowPlayer();
			break;
		case 4:
			CrocodileScript.StopFollowPlayer();
			break;
		}
	}
}
