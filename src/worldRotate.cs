using UnityEngine;

public class worldRotate : MonoBehaviour
{
    private float timer = 3f;
    private void Start()
    {
    }
    private void Update()
    {
        // A new tween starts every frame for the first 3 seconds, each adding its rotation on top.
        if (this.timer > 0f)
        {
            DG.Tweening.ShortcutExtensions.DORotate(base.transform, new Vector3(-90f, 360f, 0f), 5f, DG.Tweening.RotateMode.WorldAxisAdd);
            this.timer -= Time.deltaTime;
        }
    }
}
