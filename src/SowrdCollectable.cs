/*
 * Collects a sword pickup when a Player-tagged collider touches it and reports this to
 * CastelRaiderGameManager. While the pickup stays enabled, it deactivates itself on any frame
 * where the manager says the sword is held.
 */
using UnityEngine;

public class SowrdCollectable : MonoBehaviour {

    MeshRenderer mshRenLocal;
    BoxCollider bxColLocal;

    void OnEnable()
    {
    }

	// Use this for initialization
	void Start () {
        
        mshRenLocal = this.GetComponent<MeshRenderer>();
        bxColLocal = this.GetComponent<BoxCollider>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
        if ( CastelRaiderGameManager.Instance.hasSword )
        {
            this.gameObject.SetActive(false);
        }
	}

    public void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // The collider and renderer go off at once so a second touch cannot collect again; the
            // object itself stays active until Update sees hasSword.
            bxColLocal.enabled = false;
            mshRenLocal.enabled = false;
            CastelRaiderGameManager.Instance.CollectPlayerWapon();
        }
    }
}
