/*
 * Keeps the league manager's NoTackleAction false while the object named Player_Team1 is inside
 * this trigger and sets it true when that object leaves.
 */
using System;
using UnityEngine;

public class NoTackle : MonoBehaviour
{
    private LeagueGameManager lolManager;
    private void Start()
    {
        this.lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
    }
    private void Update()
    {
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Equals("Player_Team1"))
        {
            this.lolManager.NoTackleAction = false;
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.Equals("Player_Team1"))
        {
            this.lolManager.NoTackleAction = true;
        }
    }
}
