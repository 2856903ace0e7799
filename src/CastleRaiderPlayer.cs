/*
 * Controls the player character. It spawns the character prefab once, drives its Animator through
 * SetCharacterAnimation, turns LeanTouch swipes into jumps or a pending left or right swipe, and
 * reacts to the game manager's start, end, level-end, pause and sword events. InstantiatePlayer
 * must run first, since the handlers and restart methods use the Animator, sword and weapon
 * collider it caches. The CastleRaiderInput on the spawned character calls Attack when an enemy
 * touches it, and Attack opens the weapon collider for one second. Three audio sources carry the
 * running loop, the sword sound and one-off clips.
 */
using UnityEngine;
using System.Collections;
using Lean;
using CustomTypes;
using System.Collections.Generic;
using DG.Tweening;

public class CastleRaiderPlayer : MonoBehaviour, IPlayerController
{
    /// <summary>
    /// Set back to 4 by every restart method except RestartPlayerByWin.
    /// </summary>
    internal int playerHealth = 4;
    public GameObject CharacterPrefab;
    public GameObject TransitionPrefab;
    GameObject sowrd;
    Animator animCntCharacter;
    GameObject playerInst;
    BoxCollider bxColWeapon;
    bool wasPlayerCreated;
    SwipeDirection lastSwipe;
    /// <summary>
    /// The last animation requested while not paused. The pause handler replays it on resume.
    /// </summary>
    CharacterAnimation lastAnimation;
    /// <summary>
    /// Starts true, so Attack is refused until OnGameStart clears it 0.1 s later through
    /// DelayAttackActivate. After each attack it stays true for one second.
    /// </summary>
    bool wasAttacking = true;
    Quaternion PlayerInitialRotation;
    public AnimationCurve animTween;
    public AudioClip audClpDie;
    public AudioClip audClpHurt;
    public AudioClip audClpRun;
    public AudioClip audClpSowrdWhoosh;
    public AudioClip audClpSwipe;
    public AudioClip audClpJump;
    public AudioClip audClpWin;
    public AudioClip audClpAttack;
    public AudioClip audClpSwordCollect;
    AudioSource audSrcLocal;
    AudioSource audSrcWeapon;
    /// <summary>
    /// Shared by the swipe, jump, death, win, hurt and sword pickup clips. Each use swaps the clip,
    /// so a new sound cuts off the previous one.
    /// </summary>
    AudioSource audSrcSwipe;
    /// <summary>
    /// While true, SetCharacterAnimation and Attack return at once.
    /// </summary>
    bool isPauseFired;
    GameObject meshParent;
    bool wasRunning;
    bool isjumping;
    bool canAttack;

    IMotionController playerMotionController;

    public CastleRaiderPlayer()
    {

    }


    void OnEnable()
    {
        LeanTouch.OnFingerSwipe += LeanTouch_OnFingerSwipe;
        LeanTouch.OnFingerTap += LeanTouch_OnFingerTap;
        CastelRaiderGameManager.OnGameStart += CastelRaiderGameManager_OnGameStart;
        CastelRaiderGameManager.OnGameEnd += CastelRaiderGameManager_OnGameEnd;
        CastelRaiderGameManager.OnLevelEnd += CastelRaiderGameManager_OnLevelEnd;
        CastelRaiderGameManager.OnGamePause += CastelRaiderGameManager_OnGamePause;
        CastelRaiderGameManager.OnSowrdTaken += CastelRaiderGameManager_OnSowrdTaken;
        CastelRaiderGameManager.OnSwordHide += CastelRaiderGameManager_OnSwordHide;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= LeanTouch_OnFingerSwipe;
        LeanTouch.OnFingerTap -= LeanTouch_OnFingerTap;
        CastelRaiderGameManager.OnGameStart -= CastelRaiderGameManager_OnGameStart;
        CastelRaiderGameManager.OnGameEnd -= CastelRaiderGameManager_OnGameEnd;
        CastelRaiderGameManager.OnLevelEnd -= CastelRaiderGameManager_OnLevelEnd;
        CastelRaiderGameManager.OnGamePause -= CastelRaiderGameManager_OnGamePause;
        CastelRaiderGameManager.OnSowrdTaken -= CastelRaiderGameManager_OnSowrdTaken;
        CastelRaiderGameManager.OnSwordHide -= CastelRaiderGameManager_OnSwordHide;
    }

