/*
 * Handles a bone pickup: when the player enters its trigger, it adds one to the player's
 * BonesCount, asks the controller to spawn the next bone and deactivates itself. It then flies a
 * UI bone icon towards the controller's Bones counter.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BoneScript : MonoBehaviour
{

    public GameObject Player;
    public GameObject Controller;
    public GameObject UIbonePrefab;
    public AudioClip Bone;

    void OnTriggerEnter(Collider Other)
    {

        if (Other.tag == "Player")
        {
            Player.GetComponent<BrainFreezePlayerMovment>().BonesCount++;
            Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().SpawnBone();
            gameObject.SetActive(false);
            if (!GeneralAudioManager.Instance.IsSFXMuted)
            {
                // The sound plays through the controller's AudioSource because this object has
                // just been deactivated.
                Controller.GetComponent<AudioSource>().PlayOneShot(Bone);
            }
            StarAnim(transform.position);
        }

    }
    void StarAnim(Vector3 pos)
    {

        GameObject icon = Instantiate(UIbonePrefab) as GameObject;
        icon.transform.SetParent(Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
        icon.transform.position = Camera.main.WorldToScreenPoint(pos);
        icon.transform.localScale = Vector3.zero;

        // This is the same tween as the coin star: the icon scales in over 0.4 s, then a 1 s move
        // to the counter destroys it before its 4 s fade completes.
        icon.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
        {

            icon.GetComponent<Image>().DOFade(0, 4);
            icon.transform.DOMove(Controller.GetComponent<BrainFreezeGameControllerNewBehaviourScript>().Bones.gameObject.transform.position, 1f).SetEase(Ease.InQuad).OnComplete(() =>
            {

                Destroy(icon.gameObject);

            });

        });

    }

}
