using UnityEngine;
using DG.Tweening;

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
            transform.DORotate(new Vector3(-90f, 360f, 0f), 5f, RotateMode.WorldAxisAdd);
            this.timer = 0f;
        }
    }
}