    // Use this for initialization
    void Start()
    {
        audSrcLocal = gameObject.AddComponent<AudioSource>();
        audSrcLocal.clip = audClpRun;
        audSrcLocal.playOnAwake = false;
        audSrcLocal.loop = true;

        audSrcWeapon = gameObject.AddComponent<AudioSource>();
        audSrcWeapon.clip = audClpSowrdWhoosh;
        audSrcWeapon.playOnAwake = false;
        audSrcWeapon.loop = false;

        audSrcSwipe = gameObject.AddComponent<AudioSource>();
        audSrcSwipe.clip = audClpSwipe;
        audSrcSwipe.playOnAwake = false;
        audSrcSwipe.loop = false;

        GeneralAudioManager.Instance.AddGameAudioSource(audSrcLocal);
        GeneralAudioManager.Instance.AddGameAudioSource(audSrcWeapon);
        GeneralAudioManager.Instance.AddGameAudioSource(audSrcSwipe);
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Returns without recording anything while paused. Bool parameters stay set until
    /// ResetAnimation or another case clears them, while Attack and Revive are triggers that fire
    /// once.
    /// </summary>
    public void SetCharacterAnimation(CharacterAnimation characterAnimation, System.Object sender)
    {
        if (isPauseFired)
        {
            return;
        }

        lastAnimation = characterAnimation;

        switch (characterAnimation)
        {
            case CharacterAnimation.Idle:
                {
                    ResetAnimation();

                }
                break;
            case CharacterAnimation.Walk:
                {
                    animCntCharacter.SetBool("Walk", true);
                }
                break;
            case CharacterAnimation.Run:
                {
                    animCntCharacter.SetBool("Run", true);
                    wasRunning = true;
                }
                break;
            case CharacterAnimation.Attack:
                {
                    animCntCharacter.SetTrigger("Attack");
                }
                break;
            case CharacterAnimation.Hit:
                {
                    animCntCharacter.SetBool("Hit", true);
                }
                break;
            case CharacterAnimation.Die:
                {
                    // ResetAnimation leaves Die alone, so Die is set after the reset and stays on
                    // until Revive clears it.
                    ResetAnimation();
                    animCntCharacter.SetBool("Die", true);
                }
                break;
            case CharacterAnimation.Jump:
                {
                    animCntCharacter.SetBool("Jump", true);
                   
                }
                break;

            case CharacterAnimation.Revive:
                {
                    animCntCharacter.SetBool("Die", false);
                    animCntCharacter.SetTrigger("Revive");
                    animCntCharacter.SetBool("Run", false);
                    wasRunning = false;
                    ResetAnimation();
                }
                break;
        }
    }

    void ResetAnimation()
    {
        animCntCharacter.SetBool("Run", false);
        animCntCharacter.SetBool("Walk", false);
        animCntCharacter.SetBool("Hit", false);
        animCntCharacter.SetBool("Attack 01", false);
        animCntCharacter.SetBool("Attack 02", false);
        animCntCharacter.SetBool("Attack 03", false);
        animCntCharacter.SetBool("Jump", false);
        animCntCharacter.SetBool("Defend", false);
        wasRunning = false;
    }

    /// <summary>
    /// The first call spawns the character through a coroutine. Later calls only show the hidden
    /// mesh again and set the scale of the mesh's parent to 0.4.
    /// </summary>
    public void InstantiatePlayer()
    {
        if (!wasPlayerCreated)
        {
            StartCoroutine(CreatePlayerForFirstTime());
        }
        else
        {
            meshParent.SetActive(true);
            meshParent.transform.parent.localScale = Vector3.one * .4f;
        }
    }

    IEnumerator CreatePlayerForFirstTime()
    {
        // The character spawns 0.85 units above this object with no rotation. That rotation is
        // stored so restarts can restore it.
        playerInst = Instantiate(CharacterPrefab, transform.position + Vector3.up * .85f, Quaternion.identity) as GameObject;
        animCntCharacter = playerInst.GetComponent<Animator>();
        playerMotionController = playerInst.GetComponent<CastleRaiderInput>();
        playerInst.GetComponent<CastleRaiderInput>().playerCnt = this;
        PlayerInitialRotation = playerInst.transform.rotation;
        // Index 0 of GetComponentsInChildren is the root itself, so index 1 is the first Transform
        // below it. That object is what HidePlayer and InstantiatePlayer hide and show.
        meshParent = playerInst.GetComponentsInChildren<Transform>(true)[1].gameObject;

        // The sword object is the first collider of any kind tagged PlayerWeapon. The BoxCollider
        // search below has no break, so the last tagged BoxCollider becomes the attack collider.
        Collider[] arrColliders = playerInst.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < arrColliders.Length; i++)
        {
            if (arrColliders[i].CompareTag("PlayerWeapon"))
            {
                sowrd = arrColliders[i].gameObject;
                break;
            }
        }

        BoxCollider[] arrCol = playerInst.GetComponentsInChildren<BoxCollider>(true);
        for (int i = 0; i < arrCol.Length; i++)
        {
            if (arrCol[i].CompareTag("PlayerWeapon"))
            {
                bxColWeapon = arrCol[i];
            }
        }

        // Set before the wait, so a second InstantiatePlayer during the grow-in does not spawn
        // another character.
        wasPlayerCreated = true;

        // The character is shrunk to zero, held for 0.35 s, then tweened back to its prefab scale
        // over 0.5 s along animTween.
        Vector3 tempScale = playerInst.transform.localScale;
        playerInst.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(.35f);
        playerInst.transform.DOScale(tempScale, .5f).SetEase(animTween);
    }

