/*
 * Caches the scene's GameManager in a static field when Start runs.
 */
using UnityEngine;

public class GameMangerFinder : MonoBehaviour
{
	public static GameManager GMScript;
	void Start()
	{
		GMScript = GameObject.Find("MysticalIslandGameManager").gameObject.GetComponent<GameManager>();
		
	}

}
