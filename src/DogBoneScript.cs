/*
 * Flies a thrown bone to a dog in two 0.5 s linear tweens, then has the dog eat it and destroys
 * the bone.
 */
using UnityEngine;
using DG.Tweening;

public class DogBoneScript : MonoBehaviour
{

    private Quaternion dir;
    private Vector3 pos;

    void FixedUpdate()
    {
    }

    public void Direction(Vector3 target, GameObject Dog)
    {
        Vector3 midpoint = (transform.position + target) / 2;
        // The apex is at five times the midpoint's height; a start y of 2 and a target y of 0 give
        // a midpoint y of 1 and an apex of 5.
        transform.DOMove(new Vector3(midpoint.x, midpoint.y * 5, midpoint.z), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
          {
               transform.DOMove(target, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
             {
                 Dog.GetComponent<DogScript>().EatBone();
                 Destroy(gameObject);
             });

          });
    }
}
