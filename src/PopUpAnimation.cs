/*
 * Pops its object in on each enable and out on request, using DOTween scale tweens with a back
 * ease. SetUpdate(true) lets the tweens run while the time scale is 0, but the Delay wait before
 * them uses scaled time.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PopUpAnimation : MonoBehaviour
{
	public float Duration = 0.6f;
	public float OrigScaleValue;
	public float Delay;
	bool IsShown;

	void OnEnable () 
	{
		// Starting at zero scale keeps the object invisible during the Delay wait.
		transform.localScale = Vector3.zero;
		StartCoroutine (ShowAni ());
	}

	public void HideAniMethod () 
	{
		// An object already collapsed on x skips the hide.
		if (transform.localScale.x == 0) 
		{
			return;
		}
		StartCoroutine (HideAni ());
	}

	IEnumerator ShowAni () 
	{
		yield return new WaitForSeconds (Delay);
		transform.localScale = Vector3.zero;
		transform.DOScale (new Vector3(OrigScaleValue,OrigScaleValue,OrigScaleValue) , Duration).SetEase (Ease.InOutBack).SetUpdate(true);
	}

	IEnumerator HideAni () 
	{
		yield return new WaitForSeconds (Delay);
		// The hide starts from scale 1, not from OrigScaleValue.
		transform.localScale = Vector3.one;
		transform.DOScale (new Vector3(0,0,0) , Duration).SetEase (Ease.InOutBack).SetUpdate(true);
	}
}
