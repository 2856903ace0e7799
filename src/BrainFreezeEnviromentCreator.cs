/*
 * Builds a game scene and shows or hides it. On the first show it spawns the environment prefab at
 * an offset from a target transform, parents it under this object, and wires named child objects
 * into the game controller's fields and arrays. Later shows reuse that same instance: they replay
 * its DOTween animation, reactivate it and, when GameControllerActive is set, restore the UI panel
 * and pause state that match the controller's GameState string. Hiding and returning home
 * deactivate the player, UI and environment and pause the controller. Start must run before the
 * first show, because it caches controllerScript.
 */
using System.Collections.Generic;
using UnityEngine;


public class BrainFreezeEnviromentCreator : MonoBehaviour, IEnviromentCreator
{
    public GameObject enviromentPrefab;
	public GameObject BFGameController;
    public GameObject enviroment;
    public UIController localUIController;
    public List<GameObject> list;
    /// <summary>
    /// False means the environment has not been created yet. ShowEnviromentElements sets it to true
    /// after the first spawn, so later calls skip creation and reuse the existing instance.
    /// </summary>
    public bool isFirstTime;
    /// <summary>
    /// When false, ShowEnviromentElements only plays and activates the environment and leaves the
    /// UI, pause state and player untouched.
    /// </summary>
    public bool GameControllerActive;
	private BrainFreezeGameControllerNewBehaviourScript controllerScript;
    // Use this for initialization
    void Start()
    {
		// ShowEnviromentElements and TriggerWin read this cached reference, so calling either
		// before Start runs gives a null reference. The other methods call GetComponent on
		// BFGameController again instead.
		controllerScript = BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowEnviromentElements(Transform targetTrans)
    {
        if (!isFirstTime)
        {
            // Worked example: a target at (0, 0, 0) places the environment at (-3, 2, 25), facing
            // the target's rotation turned 180 degrees about Y.
            enviroment = (GameObject)Instantiate(enviromentPrefab, new Vector3(targetTrans.position.x - 3.0F, targetTrans.position.y + 2.0F, targetTrans.position.z + 25.0F),
                targetTrans.rotation * Quaternion.Euler(0, 180.0F, 0));
            // Assigning transform.parent keeps the world position just computed.
            enviroment.transform.parent = this.gameObject.transform;


            // Transform.Find returns null for a missing child name, and .gameObject then throws.
            // That aborts the method before isFirstTime is set, so the next call instantiates
            // again.
            controllerScript.Water = enviroment.transform.Find("WaterProDaytime").gameObject;
            controllerScript.Enviroment = enviroment.gameObject;
            // These arrays are filled by index, so the controller must already have allocated them
            // with enough slots, for example at least 7 in Level1WaterFall and 3 in BonesARR.
            controllerScript.Fountain1[0] = enviroment.transform.Find("pref_Fountain").gameObject;
            //ALL THIEVES
            controllerScript.ThievesArr1[0] = enviroment.transform.Find("Heavy Male2").gameObject;
            controllerScript.ThievesArr1[1] = enviroment.transform.Find("Heavy Male2 (1)").gameObject;
            //ALL THIEVES
            //LVL 1 FALL WATER
            controllerScript.Level1WaterFall[0] = enviroment.transform.Find("WaterFall (1)").gameObject;
            controllerScript.Level1WaterFall[1] = enviroment.transform.Find("WaterFall (2)").gameObject;
            controllerScript.Level1WaterFall[2] = enviroment.transform.Find("WaterFall (3)").gameObject;
            controllerScript.Level1WaterFall[3] = enviroment.transform.Find("WaterFall (4)").gameObject;
            controllerScript.Level1WaterFall[4] = enviroment.transform.Find("WaterFall (5)").gameObject;
            controllerScript.Level1WaterFall[5] = enviroment.transform.Find("WaterFall (6)").gameObject;
            controllerScript.Level1WaterFall[6] = enviroment.transform.Find("WaterFall (7)").gameObject;
            //LVL 1 FALL WATER
            //WATER FLOOR
            controllerScript.LevelGWater[0] = enviroment.transform.Find("WaterProDaytime (1)").gameObject;
            controllerScript.LevelGWater[1] = enviroment.transform.Find("WaterProDaytime (2)").gameObject;
            controllerScript.LevelGWater[2] = enviroment.transform.Find("WaterProDaytime (3)").gameObject;
            controllerScript.LevelGWater[3] = enviroment.transform.Find("WaterProDaytime (4)").gameObject;
            controllerScript.LevelGWater[4] = enviroment.transform.Find("WaterProDaytime (5)").gameObject;
            controllerScript.LevelGWater[5] = enviroment.transform.Find("WaterProDaytime (6)").gameObject;
            controllerScript.LevelGWater[6] = enviroment.transform.Find("WaterProDaytime (7)").gameObject;
            //WATER FLOOR
            //BONE
            controllerScript.BonesARR[0] = enviroment.transform.Find("Bone").gameObject;
            controllerScript.BonesARR[1] = enviroment.transform.Find("Bone (1)").gameObject;
            controllerScript.BonesARR[2] = enviroment.transform.Find("Bone (2)").gameObject;
            //BONE

            controllerScript.Level1Assets = enviroment.transform.Find("Walls").gameObject;
            controllerScript.Level2Assets = enviroment.transform.Find("Walls (2)").gameObject;
            controllerScript.Level3Assets = enviroment.transform.Find("Walls (3)").gameObject;


            // Reached only if every lookup above succeeded.
            isFirstTime = true;

        }
        // Runs on every show, the first included, so the prefab root needs a DOTweenAnimation
        // component.
        enviroment.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();

        enviroment.SetActive(true);

        if (GameControllerActive)
        {
            // GameState is compared as an exact string. A state with no match changes no panel,
            // but still reaches the isPaused check and the player and UI activation below.
            if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inPauseMenu")
            {
                localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.PausePanel);
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inPlay")
            {
                localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(false);
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inLoseMenu")
            {
                localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.EndPanel);
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inWinScreen")
            {
                localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.WinScreen);
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inTutorialScreen")
            {
                // Unlike the other in-game states, the tutorial state switches the panel without
                // calling PauseGame.
                localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
                Debug.Log("back to game with in tutorial");
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inMainMenu")
            {
                // In the main menu only the idle loop plays and the game stays paused; no panel is
                // activated here.
                GeneralAudioManager.Instance.PlayGameLoop(CustomTypes.SoundLoopType.Idle);
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inStore")
            {
                Debug.Log("back with store");
                localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().OpenStore();
            }
            // Runs after the state branch. In the inPlay state with isPaused set, PauseGame(false)
            // is followed by PauseGame(true).
            if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().isPaused)
            {
                BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
            }
            BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().Player.SetActive(true);
            BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().UISetup(true);
        }

    }
    public void HideEnviromentElements()
    {
        // In the main menu only the UI is switched off; the environment and player stay active and
        // PauseGame is not called.
        if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState != "inMainMenu")
        {
            Debug.Log("Hide");
            BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().UISetup(false);
            BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
            BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().Player.SetActive(false);
            enviroment.SetActive(false);
            if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inPauseMenu")
            {
                // The game loop audio is stopped only when hiding from the pause menu.
                GeneralAudioManager.Instance.StopGameLoop(0);
            }
            else if (BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GameState == "inTutorialScreen")
            {
            }
        }
        else {
            BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().UISetup(false);
        }
        // Runs in both branches, so the next-level text is hidden whatever the state.
        DetectorManager.Instance.localUIController.ShowNextLevelText(false);
    }

    public void RestartEnviroment()
    {

    }
    public void RestartByReturnHome()
    {
        Debug.Log("Hide");
        // RestartGame runs first, and the UI, pause and player changes follow it. Unlike
        // HideEnviromentElements, nothing here depends on GameState.
        BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().RestartGame();
        BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().UISetup(false);
        BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().PauseGame(true);
        BFGameController.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().Player.SetActive(false);
        enviroment.SetActive(false);
        // Nothing in this class clears mute, so ShowEnviromentElements leaves the controller's
        // audio source muted.
        BFGameController.GetComponent<AudioSource>().mute = true;
        DetectorManager.Instance.localUIController.ShowNextLevelText(false);
    }
    public void TriggerWin()
    {
		// Reports the controller's current GameScore under the BrainFreez target type through the
		// cached controllerScript.
		FacebookInit.Instance.UpdateScore(CustomTypes.TargetType.BrainFreez,controllerScript.GameScore);
    }

    public void RestartEnviromentByWin()
    {

    }
    
}
