/*
 * Shows an island prefab under whatever transform it is given and, on each show, sets the UI
 * panels and sounds that fit GameManager.CurrentGameState. Hiding reverses the visible parts and
 * mutes SoundManager. The island is instantiated on the first show only; later shows and hides
 * just toggle it. Audio runs through two managers: SoundManager for the scene sounds and
 * GeneralAudioManager for the music loop, whose fades are also stopped by DOTween.KillAll when
 * hiding.
 */
using UnityEngine;
using DG.Tweening;
using randDemoConstrants;

public class MysticalIslandCreator : MonoBehaviour, IEnviromentCreator
{
    public Ease animationEas;
    public AnimationCurve easeAnim;
    public float animTime;
    public Transform transTarget;
    public Vector3 originalScale;
    /// <summary>
    /// Set on the first show; every later use of enviromentObj in the show and hide paths depends
    /// on it.
    /// </summary>
    bool wasInstantiated;
    GameObject enviromentObj;
    public GameObject UIObject;
    public GameObject MysticalIslandPref;
    public UIController localUIController;
    public AudioClip DetectSound, MainLoop;
    public GameManager GMScript;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowEnviromentElements(Transform transTarget)
    {
        Debug.Log("<color=#00aa00>ShowEnviromentElements</color>:   " + GameManager.CurrentGameState);
        // Stored so HideEnviromentElements can park the chef under the same transform.
        this.transTarget = transTarget;
        if (!SoundManager.Instance.isSoundMutedAnyWhere)
        {
            SoundManager.Instance.RestoreSounds();
            SoundManager.Instance.StopAudSrc(4);
        }
        UIObject.SetActive(true);

        if (wasInstantiated == false)
        {
            wasInstantiated = true;
            Debug.Log("<color=#00aa00>Instantiate enviromentObj</color>");
            // Setting transform.parent keeps the world position, so the island starts where the
            // prefab sits and then moves with the target.
            enviromentObj = Instantiate(MysticalIslandPref, MysticalIslandPref.transform.position, Quaternion.identity) as GameObject;
            enviromentObj.transform.parent = transTarget;
        }

        else
        {
            enviromentObj.SetActive(true);
        }

        // MainMenu needs only the shared setup above.
        if (GameManager.CurrentGameState == GameManager.GameState.MainMenu)
        {
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.PauseMenu)
        {
            // Pause, win and game over each fade the music loop out over 1.1 s and mute
            // SoundManager before showing their panel; win and game over then play a sound on
            // CrocChatSrc.
            GeneralAudioManager.Instance.StopGameLoop(1.1f);
            SoundManager.Instance.MuteSounds();
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.PausePanel);
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.TautorialImage)
        {
            Debug.Log("detect TautorialImage");
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.Tutorial);
            SoundManager.Instance.PlaySound(SoundManager.Instance.Loop0, AudSrcType.CrocChatSrc, 0.8f);

        }
        else if (GameManager.CurrentGameState == GameManager.GameState.Instructions)
        {
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);

          
            GMScript.ShowChef(true, false);
        
            // Level 4 uses Loop0_4 in place of Loop0.
            SoundManager.Instance.PlaySound((GMScript.LevelNum != 4) ? SoundManager.Instance.Loop0 : SoundManager.Instance.Loop0_4, AudSrcType.CrocChatSrc, 0.8f);
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.ChefGiveGem)
        {
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
            SoundManager.Instance.PlaySound(SoundManager.Instance.Loop0, AudSrcType.CrocChatSrc, 0.8f);
            GMScript.ShowChef(true, true);
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.WinMenu)
        {
            GeneralAudioManager.Instance.StopGameLoop(1.1f);
            SoundManager.Instance.MuteSounds();
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.WinScreen);
            SoundManager.Instance.PlaySound(SoundManager.Instance.Loop0_4, AudSrcType.CrocChatSrc, 0.8f);
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.GameOver)
        {
            GeneralAudioManager.Instance.StopGameLoop(1.1f);
            SoundManager.Instance.MuteSounds();
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.EndPanel);
            SoundManager.Instance.PlaySound((GMScript.LevelNum != 4) ? SoundManager.Instance.Loop0 : SoundManager.Instance.Loop0_4, AudSrcType.CrocChatSrc, 0.8f);
        }
        else if(GameManager.CurrentGameState == GameManager.GameState.InGame)
        {
            // Returning to play restores both sound systems; RestoreGameLoop leaves the volume
            // down when music is muted.
            GMScript.ResumeGame();
            SoundManager.Instance.RestoreSounds();
            GeneralAudioManager.Instance.RestoreGameLoop(1.1f);
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
            
            GMScript.ChefText.SetActive(false);
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.Transforming)
        {
            localUIController.ActivateUIPanelByType(CustomTypes.UIPanelType.GameCounter);
          
            GMScript.TransformToNextLevel();
          
        }
        
        



    }

    public void HideEnviromentElements()
    {
        // KillAll stops every running DOTween tween, not only this object's, so any audio fade in
        // progress stays at the volume it had reached.
        DOTween.KillAll();

        GMScript.TutorialImage.SetActive(false);

        if (DetectorManager.Instance != null)
        {
            DetectorManager.Instance.localUIController.EnablePauseButton();
        }
        if (GMScript.Chef != null)
        {
            // The chef is moved under the last shown target before it is hidden.
            GMScript.Chef.transform.SetParent(transTarget);
            GMScript.Chef.SetActive(false);
        }
        // Skips the island when no show has instantiated it yet.
        if (wasInstantiated)
        {
            enviromentObj.SetActive(false);
        }

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.MuteSounds();
            
        }

    }

    public void RestartEnviroment()
    {

    }
    public void RestartByReturnHome()
    {
        // Precondition: ShowEnviromentElements has run at least once, since enviromentObj is
        // assigned only there.
        enviromentObj.SetActive(false);
        Debug.Log("1 RestartByReturnHome");
    }

    public void TriggerWin()
    {

    }

    public void RestartEnviromentByWin()
    {
    }
}
