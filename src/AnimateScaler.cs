/*
 * Each time the object is enabled, waits briefly, then tweens every transform in the letters array
 * to uniform scale 1 over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Analytics;

public class AnimateScaler : MonoBehaviour {

    public Transform letter_1;
    public Transform letter_2;
    public Transform letter_3;
    public Transform letter_4;

    public Transform[] letters;

    // Use this for initialization
    void Start () {
    }

    private void OnEnable() {
        // Starting from OnEnable replays the animation whenever the object is reactivated.
        StartCoroutine(ScalerDelay(0.1f));
    }

    IEnumerator ScalerDelay(float delay) {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i <= letters.Length - 1; i++) {
            // The tween starts from each letter's current scale.
            letters[i].DOScale(1, 0.5f);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
