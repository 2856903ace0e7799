// The scenes, built in code as the editor scenes would hold them: names, tags, layers, children and
// inspector values that the game's code looks up. Art is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register ()
	{
		SceneManager.Register ("SplashScreen", 0, BuildSplashScreen);
		SceneManager.Register ("DemoTarget", 1, BuildDemoTarget);
	}

	static GameObject Obj (string name, Transform parent, params Type[] components)
	{
		var go = new GameObject (name, components);
		if (parent != null)
			go.transform.SetParent (parent, false);
		return go;
	}

	static GameObject UI (string name, Transform parent, params Type[] components)
	{
		GameObject go = Obj (name, parent, components);
		go.AddComponent<RectTransform> ();
		return go;
	}

	static Sprite Art (string name)
	{
		return new Sprite { name = name };
	}

	static void BuildSplashScreen ()
	{
		Obj ("Main Camera", null, typeof (Camera)).tag = "MainCamera";
		Transform canvas = UI ("Canvas", null, typeof (Canvas)).transform;
		Image logo = UI ("imgLogo", canvas, typeof (Image)).GetComponent<Image> ();
		logo.sprite = Art ("logo");
		logo.color = new Color (1, 1, 1, 0);
		CanvasGroup loading = UI ("cnvGrpLoading", canvas, typeof (CanvasGroup)).GetComponent<CanvasGroup> ();
		loading.alpha = 0;
		Image star = UI ("imgStar", loading.transform, typeof (Image)).GetComponent<Image> ();
		star.sprite = Art ("star");
		star.type = Image.Type.Filled;
		star.fillAmount = 0;
		GameLoader loader = Obj ("GameLoader", null, typeof (GameLoader)).GetComponent<GameLoader> ();
		loader.imgLogo = logo;
		loader.imgStar = star;
		loader.cnvGrpLoading = loading;
		Obj ("AnalyticsManager", null, typeof (AnalyticsManager));
	}

	static void BuildDemoTarget ()
	{
		Transform arCamera = Obj ("ARCamera", null).transform;
		Obj ("Camera", arCamera, typeof (Camera)).tag = "MainCamera";
	}
}