    public void HidePlayer()
    {
        if (wasPlayerCreated && playerInst!=null)
        {
            wasRunning = animCntCharacter.GetBool("Run");
            meshParent.SetActive(false);
            TriggerSounds(false);
        }
    }

    private void LeanTouch_OnFingerSwipe(LeanFinger finger)
    {

        if (CastelRaiderGameManager.Instance.gameStatus != GameState.Playing)
        {
            return;
        }

        // The dot product with the right axis is just the swipe's x component. Its sign picks left
        // or right below.
        float angle = Vector3.Dot(Vector3.right, finger.SwipeDelta);

        // A swipe counts as vertical when |y| exceeds three times |x|. A delta of (10, 40) gives
        // 40 > 30 and jumps, while (20, 40) gives 40 > 60, which is false, so it is treated as
        // horizontal. Downward swipes also pass, since only magnitudes are compared.
        if(Mathf.Abs(finger.SwipeDelta.y) > Mathf.Abs(finger.SwipeDelta.x * 3))
        {
            if (!isjumping)
            {
                // isjumping blocks new jumps for 0.65 s, just over the character's roughly 0.63 s
                // jump arc. The Up value in lastSwipe is cleared after 0.1 s, so readers see it
                // only briefly.
                isjumping = true;
                lastSwipe = SwipeDirection.Up;
                playerMotionController.PerformMovementByType(CharacterAnimation.Jump);
                SetCharacterAnimation(CharacterAnimation.Jump, this);
                audSrcSwipe.clip = audClpJump;
                audSrcSwipe.Play();
                Invoke("RestJumpTrigger", .65f);
                Invoke("ResetLastSwipe", .1f);
            }
            return;
        }

        // Horizontal swipes are dropped unless the game manager allows them. A swipe whose x is
        // exactly 0 changes nothing.
        if (!CastelRaiderGameManager.Instance.canSwipe)
        {
            return;
        }

        if (angle > 0)
        {
            lastSwipe = SwipeDirection.Right;
            audSrcSwipe.clip = audClpSwipe;
            audSrcSwipe.Play();
        }
        else if (angle < 0)
        {
            lastSwipe = SwipeDirection.Left;
            audSrcSwipe.clip = audClpSwipe;
            audSrcSwipe.Play();
        }
    }

