/*
 * Drives one enemy's attack cycle and its death when the player strikes it with a sword. Start
 * caches the Animator and weapon collider, creates three audio sources and then calls
 * ActivateAttack. For each EnemyType, ActivateAttack enables the weapon and schedules an animation
 * trigger with Invoke, and CancelEnemyAttack cancels those same Invoke names. Touching a
 * sword-carrying player plays the death animation, spawns a smoke puff and adds score. The game
 * manager's restart event clears the hit flags and re-enables the weapon, and re-enabling the
 * object re-arms the attack unless this enemy was already killed.
 */
using UnityEngine;
using CustomTypes;

public class CastleRaiderEnemyControllers : MonoBehaviour
{
    public EnemyType enemyType;
    private Animator animCntLocal;
    private bool isPlayerDetected;
    internal bool isStartAttacking;
    private bool wasEnemyHit;
    /// <summary>
    /// Stays true until Start finishes, because the first OnEnable runs before Start and must not
    /// call ActivateAttack before the Animator and audio sources exist.
    /// </summary>
    private bool isFirstTiem = true;
    internal bool wasPlayerDetected;
    private CREnemyWeaponTrigger enemyWeaponTrigger;
    internal BoxCollider enemyWeapon;
    public AudioClip audClpEnemyDie;
    public AudioClip audclpEnemyLaugh1;
    public AudioClip audclpEnemyLaugh2;
    public AudioClip audclpEnemyLaugh3;
    public AudioClip audclpEnemyLaugh4;
    public AudioClip audClpEmenyAttack;
    public AudioClip audClpSwordKill;
    public AudioClip audClpPlayerHit;
    private AudioSource audSrcLocal;
    private AudioSource audSrcPlayerSword;
    private AudioSource audSrcPlayerHit;
    public GameObject SmokePuff;
    private ParticleSystem puffParticle;

    public CastleRaiderEnemyControllers()
    {

    }

    void OnEnable()
    {
        CastelRaiderGameManager.OnGameRestart += CastelRaiderGameManager_OnGameRestart;

        if (!isFirstTiem && !wasPlayerDetected)
        {
            ActivateAttack();
        }
    }

    void OnDisable()
    {
        CastelRaiderGameManager.OnGameRestart -= CastelRaiderGameManager_OnGameRestart;

    }

