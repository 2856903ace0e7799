/*
 * Spawns the Brain Freeze player and links it to the game controller. InstantiatePlayer creates
 * the prefab as a child of this object and resets its movement script. It then connects player and
 * controller in both directions, activates the controller and marks the environment creator's
 * controller as active. The remaining interface methods have empty bodies.
 */
using UnityEngine;
using Assets.Scripts.BrainFreez;

public class BrainFreezPlayer : MonoBehaviour, IPlayerController
{
    public GameObject playerPrefab;
    public GameObject BFGameController;
    public GameObject player;
    public GameObject EnviromentCreator;
    private BrainFreezeGameControllerNewBehaviourScript controllerScript;
    public bool isFirstTime;

    // Use this for initialization
    void Start()
    {
        // Caches the controller script that InstantiatePlayer writes the player into, so Start
        // must run before spawning.
        controllerScript = BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetCharacterAnimation(CustomTypes.CharacterAnimation characterAnimation, object sender)
    {
    }

    #region IPlayerController implementation
    public void InstantiatePlayer()
    {
        // isFirstTime true means the player was already spawned; later calls do nothing.
        if (!isFirstTime)
        {
            // The player appears at (-5, 0, 10) and is parented to this object.
            player = Instantiate(playerPrefab, new Vector3(-5, 0, 10), new Quaternion(0, 180, 0, 0)) as GameObject;
            player.transform.parent = gameObject.transform;
            player.GetComponent<BrainFreezePlayerMovment>().ResetVal();
            controllerScript.Player = player.gameObject;
            player.GetComponent<BrainFreezePlayerMovment>().Controller = BFGameController;
            BFGameController.SetActive(true);
            EnviromentCreator.GetComponent<BrainFreezeEnviromentCreator>().GameControllerActive = true;
            isFirstTime = true;
        }
    }

    public void HidePlayer()
    {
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



    #endregion

    #region IPlayerController implementation
    public void TriggerWin()
    {
    }


    #endregion


    #region IPlayerController implementation
    public void RestartPlayerByWin()
    {
    }
    #endregion
}
