/*
 * One-shot health pickup. The first Player contact notifies the game manager through
 * CollectPotion, spawns a copy of the health particles, hides the mesh and collider, and plays the
 * collect sound.
 */
using UnityEngine;

public class CastleRaiderPotion : MonoBehaviour
{

    bool isTaken;
    public ParticleSystem healthParticles;
    AudioSource audSrcLocal;
    public AudioClip audClpCollect;
    MeshRenderer mshRenLocal;
    BoxCollider bxColLocal;

    public CastleRaiderPotion()
    {

    }

    // Use this for initialization
    void Start()
    {
        audSrcLocal = gameObject.AddComponent<AudioSource>();
        audSrcLocal.clip = audClpCollect;
        audSrcLocal.playOnAwake = false;
        audSrcLocal.loop = false;

        mshRenLocal = GetComponent<MeshRenderer>();
        bxColLocal = GetComponent<BoxCollider>();
        GeneralAudioManager.Instance.AddGameAudioSource(audSrcLocal);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            if (!isTaken)
            {
                // isTaken and the disabled collider both stop a second contact from collecting
                // again. The object stays active so its audio source can finish playing.
                isTaken = true;
                CastelRaiderGameManager.CollectPotion();
                GameObject objTemp = Instantiate(healthParticles.gameObject, transform.position, Quaternion.identity) as GameObject;
                objTemp.GetComponent<ParticleSystem>().Play();
                bxColLocal.enabled = false;
                mshRenLocal.enabled = false;
                audSrcLocal.Play();

            }
        }
    }

}
