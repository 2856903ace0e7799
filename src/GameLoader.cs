/*
 * Plays a splash sequence, then loads the DemoTarget scene. The logo fades in, holds, and fades
 * out, and the loading overlay fades in. The star image then fills with the async load progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour
{
	public Image imgLogo, imgStar;
	public CanvasGroup cnvGrpLoading;

	void Start ()
	{
		imgStar.fillAmount = 0;
		StartCoroutine (BegainGameSequence ());
	}
		
	IEnumerator BegainGameSequence ()
	{
		yield return new WaitForSeconds (0.1f);

		imgLogo.DOColor (Color.white, 1.0f).SetEase (Ease.OutBack);
		yield return new WaitForSeconds (2.0f);
		imgLogo.DOColor (new Color (1, 1, 1, 0), 1.0f).SetEase (Ease.InBack);
		yield return new WaitForSeconds (1.0f);
		cnvGrpLoading.DOFade (1.0f, 0.15f);
		yield return new WaitForSeconds (0.16f);
		yield return StartCoroutine (loadAsync ());
	}

	IEnumerator loadAsync ()
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync ("DemoTarget");
		while (true)
		{
			imgStar.fillAmount = operation.progress;

			// Unity's async load progress stops at 0.9 until the scene activates, so the fill is
			// snapped to full at that point.
			if (operation.progress >= 0.9f)
			{
				imgStar.fillAmount = 1.0f;
			}

			if (operation.isDone)
			{
				imgStar.fillAmount = 1.0f;
				break;
			}
			yield return null;

		}
	}
}
