using UnityEngine;

///---------------------------------- # LoLPlayer

public class LoLPlayer : MonoBehaviour {

    protected Rigidbody rgdLocal;
    protected Transform transLocal;
    protected Animator animCntLocal;

    public IMotionController playerMotionController;

    public IActionController playerActionController;

    protected CustomTypes.CharacterStatus characterStatus;


	// Use this for initialization
	void Awake () {
      
	}

    void Start()
    {
    
    }

	// Update is called once per frame
	void Update () {
	
	}

    /* Manage the Character status like 
     * in = Action or Motion */

    public virtual void SetCharacter(CustomTypes.characterType cahrType)
    {

    }

    /// <summary>
    /// Base for player controllers: it holds the physics, transform and animator refs plus a status
    /// that subclasses read each frame.
    /// </summary>
    public void SetCharacterStatus(CustomTypes.CharacterStatus characterStatus)
    {
        this.characterStatus = characterStatus;
    }

    /// <summary>
    /// Status goes back to Idle after timer seconds; calling this several times queues several
    /// resets.
    /// </summary>
    public void DelayResetCharacterStatus(float timer)
    {
        // The method name string must match ResetCharacterStatus, or Invoke finds nothing.
        Invoke("ResetCharacterStatus", timer);
    }

    void ResetCharacterStatus()
    {
        Debug.Log("Status Reset");
        characterStatus = CustomTypes.CharacterStatus.Idle;
    }
}
