using UnityEngine;

/// <summary>
/// Holds only a team name for other scripts to read.
/// </summary>
public class Team : MonoBehaviour
{
	public string nameTeam;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
