/*
 * Obstacle block that shows one of three obstacle groups, chosen by the game manager's level
 * counter, and reports the player's first touch. Each time the block is enabled, it picks the
 * group and clears the hit flag. OnTriggerEnter then calls HitBarels at most once, until the block
 * is enabled again or ResetTriggers is called.
 */
using UnityEngine;
using DG.Tweening;

public class BarelsBlock : MonoBehaviour
{
    public GameObject barrels;
    public GameObject boxes;
    public GameObject stacks;

    /// <summary>
    /// Set on the first player contact so HitBarels is reported once per enable.
    /// </summary>
    private bool wasHit;



    public void OnEnable()
    {
        SwitchObsticalsByLevelIndex();
        wasHit = false;
    }

    // Use this for initialization
    void Start()
    {
        wasHit = false;
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && wasHit == false)
        {
            wasHit = true;
            CastelRaiderGameManager.Instance.HitBarels();
        }
    }

    public void ResetTriggers()
    {
        wasHit = false;
    }

    private void SwitchObsticalsByLevelIndex()
    {
        // Counter values other than 1, 2 or 3 leave all three groups as they were.
        switch (CastelRaiderGameManager.Instance.levelCounter)
        {
            case 1:
                barrels.SetActive(true);
                boxes.SetActive(false);
                stacks.SetActive(false);
                break;
            case 2:
                barrels.SetActive(false);
                boxes.SetActive(true);
                stacks.SetActive(false);
                break;
            case 3:
                barrels.SetActive(false);
                boxes.SetActive(false);
                stacks.SetActive(true);
                break;
        }
    }
}
