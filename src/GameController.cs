using UnityEngine;
using Assets.Scripts;

/// <summary>
/// Holds the castle manager reference. Nothing else runs yet.
/// </summary>
public class GameController : MonoBehaviour {
    public CastelRaiderGameManager managerCastel;

    private IGameManager activeGameManager;


	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
