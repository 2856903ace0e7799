/*
 * Animates and collects a coin: Start runs a short randomised arc and FixedUpdate spins the coin.
 * Touching the player credits one coin to the controller, plays a sound, hides the coin, flies a
 * UI star to StarText and destroys the coin 0.9 s later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class BFCoinScript : MonoBehaviour
{

    public GameObject UIstarPrefab;
    public GameObject Controller;
    public AudioClip CoinSFX;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(AnimateStar(transform));

    }

    /// <summary>
    /// The angle starts at 90 to 134 degrees, because integer Random.Range excludes 135. The loop
    /// ends at 270 degrees, about π radians later, which at 4.5–5.2 rad/s takes roughly 0.6–0.7 s.
    /// </summary>
    IEnumerator AnimateStar(Transform trans)
    {

        float angle = Random.Range(90, 135) * Mathf.PI / 180.0f;
        float radius1 = (Random.Range(0, 2) == 0 ? 1 : -1) * Random.Range(0.1f, 0.2f);
        float radius2 = (Random.Range(0, 2) == 0 ? 1 : -1) * Random.Range(0.1f, 0.2f);
        float radius3 = Random.Range(0.1f, 0.2f);
        float angleInc = Random.Range(4.5f, 5.2f);
        float easingVar = 1f;

        Collect collectScript = trans.gameObject.GetComponent<Collect>();

        while (true)
        {

            // A destroyed transform compares equal to null in Unity, which ends the loop.
            if (trans == null)
                break;

            angle += angleInc * Time.deltaTime * easingVar;

            // Offsets add to the current position each frame rather than to a fixed centre. Cosine
            // stays negative from 90 to 270 degrees, so x and z drift against the sign of their
            // radius while y rises and then falls.
            float xPos = trans.localPosition.x + Mathf.Cos(angle) * radius1;
            float zPos = trans.localPosition.z + Mathf.Cos(angle) * radius2;
            float yPos = trans.localPosition.y + Mathf.Sin(angle) * radius3;

            trans.localPosition = new Vector3(xPos * 1, yPos * 1, zPos * 1);

            if (angle * 180.0f / Mathf.PI >= 270f)
                break;

            yield return null;

        }


    }
    void FixedUpdate()
    {
        transform.Rotate(0, 0.5f, 0);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().CoinsManager(1);
            if (!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().clip = CoinSFX;
                GetComponent<AudioSource>().Play();
            }
            // Hiding the mesh and disabling the collider, instead of destroying the coin at once,
            // lets the sound finish and blocks a second pickup.
            GetComponent<MeshRenderer>().enabled = false;
            GetComponent<SphereCollider>().enabled = false;

            StarAnim(GetComponent<Transform>().position);
            StartCoroutine(Destroyer());
        }
        if (other.tag == "FloorWater")
        {
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
    }
    IEnumerator Destroyer()
    {
        yield return new WaitForSeconds(0.9f);
        Destroy(gameObject);
    }


    void StarAnim(Vector3 pos)
    {

        GameObject icon = Instantiate(UIstarPrefab) as GameObject;
        icon.transform.SetParent(Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
        icon.transform.position = Camera.main.WorldToScreenPoint(pos);
        icon.transform.localScale = Vector3.zero;

        // The icon is destroyed when its 1 s move ends, so the 4 s fade never completes.
        icon.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
        {

            icon.GetComponent<Image>().DOFade(0, 4);
            icon.transform.DOMove(Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().StarText.gameObject.transform.position, 1f).SetEase(Ease.InQuad).OnComplete(() =>
            {

                Destroy(icon.gameObject);

            });

        });

    }

}
