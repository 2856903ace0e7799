/*
 * Drives the level flow of the island mini-game: it finds scene objects once, slides the island to
 * an anchor for each level, shows a chef with that level's text, and then starts the level with
 * its enemy and collectable counts. PreStart is the entry point. Its first call runs
 * InitializeReferences as a coroutine, which fills every cached reference and ends in
 * TransformToNextLevel; later calls go straight to TransformToNextLevel. The static
 * CurrentGameState is the shared state that pause, resume and chef-hiding code check before they
 * act. Animators registered in AllAnimations are frozen and restored together by setting their
 * speed to 0 or 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using randDemoConstrants;
using UnityEngine.SceneManagement;
using CustomTypes;

public class GameManager : MonoBehaviour, IGameManager
{
    /// <summary>
    /// States the static CurrentGameState takes; the code sets MainMenu, Transforming,
    /// Instructions, ChefGiveGem, TautorialImage, InGame, PauseMenu and WinMenu.
    /// </summary>
    public enum GameState
    {
        MainMenu,
        Instructions,
        InGame,
        EndMenu,
        TautorialImage,
        GameOver,
        ChefGiveGem,
        Transforming,
        SettingsMenu,
        WinMenu,
        PauseMenu
    }

    /// <summary>
    /// Static, so other scripts can read and set the state without a reference to this instance;
    /// Start resets it to MainMenu.
    /// </summary>
    public static GameManager.GameState CurrentGameState;

    public Transform MyticalIslandMainParent;

    //Items
    public GameObject Gardner;
    public GameObject Forester;
    public GameObject Bear;
    public GameObject Crocodile;
    public GameObject Chef;
    private GameObject ChefGem;
    public GameObject ChefText;
    public GameObject TutorialImage;

    private GameObject PlayerNet;

    public Transform IslandTrans;
    private Transform PlayerTrans;
    /// <summary>
    /// Start sizes this to four slots and InitializeReferences fills it; the index is LevelNum
    /// minus one.
    /// </summary>
    private Transform[] IslandTargetTransformForLevels;//the islands moving postions for each level

    public Transform EndMenu;

    private Animator ChefAnimnator;

    private Button Btn_Skip;

    public CollectablesManager CollectablesManagerScript; 
    private GameUIScript UIScript;
    private PlayerMovement PlayerMoveScript;
    private PlayerActions PlayerActionsScript;
    /// <summary>
    /// Public, but Start replaces it with an empty four-slot array, so inspector values are not
    /// kept; InitializeReferences fills it from the Collectables children.
    /// </summary>
    public Transform[] Levels_CenterTrans;//the player moving postion for each level after the island moved

    /// <summary>
    /// True only between PauseGame and ResumeGame; both methods check it, so repeated calls do
    /// nothing.
    /// </summary>
    public bool IsGamePaused;

    /// <summary>
    /// Current level, 1 to 4. It indexes HelthIcon and the level arrays as LevelNum minus one and
    /// picks the Text_ child by number. Values outside 1 to 4 match no switch case.
    /// </summary>
    public int LevelNum = 1;

    public Texture2D texGard, texForester;

  
    public  Vector3 ChefIntendedPosition_Android;
    public Vector3 ChefIntendedPosition_IOS;
    /// <summary>
    /// Start copies the Android value here; ShowChef slides the chef to this local position under
    /// the main camera.
    /// </summary>
    private Vector3 ChefIntendedPosition;
    public AudioClip ChiefLeaveAudio, ChefTalkAudio;
    public Sprite[] HelthIcon;
    /// <summary>
    /// Set at the end of InitializeReferences; PreStart uses it so the lookup runs only once.
    /// </summary>
    bool StartedFirstTime;

    /// <summary>
    /// Objects whose Animator speed is toggled together on pause and resume; destroyed entries are
    /// pruned as the loops reach them.
    /// </summary>
    public List<GameObject> AllAnimations;
    /// <summary>
    /// Score at the moment the last level started; Replay restores it, so a retry drops points
    /// earned during the failed attempt.
    /// </summary>
    public static int ReplayScore = 0;


    /// <summary>
    /// Explicit interface entry; callers holding an IGameManager reach PreStart through it.
    /// </summary>
    void IGameManager.StartGame()
    {
        PreStart();
    }
    void Start()
    {

        CurrentGameState = GameManager.GameState.MainMenu;
        AllAnimations = new List<GameObject>();
        this.IslandTargetTransformForLevels = new Transform[4];
        this.Levels_CenterTrans = new Transform[4];
        ChefIntendedPosition = ChefIntendedPosition_Android;
    }
    public void AddAnimationToList(GameObject anim)
    {
        AllAnimations.Add(anim);
    }
    public void RemoveAnimationFromList(GameObject anim)
    {
        AllAnimations.Remove(anim);
    }
    public void StopAllAnimations()
    {
        Debug.Log("StopAllAnimations");
        // Walks by index so null entries can be removed in place; the i-- after a removal keeps
        // the next element from being skipped. Example: with [A, null, B], removing index 1 shifts
        // B to index 1, and i-- makes the loop visit index 1 again.
        for (int i = 0; i < AllAnimations.Count; i++)
        {
            // Unity's overloaded equality treats destroyed objects as null, so objects destroyed
            // since they were registered are also removed here.
            if (AllAnimations[i] != null)
            {
                if (AllAnimations[i].gameObject.activeSelf)
                {
                    // Only active objects that have an Animator are frozen; inactive ones keep
                    // whatever speed they had.
                    if (AllAnimations[i].gameObject.GetComponent<Animator>())
                        AllAnimations[i].GetComponent<Animator>().speed = 0;
                    else
                        if (AllAnimations[i].gameObject.GetComponent<Animation>())
                    {
                    }
                }
            }
            else
            {
                AllAnimations.Remove(AllAnimations[i]);
                i--;
            }
        }
    }
    public void RestoreAllAnimations()
    {
        Debug.Log("RestoreAllAnimations");
        // Same pruning as StopAllAnimations, but it sets speed back to 1, so any Animator that ran
        // at another speed ends at normal speed.
        for (int i = 0; i < AllAnimations.Count; i++)
        {
            if (AllAnimations[i] != null)
            {
                if (AllAnimations[i].gameObject.activeSelf)
                {
                    if (AllAnimations[i].gameObject.GetComponent<Animator>())
                        AllAnimations[i].GetComponent<Animator>().speed = 1;
                    else
                        if (AllAnimations[i].gameObject.GetComponent<Animation>())
                    {
                    }
                }
            }
            else
            {
                AllAnimations.Remove(AllAnimations[i]);
                i--;
            }
        }

    }

    /// <summary>
    /// Each Find uses an exact name or path. If an object in the hierarchy is renamed, Find returns
    /// null and the following .gameObject or .transform access throws, which stops the coroutine
    /// before StartedFirstTime is set.
    /// </summary>
    public IEnumerator InitializeReferences()
    {

        MyticalIslandMainParent = GameObject.Find("MysticalIslandEnviromentCreator").transform;
        // The one-second wait sits between finding the creator object and looking up its clone
        // child, so the clone has that second to appear before the lookup.
        yield return new WaitForSeconds(1);
        IslandTrans = MyticalIslandMainParent.transform.Find("MysticalIslandEnvirorment(Clone)");
        Debug.Log("name=    " + IslandTrans.gameObject.name);
        Gardner = IslandTrans.Find("Gardner").gameObject;
        Forester = IslandTrans.Find("Forestor").gameObject;
        Bear = IslandTrans.Find("bear").gameObject;
        Crocodile = IslandTrans.Find("Crocodile").gameObject;
        UIScript = IslandTrans.Find("Collectables").gameObject.GetComponent<GameUIScript>();
        CollectablesManagerScript = IslandTrans.Find("Collectables").gameObject.GetComponent<CollectablesManager>();
        Chef = IslandTrans.Find("Chef").gameObject;
        ChefAnimnator = Chef.GetComponent<Animator>();
        ChefText = Chef.transform.Find("ChefTextCanvas/ChefText").gameObject;
        // Gem held in the chef's right hand; ChangeChefTextBallon shows it only for the give-gem
        // balloon.
        ChefGem = Chef.transform.Find("Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Gem").gameObject;
        PlayerTrans = IslandTrans.Find("MysticalIslandPlayer").transform;
        PlayerNet = PlayerTrans.Find("Character/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/RightHandThumb1/RightHandThumb2/NET").gameObject;
        PlayerMoveScript = PlayerTrans.gameObject.GetComponent<PlayerMovement>();
        PlayerActionsScript = PlayerTrans.gameObject.GetComponent<PlayerActions>();
        // Island anchors per level; TransformToNextLevel tweens the island to the anchor for
        // LevelNum.
        this.IslandTargetTransformForLevels[0] = IslandTrans.Find("Level1Trans").transform;
        this.IslandTargetTransformForLevels[1] = IslandTrans.Find("Level2Trans").transform;
        this.IslandTargetTransformForLevels[2] = IslandTrans.Find("Level3Trans").transform;
        this.IslandTargetTransformForLevels[3] = IslandTrans.Find("Level4Trans").transform;
        // Player spawn points, read by PositionPlayer after the island move and at level start.
        Levels_CenterTrans[0] = IslandTrans.Find("Collectables/CenterIslandTrans_L1");
        Levels_CenterTrans[1] = IslandTrans.Find("Collectables/CenterIslandTrans_L2");
        Levels_CenterTrans[2] = IslandTrans.Find("Collectables/CenterIslandTrans_L3");
        Levels_CenterTrans[3] = IslandTrans.Find("Collectables/CenterIslandTrans_L4");
        this.Btn_Skip  = ChefText.transform.Find("Talk/Btn_Skip").gameObject.GetComponent<Button>();
        // Skip on the chef's talk balloon leads to StartGamePlay, which either shows the tutorial
        // or starts the level.
        Btn_Skip.onClick.AddListener((() =>
        {
            StartGamePlay();
        }));
        // Registers the player character, the Gardner and Forester avatars, the bear and the
        // crocodile so that pausing freezes them.
        this.AddAnimationToList(PlayerTrans.Find("Character").gameObject);
        this.AddAnimationToList(Gardner.transform.Find("GardAvatar").gameObject);
        this.AddAnimationToList(Forester.transform.Find("GardAvatar").gameObject);

        this.AddAnimationToList(Bear.gameObject);
        this.AddAnimationToList(Crocodile.gameObject);

        // The chef is shown with the instruction text before the first island move;
        // TransformToNextLevel then sets the state to Transforming.
        this.ShowChef(false, false);
        this.TransformToNextLevel();
        this.StartedFirstTime = true;
    }

    /// <summary>
    /// Restarts the current level. It restores the score saved by the last StartLevel, re-enables
    /// the pause button, sounds and loop music, and clears the player's state and the gems. It then
    /// rebuilds the level through StartLevel.
    /// </summary>
    public void Replay()
    {
         UIScript.SetScore(ReplayScore);
         DetectorManager.Instance.localUIController.EnablePauseButton();
        SoundManager.Instance.RestoreSounds();
        GeneralAudioManager.Instance.RestoreGameLoop(1.1f);
        
        PlayerActionsScript.RemoveDizzy();
       
        PlayerActionsScript.Reset();
        PlayerMoveScript.StopPlayer();
        UIScript.ClearGems();
        this.StartLevel();
    }

    public void PreStart()
    {


        
        // Sounds and loop music are restored only when their mute flags are off.
        if (!GeneralAudioManager.Instance.IsSFXMuted)
            SoundManager.Instance.RestoreSounds();
        if (!GeneralAudioManager.Instance.IsMusicMuted)
            GeneralAudioManager.Instance.RestoreGameLoop(1.1f);

        Debug.Log("PreStart: StartedFirstTime is " + this.StartedFirstTime);
        // The first call builds the references and ends in TransformToNextLevel itself; later
        // calls skip the lookup.
        if (StartedFirstTime)
        {
            TransformToNextLevel();
        }
        else
        {
            this.StartCoroutine(InitializeReferences());
        }
    }

    public void TransformToNextLevel()
    {
        // The chef is shown here only while the detector reports its target as found.
        if (DetectorManager.Instance.isTargetDetected)
            this.ShowChef(false, false);
        CurrentGameState = GameManager.GameState.Transforming;
        Debug.Log("<color=#aa0000> CHANGE GAMESTATE: </color> " + CurrentGameState);
        GeneralAudioManager.Instance.StopGameLoop(0.9f);
        // Level 1 gets no transition sound.
        if (LevelNum != 1)
            GeneralAudioManager.Instance.PlayLevelTransitionSound(LevelNum);
        // Each case tweens the island to its anchor's localPosition over one second and calls
        // PositionPlayer when the tween finishes; a LevelNum outside 1 to 4 starts no tween.
        switch (LevelNum)
        {
            case 1:
                IslandTrans.DOMove(this.IslandTargetTransformForLevels[0].localPosition, 1).OnComplete(this.PositionPlayer);
                break;
            case 2:
                IslandTrans.DOMove(this.IslandTargetTransformForLevels[1].localPosition, 1).OnComplete(this.PositionPlayer);
                break;
            case 3:
                IslandTrans.DOMove(this.IslandTargetTransformForLevels[2].localPosition, 1).OnComplete(this.PositionPlayer);
                break;
            case 4:
                IslandTrans.DOMove(this.IslandTargetTransformForLevels[3].localPosition, 1).OnComplete(this.PositionPlayer);
                break;
        }
        // Runs right away, not after the tween, so the previous level's characters and tagged
        // objects vanish while the island is still moving.
        this.DeleteCurrentLevel();
    }



    void EndLevelTransformState()
    {

    }

    public void ShowIsland()
    {
    }

    /// <summary>
    /// Freezes registered animations, sets the level's health icon, parents the chef to the main
    /// camera and brings it in with the matching balloon. When IsFromDetect is true the chef is
    /// placed at once. Otherwise the state becomes ChefGiveGem or Instructions and the chef slides
    /// in.
    /// </summary>
    public void ShowChef(bool IsFromDetect, bool IsGiveGem)
    {
        this.StopAllAnimations();
        // LevelNum 1 to 4 maps to HelthIcon index 0 to 3, so the array needs at least LevelNum
        // entries.
        DetectorManager.Instance.ChangeUIElementByType(UIElementType.HealthIcon, HelthIcon[LevelNum-1]);
        Debug.Log("<color=#aa0000> CHANGE GAMESTATE: </color> " + CurrentGameState);
        this.Chef.SetActive(true);
        // Parenting to the camera makes ChefIntendedPosition an offset from the camera, so the
        // chef stays in view as the camera moves.
        this.Chef.transform.SetParent(Camera.main.transform);
        this.Chef.transform.localScale = Vector3.one;
        DetectorManager.Instance.localUIController.DisablePauseButton();
        if (!IsFromDetect)
        {
            if (IsGiveGem)
                CurrentGameState = GameManager.GameState.ChefGiveGem;
            else
                CurrentGameState = GameManager.GameState.Instructions;
            
            // Within 0.1 on every axis, the chef counts as already in place and tweens from where
            // it is; otherwise it is first dropped 3 units below the target. Example: with a
            // target y of 0.5 and the chef at y 2, it is placed at y -2.5 and then rises over 1.2
            // seconds.
            if (Chef.transform.localPosition.y < ChefIntendedPosition.y + 0.1f && Chef.transform.localPosition.y > ChefIntendedPosition.y - 0.1f &&
                Chef.transform.localPosition.z < ChefIntendedPosition.z + 0.1f && Chef.transform.localPosition.z > ChefIntendedPosition.z - 0.1f &&
                Chef.transform.localPosition.x < ChefIntendedPosition.x + 0.1f && Chef.transform.localPosition.x > ChefIntendedPosition.x - 0.1f)
            {
                 
            }
            else
            {
                Chef.transform.localPosition = new Vector3(ChefIntendedPosition.x, ChefIntendedPosition.y - 3, ChefIntendedPosition.z);

            }
            // SetUpdate(true) runs the tween on unscaled time, so it still plays when
            // Time.timeScale is 0. The balloon appears only when the slide ends.
            Chef.transform.DOLocalMove(ChefIntendedPosition, 1.2f).SetUpdate(true).OnComplete(() =>
                {
                    ChefText.SetActive(true);
                    if(!IsGiveGem)
                    this.ChangeChefText();
                    this.ChangeChefTextBallon(IsGiveGem);
                });
        }
        else
        {
            this.Chef.transform.localPosition = ChefIntendedPosition;
            ChefText.SetActive(true);
            if (!IsGiveGem)
                this.ChangeChefText();
            this.ChangeChefTextBallon(IsGiveGem);

        }
        // Applied on both paths after positioning, so the chef ends with this fixed rotation
        // relative to the camera.
        Vector3 euleranglesTargetBasedChef = new Vector3(355, 160, 0);
        Chef.transform.localRotation = Quaternion.Euler(euleranglesTargetBasedChef);
    }


    /// <summary>
    /// Hides all four level texts and then shows the one named after LevelNum, so only one is
    /// active at a time. A LevelNum with no matching Text_ child makes Find return null and throws.
    /// </summary>
    void ChangeChefText()
    {
        ChefText.transform.Find("Talk/Image/Text_1").gameObject.SetActive(false);
        ChefText.transform.Find("Talk/Image/Text_2").gameObject.SetActive(false);
        ChefText.transform.Find("Talk/Image/Text_3").gameObject.SetActive(false);
        ChefText.transform.Find("Talk/Image/Text_4").gameObject.SetActive(false);
        ChefText.transform.Find("Talk/Image/Text_" + LevelNum).gameObject.SetActive(true);
        
    }
    void ChangeChefAnimaiotn()
    {
        ChefAnimnator.SetBool("IsGiveGem", true);
    }

    /// <summary>
    /// Give-gem mode swaps the talk balloon for the gem balloon, shows the gem in the chef's hand
    /// and sets the chef Animator's IsGiveGem flag. Talk mode plays the chef voice and a loop, and
    /// clears both the gem and the flag.
    /// </summary>
    void ChangeChefTextBallon(bool IsGiveGem)
    {
        if (IsGiveGem)
        {
          
            ChefText.transform.Find("Talk").gameObject.SetActive(false);
            ChefText.transform.Find("GiveGem").gameObject.SetActive(true);
            ChefGem.SetActive(true);
            this.ChangeChefAnimaiotn();
            // When NumOfGemsEaten is exactly 3, AllGemsText shows and the balloon's skip button is
            // hidden; any other count shows GemText and the button.
            if (GameUIScript.NumOfGemsEaten == 3)
            {
                ChefText.transform.Find("GiveGem/Image/AllGemsText").gameObject.SetActive(true);
                ChefText.transform.Find("GiveGem/Image/GemText").gameObject.SetActive(false);
                ChefText.transform.Find("GiveGem/Btn_Skip").gameObject.SetActive(false);
            }
            else
            {
                ChefText.transform.Find("GiveGem/Image/AllGemsText").gameObject.SetActive(false);
                ChefText.transform.Find("GiveGem/Image/GemText").gameObject.SetActive(true);
                ChefText.transform.Find("GiveGem/Btn_Skip").gameObject.SetActive(true);
            }

        }
        else
        {
            SoundManager.Instance.PlaySound(ChefTalkAudio, AudSrcType.IslandChatSrc, 0.9f);
            // Level 4 plays Loop0_4 on the CrocChatSrc source; levels 1 to 3 play Loop0.
            SoundManager.Instance.PlaySound(LevelNum != 4 ? SoundManager.Instance.Loop0 : SoundManager.Instance.Loop0_4, AudSrcType.CrocChatSrc, 0.9f);
            ChefText.transform.Find("Talk").gameObject.SetActive(true);
            ChefText.transform.Find("GiveGem").gameObject.SetActive(false);
            ChefGem.SetActive(false);
            ChefAnimnator.SetBool("IsGiveGem", false);
        }
    }
    /// <summary>
    /// Shrinks the balloon over 0.3 seconds, then restores animations, plays the leave sound and
    /// slides the chef to a fixed local position below the camera over 0.8 seconds. Both tweens
    /// ignore timeScale.
    /// </summary>
    public void HideChef()
    {
        SoundManager.Instance.FadeOutAudSrc(AudSrcType.IslandChatSrc);
        ChefText.transform.DOScale(0, 0.3f).SetUpdate(true).OnComplete(
            () =>
            {
               
                    ChefText.SetActive(false);
                
                this.RestoreAllAnimations();
                SoundManager.Instance.PlaySound(ChiefLeaveAudio, AudSrcType.AudSrc, 0.8f);
                Chef.transform.DOLocalMove(new Vector3(-0.41f, -3.58f, 1.751f), 0.8f).SetUpdate(true).OnComplete(()
                    => { 
                        // The state is read when the slide ends, not when HideChef is called, so a
                        // state change during the 1.1 seconds decides the outcome. The chef stays
                        // active in Instructions state and is deactivated in every other state.
                        if(CurrentGameState == GameState.InGame)
                        {
                            DetectorManager.Instance.localUIController.EnablePauseButton();
                        }
                        if (CurrentGameState != GameManager.GameState.Instructions)
                         {
                           Chef.SetActive(false);
                       }
                    });
            }
            );
    }

    void StartGamePlay()
    {
        GeneralAudioManager.Instance.PlayUIButtonSound();
        // On level 1, any stored IsFirstTime value other than 10 counts as a first run. The
        // tutorial plays and the key is set to 10, so it plays only once; later levels or runs
        // start the level directly.
        if (PlayerPrefs.GetInt("IsFirstTime") != 10 && LevelNum == 1)
        {
            StartCoroutine(ShowTutorial());

            PlayerPrefs.SetInt("IsFirstTime", 10);
        }
        else
        {
          
            StartLevel();
        }
    }
    /// <summary>
    /// Sets the tutorial state, hides the chef and waits for the detector's tutorial coroutine to
    /// finish before starting the level.
    /// </summary>
    public IEnumerator ShowTutorial()
    {

        CurrentGameState = GameManager.GameState.TautorialImage;
        Debug.Log("<color=#aa0000> CHANGE GAMESTATE:  </color>" + CurrentGameState);
        this.HideChef();

        yield return StartCoroutine(DetectorManager.Instance.WaitForTutorial());
        StartLevel();
    }
    /// <summary>
    /// Builds the current level. The score is saved to ReplayScore first so that Replay can return
    /// to it. DeleteCurrentLevel must run before the CreateLevel methods, because it deactivates
    /// all four characters and destroys tagged objects.
    /// </summary>
    public void StartLevel()
    {
        ReplayScore = UIScript.GetScore();
        RestoreAllAnimations();
        GeneralAudioManager.Instance.PlayGameLoop(LevelNum);
        UIScript.ResetPositionForEnemy();
        UIScript.ClearButterFliesNum();
        CollectablesManagerScript.SetTransformPosition();
        CollectablesManagerScript.CancellAllInvokes();
        PlayerActionsScript.RemoveDizzy();
        CurrentGameState = GameManager.GameState.InGame;
        Debug.Log("<color=#aa0000> CHANGE GAMESTATE:  </color>" + CurrentGameState);
       
        this.DeleteCurrentLevel();

        this.HideChef();
        this.PositionPlayer();
        // Character and counts for each level: level 1 has 5 collectables and 1 enemy collectable,
        // level 2 has 5 and 4, level 3 has 4 and 2, and level 4 has 4 and 5.
        switch (LevelNum)
        {
            case 1:
                this.CreateLevel_1_Objects();
                CollectablesManagerScript.TotalCollectableCount = 5;
                CollectablesManagerScript.TotalEnemyCollectableCount = 1;
                break;
            case 2:
                this.CreateLevel_2_Objects();
                CollectablesManagerScript.TotalCollectableCount = 5;
                CollectablesManagerScript.TotalEnemyCollectableCount = 4;
                break;
            case 3:
                this.CreateLevel_3_Objects();
                CollectablesManagerScript.TotalCollectableCount = 4;
                CollectablesManagerScript.TotalEnemyCollectableCount = 2;
                break;
            case 4:
                this.CreateLevel_4_Objects();
                CollectablesManagerScript.TotalCollectableCount = 4;
                CollectablesManagerScript.TotalEnemyCollectableCount = 5;
                break;
        }

        // Acts only if the game was paused; it then re-enables the pause button and animations and
        // sets timeScale to 1.
        ResumeGame();
    }
    void zeft()
    {
    }
    void zeft2()
    {
    }
    void EndAni()
    {
    }
    public void ShowEndMenu()
    {
        EndMenu.gameObject.SetActive(true);
    }

    public void HideEndMenu()
    {
        EndMenu.gameObject.SetActive(false);
    }
    /// <summary>
    /// Acts only when the game is not already paused and the state is InGame: it stops the loop
    /// music, mutes sounds and freezes animations. It leaves CurrentGameState and Time.timeScale
    /// unchanged.
    /// </summary>
    public void PauseGame()
    {
        if (IsGamePaused == false && CurrentGameState == GameState.InGame)
        {
            GeneralAudioManager.Instance.StopGameLoop( 1.1f);
            SoundManager.Instance.MuteSounds();
            StopAllAnimations();
            IsGamePaused = true;
        }
    }
    public void ResumeGame()
    {
        if (IsGamePaused == true)
        {
            DetectorManager.Instance.localUIController.EnablePauseButton();
            RestoreAllAnimations();
            Time.timeScale = 1;
            IsGamePaused = false;
        }
    }

    /// <summary>
    /// Deactivates all four characters and destroys every direct child tagged ForCertainStage under
    /// the collectables and the island parent, then clears the collectable counters.
    /// </summary>
    void DeleteCurrentLevel()
    {
        this.PlayerActionsScript.RemoveDizzy();
        Gardner.gameObject.SetActive(false);
        Forester.gameObject.SetActive(false);
        Bear.gameObject.SetActive(false);
        Crocodile.gameObject.SetActive(false);
        // Unity's Destroy takes effect at the end of the frame, so removing children here does not
        // disturb the enumeration.
        foreach (Transform item in CollectablesManagerScript.transform)
        {
            if (item.gameObject.tag == "ForCertainStage")
            {
                Destroy(item.gameObject);
            }
        }
        foreach (Transform item in MyticalIslandMainParent)
        {
            if (item.gameObject.tag == "ForCertainStage")
            {
                Destroy(item.gameObject);
            }
        }
        CollectablesManagerScript.ClearCounters();
    }

    /// <summary>
    /// Levels 1 and 4 give the player the net; levels 2 and 3 hide it. Reading .material gives each
    /// renderer its own material instance before texGard is set on it.
    /// </summary>
    void CreateLevel_1_Objects()
    {
        this.PlayerNet.SetActive(true);
        Gardner.gameObject.SetActive(true);
        foreach (Transform child in Gardner.transform.Find("GardAvatar/Character/Mesh_GRP") )
        {
          child.GetComponent<SkinnedMeshRenderer>().material.mainTexture = this.texGard;
        }
    }

    /// <summary>
    /// The Forester uses the same GardAvatar hierarchy, textured with texForester.
    /// </summary>
    void CreateLevel_2_Objects()
    {
        this.PlayerNet.SetActive(false);

        Forester.gameObject.SetActive(true);
        foreach (Transform child in Forester.transform.Find("GardAvatar/Character/Mesh_GRP"))
        {
            child.GetComponent<SkinnedMeshRenderer>().material.mainTexture = this.texForester;
        }
    }

    /// <summary>
    /// Moves the player to the spawn point for LevelNum and stops its movement; it is also the
    /// OnComplete callback of the island tween.
    /// </summary>
    void PositionPlayer()
    {
        switch (LevelNum)
        {
            case 1:
                PlayerTrans.position = Levels_CenterTrans[0].position;
                break;
            case 2:
                PlayerTrans.position = Levels_CenterTrans[1].position;
                break;
            case 3:
                PlayerTrans.position = Levels_CenterTrans[2].position;
                break;
            case 4:
                PlayerTrans.position = Levels_CenterTrans[3].position;
                break;
        }
        this.PlayerMoveScript.StopPlayer();
    }
    void CreateLevel_3_Objects()
    {
        this.PlayerNet.SetActive(false);

        Bear.gameObject.SetActive(true);
    }

    void CreateLevel_4_Objects()
    {
        this.PlayerNet.SetActive(true);

        Crocodile.gameObject.SetActive(true);
    }
    public void EndGame()
    {
        Debug.Log("EndGameEndGameEndGameEndGameEndGameEndGameEndGameEndGameEndGameEndGame");
    }

    public void RestartLevel()
    {
        Replay();
    }
    
    /// <summary>
    /// Resets the level's enemy to its start, stops the player, and then Replay rebuilds the level.
    /// Levels 1 to 3 use GardnerController and level 4 uses CrocodileController.
    /// </summary>
    public void RestartLevelByGameOver()
    {
        switch (LevelNum)
        {
            case 1:
                this.Gardner.GetComponent<GardnerController>().ResetPosition();
                break;
            case 2:
                this.Forester.GetComponent<GardnerController>().ResetPosition();
                break;
            case 3:
                this.Bear.GetComponent<GardnerController>().ResetPosition();
                break;
            case 4:
                this.Crocodile.GetComponent<CrocodileController>().ResetPosition();
                break;
        }
        this.PlayerMoveScript.StopPlayer();
   
        Replay();
        UIScript.ClearGems();
        UIScript.ClearButterFliesNum();
    }
    /// <summary>
    /// Pauses on target loss except at the main menu; PauseGame still requires the InGame state.
    /// </summary>
    public void PauseGameByTargetLoose()
    {
        if (CurrentGameState != GameManager.GameState.MainMenu)
            this.PauseGame();
    }


    /// <summary>
    /// Pause menu toggle. True moves InGame to PauseMenu after pausing. False always re-enables the
    /// pause button and, only from PauseMenu, restores audio, resumes and returns to InGame.
    /// </summary>
    public void PauseGame(bool isPause)
    {
        if (isPause)
        {
            if (GameManager.CurrentGameState == GameManager.GameState.InGame)
            {
                PauseGame();
                GameManager.CurrentGameState = GameManager.GameState.PauseMenu;
                Debug.Log("<color=#aa0000> CHANGE GAMESTATE:  </color>" + CurrentGameState);
            }
        }
        else
        {
           DetectorManager.Instance.localUIController.EnablePauseButton();
            Debug.Log("PauseGame false");
            if (GameManager.CurrentGameState == GameManager.GameState.PauseMenu)
            {
                Debug.Log("RestoreGameLoop");
                SoundManager.Instance.RestoreSounds();
                GeneralAudioManager.Instance.RestoreGameLoop(1.1f);
                ResumeGame();
                    GameManager.CurrentGameState = GameManager.GameState.InGame;
                Debug.Log("<color=#aa0000> CHANGE GAMESTATE:  </color>" + CurrentGameState);
            }
        }
    }

    /// <summary>
    /// Returns to the main menu: the score becomes 0, the chef is hidden, the level is torn down
    /// and LevelNum is reset to 1, so the next PreStart starts at level 1. ReplayScore is not
    /// changed.
    /// </summary>
    public void RestartByReturnHome()
    {

        UIScript.SetScore(0);
        Debug.Log("RestartByReturnHome");

        CurrentGameState = GameManager.GameState.MainMenu;
        Debug.Log("<color=#aa0000> CHANGE GAMESTATE:  </color>" + CurrentGameState);
        
        SoundManager.Instance.StopAudSrc(AudSrcType.CrocChatSrc);
        Chef.SetActive(false);
        UIScript.ClearButterFliesNum();
        UIScript.ClearGems();
        DeleteCurrentLevel();
        this.LevelNum = 1;
    }

    /// <summary>
    /// Reports the score, silences audio, freezes animations and pauses. PauseGame runs while the
    /// state is still InGame, so its guard passes, and then the state becomes WinMenu.
    /// </summary>
    public void TriggerWin()
    {
        Debug.Log("<color=#aa4400> TriggerWin  </color>");

        int finalScore = GetFinalScore();
        FacebookInit.Instance.UpdateScore(TargetType.MysticalIsland,finalScore);
        GeneralAudioManager.Instance.StopGameLoop(1.1f);
        SoundManager.Instance.MuteSounds();
        PlayerActionsScript.RemoveDizzy();
        StopAllAnimations();
        PauseGame();
        CurrentGameState = GameManager.GameState.WinMenu;
    }

  

    public int GetFinalScore()
    {
        return UIScript.GetScore();
    }

  

    /// <summary>
    /// Same reset as RestartLevelByGameOver, but without stopping the player first; LevelNum is
    /// unchanged, so the same level replays.
    /// </summary>
    public void RestartGameByWin()
    {
        
        switch (LevelNum)
        {
            case 1:
                this.Gardner.GetComponent<GardnerController>().ResetPosition();
                break;
            case 2:
                this.Forester.GetComponent<GardnerController>().ResetPosition();
                break;
            case 3:
                this.Bear.GetComponent<GardnerController>().ResetPosition();
                break;
            case 4:
                this.Crocodile.GetComponent<CrocodileController>().ResetPosition();
                break;
        }
        Replay();
        UIScript.ClearGems();
        UIScript.ClearButterFliesNum();
      
    }

}
