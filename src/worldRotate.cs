using UnityEngine;

public class worldRotate : MonoBehaviour
{
    private float timer = 3f;
    private void Start()
    {
    }
    private void Update()
    {
        // One tween, started on the first frame, adds its rotation once.
        if (this.timer > 0f)
        {
            DG.Tweening.ShortcutExtensions.DORotate(base.transform, new Vector3(-90f, 360f, 0f), 5f, DG.Tweening.RotateMode.WorldAxisAdd);
            this.timer = 0f;
        }
    }
}