    private void LeanTouch_OnFingerTap(LeanFinger obj)
    {
        
    }

    /// <summary>
    /// Acts only when unpaused, Playing, outside the one-second cooldown and with the sword
    /// visible. It enables the weapon collider, which DelayAttackActivate turns off again one
    /// second later.
    /// </summary>
    public void Attack()
    {
        if (isPauseFired)
        {
            return;
        }

        if (CastelRaiderGameManager.Instance.gameStatus == GameState.Playing)
        {
            if (!wasAttacking && sowrd.activeInHierarchy)
            {
                audSrcWeapon.clip = audClpAttack;
                audSrcWeapon.Play();
                wasAttacking = true;
                bxColWeapon.enabled = true;
                SetCharacterAnimation(CharacterAnimation.Attack, this);
                Invoke("DelayAttackActivate", 1);
            }
        }
    }

    public SwipeDirection GetLastSwipe()
    {
        return lastSwipe;
    }

    public void SetLastSwipe(SwipeDirection swipeDirection)
    {
        lastSwipe = SwipeDirection.Idle;
    }

    void CastelRaiderGameManager_OnGameEnd()
    {
        SetCharacterAnimation(CharacterAnimation.Die, this);
        audSrcSwipe.clip = audClpDie;
        audSrcSwipe.Play();
        TriggerSounds(false);
    }

    /// <summary>
    /// Closes the weapon collider, starts Run and the running loop, and unlocks attacks 0.1 s
    /// later.
    /// </summary>
    void CastelRaiderGameManager_OnGameStart()
    {
        bxColWeapon.enabled = false;
        SetCharacterAnimation(CharacterAnimation.Run, this);
        TriggerSounds(true);
        Invoke("DelayAttackActivate", .1f);
    }

    private void DelayAttackActivate()
    {
        wasAttacking = false;
        bxColWeapon.enabled = false;
    }

    /// <summary>
    /// Levels up to 3 end with the win sound, particles and a spin. Later levels only walk the
    /// character to idle.
    /// </summary>
    void CastelRaiderGameManager_OnLevelEnd()
    {
        if (CastelRaiderGameManager.Instance.levelCounter <= 3)
        {
            StartCoroutine(StartCharacterStopAnimation());
        }
        else
        {
            StartCoroutine(StopCharacterAnimation());
        }
    }

    IEnumerator StopCharacterAnimation()
    {
        TriggerSounds(false);
        SetCharacterAnimation(CharacterAnimation.Walk, this);
        yield return new WaitForSeconds(.5f);
        SetCharacterAnimation(CharacterAnimation.Idle, this);
    }

   

    /// <summary>
    /// Walks for 0.5 s, then idles, plays the win clip and spawns the transition particles 0.1
    /// units above the character, playing every child system.
    /// </summary>
    IEnumerator StartCharacterStopAnimation()
    {
        TriggerSounds(false);
        SetCharacterAnimation(CharacterAnimation.Walk, this);
        yield return new WaitForSeconds(.5f);
        SetCharacterAnimation(CharacterAnimation.Idle, this);
        audSrcSwipe.clip = audClpWin;
        audSrcSwipe.Play();
        GameObject objParticles = Instantiate(TransitionPrefab, playerInst.transform.position + Vector3.up * .1f, Quaternion.identity) as GameObject;

       ParticleSystem[] arrPart = objParticles.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < arrPart.Length; ++i)
        {
            arrPart[i].Play();
        }

        float lastTime = Time.time;

