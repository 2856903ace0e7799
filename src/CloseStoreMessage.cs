/*
 * Shrinks the parent object to zero over 0.4 s, then destroys it once the tween finishes.
 */
using DG.Tweening;
using UnityEngine;

public class CloseStoreMessage : MonoBehaviour
{
    public void close()
    {
        transform.parent.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                Destroy(transform.parent.gameObject);
            });
    }
}
