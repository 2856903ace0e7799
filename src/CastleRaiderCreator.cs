/*
 * Builds a track of castle blocks and moves it under the player. GenerateRandomPlateform picks
 * block types by weighted random draws, and the Create methods chain each block onto the previous
 * block's transNextPoint, turn the heading after turn blocks, and add coins, barrels, swords and
 * potions. Every block is parented to this object. MovePlateform slides the object along world
 * negative Z, and TurnEnviroment rotates it 90 degrees about RotationPoint when a turn is met with
 * the matching swipe. ShowNextBlock and HideNextBlock keep a window of active blocks around
 * activeIndex, game-manager events start, pause, slow and end the movement, and level regeneration
 * turns the current blocks into a pool (lstTrackblocksTemp) that the Reuse methods take from
 * before instantiating prefabs.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class CastleRaiderCreator : MonoBehaviour, IBlockVisibilityTriggers, IEnviromentAnimator, IEnviromentCreator
{
    #region Public Variables
    /// <summary>
    /// Prefab slots are read by index: 0 straight, 1 right turn, 2 left turn, 3 jump and 4 end
    /// block, so the list needs at least five entries.
    /// </summary>
    public List<CastleRaiderEnviromentItem> lstCastleRaiderItems = new List<CastleRaiderEnviromentItem>();      //List Of Castle Raider Blocks
    /// <summary>
    /// Coin group prefabs by index: 0 to 2 for straight blocks (level 0 always uses 2, later levels
    /// draw one of 0 to 2), 3 and 4 for left and right turns after level 0, and 5 and 6 for left
    /// and right turns on level 0, so seven entries are read.
    /// </summary>
    public List<GameObject> lstStarsParents = new List<GameObject>();
    /// <summary>
    /// Pivot handed to RotateObject; the whole track turns around this point.
    /// </summary>
    public Transform RotationPoint;
    /// <summary>
    /// Sword and potion prefabs placed on the coin spot of newly created turn blocks.
    /// </summary>
    public GameObject sowrd;
    public GameObject healthPotion;
    /// <summary>
    /// Barrel prefab placed on straight blocks, 0.65 units above the block's exit point.
    /// </summary>
    public GameObject barelOpstical;

    
    /// <summary>
    /// Chosen by ChangeMaterialByLevelIndex for levelIndex 0, 1 and 2.
    /// </summary>
    public Material matLevel1;
    public Material matLevel2;
    public Material matLevel3;
    #endregion

    #region Private Variables

    /// <summary>
    /// Starts at North; ChangeDirectionByTurn updates it after each turn block, so later blocks and
    /// coin groups get the rotations for the new heading.
    /// </summary>
    CustomTypes.Direction currentDirection;                                 //Current Direction Of Track
    CastleRaiderEnviromentItem tempItem;                                    //Temp Tile
    GameObject tempObj;                                                     //Temp Tile Object
    /// <summary>
    /// Result of the last Reuse call: either a pooled block from lstTrackblocksTemp or, when none
    /// was free, the prefab that still has to be instantiated.
    /// </summary>
    GameObject reuseObj;
    /// <summary>
    /// Units per second that MovePlateform subtracts from world Z; it drops to 3 during a turn,
    /// rises by 1 on each regenerated level and eases to 0 at level end.
    /// </summary>
    float speed = 4;     //Move Speed Of Tile
    /// <summary>
    /// Speed to go back to after a turn; RestartEnviroment also restores speed from it, and
    /// regeneration and the full resets overwrite it.
    /// </summary>
    public float SpeedBeforeTurn = 5;

    /// <summary>
    /// Easing curve for the 0.5 second scale-up of the first block once the target is detected.
    /// </summary>
    public AnimationCurve animTween;                //To Tween Tile
    List<GameObject> lstTrackBlocks = new List<GameObject>();               //Blocks That Would Be Placed On Path
    /// <summary>
    /// Filled by CopyPlatformBlock; the Reuse methods scan it in order and flag what they take with
    /// isReused.
    /// </summary>
    List<GameObject> lstTrackblocksTemp = new List<GameObject>();           //Blocks Of Previous Level Kept For Reuse
    /// <summary>
    /// Each Create method sets this to the placed block's transNextPoint, so blocks join end to
    /// end.
    /// </summary>
    Vector3 nextInstPos;                                                    //next Point of Each Tile
    /// <summary>
    /// Saved on the first generation so every regenerated level starts at the same point.
    /// </summary>
    Vector3 originalNextInstPos;
    /// <summary>
    /// Set by CreateStraitBlock once trackLength reaches the level length, so that final straight
    /// block gets no barrels and its enemy is hidden; cleared once generation finishes.
    /// </summary>
    bool isReachEnd = false;                                                //Is End Of Level Reached

    /// <summary>
    /// While true, MovePlateform keeps yielding without moving; set by pause events and by
    /// HideEnviromentElements outside the Ready state.
    /// </summary>
    bool pausePlateform;

    /// <summary>
    /// Running sum of placed block lengths; the end block adds nothing. Only the return-home and
    /// win resets set it back to 0.
    /// </summary>
    int trackLength = 0;                                                    //Length Of Track
    int levelIndex = 0;                                                     //Which Level Is Active
    /// <summary>
    /// levelIndex is clamped to the last entry, so every level after the third also uses 80.
    /// </summary>
    List<int> lstTrackLvlLength = new List<int>(){30,50,80};                    //Length Of Each Level
    /// <summary>
    /// Index into lstTrackBlocks that ShowNextBlock advances; HideNextBlock hides the block two
    /// behind it.
    /// </summary>
    int activeIndex = 0;                                                    //Block Index For Castelraider
    List<TurnTrigger> lstTurnTriggers = new List<TurnTrigger>();            //Turn Triggers 
    List<BlockVisibilityTrigger> lstBlockVisibility = new List<BlockVisibilityTrigger>();   //Block Triggers For Show
    /// <summary>
    /// One spawner per newly created straight block, hidden ones included; ShowNextBlock restarts
    /// them in order through enemyindex.
    /// </summary>
    List<CREnemeyInstantiator> lstEnemies = new List<CREnemeyInstantiator>();               //Enemies
    List<BarelsBlock> lstBarelsBlock = new List<BarelsBlock>();                        //Barels
    List<CastleRaiderEnemyControllers> lstEnemiesController = new List<CastleRaiderEnemyControllers>(); //Enemy Controllers
    List<Transform> lstGeneratedStars = new List<Transform>();                              //Coins
    /// <summary>
    /// Items of newly created straight and turn blocks in creation order; reused blocks are not
    /// added again.
    /// </summary>
    List<CastleRaiderEnviromentItem> lstCastleRaiderEnvItems = new List<CastleRaiderEnviromentItem>();  //tiles
    /// <summary>
    /// Handle to the running MovePlateform so the end and reset paths can stop it.
    /// </summary>
    Coroutine MoveCoroutine;
    /// <summary>
    /// Pose captured in Start; RestartEnviroment returns the track to it for another run.
    /// </summary>
    Vector3 platformStartPos;
    Quaternion platformStartRot;
    /// <summary>
    /// Coin groups that RestartEnviroment re-enables.
    /// </summary>
    List<CRCoinsParent> lstCoinsParents = new List<CRCoinsParent>();
    /// <summary>
    /// Speed at Start, restored by the full resets so the per-level speed-ups do not carry over.
    /// </summary>
    float originalSpeed;
    int blockCounter = 1;
    int enemyindex = 0;
    bool isSowrdCreted = false;
    /// <summary>
    /// Caps health potions at two per level; reset on regeneration.
    /// </summary>
    int PotionCounter = 0;
    /// <summary>
    /// Suffix source for RenameObject; only the full resets set it back to 0.
    /// </summary>
    int ObjCounter = 0;

    /// <summary>
    /// Holds the same value as platformStartPos at Start; the full resets return to it.
    /// </summary>
    Vector3 OriginalPos;
    Quaternion originalRotation;

    /// <summary>
    /// Created in Start and played when a turn or barrel is met with the wrong swipe.
    /// </summary>
    AudioSource audSrcWallHit;
    public AudioClip audClpWallHit;
    #endregion


    /// <summary>
    /// The game manager's events are static and keep their handlers, so each one added here is
    /// removed again in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        CastelRaiderGameManager.OnGameEnd += CastelRaiderGameManager_OnGameEnd;
        CastelRaiderGameManager.OnGameStart += CastelRaiderGameManager_OnGameStart;
        CastelRaiderGameManager.OnLevelEnd += CastelRaiderGameManager_OnLevelEnd;
        CastelRaiderGameManager.OnGamePause += CastelRaiderGameManager_OnGamePause;
        CastelRaiderGameManager.OnLevelRegenerate += CastelRaiderGameManager_OnLevelRegenerate;
    }

    private void OnDisable()
    {
        CastelRaiderGameManager.OnGameEnd -= CastelRaiderGameManager_OnGameEnd;
        CastelRaiderGameManager.OnGameStart -= CastelRaiderGameManager_OnGameStart;
        CastelRaiderGameManager.OnLevelEnd -= CastelRaiderGameManager_OnLevelEnd;
        CastelRaiderGameManager.OnGamePause -= CastelRaiderGameManager_OnGamePause;
        CastelRaiderGameManager.OnLevelRegenerate -= CastelRaiderGameManager_OnLevelRegenerate;
    }


    // Use this for initialization
    void Start()
    {
        // Caches the manager and transform used everywhere else; the pose and speed captured here
        // are the values the reset methods restore.
        localGameManager = CastelRaiderGameManager.Instance;
        transLocal = GetComponent<Transform>();
        platformStartPos = transLocal.position;
        platformStartRot = transLocal.rotation;
        currentDirection = CustomTypes.Direction.North;
        originalSpeed = speed;


        // Adds a one-shot, non-looping source for the wall-hit clip at runtime and registers it
        // with GeneralAudioManager.
        audSrcWallHit = gameObject.AddComponent<AudioSource>();
        audSrcWallHit.clip = audClpWallHit;
        audSrcWallHit.playOnAwake = false;
        audSrcWallHit.loop = false;

        OriginalPos = transLocal.position;

        GeneralAudioManager.Instance.AddGameAudioSource(audSrcWallHit);
    }

    #region Create Platform

    /// <summary>
    /// Create Strait Block
    /// </summary>
    private void CreateStraitBlock(bool isReuse)
    {
        // With isReuse false a fresh straight prefab is instantiated. With isReuse true,
        // ReuseStraitBlock supplies either a free pooled block, which is only moved and rotated,
        // or the prefab to instantiate. Only newly made blocks get visibility triggers registered,
        // coins, barrels and an enemy entry; a reused block keeps whatever it already carries.
        bool isCreated = false;
       
        if (!isReuse)
        {
            tempObj = Instantiate(lstCastleRaiderItems[0].gameObject, nextInstPos, GetStraitRotationByDirection()) as GameObject;
		RenameObject (tempObj);
            tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();
            isCreated = true;
        }
        else
        {
            Debug.Log("Track Length : " + trackLength);
            reuseObj = ReuseStraitBlock(out tempItem, out isCreated);
            if (isCreated)
            {
                tempObj = Instantiate(reuseObj, nextInstPos, GetStraitRotationByDirection()) as GameObject;
			RenameObject (tempObj);
                tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();
            }
            else
            {
                reuseObj.transform.position = nextInstPos;
                tempItem = reuseObj.GetComponent<CastleRaiderEnviromentItem>();
                reuseObj.transform.rotation = GetStraitRotationByDirection();
            }
        }

        // Hands the block's show and hide triggers a reference to this creator; this also runs for
        // reused blocks.
        if (tempItem.ShowTrigger != null)
        {
            tempItem.ShowTrigger.enviromentCreator = this;
        }

        if (tempItem.HideTrigger != null)
        {
            tempItem.HideTrigger.enviromentCreator = this;
        }

        //Mark First Block 
        if (lstTrackBlocks.Count == 0)
        {
            
            // The first block of each generated track becomes the start block, a reused one
            // included, because CopyPlatformBlock empties lstTrackBlocks. Start blocks get no
            // coins or barrels, and ShowNextBlock does not restart their enemy.
            tempItem.isStartBlock = true;
        }


        nextInstPos = tempItem.transNextPoint.position;

        trackLength += tempItem.length;

        // Example: on level 0 (length 30) with 28 already placed, a block of length 2 brings the
        // total to 30 and sets isReachEnd.
        if (trackLength >= lstTrackLvlLength[levelIndex])
        {
            isReachEnd = true;
        }


        if (isCreated)
        {
            lstTrackBlocks.Add(tempObj);
            tempObj.transform.parent = transLocal;
		lstCastleRaiderEnvItems.Add (tempItem);

            AddTriggersShow(tempObj);
	
		// Coin chance per straight block is index 0 of {0.4, 0.6} on level 0 and of {0.2, 0.8}
		// later, about 40% and then 20%.
		float[] prop;

		if (levelIndex == 0)
		{
			prop = arrProp1;
		}
		else
		{
			prop = arrProp2;
		}

            if (GetRandomByProb(prop) == 0 && !tempItem.isStartBlock)
            {
                GameObject tempStarsParent = null;
                if(levelIndex == 0)
                {
                    tempStarsParent = Instantiate(lstStarsParents[2], tempItem.transStarInsPos.position, GetCoinsRotationByDirection(CustomTypes.CoinsType.Strait)) as GameObject;
                }
                else
                {
                    // Integer Random.Range excludes the upper bound, so this picks straight coin
                    // group 0, 1 or 2.
                    int randomIndex = UnityEngine.Random.Range(0, 3);
                    tempStarsParent = Instantiate(lstStarsParents[randomIndex], tempItem.transStarInsPos.position, GetCoinsRotationByDirection(CustomTypes.CoinsType.Strait)) as GameObject;
                }
                tempStarsParent.transform.parent = tempObj.transform;
          
                //Disable Enemy If Coins Created
                tempObj.GetComponentInChildren<CREnemeyInstantiator>().gameObject.SetActive(false);

                //Add Final Stars Parent
                lstCoinsParents.Add(tempStarsParent.GetComponent<CRCoinsParent>());

            }


            // Barrels come with a 45% chance (index 0 of {0.45, 0.55}) on non-start blocks before
            // the level end and take the place of the block's enemy, which is hidden. On the final
            // block the enemy is hidden instead.
            if (GetRandomByProb(new float[]{0.45f,0.55f})==0 && !tempItem.isStartBlock && !isReachEnd)
            {
                if(tempObj.GetComponentInChildren<CREnemeyInstantiator>() != null)
                {
                    tempObj.GetComponentInChildren<CREnemeyInstantiator>().gameObject.SetActive(false);
                }
                GameObject barelsTemp = Instantiate(barelOpstical, tempItem.transNextPoint.position + new Vector3(0, .65f, 0), tempObj.transform.rotation) as GameObject;
                barelsTemp.transform.parent = tempObj.transform;


                //Store Barels
                lstBarelsBlock.Add(barelsTemp.GetComponentInChildren<BarelsBlock>());


            }
            else if(isReachEnd  && tempObj.GetComponentInChildren<CREnemeyInstantiator>() != null)
            {
                tempObj.GetComponentInChildren<CREnemeyInstantiator>().gameObject.SetActive(false);
            }

            // Found with includeInactive true, so a spawner hidden above for coins or barrels
            // still gets its entry and lstEnemies keeps one entry per new straight block.
            lstEnemies.Add(tempObj.GetComponentInChildren<CREnemeyInstantiator>(true));
    



        }
        else//Reuse
        {
            // A reused block is only appended; its triggers, coins, barrels and enemy entry are
            // already in the lists from the level that created it.
            lstTrackBlocks.Add(reuseObj);

            //Disable Enemy In Last Most Block
            if (isReachEnd)
            {




                // GetComponentInChildren with true finds the enemy spawner even when it, or the
                // pooled block that holds it, is hidden.
                if (reuseObj.GetComponentInChildren<CREnemeyInstantiator>(true) != null)
                {
                    Debug.Log("Hide Enemy at the End of Track");
                    reuseObj.GetComponentInChildren<CREnemeyInstantiator>(true).gameObject.SetActive(false);
                }


                if (reuseObj.GetComponentInChildren<BarelsBlock>(true) != null)
                {
                    Debug.Log("Hide Enemy at the End of Track");
                    reuseObj.GetComponentInChildren<BarelsBlock>(true).transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Scans the pool from the start for the first straight block not yet taken, flags it isReused
    /// and returns it with isNewOne false. When none is free it returns the straight prefab with
    /// isNewOne true. blockItem then holds whichever item was examined last, so callers read the
    /// item again from the returned object.
    /// </summary>
    GameObject ReuseStraitBlock(out CastleRaiderEnviromentItem blockItem, out bool isNewOne)
    {
        isNewOne = false;
        GameObject foundObj = null;
        blockItem = null;

        for (int i = 0; i < lstTrackblocksTemp.Count; i++)
        {
            blockItem = lstTrackblocksTemp[i].GetComponent<CastleRaiderEnviromentItem>();

            if (blockItem.blockType == CustomTypes.BlockType.Strait && blockItem.isReused == false)
            {
                isNewOne = false;
                blockItem.isReused = true;
                foundObj = lstTrackblocksTemp[i];
                break;
            }
        }


        if (foundObj == null)
        {
            isNewOne = true;
            foundObj = lstCastleRaiderItems[0].gameObject;
        }

        return foundObj;

    }

    /// <summary>
    /// Create Jump Block
    /// </summary>
    void CreateJumpBlock()
    {
        // Always instantiates: jump blocks are not pooled, get no turn registration or pickups,
        // and do not check the level end. With weight 0.0 in GenerateRandomPlateform's table, this
        // case gets no share of the draw.
        tempObj = Instantiate(lstCastleRaiderItems[3].gameObject, nextInstPos, GetJumpRotationByDirection()) as GameObject;
        tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();

        nextInstPos = tempItem.transNextPoint.position;

        trackLength += tempItem.length;

        if (tempItem.ShowTrigger != null)
        {
            tempItem.ShowTrigger.enviromentCreator = this;
        }

        if (tempItem.HideTrigger != null)
        {
            tempItem.HideTrigger.enviromentCreator = this;
        }

        tempObj.transform.parent = transLocal;
        lstTrackBlocks.Add(tempObj);

        AddTriggersShow(tempObj);



    }

    /// <summary>
    /// Create End Block / Target Block
    /// </summary>
    void CreateEndBlock()
    {
        // Closes the track once the length is reached. Its length is not added and its triggers
        // are not wired or registered. On regeneration it is the last pool entry, which
        // CopyPlatformBlock hides.
        tempObj = Instantiate(lstCastleRaiderItems[4].gameObject, nextInstPos, GetStraitRotationByDirection()) as GameObject;

        tempObj.transform.parent = transLocal;
        lstTrackBlocks.Add(tempObj);
    }


    /// <summary>
    /// Create Left Turn Block
    /// </summary>
    void CreatLeftTurnBlock(bool isReuse)
    {
 // Uses the same create-or-reuse path as CreateStraitBlock, with prefab slot 2 and
 // ReuseLeftTurnBlock. The turn trigger also receives this object as its animator.
 bool isCreated = false;

        if (!isReuse)
        {
            tempObj = Instantiate(lstCastleRaiderItems[2].gameObject, nextInstPos, GetTurnRotationByDirection(CustomTypes.TurnDirection.Left)) as GameObject;
            RenameObject(tempObj);
            tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();
            isCreated = true;
        }
        else
        {
            reuseObj = ReuseLeftTurnBlock(out tempItem, out isCreated);
            if (isCreated)
            {
                tempObj = Instantiate(reuseObj, nextInstPos, GetTurnRotationByDirection(CustomTypes.TurnDirection.Left)) as GameObject;
                RenameObject(tempObj);
                tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();
            }
            else
            {
                reuseObj.transform.position = nextInstPos;
                tempItem = reuseObj.GetComponent<CastleRaiderEnviromentItem>();
                reuseObj.transform.rotation = GetTurnRotationByDirection(CustomTypes.TurnDirection.Left);
            }

        }

        if (tempItem.triggerTurn != null)
        {
            tempItem.triggerTurn.enviromentAnim = this;
        }

        if (tempItem.ShowTrigger != null)
        {
            tempItem.ShowTrigger.enviromentCreator = this;
        }

        if (tempItem.HideTrigger != null)
        {
            tempItem.HideTrigger.enviromentCreator = this;
        }

        nextInstPos = tempItem.transNextPoint.position;
        // The block is placed with the incoming heading and the heading changes only afterwards,
        // so everything after it uses the new direction; for example, North with a left turn
        // becomes West.
        ChangeDirectionByTurn(CustomTypes.TurnDirection.Left);

        trackLength += tempItem.length;


        if (isCreated)
        {
            lstTrackBlocks.Add(tempObj);
            tempObj.transform.parent = transLocal;
            AddTriggerTrun(tempObj);
            AddTriggersShow(tempObj);
            lstCastleRaiderEnvItems.Add(tempItem);

            // Coins on a turn use index 1 of {0.45, 0.55}, a 55% chance; level 0 uses left group
            // 5, later levels use group 3.
            if (GetRandomByProb(new float[] { 0.45f, 0.55f }) == 1)
            {
                GameObject LeftStars = null;
                if(levelIndex == 0)
                {
                    LeftStars = Instantiate(lstStarsParents[5], tempItem.transStarInsPos.position, Quaternion.identity) as GameObject;
                }
                else
                {
                    LeftStars = Instantiate(lstStarsParents[3], tempItem.transStarInsPos.position, Quaternion.identity) as GameObject;
                }


                LeftStars.transform.parent = tempObj.transform;
                // Set after parenting as a world rotation; it uses the heading that leads out of
                // the turn, because ChangeDirectionByTurn has already run.
                LeftStars.transform.rotation = GetCoinsRotationByDirection(CustomTypes.CoinsType.Left);
        
                //Add Coins
                lstCoinsParents.Add(LeftStars.GetComponent<CRCoinsParent>());

            }

            // Past a trackLength of 5, a sword appears with a 60% chance. Otherwise, past 15 and
            // while fewer than two potions exist this level, a potion appears when index 1 of
            // {0.56, 0.54} is drawn, about 0.54 / 1.10, or 49%. Both use the coin spot, so one
            // turn can carry coins plus one of these.
            if (trackLength > 5 && GetRandomByProb(new float[] { 0.6f, 0.4f }) == 0)
            {
                GameObject swordClone = Instantiate(sowrd, tempItem.transStarInsPos.position, Quaternion.identity) as GameObject;
                swordClone.transform.parent = tempObj.transform;
            }
            else if (trackLength > 15 && GetRandomByProb(new float[] { 0.56f, 0.54f }) == 1 && PotionCounter < 2)
            {
                GameObject finalHpTemp = Instantiate(healthPotion, tempItem.transStarInsPos.position, healthPotion.transform.rotation) as GameObject;
                finalHpTemp.transform.parent = tempObj.transform;
                PotionCounter++;
            }


        }
        else
        {
            // A reused turn is only appended, with no new pickups or trigger registration.
            lstTrackBlocks.Add(reuseObj);
        }

    }

    /// <summary>
    /// Same pool scan as ReuseStraitBlock, for left-turn blocks, with prefab slot 2 as the
    /// fallback.
    /// </summary>
    GameObject ReuseLeftTurnBlock(out CastleRaiderEnviromentItem blockItem, out bool isNewOne)
    {
        isNewOne = false;
        GameObject foundObj = null;
        blockItem = null;

        for (int i = 0; i < lstTrackblocksTemp.Count; i++)
        {
            blockItem = lstTrackblocksTemp[i].GetComponent<CastleRaiderEnviromentItem>();
            if (blockItem.blockType == CustomTypes.BlockType.Left && blockItem.isReused == false)
            {
                blockItem.isReused = true;
                isNewOne = false;
                foundObj = lstTrackblocksTemp[i];
                break;
            }
        }


        if (foundObj == null)
        {
            foundObj = lstCastleRaiderItems[2].gameObject;
            isNewOne = true;
        }

        return foundObj;
    }


    /// <summary>
    /// Create Right Turn Block
    /// </summary>
    void CreateRightTurnBlock(bool isReuse)
    {
        // Mirror of CreatLeftTurnBlock with prefab slot 1, ReuseRightTurnBlock, right coin groups
        // 6 (level 0) and 4, and a right heading change.
        bool isCreated = false;
        if (!isReuse)
        {
            tempObj = Instantiate(lstCastleRaiderItems[1].gameObject, nextInstPos, GetTurnRotationByDirection(CustomTypes.TurnDirection.Right)) as GameObject;
		RenameObject (tempObj);
            tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();
            isCreated = true;
        }
        else
        {
            reuseObj = ReuseRightTurnBlock(out tempItem, out isCreated);
            if (isCreated)
            {
                tempObj = Instantiate(reuseObj, nextInstPos, GetTurnRotationByDirection(CustomTypes.TurnDirection.Right)) as GameObject;
			RenameObject (tempObj);
                tempItem = tempObj.GetComponent<CastleRaiderEnviromentItem>();
            }
            else
            {
                reuseObj.transform.position = nextInstPos;
                tempItem = reuseObj.GetComponent<CastleRaiderEnviromentItem>();
                reuseObj.transform.rotation = GetTurnRotationByDirection(CustomTypes.TurnDirection.Right);
            }

        }

        if (tempItem.triggerTurn != null)
        {
            tempItem.triggerTurn.enviromentAnim = this;
        }

        if (tempItem.ShowTrigger != null)
        {
            tempItem.ShowTrigger.enviromentCreator = this;
        }

        if (tempItem.HideTrigger != null)
        {
            tempItem.HideTrigger.enviromentCreator = this;
        }

        nextInstPos = tempItem.transNextPoint.position;
        ChangeDirectionByTurn(CustomTypes.TurnDirection.Right);

        trackLength += tempItem.length;


        if (isCreated)
        {
            lstTrackBlocks.Add(tempObj);
            tempObj.transform.parent = transLocal;
            AddTriggerTrun(tempObj);
            AddTriggersShow(tempObj);
            lstCastleRaiderEnvItems.Add(tempItem);

            if (GetRandomByProb(new float[] { 0.45f, 0.55f }) == 1)
            {
                GameObject rightStars = null;
                if(levelIndex == 0)
                {
                    rightStars = Instantiate(lstStarsParents[6], tempItem.transStarInsPos.position, Quaternion.identity) as GameObject;
                }
                else
                {
                    rightStars = Instantiate(lstStarsParents[4], tempItem.transStarInsPos.position, Quaternion.identity) as GameObject;
                }


                rightStars.transform.parent = tempObj.transform;
                rightStars.transform.rotation = GetCoinsRotationByDirection(CustomTypes.CoinsType.Right);
             
                //Add Coins
                lstCoinsParents.Add(rightStars.GetComponent<CRCoinsParent>());

            }

            if (trackLength > 5 && GetRandomByProb(new float[] { 0.6f, 0.4f }) == 0)
            {
                GameObject swordClone = Instantiate(sowrd, tempItem.transStarInsPos.position, Quaternion.identity) as GameObject;
                swordClone.transform.parent = tempObj.transform;
            }
            else if (trackLength > 15 && GetRandomByProb(new float[] { 0.56f, 0.54f }) == 1 && PotionCounter < 2)
            {
                GameObject finalHpTemp = Instantiate(healthPotion, tempItem.transStarInsPos.position, healthPotion.transform.rotation) as GameObject;
                finalHpTemp.transform.parent = tempObj.transform;
                PotionCounter++;
            }


        }
        else
        {
            lstTrackBlocks.Add(reuseObj);
        }



    }
    /// <summary>
    /// Appends a running counter to the clone's name; the first renamed object gets 0, the third
    /// gets 2.
    /// </summary>
    void RenameObject(GameObject obj)
    {
        obj.name += ObjCounter.ToString();
        ObjCounter++;
    }

    /// <summary>
    /// Same pool scan for right-turn blocks, with prefab slot 1 as the fallback.
    /// </summary>
    GameObject ReuseRightTurnBlock(out CastleRaiderEnviromentItem blockItem, out bool isNewOne)
    {
        isNewOne = false;
        GameObject foundObj = null;
        blockItem = null;

        for (int i = 0; i < lstTrackblocksTemp.Count; i++)
        {
            blockItem = lstTrackblocksTemp[i].GetComponent<CastleRaiderEnviromentItem>();
            if (blockItem.blockType == CustomTypes.BlockType.Right && blockItem.isReused == false)
            {
                blockItem.isReused = true;
                isNewOne = false;
                foundObj = lstTrackblocksTemp[i];
                break;
            }

        }

        if (foundObj == null)
        {
            isNewOne = true;
            foundObj = lstCastleRaiderItems[1].gameObject;
        }
        return foundObj;


    }



    /// <summary>
    /// Generate Random Platform
    /// </summary>
    private IEnumerator GenerateRandomPlateform(bool isReuse)
    {
        Debug.Log("Generate Random Platforms : " + isReuse);
        // newIndex starts at 0, so every track opens with that case. The loop builds the whole
        // track before the coroutine's first yield, so code that runs right after StartCoroutine
        // already sees the full lstTrackBlocks.
        int newIndex = 0;
        int LastIndex = 0;


        while (trackLength < lstTrackLvlLength[levelIndex])
        {
            switch (newIndex)
            {
                case (int)CustomTypes.BlockType.Strait:
                    CreateStraitBlock(isReuse);
                    break;
                case (int)CustomTypes.BlockType.Right:
                    CreateRightTurnBlock(isReuse);
                    break;
                case (int)CustomTypes.BlockType.Left:
                    CreatLeftTurnBlock(isReuse);
                    break;
                case (int)CustomTypes.BlockType.Jump:
                    CreateJumpBlock();
                    break;
            }

            //Select Next BLock
            newIndex = (int)SelectNextBlockByProb(new float[] { 0.45f, 0.28f, 0.28f, 0.0f });


            //Random By Probabilites
            while ((newIndex == 1 && (LastIndex == 1 || LastIndex == 2)) || (newIndex == 2 && (LastIndex == 1 || LastIndex == 2)))
            {
                // Redraws while index 1 or 2 would follow 1 or 2, so those indices never come in a
                // row. Example with weights {0.45, 0.28, 0.28, 0}, which sum to 1.01: Random.value
                // 0.5 gives 0.505, which is past 0.45; the remaining 0.055 is under 0.28, so the
                // result is index 1.
                newIndex = (int)SelectNextBlockByProb(new float[] { 0.45f, 0.28f, 0.28f, 0.0f });
            }

            // Index 3 is likewise never drawn twice in a row; this redraw uses the weights {0.4,
            // 0.3, 0.3, 0}.
            while (LastIndex == 3 && newIndex == 3)
            {
                newIndex = (int)SelectNextBlockByProb(new float[] { 0.4f, 0.3f, 0.3f, 0.0f });
            }

            LastIndex = newIndex;

        }

        // Added after the loop, so the end block is always the last entry of lstTrackBlocks.
        CreateEndBlock();

        isReachEnd = false;

        // Only the first block starts visible; ShowNextBlock reveals the others one at a time.
        for (int i = 0; i < lstTrackBlocks.Count;i++)
        {
            if(i == 0)
            {
                lstTrackBlocks[i].SetActive(true);
            }
            else
            {
                lstTrackBlocks[i].SetActive(false);
            }
        }

        // The first block is shrunk to zero and grows back to its saved scale over 0.5 seconds
        // with animTween, once DetectorManager reports the target both before and after a 0.15
        // second wait.
        Vector3 tempOriginalScal = lstTrackBlocks[0].transform.localScale;

        lstTrackBlocks[0].transform.localScale = Vector3.zero;

        bool isDebugShown = false;

        while(!DetectorManager.Instance.isTargetDetected)
        {
            if(!isDebugShown)
            {
                isDebugShown = true;
            }
            yield return null;
        }




      
            yield return new WaitForSeconds(0.15f);





        while (!DetectorManager.Instance.isTargetDetected)
        {
            yield return null;
        }
        lstTrackBlocks[0].transform.DOScale(tempOriginalScal,0.5f).SetEase(animTween);
    }

    /// <summary>
    /// Roulette-wheel draw: scales Random.value by the sum of the weights, then walks the weights,
    /// subtracting each one until the remainder falls inside one. The weights need not sum to 1. If
    /// the walk passes every weight, which can happen because Random.value may be 1.0, the last
    /// index is returned.
    /// </summary>
    private float SelectNextBlockByProb(float[] probs)
    {

        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        float randomPoint = UnityEngine.Random.value * total;


        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        return probs.Length - 1;




    }

    /// <summary>
    /// Yaw for straight blocks, and for the end block: North 270, East 0, South 90 and West 180
    /// degrees.
    /// </summary>
    Quaternion GetStraitRotationByDirection()
    {


        Quaternion quaRot = Quaternion.identity;
        switch (currentDirection)
        {
            case CustomTypes.Direction.North:
                quaRot = Quaternion.Euler(0, 270.0f, 0);
                break;
            case CustomTypes.Direction.East:
                quaRot = Quaternion.Euler(0, 0, 0);
                break;
            case CustomTypes.Direction.South:
                quaRot = Quaternion.Euler(0, 90.0f, 0);
                break;
            case CustomTypes.Direction.West:
                quaRot = Quaternion.Euler(0, 180.0f, 0);
                break;
        }
        return quaRot;

    }
    /// <summary>
    /// Jump blocks use yaws 90 degrees ahead of the straight table: North 0, East 90, South 180 and
    /// West 270.
    /// </summary>
    Quaternion GetJumpRotationByDirection()
    {
        Quaternion quaRot = Quaternion.identity;
        switch (currentDirection)
        {
            case CustomTypes.Direction.North:
                quaRot = Quaternion.Euler(0, 0, 0);
                break;
            case CustomTypes.Direction.East:
                quaRot = Quaternion.Euler(0, 90, 0);
                break;
            case CustomTypes.Direction.South:
                quaRot = Quaternion.Euler(0, 180, 0);
                break;
            case CustomTypes.Direction.West:
                quaRot = Quaternion.Euler(0, 270, 0);
                break;
        }
        return quaRot;

    }

    /// <summary>
    /// Both turn directions read the same heading table as straight blocks, so the only difference
    /// between a left and a right turn here is which prefab slot gets instantiated.
    /// </summary>
    Quaternion GetTurnRotationByDirection(CustomTypes.TurnDirection turn)
    {
        Quaternion quaRot = Quaternion.identity;
        if (turn == CustomTypes.TurnDirection.Right)
        {
            switch (currentDirection)
            {
                case CustomTypes.Direction.North:
                    quaRot = Quaternion.Euler(0, 270.0f, 0);
                    break;
                case CustomTypes.Direction.East:
                    quaRot = Quaternion.Euler(0, 0, 0);
                    break;
                case CustomTypes.Direction.South:
                    quaRot = Quaternion.Euler(0, 90.0f, 0);
                    break;
                case CustomTypes.Direction.West:
                    quaRot = Quaternion.Euler(0, 180.0f, 0);
                    break;
            }
        }
        else if (turn == CustomTypes.TurnDirection.Left)
        {
            switch (currentDirection)
            {
                case CustomTypes.Direction.North:
                    quaRot = Quaternion.Euler(0, 270.0f, 0);
                    break;
                case CustomTypes.Direction.East:
                    quaRot = Quaternion.Euler(0, 0, 0);
                    break;
                case CustomTypes.Direction.South:
                    quaRot = Quaternion.Euler(0, 90.0f, 0);
                    break;
                case CustomTypes.Direction.West:
                    quaRot = Quaternion.Euler(0, 180.0f, 0);
                    break;
            }
        }
        return quaRot;
    }

    /// <summary>
    /// Straight coin groups use yaw 0 for North and South and 90 for East and West. Turn groups are
    /// rotated after ChangeDirectionByTurn, so the heading here is the one that leaves the turn.
    /// </summary>
    Quaternion GetCoinsRotationByDirection(CustomTypes.CoinsType coinsType)
    {
        Quaternion quaRot = Quaternion.identity;

        switch (coinsType)
        {
            case CustomTypes.CoinsType.Strait:
                switch (currentDirection)
                {
                    case CustomTypes.Direction.North:
                    case CustomTypes.Direction.South:
                        quaRot = Quaternion.identity;
                        break;
                    case CustomTypes.Direction.East:
                    case CustomTypes.Direction.West:
                        quaRot = Quaternion.Euler(0, 90, 0);
                        break;
                }
                break;

            case CustomTypes.CoinsType.Left:
                switch (currentDirection)
                {
                    case CustomTypes.Direction.North:
                        quaRot = Quaternion.Euler(0, 90, 0);
                        break;
                    case CustomTypes.Direction.East:
                        quaRot = Quaternion.Euler(0, 180, 0);
                        break;
                    case CustomTypes.Direction.South:
                        quaRot = Quaternion.Euler(0, -90, 0);
                        break;
                    case CustomTypes.Direction.West:
                        quaRot = Quaternion.identity;
                        break;
                }
                break;

            case CustomTypes.CoinsType.Right:
                switch (currentDirection)
                {
                    case CustomTypes.Direction.North:
                        quaRot = Quaternion.Euler(0, -90, 0);
                        break;
                    case CustomTypes.Direction.West:
                        quaRot = Quaternion.Euler(0, 180, 0);
                        break;
                    case CustomTypes.Direction.South:
                        quaRot = Quaternion.Euler(0, 90, 0);
                        break;
                    case CustomTypes.Direction.East:
                        quaRot = Quaternion.identity;
                        break;
                }
                break;
            default:
                break;
        }


        return quaRot;
    }


    /// <summary>
    /// Right turns step clockwise through North, East, South and West, and left turns step the
    /// other way; any other value leaves the heading unchanged.
    /// </summary>
    public void ChangeDirectionByTurn(CustomTypes.TurnDirection turnDirection)
    {
        switch (currentDirection)
        {
            case CustomTypes.Direction.North:
                if (turnDirection == CustomTypes.TurnDirection.Right)
                {
                    currentDirection = CustomTypes.Direction.East;
                }
                else if (turnDirection == CustomTypes.TurnDirection.Left)
                {
                    currentDirection = CustomTypes.Direction.West;
                }
                break;
            case CustomTypes.Direction.East:
                if (turnDirection == CustomTypes.TurnDirection.Right)
                {
                    currentDirection = CustomTypes.Direction.South;
                }
                else if (turnDirection == CustomTypes.TurnDirection.Left)
                {
                    currentDirection = CustomTypes.Direction.North;
                }
                break;
            case CustomTypes.Direction.South:
                if (turnDirection == CustomTypes.TurnDirection.Right)
                {
                    currentDirection = CustomTypes.Direction.West;
                }
                else if (turnDirection == CustomTypes.TurnDirection.Left)
                {
                    currentDirection = CustomTypes.Direction.East;
                }
                break;
            case CustomTypes.Direction.West:
                if (turnDirection == CustomTypes.TurnDirection.Right)
                {
                    currentDirection = CustomTypes.Direction.North;
                }
                else if (turnDirection == CustomTypes.TurnDirection.Left)
                {
                    currentDirection = CustomTypes.Direction.South;
                }
                break;
            default:
                break;
        }
    }




    #endregion

    /// <summary>
    /// Shows The Enviroment
    /// </summary>
    public void ShowEnviromentElements(Transform targetTrans)
    {

        
        //Activate Barels Again
        for (int i = 0; i < lstBarelsBlock.Count; i++)
        {
            // Barrels are reset every time the environment is shown.
            lstBarelsBlock[i].ResetTriggers();
        }

        // If a track exists, the current block and the one before it are shown again. On the first
        // call the list is empty, so the target's position becomes both the start point and the
        // saved origin for later levels, and a fresh track is generated.
        if (lstTrackBlocks.Count >= 1)
        {
            lstTrackBlocks[activeIndex].SetActive(true);

            if (activeIndex >= 1)
            {
                lstTrackBlocks[activeIndex - 1].SetActive(true);

            }
        }
        else
        {
            nextInstPos = targetTrans.position;
            originalNextInstPos = nextInstPos;
            StartCoroutine(GenerateRandomPlateform(false));
        }
    }

    /// <summary>
    /// Hides The Enviroment
    /// </summary>
    public void HideEnviromentElements()
    {
        // Hides every block. Outside the Ready state it also sets pausePlateform, so MovePlateform
        // holds until an unpause event or a restart clears the flag.
        if (lstTrackBlocks.Count >= 1)
        {
            for (int i = 0; i < lstTrackBlocks.Count; i++)
            {
                lstTrackBlocks[i].SetActive(false);
            }

            if (localGameManager.gameStatus != CustomTypes.GameState.Ready)
                pausePlateform = true;

        }
    }
    /// <summary>
    /// Show Next Block For CastelRaider
    /// </summary>
    public void ShowNextBlock()
    {
        try
        {
            // Shows the block after activeIndex, clamped to the list; with 12 blocks and
            // activeIndex 11, block 11 is shown again.
            lstTrackBlocks[Mathf.Clamp(activeIndex + 1, 0, lstTrackBlocks.Count - 1)].SetActive(true);

            // The active block's own item is read: lstCastleRaiderEnvItems holds only newly created
            // straight and turn blocks, in the order they were made, not the track's order.
            CastleRaiderEnviromentItem activeItem = lstTrackBlocks[activeIndex].GetComponent<CastleRaiderEnviromentItem>();
            // Each straight non-start block passed restarts the next spawner in lstEnemies, so
            // enemyindex moves through the enemies in the order they were created.
            if (activeItem.blockType == CustomTypes.BlockType.Strait
                && !activeItem.isStartBlock)
            {
                lstEnemies[enemyindex].CastelRaiderGameManager_OnGameRestart();
                enemyindex++;
            }


            // activeIndex stops at the last block, so later calls only show the end block again.
            activeIndex = Mathf.Clamp(activeIndex + 1, 0, lstTrackBlocks.Count - 1);


        }
        catch (System.Exception)
        {

        }

    }


    /// <summary>
    /// Hide  Next BLock For CastelRaider
    /// </summary>
    public void HideNextBlock()
    {
        // Hides the block two behind activeIndex: at activeIndex 5 block 3 is hidden, and at 0 or
        // 1 the clamp hides block 0.
        lstTrackBlocks[Mathf.Clamp(activeIndex - 2, 0, lstTrackBlocks.Count - 1)].SetActive(false);

    }



    /// <summary>
    /// Runs while the status is Playing or Pause; the Pause status alone does not stop motion,
    /// pausePlateform does. The motion is along world negative Z whatever the track's rotation; at
    /// speed 4 and 60 frames per second that is about 0.067 units a frame. The loop ends by itself
    /// once the status leaves those two states.
    /// </summary>
    public IEnumerator MovePlateform()
    {
        while (localGameManager.gameStatus == CustomTypes.GameState.Playing ||
            localGameManager.gameStatus == CustomTypes.GameState.Pause)
        {

            //pause state
            while (pausePlateform)
            {
                yield return null;
            }

            transLocal.position -= new Vector3(0, 0, Time.deltaTime * speed);
            yield return null;


        }
    }


    public void TurnEnviroment(CustomTypes.TurnDirection turnDirection)
    {

        // Swiping is switched off for the turn. If the last swipe does not match the turn, the
        // wall-hit sound plays, the game ends and no rotation happens.
        CastelRaiderGameManager.Instance.canSwipe = false;

        switch (turnDirection)
        {
            case CustomTypes.TurnDirection.Right:
                if (localGameManager.castelRaiderPlayer.GetLastSwipe() != CustomTypes.SwipeDirection.Right)
                {
                    audSrcWallHit.Play();
                    CastelRaiderGameManager.EndGameEvent();
                    return;
                }

                break;
            case CustomTypes.TurnDirection.Left:
                if (localGameManager.castelRaiderPlayer.GetLastSwipe() != CustomTypes.SwipeDirection.Left)
                {
                    audSrcWallHit.Play();

                    CastelRaiderGameManager.EndGameEvent();
                    return;
                }

                break;
            default:
                break;
        }


        // The current speed is saved before dropping to 3 for the rotation; RotateObject restores
        // it when the rotation ends.
        SpeedBeforeTurn = speed;
        speed = 3f;


        switch (turnDirection)
        {
            case CustomTypes.TurnDirection.Right:
                // The axis is the track's local up in world space; right turns rotate by -90
                // degrees and left turns by +90, each over 0.2 seconds.
                Vector3 refAxisRight = transLocal.TransformDirection(Vector3.up);
                StartCoroutine(RotateObject(RotationPoint.position, refAxisRight, -90.0f, 0.2f));
                break;
            case CustomTypes.TurnDirection.Left:
                refAxisRight = transLocal.TransformDirection(Vector3.up);
                StartCoroutine(RotateObject(RotationPoint.position, refAxisRight, 90.0f, 0.2f));
                break;

            default:
                break;
        }
    }



    public void HitBarels()
    {
        // Only an upward last swipe gets past barrels; anything else plays the wall hit and ends
        // the game.
        if (localGameManager.castelRaiderPlayer.GetLastSwipe() != CustomTypes.SwipeDirection.Up)
        {
            audSrcWallHit.Play();
            CastelRaiderGameManager.EndGameEvent();
        }

    }

    #region Rotation Object

    /// <summary>
    /// Rotattion Delay For Block
    /// </summary>
    private IEnumerator RotateObject(Vector3 point, Vector3 axis, float rotateAmount, float rotateTime)
    {
        // Applies the rotation in pieces: each frame turns by rotateAmount times the growth of a
        // smoothstep curve from 0 to 1, so the pieces add up to the whole angle with ease in and
        // ease out. rate is 1 / rotateTime; with 0.2 seconds, step grows by 5 × deltaTime each
        // frame.
        float step = 0.0f;
        float rate = 1.0f / rotateTime;
        float smoothStep = 0.0f;
        float lastStep = 0.0f;
        while (step < 1.0)
        {
            step += Time.deltaTime * rate;
            smoothStep = Mathf.SmoothStep(0.0f, 1.0f, step);

            transLocal.RotateAround(point, axis, rotateAmount * (smoothStep - lastStep));
            lastStep = smoothStep;
            yield return null;
        }
        // Adds rotateAmount times whatever part of the curve is still left, so the applied pieces
        // total rotateAmount.
        if (step > 1.0)
        {
            transLocal.RotateAround(point, axis, rotateAmount * (1 - lastStep));
        }

        // Restores the pre-turn speed and resets the stored swipe to Idle, so the next turn needs
        // a fresh swipe.
        speed = SpeedBeforeTurn;

        localGameManager.castelRaiderPlayer.SetLastSwipe(CustomTypes.SwipeDirection.Idle);
    }

    #endregion


    #region Events

    public void TriggerMovement()
    {
        // Starts MovePlateform the same way the game-start event does and keeps its handle for the
        // stop paths.
        MoveCoroutine = StartCoroutine(MovePlateform());
    }

    private void CastelRaiderGameManager_OnGameStart()
    {
        MoveCoroutine = StartCoroutine(MovePlateform());
    }

    private void CastelRaiderGameManager_OnGameEnd()
    {
        // Stops the movement and pauses every registered enemy's animation.
        if (MoveCoroutine != null)
            StopCoroutine(MoveCoroutine);

        MoveCoroutine = null;

        for (int i = 0; i < lstEnemies.Count; i++)
        {
            lstEnemies[i].PauseEnemyAnimation(true);
        }
    }


    public void AddTriggersShow(GameObject bock)
    {
        // Collects the block's visibility triggers so RestartEnviroment can clear their wasCollide
        // flags.
        BlockVisibilityTrigger[] arrayOfTrigger = bock.GetComponentsInChildren<BlockVisibilityTrigger>();
        for (int i = 0; i < arrayOfTrigger.Length; i++)
        {
            lstBlockVisibility.Add(arrayOfTrigger[i]);
        }
    }

    private void AddTriggerTrun(GameObject block)
    {
        // Collects the block's turn triggers so RestartEnviroment can clear their wasTriggered
        // flags.
        TurnTrigger[] arrTurnTriggers = block.GetComponentsInChildren<TurnTrigger>();
        for (int i = 0; i < arrTurnTriggers.Length; i++)
        {
            lstTurnTriggers.Add(arrTurnTriggers[i]);
        }
    }



    private void CastelRaiderGameManager_OnLevelEnd()
    {
        StartCoroutine(StopLevelMovementByLevelEnd());
    }

    IEnumerator StopLevelMovementByLevelEnd()
    {
        // Eases speed toward 0 by lerping with factor 6 × deltaTime each frame and snaps it to 0
        // below 1% of the starting speed. At 60 frames per second each frame keeps 90% of the
        // speed, so this takes about 44 frames.
        float stopSpeed = speed * 0.01f;
        while (speed > 0)
        {
            speed = Mathf.Lerp(speed, 0, Time.deltaTime * 6);
            if (speed < stopSpeed)
            {
                speed = 0;
                break;
            }
            yield return null;
        }


    }

    private void CastelRaiderGameManager_OnGamePause(bool isPause)
    {
        // Holds or releases the platform, and passes the same flag to every enemy.
        if (isPause)
        {
            pausePlateform = true;
        }
        else
        {
            pausePlateform = false;
        }


        for (int i = 0; i < lstEnemies.Count; i++)
        {

            lstEnemies[i].PauseEnemyAnimation(isPause);


        }


    }

    public void RestartEnviroment()
    {
        // Puts the current track back to its starting state without rebuilding it: pose, indices
        // and flags are reset, only block 0 is shown, movement stops, trigger flags are cleared,
        // and coins and barrels come back. Speed is taken from SpeedBeforeTurn.
        transLocal.position = platformStartPos;
        transLocal.rotation = platformStartRot;
        activeIndex = 0;
        enemyindex = 0;
        isReachEnd = false;
        pausePlateform = false;
        for (int i = 0; i < lstTrackBlocks.Count; i++)
        {
            if (i < 1)
            {
                lstTrackBlocks[i].SetActive(true);
            }
            else
            {
                lstTrackBlocks[i].SetActive(false);
            }
        }

        if (MoveCoroutine != null)
            StopCoroutine(MoveCoroutine);
        MoveCoroutine = null;

        speed = SpeedBeforeTurn;



        for (int i = 0; i < lstBlockVisibility.Count; i++)
        {
            lstBlockVisibility[i].wasCollide = false;
        }

        for (int i = 0; i < lstTurnTriggers.Count; i++)
        {
            lstTurnTriggers[i].wasTriggered = false;
        }

        for (int i = 0; i < lstCoinsParents.Count; i++)
        {
            lstCoinsParents[i].ReActivateCoins();
        }

        //Activate All Barels
        for (int i = 0; i < lstBarelsBlock.Count; i++)
        {
            lstBarelsBlock[i].ResetTriggers();
        }


        // Enemies from index 1 on are restarted; entry 0 is left as it is.
        for (int i = 1; i < lstEnemies.Count; i++)
        {
            lstEnemies[i].CastelRaiderGameManager_OnGameRestart();
        }
        Debug.Log("<b>Resetting Enviroment</b>");
    }

    /// <summary>
    /// Both cached in Start.
    /// </summary>
    Transform transLocal;
    CastelRaiderGameManager localGameManager;

    void CastelRaiderGameManager_OnLevelRegenerate()
    {
        Debug.Log("<color=#aa0012> Level Regenerated </color>");
        // Order matters here. isReused flags on the finished track are cleared before those blocks
        // become the pool. RestartEnviroment resets pose and triggers while lstTrackBlocks still
        // lists them. CopyPlatformBlock then moves them into the pool. The coroutine builds the
        // new track before its first yield, so ChangeMaterialByLevelIndex already recolors the new
        // blocks. trackLength is kept, so blocks are added until the running total reaches the
        // next level's length.
        blockCounter = 1;
        PotionCounter = 0;
        // Example: after the first level, levelIndex goes from 0 to 1 (length 50); from the third
        // level on it stays at 2.
        levelIndex = Mathf.Clamp(levelIndex + 1, 0, lstTrackLvlLength.Count - 1);
        nextInstPos = originalNextInstPos;
        currentDirection = CustomTypes.Direction.North;

        RestartPlatformBlockReuse();
        RestartEnviroment();
        // Each new level runs one unit per second faster, and SpeedBeforeTurn follows so the
        // post-turn and restart speeds match.
        speed += 1;
        SpeedBeforeTurn = speed;
        CopyPlatformBlock();
        StartCoroutine(GenerateRandomPlateform(true));
        ChangeMaterialByLevelIndex();
    }

    private void CopyPlatformBlock()
    {
        // Hides the last block, the end block, and hands every block to the pool, leaving
        // lstTrackBlocks empty for the next generation.
        lstTrackblocksTemp.Clear();
        lstTrackBlocks[lstTrackBlocks.Count - 1].SetActive(false);
        for (int i = 0; i < lstTrackBlocks.Count; i++)
        {
            lstTrackblocksTemp.Add(lstTrackBlocks[i]);
        }
        lstTrackBlocks.Clear();
    }

    private void RestartPlatformBlockReuse()
    {
        // Clears isReused on the blocks about to become the pool, so each can be taken once by the
        // next level's Reuse scans.
        for (int i = 0; i < lstTrackBlocks.Count; i++)
        {
            lstTrackBlocks[i].GetComponent<CastleRaiderEnviromentItem>().isReused = false;
        }
    }
    public void RestartByReturnHome()
    {

        // Full teardown back to no track: movement stops, the pose returns to OriginalPos,
        // children are destroyed, and the lists and counters go back to their starting values, so
        // the next ShowEnviromentElements call generates level 0 from scratch.
        Debug.Log("<color=#0aaa34> Returning Home In Cerator </color>");
        if (MoveCoroutine != null)
            StopCoroutine(MoveCoroutine);
        MoveCoroutine = null;

        transLocal.position = OriginalPos;
        transLocal.rotation = platformStartRot;
        currentDirection = CustomTypes.Direction.North;

        // GetComponentsInChildren lists this object's own Transform first; the loop leaves the
        // first two entries and destroys the rest, and Unity carries out Destroy at the end of the
        // frame.
        Transform[] arrTf = gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 2; i < arrTf.Length; i++)
        {
            if (arrTf[i] != null || arrTf[i].gameObject != null)
                Destroy(arrTf[i].gameObject);
        }


        //ClearingVaraibles

        activeIndex = 0;
        levelIndex = 0;
        ObjCounter = 0;
        trackLength = 0;
        enemyindex = 0;
        blockCounter = 0;
        isReachEnd = false;
        lstTrackBlocks.Clear();
        tempObj = null;
        tempItem = null;
        lstTurnTriggers.Clear();
        lstBlockVisibility.Clear();
        lstEnemies.Clear();
        lstGeneratedStars.Clear();
        lstCastleRaiderEnvItems.Clear();
        lstCoinsParents.Clear();
        lstBarelsBlock.Clear();
        isSowrdCreted = false;
        pausePlateform = false;
        speed = originalSpeed;
        SpeedBeforeTurn = originalSpeed;

    }

    public void TriggerWin()
    {
    }

    public void RestartEnviromentByWin()
    {
        // Performs the same teardown as RestartByReturnHome, then asks DetectorManager to start
        // the game sequence again.
        if (MoveCoroutine != null)
            StopCoroutine(MoveCoroutine);
        MoveCoroutine = null;

        transLocal.position = OriginalPos;
        transLocal.rotation = platformStartRot;
        currentDirection = CustomTypes.Direction.North;

        Transform[] arrTf = gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 2; i < arrTf.Length; i++)
        {
            if (arrTf[i] != null || arrTf[i].gameObject != null)
                Destroy(arrTf[i].gameObject);
        }


        //ClearingVaraibles

        activeIndex = 0;
        levelIndex = 0;
        ObjCounter = 0;
        trackLength = 0;
        enemyindex = 0;
        blockCounter = 0;
        isReachEnd = false;
        lstTrackBlocks.Clear();
        tempObj = null;
        tempItem = null;
        lstTurnTriggers.Clear();
        lstBlockVisibility.Clear();
        lstEnemies.Clear();
        lstGeneratedStars.Clear();
        lstCastleRaiderEnvItems.Clear();
        lstCoinsParents.Clear();
        lstBarelsBlock.Clear();
        isSowrdCreted = false;
        pausePlateform = false;
        speed = originalSpeed;
        SpeedBeforeTurn = originalSpeed;

        DetectorManager.Instance.StartGameSequence();

    }

    public void ChangeMaterialByLevelIndex()
    {

        // Any levelIndex other than 1 or 2 keeps matLevel1.
        Material tempMat = matLevel1;
        switch (levelIndex)
        {
            case 0:
                tempMat = matLevel1;
                break;
            case 1:
                tempMat = matLevel2;
                break;
            case 2:
                tempMat = matLevel3;
                break;
        }

        for (int i = 0; i < lstTrackBlocks.Count; i++)
        {
            // Includes inactive children, so hidden blocks and props are recolored as well.
            Renderer[] lstRenders = lstTrackBlocks[i].gameObject.GetComponentsInChildren<Renderer>(true);

            for (int j = 0; j < lstRenders.Length; j++)
            {


                //Skip Props And Effects
             if(lstRenders[j].gameObject.name.Contains("Coin") || lstRenders[j].gameObject.name.Contains("Barrel")
                    ||lstRenders[j].gameObject.name.Contains("Fire")
                    || lstRenders[j].gameObject.name.Contains("Shiny") || lstRenders[j].gameObject.name.Contains("Wand")
                    || lstRenders[j].gameObject.name.Contains("CFX") || lstRenders[j].gameObject.name.Contains("WAV")
                    || lstRenders[j].gameObject.name.Contains("Chest") || lstRenders[j].gameObject.name.Contains("Sword")
                    || lstRenders[j].gameObject.name.Contains("Potion") || lstRenders[j].gameObject.name.Contains("Toon")
                    
                    || lstRenders[j].gameObject.name.Contains("Out")
                    || lstRenders[j].gameObject.name.Contains("Glow") || lstRenders[j].gameObject.name.Contains("Mist"))
                {
                    // The name test is a case-sensitive substring match, so clones with a suffix,
                    // such as those from RenameObject, still match.
                    continue;
                }
                lstRenders[j].sharedMaterial = tempMat;
            }
        }
    }

    #endregion

    #region Probabilty Percentage Rules

    /// <summary>
    /// Straight-block coin weights: index 0 is the coin chance, 40% on level 0 and 20% after that.
    /// </summary>
    float[] arrProp1 = { 0.4f, 0.6f };
    float[] arrProp2 = { 0.2f, 0.8f };



    /// <summary>
    /// Random Index By Probabilities
    /// </summary>
    private float GetRandomByProb(float[] probs)
    {
        // Same roulette-wheel draw as SelectNextBlockByProb. Example with {0.4, 0.6}: Random.value
        // 0.3 stays under 0.4 and gives 0; 0.7 leaves 0.3 after subtracting 0.4, which is under
        // 0.6, so it gives 1.
        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }


        float randomPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        return probs.Length - 1;
    }
    #endregion





}
