/*
 * Holds a character prefab and, through its private creation method, instantiates it under
 * ParentTarget and caches its Animator. Several IPlayerController methods here have empty bodies,
 * and hiding only deactivates an instance that was created.
 */
using UnityEngine;
using DG.Tweening;
public class MysticalIslandPlayer : MonoBehaviour, IPlayerController
{

    public GameObject CharacterPrefab;
    GameObject playerInst;
    Animator animCntCharacter;
    bool wasPlayerCreated;
    public Transform ParentTarget;
    public void SetCharacterAnimation(CustomTypes.CharacterAnimation characterAnimation, object sender)
    {
    }

    public void InstantiatePlayer()
    {
    }

    void CreatePlayerForFirstTime()
    {
        Debug.Log("Instantiating Player for first time");
        playerInst = Instantiate(CharacterPrefab, CharacterPrefab.transform.position, CharacterPrefab.transform.rotation);
        playerInst.transform.parent = ParentTarget;
        animCntCharacter = playerInst.GetComponent<Animator>();
        wasPlayerCreated = true;
    }

    /// <summary>
    /// Checks the flag and null together, since a destroyed object compares equal to null in Unity.
    /// </summary>
    public void HidePlayer()
    {
        if (wasPlayerCreated && playerInst != null)
        {
            playerInst.SetActive(false);
        }
    }

    public void RestartPlayer()
    {

    }
    public void RestartPlayerByGameOver()
    {

    }
    public void RestartByReturnHome()
    {

    }


    public void TriggerWin()
    {
    }

    public void RestartPlayerByWin()
    {

    }
}
