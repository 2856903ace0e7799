/*
 * A guard dog that waits at its start spot, chases one thief entering its trigger, attacks it and
 * returns, until DizzyDelay seconds pass and it turns dizzy. EatBone wakes it and restarts that
 * timer. setDogPower's degree sets speed to 16 − 2·degree, the delay to 70 − 10·degree, and the
 * texture. A claim marks the thief Coted so other dogs skip it, and the player's pause calls
 * freeze movement, the collider and sound.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DogScript : MonoBehaviour
{
    public int speed;
    public int DogDegree;
    /// <summary>
    /// Seconds FollowThieve waits before claiming, so dogs with different values claim in turn.
    /// </summary>
    public float DogNo;
    public bool isDizzy;
    public bool FinishJob;
    /// <summary>
    /// True while chasing; it blocks any new claim.
    /// </summary>
    public bool CatchOne;
    public bool isPaused;

	public GameObject	Thieve;
    public GameObject Fight;
    public Texture L1Tex;
    public Texture L2Tex;
    public Texture L3Tex;


    public AudioClip DogSound;
    public AudioClip DogAttack;

    /// <summary>
    /// Recorded in Start; the dog returns here, and its height pins the dog's y.
    /// </summary>
    public Vector3 startLocation;

    Vector3 thivePos;
    /// <summary>
    /// Seconds awake before turning dizzy; degree 2 gives 50 s.
    /// </summary>
    public float DizzyDelay;


    private GameObject activeThieve;
    private Rigidbody rb;

    private bool startFollow;
    private bool startAttack;
    private bool GetBack;
    private string AnimName;
	private int ThieveNum;

    void Start()
    {
        GeneralAudioManager.Instance.AddGameAudioSource(GetComponent<AudioSource>());

        startLocation = transform.position;
        Thieve = null;
        StartCoroutine(DizzyTime());
        AnimName = "idle";
        rb = GetComponent<Rigidbody>();
    }


    bool DogSoundGate;
	void FixedUpdate()
    {
        if (!isPaused)
        {
            if (!isDizzy)
            {
                // The bark plays once per wake-up; EatBone clears the gate.
                if (!DogSoundGate)
                {
                    DogSoundGate = true;
                    GetComponent<AudioSource>().clip = DogSound;
                    GetComponent<AudioSource>().Play();
                }
                transform.position = new Vector3(transform.position.x, startLocation.y, transform.position.z);

                if (startFollow)
                {
                    thivePos = activeThieve.transform.position;
                    // Heads for a spot 2.5 units behind the thief on z, at the dog's own height.
                    gameObject.GetComponent<Rigidbody>().MovePosition(Vector3.MoveTowards(transform.position, new Vector3(thivePos.x, startLocation.y, thivePos.z - 2.5f), speed * Time.deltaTime));

                    AnimName = "run";
                    transform.LookAt(activeThieve.transform);

                    // Within 5 units on both x and z, each step spawns a Fight effect at the
                    // midpoint and slows the thief to DogDegree/2 in integer math (degree 3 gives
                    // 1); degree 0 freezes the thief. getBack ends the chase 1.3 s later.
                    if (Mathf.Abs(thivePos.x - transform.position.x) < 5)
                    {
                        if (Mathf.Abs(thivePos.z - transform.position.z) < 5)
                        {
                            GameObject SplashPrefab = (GameObject)Instantiate(Fight, (transform.position + activeThieve.transform.position)/2, Quaternion.identity);
                            activeThieve.GetComponent<ThievesScript>().speed = DogDegree/2;
                                
                            if (DogDegree <= 0)
                            {
                                activeThieve.GetComponent<ThievesScript>().Freeze();
                            }
                            startAttack = true;
                            StartCoroutine(getBack());
                        }
                    }
                }
                else
                {
                    startAttack = false;
                    rb.MovePosition(Vector3.MoveTowards(transform.position, startLocation, speed * Time.deltaTime));
                    transform.LookAt(startLocation);

                    AnimName = "run";
                    GetComponent<Animation>().Play(AnimName);
                    // Within 0.5 on both x and z the dog counts as home: it idles, stops and locks
                    // its rotation.
                    if (Mathf.Abs(startLocation.x - transform.position.x) < .5f)
                    {
                        if (Mathf.Abs(startLocation.z - transform.position.z) < .5f)
                        {
                            AnimName = "idle";
                            GetComponent<Animation>().Play(AnimName);

                            transform.rotation = new Quaternion(0, 180, 0, 0);
                            rb.velocity = Vector3.zero;
                            rb.freezeRotation = true;
                        }
                        else
                        {
                            AnimName = "run";
                            rb.freezeRotation = false;
                            GetComponent<Animation>().Play(AnimName);
                        }
                    }
                    else
                    {
                        AnimName = "run";
                        rb.freezeRotation = false;
                        GetComponent<Animation>().Play(AnimName);
                    }
                }

                // A deactivated thief releases the claim and restores speed from the degree.
                if (activeThieve != null && !activeThieve.activeInHierarchy)
                {
                    activeThieve = null;
                    Thieve = null;
                    startFollow = false;
                    CatchOne = false;
                    speed = 16 - (DogDegree * 2);
                }

                if (startAttack)
                {
                    AnimName = "attack";
                    GetComponent<Animation>().Play(AnimName);
                }
                else
                    AnimName = "run";
            }
            else
            {
                // A dizzy dog stays still with its rotation locked.
                rb.velocity = Vector3.zero;
                rb.freezeRotation = true;
            }
        }
        else
        {
            rb.velocity = Vector3.zero;
            rb.freezeRotation = true;
            GetComponent<Animation>().Stop();
        }
    }

    /// <summary>
    /// Waits DogNo seconds, then claims the thief only if no other dog has set Coted and this dog
    /// has claimed no other meanwhile, so each thief is chased by at most one dog.
    /// </summary>
    IEnumerator FollowThieve(GameObject Thief)
    {
        yield return new WaitForSeconds(DogNo);
        if (!Thief.GetComponent<ThievesScript>().Coted && !CatchOne)
        {
            Thief.GetComponent<ThievesScript>().Coted = true;
            activeThieve = Thief;
            startFollow = true;
            CatchOne = true;

            AnimName = "run";
            GetComponent<Animation>().Play(AnimName);
            GetComponent<AudioSource>().clip = DogAttack;
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Resuming restores speed from the degree and enables the collider only if the dog is not
    /// dizzy.
    /// </summary>
    public void Pause(bool pause)
    {
        if (pause)
        {
            isPaused = true;
            speed = 0;
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<Rigidbody>().freezeRotation = true;

            GetComponent<Animation>().Stop();

            if(!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().Pause();
                GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {
            isPaused = false;
            speed = 16 - (DogDegree * 2);
            GetComponent<CapsuleCollider>().enabled = !isDizzy;
            GetComponent<Rigidbody>().freezeRotation = true;

            if(!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().UnPause();
                GetComponent<AudioSource>().volume = 1;
            }
        }
    }

    /// <summary>
    /// Waits DizzyDelay seconds; if the dog is paused then, the loop holds until it resumes.
    /// Turning dizzy disables the collider and slows a still-active chased thief to speed 4.
    /// </summary>
    IEnumerator DizzyTime()
    {
        if (!isDizzy)
        {
            yield return new WaitForSeconds(DizzyDelay);
            while (isPaused)
            {
                yield return null;
            }
            isDizzy = true;

            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<Rigidbody>().freezeRotation = true;

            AnimName = "death";
            GetComponent<Animation>().Play(AnimName);

            if (activeThieve != null && activeThieve.activeInHierarchy)
                activeThieve.GetComponent<ThievesScript>().speed = 4;
        }
    }

    /// <summary>
    /// Wakes the dog, re-enables its collider, lets the bark play again and restarts the dizzy
    /// timer.
    /// </summary>
    public void EatBone()
    {
        isDizzy = false;
        DogSoundGate = false;
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<Rigidbody>().freezeRotation = false;
        StartCoroutine(DizzyTime());
        AnimName = "getup";
        GetComponent<Animation>().Play(AnimName);
    }

    /// <summary>
    /// Clears the chase and dizzy state; position and speed stay as they are.
    /// </summary>
    public void ResetAll()
    {
        isDizzy = false;
        FinishJob = false;
        activeThieve = null;
        Thieve = null;
        startFollow = false;
        CatchOne = false;

        StopCoroutine(DizzyTime());
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<Rigidbody>().freezeRotation = false;
    }

    /// <summary>
    /// Degree 4 gives speed 8 and a 30 s delay; degree 0 gives 16 and 70 s.
    /// </summary>
    public void setDogPower(int Degree)
    {
        Debug.Log("Start Upgrading at: "+Degree);

        changeTextureByPower(Degree);
        DogDegree = Degree;
        speed = 16 - (Degree * 2);

        DizzyDelay = 70 - (Degree * 10);
    }

    /// <summary>
    /// Only degrees 4, 2 and 0 change the texture; any other keeps the current one. A child named
    /// "spine1_loResSpine1" must exist.
    /// </summary>
    public void changeTextureByPower(int Degree)
    {
        switch (Degree)
        {
            case 4:
                transform.Find("spine1_loResSpine1").gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = L1Tex;
                break;
            case 2:
                transform.Find("spine1_loResSpine1").gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = L2Tex;
                break;
            case 0:
                transform.Find("spine1_loResSpine1").gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = L3Tex;
                break;
        }
    }
    bool GetBackGate;
    /// <summary>
    /// The gate lets only one 1.3 s timer run; when it ends, the dog heads home.
    /// </summary>
    IEnumerator getBack()
    {
        if (!GetBackGate)
        {
            GetBackGate = true;
            yield return new WaitForSeconds(1.3f);
            startFollow = false;
            GetBackGate = false;
        }
    }

    /// <summary>
    /// Several entries within DogNo seconds can each start FollowThieve, but its CatchOne check
    /// lets only the first one claim.
    /// </summary>
    void OnTriggerEnter(Collider other)
	{
        if (other.tag == "Enemy" && !isDizzy && !CatchOne)
		{
			if(activeThieve == null)
				StartCoroutine(FollowThieve(other.gameObject));
			else if (activeThieve.GetComponent<ThievesScript>().FinishJob == true)
				StartCoroutine(FollowThieve(other.gameObject));

		}

	}
}