        // Spins at 10 × 20 = 200 degrees per second for about 2 seconds, roughly 400 degrees, then
        // sets the rotation to identity.
        while (true)
        {
            playerInst.transform.Rotate(new Vector3(0, 10f, 0) * Time.deltaTime * 20f);
            if (Time.time > lastTime + 2)
            {
                playerInst.transform.rotation = Quaternion.identity;
                break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// When pausing, isPauseFired is set before lastAnimation is replayed, so the replay returns
    /// early. Only on resume is the last animation applied again.
    /// </summary>
    void CastelRaiderGameManager_OnGamePause(bool isPause)
    {
		Debug.Log ("Pause was fired on castle raider player " +isPause );

        if (isPause)
        {
            animCntCharacter.speed = 0;

        }
        else
        {
            animCntCharacter.speed = 1;
        }
        
        isPauseFired = isPause;
        SetCharacterAnimation(lastAnimation, this);
    }

    void RestJumpTrigger()
    {
        isjumping = false;
        
    }

    void ResetLastSwipe()
    {
        lastSwipe = SwipeDirection.Idle;
    }


    public void RestartPlayer()
    {
        isPauseFired = false;
        wasAttacking = false;
        bxColWeapon.enabled = false; 
        animCntCharacter.speed = 1;
        playerHealth = 4;
        playerInst.transform.rotation = PlayerInitialRotation;
        SetCharacterAnimation(CharacterAnimation.Idle, this);
    }

    /// <summary>
    /// Same resets as RestartPlayer, but it plays Revive, so the Die bool set at game over is
    /// cleared.
    /// </summary>
    public void RestartPlayerByGameOver()
    {
        isPauseFired = false;
        wasAttacking = false;
        bxColWeapon.enabled = false; 
        animCntCharacter.speed = 1;
        playerHealth = 4;
        playerInst.transform.rotation = PlayerInitialRotation;
        SetCharacterAnimation(CharacterAnimation.Revive, this);
    }

    /// <summary>
    /// Starting is skipped while the loop already plays, so repeated calls do not restart it.
    /// </summary>
    public void TriggerSounds(bool isPlay)
    {
        if (isPlay)
        {
            if (!audSrcLocal.isPlaying)
            {
                if (audSrcLocal.clip != audClpRun)
                {
                    audSrcLocal.clip = audClpRun;
                }
                audSrcLocal.Play();
            }
        }
        else
        {
            audSrcLocal.Stop();
        }
    }

    /// <summary>
    /// Only a hidden sword is collected: it is shown, the pickup clip plays, and the manager's
    /// hasSword flag is set, which enemies check before dying. A second pickup does nothing.
    /// </summary>
    void CastelRaiderGameManager_OnSowrdTaken()
    {
        if(sowrd.activeInHierarchy)
        {
           
        }
        else
        {
            canAttack = true;
            audSrcSwipe.clip = audClpSwordCollect;
            audSrcSwipe.Play();
            CastelRaiderGameManager.Instance.hasSword = true;
            sowrd.SetActive(true);
        }
      
    }

    void CastelRaiderGameManager_OnSwordHide()
    {
        canAttack = false;
        CastelRaiderGameManager.Instance.hasSword = false;
        sowrd.SetActive(false);
    }


    /// <summary>
    /// Hides the mesh and resets health, pause and cooldown. Revive and then Idle clear Die and
    /// every movement bool. The weapon collider and rotation are left as they are.
    /// </summary>
    public void RestartByReturnHome()
    {
        Debug.Log("<color=#0aaa34> Returning Home In Player </color>");
        playerHealth = 4;
        wasRunning = animCntCharacter.GetBool("Run");
        meshParent.SetActive(false);
        isPauseFired = false;
        wasAttacking = false;
        
        SetCharacterAnimation(CharacterAnimation.Revive, this);
        SetCharacterAnimation(CharacterAnimation.Idle, this);
        animCntCharacter.speed = 1;
    }
    public void TriggerWin()
    {
        
    }

    /// <summary>
    /// Unlike the other restart methods, this one leaves health and animator speed unchanged.
    /// </summary>
    public void RestartPlayerByWin()
    {
        isPauseFired = false;
        wasAttacking = false;
        bxColWeapon.enabled = false;
        playerInst.transform.rotation = PlayerInitialRotation;
        SetCharacterAnimation(CharacterAnimation.Idle, this);
    }

    public void PlayHurtAudio()
    {
        audSrcSwipe.clip = audClpHurt;
        audSrcSwipe.Play();
    }
}
