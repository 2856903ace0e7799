/*
 * Moves the player toward the point last clicked or tapped on the floor, setting run, carry-run
 * and take-water animator flags and spawning water splashes while it walks over water. While the
 * shoot flag set by SetShot is on, FixedUpdate calls Shoot. After a one-second aim delay, Shoot
 * takes GunStringth from the BrainFreezePlayer bucket each physics step and passes the same amount
 * to the active thief's Freezing. Each physics step also scans the dog slots, and a dizzy dog gets
 * a pop-up button whose click throws a bone at it while bones remain. pause and ResetVal change or
 * restore the same speed, smoothing and dog state.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BrainFreezePlayerMovment : MonoBehaviour
{
    /// <summary>
    /// Units per second passed to MoveTowards. A floor click sets it to 10; arriving, hitting a
    /// wall, shooting or pausing sets it to 0.
    /// </summary>
    public float speed;
    public float turnSmoothing = 15f;
    public float speedDampTime = 0.1f;
    /// <summary>
    /// Start sets it to 0.0003, the amount taken from the bucket and given to the thief on each
    /// firing step, so a bucket of 1 empties after 3334 steps.
    /// </summary>
    public float GunStringth;
	public int FreezesCount;
	/// <summary>
	/// Set by SetShot and cleared by RemoveShot; FixedUpdate calls Shoot on every step while it is
	/// true.
	/// </summary>
	public bool shoot;
	public bool throwing;
	/// <summary>
	/// Chooses carry-run over run while walking, and take-water when the player stops.
	/// </summary>
	public bool Carrying;
	/// <summary>
	/// ResetVal keeps dogs between resets only when this is above 1.
	/// </summary>
	public int LevelNum;
	/// <summary>
	/// Required both to spawn a dog button and to throw; each throw takes one.
	/// </summary>
	public int BonesCount;

	private BrainFreezeHashIDs hash;                                // Reference to the HashIDs.
    private Animator anim;                                          // Reference to the animator component.
    private Rigidbody rb;                                           // Reference to the rigidbody.

    /// <summary>
    /// Walk target: the last floor hit point, with y forced to -1.3 on every physics step.
    /// </summary>
    public Vector3 mousePosition;

    private Vector3 OldPosition;
    private Vector2 target;
    /// <summary>
    /// Facing toward the last floor hit; only its y, z and w components feed the turn.
    /// </summary>
    private Quaternion newRotation;

    float h;
    float v;

    /// <summary>
    /// Restricts the click raycast to the "Floor" layer.
    /// </summary>
    int floorMask;
    int WaterMask;

	/// <summary>
	/// Set and cleared by trigger enter and exit on water-tagged colliders; splashes are spawned
	/// only while it is true.
	/// </summary>
	public bool onWater;

    /// <summary>
    /// waterSplash picks index 0 or 1, so this array needs at least two clips.
    /// </summary>
    public AudioClip[] WaterSplahWalk;
	public AudioClip StartShooting;
    public AudioClip EmptyGun;
    public AudioClip Throw;
    public AudioClip ButtonPopup;

    /// <summary>
    /// Set on touching a Wall or Fountain and cleared by the next floor click; while it is set the
    /// player stands still.
    /// </summary>
    public bool Hit;

	public bool 	thiefTargeted;
	public bool		thiefIsCoted;

    public bool FillWater;

	//Game Object

	public GameObject Controller;
	/// <summary>
	/// Target of Shoot; while it is null nothing is frozen or thawed.
	/// </summary>
	public GameObject ActiveThief;
    public GameObject Bone;
    public GameObject[] ThievesArr1;
    public GameObject GunPar;
    public GameObject[] ThievesArr3;



    /// <summary>
    /// pause and ResetVal read indices 0 to 5, so this array needs at least six entries.
    /// </summary>
    public GameObject[] Dogs;

    /// <summary>
    /// On levels above 1, ResetVal keeps the dog slots below this index and destroys the rest.
    /// </summary>
    public int LastDogsCount;
    public int DogsCount;
	public GameObject SplashPrefab;
    public Button UIbuttonPrefab;

    /// <summary>
    /// Per-slot flag that a button is showing, so a dizzy dog gets only one button at a time.
    /// </summary>
    private bool[] DogsButton = new bool[6];

    private UnityEngine.UI.Button HitButton;

    /// <summary>
    /// ThrowButtonSpawner sets this at its start and clears it at its end, so the scan runs again
    /// on every physics step.
    /// </summary>
    bool BTNSpawnSerchDone;

    /// <summary>
    /// Registers this object's AudioSource with the shared GeneralAudioManager in Awake, before any
    /// Start runs.
    /// </summary>
    void Awake()
    {
        GeneralAudioManager.Instance.AddGameAudioSource(GetComponent<AudioSource>());
    }
	/// <summary>
	/// Controller must carry BrainFreezeHashIDs, because every animator flag below is read from it.
	/// </summary>
	void Start()
    {
        // Setting up the references.
        hash = Controller.GetComponent<BrainFreezeHashIDs>();
        anim = GetComponent<Animator>();

        // Gives animator layer 1 full weight so its states blend over the base layer.
        anim.SetLayerWeight(1, 1f);
        GunStringth = 0.0003f;
        floorMask = LayerMask.GetMask("Floor");
        WaterMask = LayerMask.GetMask("Water");
        rb = GetComponent<Rigidbody>();
		ActiveThief = null;
        // The player stays put until the first click sets speed to 10.
        speed = 0;

        DogsArrSetup();
    }

    /// <summary>
    /// Empties the first six dog slots; a shorter array would throw here.
    /// </summary>
    void DogsArrSetup()
    {
        for (int i=0;i<6;i++)
        {
            Dogs[i] = null;
        }
    }

    /// <summary>
    /// Set in Update and cleared in FixedUpdate.
    /// </summary>
    bool clickUp;
    void Update()
    {
        // The button-up flag lasts one rendered frame, which may have no physics step, so a floor
        // click is kept here until the next FixedUpdate reads it. Index 0 covers the first touch on
        // mobile, the parameterless call covers the mouse; a tap on either kind of UI must not move
        // the player, and only here, in the release frame, does the pointer still stand over it.
        if (!isPaused && Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject(0) && !EventSystem.current.IsPointerOverGameObject())
            clickUp = true;
    }

    void FixedUpdate()
    {
        
        // Clearing the velocity on every step means collision impulses never carry over; only
        // MovePosition moves the player.
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

        if (!isPaused)
        {
            //check if player click or touch on the rolling surface

            if (clickUp)
            {
                // Clearing the flag first means one release gives exactly one raycast.
                clickUp = false;

                Debug.Log("Click");
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                Debug.Log("Does Not Click On UI");
                // A new click restarts walking at 10 and forgets an earlier wall hit, even if the
                // ray then misses the floor and the old target stays.
                speed = 10;
                Hit = false;
                RaycastHit floorHit;

                // The ray reaches 5000 units and tests only the Floor layer.
                if (Physics.Raycast(ray, out floorHit, 5000, floorMask))
                {
                    Debug.Log("SUCCEDED");
                    mousePosition = floorHit.point;
                    var look = floorHit.point - transform.position;
                    // Flattening the vector keeps the turn to a yaw around the vertical axis.
                    look.y = 0f;
                    newRotation = Quaternion.LookRotation(look, Vector3.up);
                }
            }

            // MoveTowards works in 3D, so this fixed height is also the height the player is drawn
            // toward.
            mousePosition.y = -1.3f;
            // Turns a fraction turnSmoothing × step time of the way each step; at 15 with a 0.02 s
            // step that is 0.3 of the remaining turn, and pausing sets it to 0, which holds the
            // turn still.
            rb.MoveRotation(Quaternion.Lerp(transform.rotation, new Quaternion(0, newRotation.y, newRotation.z, newRotation.w), turnSmoothing * Time.deltaTime));
            // Within 0.05 on both x and z the player counts as arrived and takes no MovePosition
            // step at all; within 0.1 it stops running but still takes the step, now at speed 0.
            if (Mathf.Abs(mousePosition.x - transform.position.x) > .05 || Mathf.Abs(mousePosition.z - transform.position.z) > .05)
            {
                if (Mathf.Abs(mousePosition.x - transform.position.x) > .1 || Mathf.Abs(mousePosition.z - transform.position.z) > .1)
                {
                    // After a wall or fountain hit the player drops its run flags and stops until
                    // the next click.
                    if (!Hit)
                    {
                        if (Carrying)
                        {
                            anim.SetBool(hash.RunBool, false);
                            anim.SetBool(hash.CarryRunBool, true);
                            anim.SetBool(hash.TakeWaterBool, false);
                        }
                        else
                        {
                            anim.SetBool(hash.RunBool, true);
                            anim.SetBool(hash.CarryRunBool, false);
                            anim.SetBool(hash.TakeWaterBool, false);
                        }
                    }
                    else
                    {
                        speed = 0;
                        if (Carrying)
                        {
                            anim.SetBool(hash.TakeWaterBool, true);

                        }
                        anim.SetBool(hash.RunBool, false);
                        anim.SetBool(hash.CarryRunBool, false);
                    }
                }
                else
                {
                    speed = 0;
                    if (Carrying)
                    {
                        anim.SetBool(hash.TakeWaterBool, true);

                    }
                    anim.SetBool(hash.RunBool, false);
                    anim.SetBool(hash.CarryRunBool, false);
                }


                // Each step covers speed × step time: 0.2 units at speed 10 with a 0.02 s step,
                // and nothing once speed has been zeroed above.
                rb.MovePosition(Vector3.MoveTowards(transform.position, mousePosition, speed * Time.deltaTime));
            }
            else
            {
                StopCoroutine(waterSplash());
                // Clearing the flag on arrival lets the next walk over water start a splash cycle
                // at once.
                inSplashIEn = false;
            }

            // Splashes come while the player is more than 0.5 from the target on x or z.
            if (Mathf.Abs(transform.position.x - mousePosition.x) > .5f || Mathf.Abs(transform.position.z - mousePosition.z) > .5f)
            {
                // Speed is 0 here after a hit, near arrival or while shooting, so the run flags
                // are dropped.
                if (speed > 0)
                {
                    if (onWater)
                    {
                        // The flag allows one 0.4 s splash cycle at a time.
                        if (!inSplashIEn)
                            StartCoroutine(waterSplash());
                    }
                    else
                        StopCoroutine(waterSplash());
                }
                else
                {
                    StopCoroutine(waterSplash());
                    anim.SetBool(hash.RunBool, false);
                    anim.SetBool(hash.CarryRunBool, false);
                }
            }
            else
            {
                StopCoroutine(waterSplash());
            }

            // Once the bucket is empty, the shooting animation, take-water flag and gun particles
            // are switched off on every step.
            if (GetComponent<BrainFreezePlayer>().Bucket <= 0)
            {
                anim.SetBool("Shoot", false);
                anim.SetBool(hash.TakeWaterBool, false);
                GunPar.SetActive(false);
            }
        }



		// A held shot drains the bucket and freezes the thief only while the game runs.
		if(shoot)
		{
			if(!isPaused)
				Shoot(shoot);
		}
		else
        {
			// While not holding a shot, every step switches the gun off and lets the active thief
			// thaw.
			GunPar.SetActive(false);
			anim.SetBool("Shoot", false);
            StopCoroutine(StartAim());
			if(ActiveThief != null)
				ActiveThief.GetComponent<ThievesScript>().removeFreezing();
        }

        if (!BTNSpawnSerchDone)
        {
            ThrowButtonSpawner();
        }
    }

    /// <summary>
    /// Read by Update, FixedUpdate and Shoot.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// Pausing zeroes turning, speed, animator speed, particles and audio and pauses each dog.
    /// Resuming restores 15, 0.1 and 10; if the player was standing, FixedUpdate zeroes speed again
    /// within 0.1 of the target, and within 0.05 it takes no step.
    /// </summary>
    public void pause(bool isPause)
    {
        if (isPause)
        {
            isPaused = true;
            turnSmoothing = 0;
            speedDampTime = 0;
            speed = 0;
            GunPar.GetComponent<ParticleSystem>().Pause();
            GetComponent<Animator>().speed = 0;

            GetComponent<AudioSource>().Pause();

            for (int i = 0; i < 6; i++)
            {
                if (Dogs[i] != null)
                {
                    Dogs[i].GetComponent<DogScript>().Pause(true);
                }
            }

            // The volume is changed only when sound effects are not muted, so a muted setting
            // keeps its current volume.
            if(!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().Pause();
                GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {
            isPaused = false;
            turnSmoothing = 15;
            speedDampTime = 0.1f;
            speed = 10;
            GunPar.GetComponent<ParticleSystem>().Play();
            GetComponent<Animator>().speed = 1;

            GetComponent<AudioSource>().UnPause();

            for (int i = 0; i < 6; i++)
            {
                if (Dogs[i] != null)
                {
                    Dogs[i].GetComponent<DogScript>().Pause(false);
                }
            }

            if(!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().UnPause();
                // Resumed sound plays at 0.7 volume.
                GetComponent<AudioSource>().volume = 0.7f;
            }
        }
    }

    public void CollectWater(bool collect)
    {
        if (collect)
        {
            anim.SetBool(hash.TakeWaterBool, true);
        }
        else
        {
            anim.SetBool(hash.TakeWaterBool, false);
        }
    }


    /// <summary>
    /// StartAim is started only while its Gate flag is clear, so only the first call waits the 1 s
    /// aim delay, and RemoveShot can stop that one; damage begins only once startShoot is true.
    /// </summary>
    public void Shoot(bool Shoot)
    {
        if (ActiveThief != null)
        {
            if (GetComponent<BrainFreezePlayer>().Bucket > 0)
            {
                // LookAt also tilts the player if the thief stands higher or lower.
                transform.LookAt(ActiveThief.transform.position);
                // Gate stays set until StopAim clears it, so one hold starts one aim delay.
                if (!Gate)
                    aim = StartCoroutine(StartAim());
                if (startShoot)
                {
                    // Firing holds the player in place and drains the bucket on every physics
                    // step.
                    speed = 0;
                    GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                    GetComponent<BrainFreezePlayer>().Bucket -= GunStringth;

                    ActiveThief.GetComponent<ThievesScript>().Freezing(GunStringth);

                }

                else
                {
                	// During the aim delay the thief is thawed on every step.
                	ActiveThief.GetComponent<ThievesScript>().removeFreezing();
                    StopCoroutine(StartAim());
                    GunPar.SetActive(false);
                }
            }
            else
            {
                ActiveThief.GetComponent<ThievesScript>().removeFreezing();
                // With an empty bucket, StopAim resets Gate and startShoot after a zero-second
                // wait, so the next hold aims again.
                StartCoroutine(StopAim());
                GunPar.SetActive(false);
                anim.SetBool(hash.TakeWaterBool, false);
                anim.SetBool("Shoot", false);
            }
        }
        else
        {
            StopCoroutine(StartAim());
            GunPar.SetActive(false);
            anim.SetBool("Shoot", false);
        }

    }
    
    /// <summary>
    /// True while a splash cycle runs.
    /// </summary>
    bool inSplashIEn;
    /// <summary>
    /// Plays one of the first two walk clips, spawns a splash 0.1 left of the player, waits 0.2 s,
    /// spawns one 0.1 right, then waits 0.2 s more before allowing the next cycle.
    /// </summary>
    IEnumerator waterSplash()
    {
        inSplashIEn = true;
        // Scales the SplashPrefab object itself to 0.01, so the instances made from it start at
        // that scale.
        SplashPrefab.transform.localScale = new Vector3(.01f, .01f, .01f);

        GetComponent<AudioSource>().clip = WaterSplahWalk[Random.Range(0, 2)];
        GetComponent<AudioSource>().Play();
        GameObject aSplash = (GameObject)Instantiate(SplashPrefab, new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z), Quaternion.identity);

        yield return new WaitForSeconds(.2f);
        GameObject bSplash = (GameObject)Instantiate(SplashPrefab, new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z), Quaternion.identity);

        yield return new WaitForSeconds(.2f);
        inSplashIEn = false;
    }

    bool Gate;
    /// <summary>
    /// Turns true one second into a hold; Shoot drains the bucket only while it is true.
    /// </summary>
    bool startShoot;
    /// <summary>
    /// Handle to the running StartAim, so RemoveShot can stop the delay in progress.
    /// </summary>
    Coroutine aim;
    /// <summary>
    /// Resets the aim state so the next SetShot starts a fresh one-second delay.
    /// </summary>
    IEnumerator StopAim()
    {
        Debug.Log("StopAim");
        yield return new WaitForSeconds(0f);
        StopCoroutine(StartAim());
        Gate = false;
        startShoot = false;
		GunPar.SetActive(false);
		anim.SetBool("Shoot", false);
    }
    IEnumerator StartAim()
    {
        if (!Gate)
        {
            Gate = true;
            Debug.Log("in start Aim. Play (\"Gun\");");

            anim.SetBool(hash.CarryRunBool, false);
            GunPar.SetActive(false);
            // The start sound and gun particles come only after the one-second delay.
            yield return new WaitForSeconds(1f);
            startShoot = true;
            GetComponent<AudioSource>().clip = StartShooting;
            GetComponent<AudioSource>().Play();
            GunPar.SetActive(true);
        }
    }

    /// <summary>
    /// Keeps the throw animation flag on for 0.96 s.
    /// </summary>
    IEnumerator StopThrow()
    {
        yield return new WaitForSeconds(.96f);

        anim.SetBool(hash.ThrowBoneBool, false);
    }
    /// <summary>
    /// Spawns a bone 2 units above the player and 1 along world z with the player's rotation;
    /// DogBoneScript flies it to pos and makes the dog eat. With no bones left it does nothing.
    /// </summary>
    public void ThrowBones(Vector3 pos, GameObject Dog)
    {
        if (BonesCount > 0)
        {
            anim.SetBool(hash.ThrowBoneBool, true);
            GameObject bone = (GameObject)Instantiate(Bone, new Vector3(rb.transform.position.x, rb.transform.position.y + 2, rb.transform.position.z + 1), rb.transform.rotation);

            bone.GetComponent<DogBoneScript>().Direction(pos, Dog);
            GetComponent<AudioSource>().PlayOneShot(Throw);
            BonesCount--;
            throwing = false;
            StartCoroutine(StopThrow());
        }
    }

    /// <summary>
    /// Gives each dizzy dog a button while bones remain. The button sits at the screen point 3
    /// units above the dog and grows from 0 to 1.5 scale over 0.4 s.
    /// </summary>
    void ThrowButtonSpawner()
    {
        BTNSpawnSerchDone = true;
        for (int i =0;i<Dogs.Length;i++)
        {
            if(Dogs[i] != null && Dogs[i].GetComponent<DogScript>().isDizzy && BonesCount > 0)
            {
                if (!DogsButton[i])
                {
                    DogsButton[i] = true;

                    UnityEngine.UI.Button btn = Instantiate(UIbuttonPrefab);
                    // Controller must also carry BrainFreezeGameControllerNewBehaviourScript,
                    // whose MainUICanvas holds the buttons.
                    btn.transform.SetParent(Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
                    btn.transform.position = Camera.main.WorldToScreenPoint(new Vector3(Dogs[i].transform.position.x, Dogs[i].transform.position.y+3, Dogs[i].transform.position.z));
                    btn.transform.localScale = Vector3.zero;

                    btn.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.OutBack);

                    if(!GeneralAudioManager.Instance.IsSFXMuted)
                    {
                        GetComponent<AudioSource>().PlayOneShot(ButtonPopup);
                    }

                    // A per-iteration copy, because a lambda would otherwise capture the shared
                    // loop variable and see its final value.
                    int roundNum = i;
                    btn.onClick.AddListener(() => 
                    {
                         // The bone is thrown only if the dog is still dizzy; the button is
                         // removed and its slot freed either way, so a later scan can show a new
                         // one.
                         if (Dogs[roundNum].GetComponent<DogScript>().isDizzy)
                         {
                             ThrowBones(Dogs[roundNum].transform.position, Dogs[roundNum]);
                         }
                         DogsButton[roundNum] = false;
                         BTNSpawnSerchDone = false;
                         Destroy(btn.gameObject);
                    });
                }
                
            }
        }
        BTNSpawnSerchDone = false;
    }

    /// <summary>
    /// Starts a hold only with water in the bucket; repeat calls during a hold change nothing.
    /// </summary>
    public void SetShot()
    {
        GunPar.SetActive(false);
        if (GetComponent<BrainFreezePlayer>().Bucket > 0)
        {
            Debug.Log("shoot: " + shoot);
            if (!shoot)
            {
                 anim.SetBool("Shoot", true);
                speed = 0;
                shoot = true;
            }
        }
    }
    /// <summary>
    /// Ends a hold: it clears the flags, stops the aim delay in progress, then lets StopAim clear
    /// Gate.
    /// </summary>
    public void RemoveShot()
    {
        Debug.Log("RemoveShot: ");
        anim.SetBool("Shoot", false);
        shoot = false;
        startShoot = false;
        if (aim != null)
            StopCoroutine(aim);
        GunPar.SetActive(false);
        StartCoroutine(StopAim());
    }

    bool AnimGate;
    void PlayAnim(string AnimName)
    {
        if (!AnimGate) 
        {
            AnimGate = true;
        }
    }

    /// <summary>
    /// A Wall or Fountain touch stops the player until the next click.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Wall" || other.gameObject.tag == "Fountain")
            Hit = true;
        
    }

    /// <summary>
    /// Puts the player back at local (0.6, 0.2, 4) and empties the bucket. With speed 0, the zeroed
    /// target does not pull the player until the next click.
    /// </summary>
    public void ResetVal()
    {
        transform.localPosition = new Vector3(.6f, .2f, 4);
        transform.localRotation = Quaternion.identity;
        GetComponent<BrainFreezePlayer>().Bucket = 0;
        turnSmoothing = 15;
        speedDampTime = 0.1f;
        speed = 0;
        FreezesCount = 0;
        shoot = false;
        throwing = false;
        Carrying = false;
        Hit = false;

        mousePosition = new Vector3(0,0,0);
        OldPosition = new Vector3(0, 0,0);
        target = new Vector2(0, 0);
        newRotation = Quaternion.identity;

        // Above level 1, slots from LastDogsCount upward are destroyed and the kept dogs reset;
        // otherwise every dog is destroyed and the count starts again from 0.
        if (LevelNum > 1)
        {
            for (int i = LastDogsCount; i < 6; i++)
            {
                if (Dogs[i] != null)
                {
                    Destroy(Dogs[i].gameObject);
                }
            }

            DogsCount = LastDogsCount;

            for (int i = 0; i < 6; i++)
            {
                if (Dogs[i] != null)
                {
                    Dogs[i].GetComponent<DogScript>().ResetAll();
                }
            }
        }
        else
        {
            LastDogsCount = 0;
            for (int i = 0; i < 6; i++)
            {
                if (Dogs[i] != null)
                {
                    Destroy(Dogs[i].gameObject);
                }
            }
        }
    }
    
    /// <summary>
    /// Both water tags count as standing on water.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "WaterOnFloor" || other.tag == "FloorWater")
            {
                 onWater = true;
            }
    }
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "WaterOnFloor" || other.tag == "FloorWater")
		{
			onWater = false;
		}
    }

	void OnEnable()
    {
    }
}