    // Use this for initialization
    void Start()
    {
        puffParticle = SmokePuff.GetComponent<ParticleSystem>();
        animCntLocal = GetComponent<Animator>();

        audSrcLocal = gameObject.AddComponent<AudioSource>();
        audSrcLocal.playOnAwake = false;

        audSrcPlayerSword = gameObject.AddComponent<AudioSource>();
        audSrcPlayerSword.playOnAwake = false;
        audSrcPlayerSword.clip = audClpSwordKill;

        audSrcPlayerHit = gameObject.AddComponent<AudioSource>();
        audSrcPlayerHit.playOnAwake = false;
        audSrcPlayerHit.clip = audClpPlayerHit;
       
        // Inactive children are searched too. The first BoxCollider tagged EnemyWeapon becomes the
        // weapon, and its CREnemyWeaponTrigger is kept so the restart handler can reset it.
        BoxCollider[] arrBox = GetComponentsInChildren<BoxCollider>(true);

        for (int i = 0; i < arrBox.Length; i++)
        {
            if (arrBox[i].CompareTag( "EnemyWeapon"))
            {
                enemyWeapon = arrBox[i];
                enemyWeaponTrigger = arrBox[i].gameObject.GetComponent<CREnemyWeaponTrigger>();
                break;
            }
        }

        // ActivateAttack plays through audSrcLocal, so this call must stay after the audio sources
        // are created.
        isFirstTiem = false;
        ActivateAttack();

        GeneralAudioManager.Instance.AddGameAudioSource(audSrcLocal);
        GeneralAudioManager.Instance.AddGameAudioSource(audSrcPlayerSword);
        GeneralAudioManager.Instance.AddGameAudioSource(audSrcPlayerHit);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter(Collider col)
    {

        // wasEnemyHit makes the kill happen once per life even if several player colliders enter.
        // Only the restart handler clears it.
        if (col.CompareTag("Player") && !wasEnemyHit && CastelRaiderGameManager.Instance.hasSword)
        {
            // Pending attack Invokes are cancelled first, so a delayed ActivateWeapon cannot turn
            // the weapon back on after it is disabled below.
            CancelEnemyAttack();
            wasEnemyHit = true;
            enemyWeapon.enabled = false;
            wasPlayerDetected = true;
            animCntLocal.SetBool("Die", true);
            audSrcPlayerSword.Play();
            GameObject objTemp = Instantiate(SmokePuff, transform.position, Quaternion.identity) as GameObject;
            objTemp.GetComponent<ParticleSystem>().Play();
            CastelRaiderGameManager.Instance.AddScore(10);
        }
    }

    /// <summary>
    /// Cancels the Invoke names that ActivateAttack and the Delay methods schedule for this
    /// EnemyType. Bat schedules nothing, and a Skeleton's weapon is enabled at once, so only its
    /// animation can be pending.
    /// </summary>
    void CancelEnemyAttack()
    {
        switch (enemyType)
        {
            case EnemyType.Skeleton:
                {
                    CancelInvoke("ActivateSkeletonAttackAnimation");
                }
                break;
            case EnemyType.Ghost:
                {
                    CancelInvoke("DelayGhostAttack");
                    CancelInvoke("ActivateWeapon");
                }
                break;
            case EnemyType.Bat:
                {

                }
                break;
            case EnemyType.MonsterPlant:
                CancelInvoke("DelayMonsterPlantAttack");
                CancelInvoke("ActivateWeapon");
                break;
            case EnemyType.RocketGolem:
                CancelInvoke("ActivateWeapon");
                break;
        }
    }

    private void ActivateWeapon()
    {
        if (enemyWeapon != null)
        {
            enemyWeapon.enabled = true;
        }
    }

    /// <summary>
    /// The weapon is enabled at once and the animation follows after a delay: 0.25 s for a
    /// Skeleton, 0.5 s for a Ghost and 0.7 s for a MonsterPlant. The Delay methods enable the
    /// weapon again 0.5 s after their trigger, so a Ghost bites at 0.5 s and re-enables its weapon
    /// at 1.0 s.
    /// </summary>
    public void ActivateAttack()
    {

        switch (enemyType)
        {
            case EnemyType.Skeleton:
                {
                    Invoke("ActivateSkeletonAttackAnimation", .25f);
                    ActivateWeapon();
                    audSrcLocal.clip = audclpEnemyLaugh1;
                }
                break;
            case EnemyType.Ghost:
                {
                    Invoke("DelayGhostAttack", .5f);
                    ActivateWeapon();
                    audSrcLocal.clip = audclpEnemyLaugh2;
                }
                break;
            case EnemyType.Bat:
                {

                }
                break;
            case EnemyType.MonsterPlant:
                {
                    Invoke("DelayMonsterPlantAttack", .7f);
                    ActivateWeapon();
                    audSrcLocal.clip = audclpEnemyLaugh3;
                }
                break;
            case EnemyType.RocketGolem:
                {
                    animCntLocal.SetTrigger("Spin Attack Loop");
                    audSrcLocal.clip = audclpEnemyLaugh4;
                    ActivateWeapon();
                }
                break;
        }

        // Plays the clip chosen above. Bat sets none, so it plays whatever clip is left from
        // before, if any.
        audSrcLocal.Play();

    }

    void DelayGhostAttack()
    {
        animCntLocal.SetTrigger("Bite Attack");
        Invoke("ActivateWeapon", .5f);
    }

    void DelayMonsterPlantAttack()
    {
        animCntLocal.SetTrigger("Bite Attack");
        Invoke("ActivateWeapon", .5f);
    }

    void ActivateSkeletonAttackAnimation()
    {
        animCntLocal.SetTrigger("Melee Attack");
    }

    /// <summary>
    /// Resets the animator speed, the hit and detection flags, the weapon trigger's flag and the
    /// weapon collider. It does not start a new attack itself.
    /// </summary>
    public void CastelRaiderGameManager_OnGameRestart()
    {

        animCntLocal.speed = 1;

        if (enemyWeaponTrigger != null)
        {
            enemyWeaponTrigger.isPlayerDetected = false;

        }

        wasEnemyHit = false;
        isPlayerDetected = false;
        isStartAttacking = false;
        wasPlayerDetected = false;

        if (enemyWeapon != null)
        {
            enemyWeapon.enabled = true;
        }
    }


    /// <summary>
    /// Only the animator speed changes, so Invokes that are already scheduled still run.
    /// </summary>
    public void PauseEnemy(bool isPause)
    {

        if (isPause)
        {
            animCntLocal.speed = 0;
        }
        else
        {
            animCntLocal.speed = 1;
        }

    }


}
