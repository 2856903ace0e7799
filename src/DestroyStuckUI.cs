/*
 * On disable, the object is destroyed, or shrunk to zero scale if justDisableIt is set; enabling
 * restores full scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyStuckUI : MonoBehaviour
{

    public bool justDisableIt;

    void OnDisable()
    {
        if (justDisableIt)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        transform.localScale = Vector3.one;
    }
}
