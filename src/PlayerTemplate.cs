using UnityEngine;
using Lean;
using Assets.Scripts;

///------------------------------------ # PlayerTemplate

public class PlayerTemplate : LoLPlayer
{
    /// ############ private
    private bool isCharInitialized;


    /* Prefs needed to instantiate at runtime */
    public GameObject mysticalIslandPref;
    public GameObject brinFreezPref;
    public GameObject castelRaiderPref;
    public GameObject leagueOfLeagePref;




    private void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so a disabled player gets no touch
        // events and no handlers stay on the static events.
        LeanTouch.OnDrag += LeanTouch_OnDrag;

        LeanTouch.OnMultiTap += LeanTouch_OnMultiTap;
    }

    private void OnDisable()
    {
        LeanTouch.OnDrag -= LeanTouch_OnDrag;
        LeanTouch.OnMultiTap -= LeanTouch_OnMultiTap;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()

    {
        /// update player by action
        /// only if the character was Initialized
        if (isCharInitialized)
        {
            // The action controller is only created in the MysticalIsland case of SetCharacter, so
            // other character types never pass this guard.
            playerActionController.CheckAction();

            if (characterStatus == CustomTypes.CharacterStatus.Idle)
            {
            }

        }
    }


    /* create the character depend to 
     * the prev scene content  */
    public override void SetCharacter(CustomTypes.characterType charType)
    {
        switch (charType)
        {
            case CustomTypes.characterType.MysticalIslandCharacter:

                GameObject playerCreated =  Instantiate(mysticalIslandPref) as GameObject;
                playerCreated.transform.parent = this.GetComponent<Transform>();

                animCntLocal = playerCreated.GetComponentInChildren<Animator>();
                rgdLocal = playerCreated.GetComponentInChildren<Rigidbody>();
                // Index 1 skips the root, which GetComponentsInChildren returns first; this needs
                // the prefab to have at least one child transform.
                transLocal = playerCreated.GetComponentsInChildren<Transform>()[1];


                Debug.Log("<b> Animator component :</b>"+animCntLocal.gameObject.name);

                playerMotionController = new MysPlayerMoBehavior(transLocal, rgdLocal, animCntLocal);
                // The SphereCollider's object is passed to the action controller; the prefab must
                // contain one or this throws.
                playerActionController = new MysPlayerActBehavior(animCntLocal, playerCreated.GetComponentInChildren<SphereCollider>().gameObject, this);

                /// set character init
                isCharInitialized = true;

                /// characterStatus to idle
                characterStatus = CustomTypes.CharacterStatus.Idle;

                break;

            case CustomTypes.characterType.BrainFreezCharacter:
                
                break;
            case CustomTypes.characterType.LeagueOfLeageCharacter:
                
                break;
            case CustomTypes.characterType.CastelRaiderCharacter:

                break;

        }
    }

    /* receive the MultiTap Count and show it as log */
    void LeanTouch_OnMultiTap(int fingerCount)
    {
        Debug.Log("MultiTap count " + fingerCount);
    }

    /* receive the drag delta and log
     * the swipe direction */
    void LeanTouch_OnDrag(Vector2 touchPos)
    {
        
        // Only the horizontal part matters: for a drag delta of (3, 5) the dot is 3, a right
        // swipe; any zero-x delta, even a downward one, logs as up.
        float dotProduct = Vector3.Dot(Vector3.right, touchPos);

        if (dotProduct > 0)
        {
            Debug.Log("Right Swipe");
        }
        else if (dotProduct < 0f)
        {
            Debug.Log("left Swipe");
        }
        else if (dotProduct == 0f)
        {
            Debug.Log("Up Swipe");
        }

        Debug.Log("OnDrage" + touchPos);
    }


}
