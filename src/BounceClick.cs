/*
 * Scales its button up by 0.2 on pointer down and back to OrigScaleValue on pointer up, only while
 * the Button found in Start is interactable; SetUpdate(true) makes the tweens use unscaled time,
 * so they still play when Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class BounceClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public float OrigScaleValue;

	private UnityEngine.UI.Button btnLocal;

	// Use this for initialization
	void Start ()
	{
		btnLocal = GetComponent<UnityEngine.UI.Button>();
	}

	public void OnPointerDown(PointerEventData data)
	{
		if(btnLocal.interactable){
			transform.DOScale(new Vector3(OrigScaleValue+0.2f,OrigScaleValue+0.2f,OrigScaleValue+0.2f),0.2f).SetEase(Ease.InBack).SetUpdate(true);
		}
	}

	public void OnPointerUp(PointerEventData data)
	{
		if(btnLocal.interactable){
			transform.DOScale(new Vector3(OrigScaleValue,OrigScaleValue,OrigScaleValue),0.2f).SetEase(Ease.OutBack).SetUpdate(true);
		}
	}

}
