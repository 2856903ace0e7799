// The scenes, built in code as the editor scenes would hold them: names, tags, layers, children and
// inspector values that the game's code looks up. Art, sounds and fonts are blank placeholders.
using System;
using System.Collections.Generic;
using CustomTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The card targets' tags, as DetectorManager compares them.</summary>
	public static readonly string[] CardTags = { "trgMysticalIsland", "trgBrainFreez", "trgCastelRaider", "trgLegueOfLeagues" };

	/// <summary>
	/// Team files are registered first, each as a TextAsset under Teams/ plus its file name without
	/// extension, so x.txt becomes Teams/x. Directory.GetFiles throws when Resources/Teams is
	/// missing beside the executable.
	/// </summary>
	public static void Register ()
	{
		foreach (string file in System.IO.Directory.GetFiles (System.IO.Path.Combine (AppContext.BaseDirectory, "Resources", "Teams")))
			Resources.Register ("Teams/" + System.IO.Path.GetFileNameWithoutExtension (file), new TextAsset (System.IO.File.ReadAllText (file)));
		SceneManager.Register ("SplashScreen", 0, BuildSplashScreen);
		SceneManager.Register ("DemoTarget", 1, BuildDemoTarget);
	}

	static GameObject Obj (string name, Transform parent, params Type[] components)
	{
		var go = new GameObject (name, components);
		// A null parent leaves the object at the scene root; with worldPositionStays false,
		// positions set later are local to the parent.
		if (parent != null)
			go.transform.SetParent (parent, false);
		return go;
	}

	static T Add<T> (string name, Transform parent) where T : Component
	{
		return Obj (name, parent, typeof (T)).GetComponent<T> ();
	}

	static GameObject UI (string name, Transform parent, params Type[] components)
	{
		GameObject go = Obj (name, parent, components);
		// RectTransform is added after creation, so a UI object's component list never has to name
		// it.
		go.AddComponent<RectTransform> ();
		return go;
	}

	static T UI<T> (string name, Transform parent, float scale = 1) where T : Component
	{
		T c = UI (name, parent, typeof (T)).GetComponent<T> ();
		// Scale is uniform; 0 leaves the element collapsed, and GameHost's screen printout skips
		// it and all its children.
		c.transform.localScale = Vector3.one * scale;
		return c;
	}

	static GameObject Panel (string name, Transform parent, bool active = false)
	{
		GameObject go = UI (name, parent);
		// Panels start inactive unless active is true, which no caller here passes.
		go.SetActive (active);
		return go;
	}

	static Sprite Art (string name)
	{
		// Only the name is set, which is what the screen printout shows for an image.
		return new Sprite { name = name };
	}

	static AudioClip Sound (string name, float length = 1)
	{
		// Length defaults to 1 second; music below gets 60, win and lose 3, transitions 2.
		return new AudioClip { name = name, length = length };
	}

	/// <summary>A Text with the Outline every themed label carries.</summary>
	static Text Label (string name, Transform parent, string text, float scale = 1)
	{
		Text t = UI<Text> (name, parent, scale);
		t.text = text;
		t.gameObject.AddComponent<Outline> ();
		return t;
	}

	/// <summary>A button with its Image, a bounce on press and, unless label is null, a child Text.</summary>
	static Button Btn (string name, Transform parent, out Image image, string label = null, float scale = 0)
	{
		// Scale defaults to 0, so a button starts collapsed unless the caller passes a scale, as
		// the tutorial, store and close buttons do with 1.
		Button b = UI<Button> (name, parent, scale);
		image = b.gameObject.AddComponent<Image> ();
		image.sprite = Art (name);
		b.targetGraphic = image;
		// BounceClick is told its original scale is 1 even when the button itself starts at 0.
		b.gameObject.AddComponent<BounceClick> ().OrigScaleValue = 1;
		// The caption is always the child Text, so its path is the button's path plus /Text.
		if (label != null)
			Label ("Text", b.transform, label);
		return b;
	}

	static Image Img (string name, Transform parent, float scale = 1)
	{
		Image i = UI<Image> (name, parent, scale);
		i.sprite = Art (name);
		return i;
	}

	static void BuildSplashScreen ()
	{
		// The camera is tagged MainCamera, the tag Camera.main relies on.
		Obj ("Main Camera", null, typeof (Camera)).tag = "MainCamera";
		Transform canvas = UI ("Canvas", null, typeof (Canvas)).transform;
		Image logo = UI<Image> ("imgLogo", canvas);
		logo.sprite = Art ("logo");
		// Logo and loading group start fully transparent and the star empty; GameLoader gets all
		// three references.
		logo.color = new Color (1, 1, 1, 0);
		CanvasGroup loading = UI<CanvasGroup> ("cnvGrpLoading", canvas);
		loading.alpha = 0;
		Image star = UI<Image> ("imgStar", loading.transform);
		star.sprite = Art ("star");
		star.type = Image.Type.Filled;
		star.fillAmount = 0;
		// GameLoader and AnalyticsManager sit at the scene root, outside the canvas.
		GameLoader loader = Add<GameLoader> ("GameLoader", null);
		loader.imgLogo = logo;
		loader.imgStar = star;
		loader.cnvGrpLoading = loading;
		Obj ("AnalyticsManager", null, typeof (AnalyticsManager));
	}

	static void BuildDemoTarget ()
	{
		Transform arCamera = Obj ("ARCamera", null).transform;
		// ARCamera sits 6 up and 6 back, tilted 45 degrees down toward the origin; its child
		// Camera is the one Camera.main returns.
		arCamera.position = new Vector3 (0, 6, -6);
		arCamera.rotation = Quaternion.Euler (45, 0, 0);
		Obj ("Camera", arCamera, typeof (Camera)).tag = "MainCamera";
		var targets = new Dictionary<string, Transform> ();
		foreach (string tag in CardTags) {
			// Each card target is named and tagged with its card tag, the tag GameHost's tracking
			// searches for.
			GameObject target = Obj (tag, null, typeof (TargetTrackingHandler));
			target.tag = tag;
			targets [tag] = target.transform;
		}
		// Renaming keeps the tag, so the Mystical Island target is still found by
		// trgMysticalIsland.
		targets ["trgMysticalIsland"].name = "MysticalIslandEnviromentCreator";

		DetectorManager detector = Add<DetectorManager> ("DetectorManager", null);
		// BuildUI returns the controller and hands back NoTargetDetected through the out field.
		detector.localUIController = BuildUI (out detector.noTargetDetected);
		// The audio and leaderboard objects come after BuildUI, which BuildFacebook needs: it
		// finds the UI canvas by name.
		BuildAudio ();
		BuildFacebook ();
		BuildMysticalIsland (detector, targets ["trgMysticalIsland"], detector.localUIController);
		BuildBrainFreeze (detector, targets ["trgBrainFreez"], detector.localUIController);
		BuildCastleRaider (detector, targets ["trgCastelRaider"], detector.localUIController);
		BuildLeague (detector, targets ["trgLegueOfLeagues"], detector.localUIController);

	}

	/// <summary>
	/// ThemeNames is indexed by a TargetType's numeric value, so its entries must follow that
	/// enum's order; Games only lists the four games to build.
	/// </summary>
	static readonly string[] ThemeNames = { "", "MysticalIsland", "BrainFreeze", "LeagueOfLeagues", "CastleRaider" };
	static readonly TargetType[] Games = { TargetType.MysticalIsland, TargetType.BrainFreez, TargetType.LeagueOfLeage, TargetType.CastelRaider };

	/// <summary>The "UI" canvas with every panel, in the hierarchy order the panel animations index.</summary>
	static UIController BuildUI (out GameObject noTarget)
	{
		Transform canvas = UI ("UI", null, typeof (Canvas)).transform;
		UIController ui = canvas.gameObject.AddComponent<UIController> ();
		// NoTargetDetected is the canvas's first child, at scale 2 and active, while every panel
		// built after it starts inactive.
		noTarget = Img ("NoTargetDetected", canvas, 2).gameObject;

		Transform start = Panel ("StartScreen", canvas).transform;
		ui.StartUI = start.gameObject;
		ui.imgLogo = Img ("imgLogo", start, 0);
		ui.btnPlay = Btn ("btnPlay", start, out ui.imgBtnStart, "Play");
		ui.btnSettingsHome = Btn ("btnSettingsHome", start, out ui.imgBtnSettingsHome, "Settings");
		// Both fields point at the same Image.
		ui.igmBtnSettingsHome = ui.imgBtnSettingsHome;
		ui.BtnLeaderBoard = Btn ("BtnLeaderBoard", start, out ui.imgBtnLeaderBoard, "Leaderboard");

		Transform main = Panel ("MainScreen", canvas).transform;
		ui.mainUI = main.gameObject;
		// The static Score label starts at scale 0 and its counter is its child, so the printout
		// skips both until the label is scaled up.
		ui.txtScoreMainStatic = Label ("txtScore", main, "Score", 0);
		ui.txtScoreMain = Label ("txtScoreCounter", ui.txtScoreMainStatic.transform, "0");
		ui.imgHealthBG = Img ("HealthContainer", main);
		Transform mask = UI ("SliderMask", ui.imgHealthBG.transform).transform;
		ui.sldrHealth = UI<Slider> ("HealthSlider", mask);
		ui.sldrHealth.value = 1;
		ui.imgHealthSlider = Img ("Fill", ui.sldrHealth.transform);
		ui.imgHealthIcon = Img ("imgHealthIcon", ui.imgHealthBG.transform);
		Transform jems = UI ("JemContainer", main).transform;
		// The gem container starts at scale 0 and each of the three gems inactive.
		jems.localScale = Vector3.zero;
		ui.imgJimBackground = Img ("HealthBG", jems);
		ui.imgJim1 = Img ("Jem1", ui.imgJimBackground.transform);
		ui.imgJim2 = Img ("Jem2", ui.imgJimBackground.transform);
		ui.imgJim3 = Img ("Jem3", ui.imgJimBackground.transform);
		foreach (Image jem in new[] { ui.imgJim1, ui.imgJim2, ui.imgJim3 })
			jem.gameObject.SetActive (false);
		ui.BtnPause = Btn ("BtnPause", main, out ui.imgBtnPause);
		ui.txtLevelNumb = Label ("txtLevelNumb", main, "", 0);
		ui.txtLevelNumb.gameObject.SetActive (false);

		Transform pause = Panel ("PauseScreen", canvas).transform;
		ui.PauseUI = pause.gameObject;
		ui.btnContinuePause = Btn ("btnContinuePause", pause, out ui.imgBtnContinue, "Continue");
		ui.btnRestartPause = Btn ("btnRestartPause", pause, out ui.imgBtnReplay, "Restart");
		ui.btnSettingsPause = Btn ("btnSettingsPause", pause, out ui.imgBtnSettingsPause, "Settings");
		ui.btnHomePause = Btn ("btnHomePause", pause, out ui.imgBtnHome, "Home");

		Transform end = Panel ("EndScreen", canvas).transform;
		ui.EndUI = end.gameObject;
		ui.txtGameOver = Label ("txtGameOver", end, "Game Over", 0);
		ui.txtScoreEndStatic = Label ("txtFinalScore", end, "Score", 0);
		ui.txtScoreEnd = Label ("txtFinalScoreCounter", ui.txtScoreEndStatic.transform, "0");
		ui.btnRestartEndLevel = Btn ("btnRestartEndLevel", end, out ui.imgBtnReplayEnd, "Replay");
		ui.btnHomeEndLevel = Btn ("btnHomeEndLevel", end, out ui.imgBtnHomeEnd, "Home");

		Transform message = Panel ("StartMessage", canvas).transform;
		ui.startMessageUI = message.gameObject;
		ui.txtStartMessage = Label ("txtStartMessage", message, "");

		Transform tutorial = Panel ("Tutorial", canvas).transform;
		// Tutorial is both inactive and at scale 0.
		tutorial.localScale = Vector3.zero;
		ui.TutorialUI = tutorial.gameObject;
		ui.imgTutorial = Img ("imgTutorial", tutorial);
		ui.btnTutorialClose = Btn ("btnTutorialClose", tutorial, out ui.imgBtnClose, null, 1);

		Transform win = Panel ("WinScreen", canvas).transform;
		ui.winScreenUI = win.gameObject;
		ui.txtWin = Label ("txtWin", win, "You Win!", 0);
		ui.txtScoreWinStatic = Label ("txtScoreWinStatic", win, "Score", 0);
		// Unlike the other score counters, txtScoreWin is a sibling of its static label with its
		// own zero scale.
		ui.txtScoreWin = Label ("txtScoreWin", win, "0", 0);
		ui.btnReplayWin = Btn ("btnReplayWin", win, out ui.imgBtnReplayWin, "Replay");
		ui.btnleaderboardWin = Btn ("btnleaderboardWin", win, out ui.imgBtnLeaderboardWin, "Leaderboard");
		ui.btnHomeWin = Btn ("btnHomeWin", win, out ui.imgBtnHomeWin, "Home");

		Transform settings = Panel ("SettingsScreen", canvas).transform;
		ui.settingsUI = settings.gameObject;
		ui.txtSettings = Label ("txtSettings", settings, "Settings", 0);
		ui.btnMusicEffect = Btn ("btnMusicEffect", settings, out ui.imgBtnMusicEffect, "Music");
		ui.btnSoundEffect = Btn ("btnSoundEffect", settings, out ui.imgBtnSoundEffect, "Sound");
		ui.btnCredits = Btn ("btnCredits", settings, out ui.imgBtnCredits, "Credits");
		ui.btnBackSettings = Btn ("btnBackSettings", settings, out ui.imgBtnSettingsBack, "Back");

		Transform credits = Panel ("CreditsScreen", canvas).transform;
		ui.CreditsScreen = credits.gameObject;
		var lines = new List<Transform> ();
		foreach (string line in new[] { "Design", "Art", "Code", "Music" })
			lines.Add (Label ("txt" + line, credits, line, 0).transform);
		// AnimateScaler gets the four credit lines in order.
		credits.gameObject.AddComponent<AnimateScaler> ().letters = lines.ToArray ();
		Image closeCredits;
		// The close buttons of credits and the no-internet pop-up carry CloseParent.
		Btn ("btnCloseCredits", credits, out closeCredits, null, 1).gameObject.AddComponent<CloseParent> ();

		ui.GoalsCounter = Panel ("GoalsCounter", canvas);
		ui.GoalsEffects = Panel ("GoalsEffects", canvas);

		Transform noInternet = Panel ("NoInternetPopUp", canvas).transform;
		ui.NoInternetPopUp = noInternet.gameObject;
		noInternet.gameObject.AddComponent<PopUpAnimation> ().OrigScaleValue = 1;
		Label ("txtNoInternet", noInternet, "No internet connection");
		Image closeNoInternet;
		Btn ("btnCloseNoInternet", noInternet, out closeNoInternet, null, 1).gameObject.AddComponent<CloseParent> ();

		ui.fntMysticalIsland = new Font { name = "MysticalIsland" };
		ui.fntBrainFreeze = new Font { name = "BrainFreeze" };
		ui.fntCastleRaider = new Font { name = "CastleRaider" };
		ui.fntLOL = new Font { name = "LeagueOfLeagues" };
		// Each game gets one sprite per UIElementType, named after its theme entry, a slash and
		// the element.
		foreach (TargetType game in Games) {
			var set = new UIGameContainer { gameType = game };
			foreach (UIElementType element in Enum.GetValues (typeof (UIElementType)))
				set.lstGameSprites.Add (new UISpriteContainer { elementType = element, elementSprite = Art (ThemeNames [(int)game] + "/" + element) });
			ui.lstGameUI.Add (set);
		}

		ui.imgOverLay = Img ("imgOverLay", canvas);
		// The overlay is red at alpha 0 and starts inactive.
		ui.imgOverLay.color = new Color (1, 0, 0, 0);
		ui.imgOverLay.gameObject.SetActive (false);
		// BlockPanel is added last so it is the canvas's last child, drawn over every panel;
		// GameHost finds it at UI/BlockPanel, and while active it stops presses on everything
		// outside it.
		ui.BlockPanel = Panel ("BlockPanel", canvas);
		ui.BlockPanel.AddComponent<Image> ();
		return ui;
	}

	static void BuildAudio ()
	{
		GeneralAudioManager audio = Add<GeneralAudioManager> ("GeneralAudioManager", null);
		audio.clpButton = Sound ("button", 0.2f);
		// Each game gets one AudioContainer: 60-second main and loop clips, 3-second win and lose
		// clips, and a 2-second transition. The lose clip goes in clpLoos.
		foreach (TargetType game in Games) {
			string n = ThemeNames [(int)game] + "/";
			audio.lstAudioContainer.Add (new AudioContainer {
				targetType = game, clpMainUI = Sound (n + "MainUI", 60), clpLoop1 = Sound (n + "Loop1", 60), clpLoop2 = Sound (n + "Loop2", 60),
				clpLoop3 = Sound (n + "Loop3", 60), clpLoop4 = Sound (n + "Loop4", 60), clpWin = Sound (n + "Win", 3), clpLoos = Sound (n + "Lose", 3),
				clpTransition = Sound (n + "Transition", 2)
			});
		}
		Add<SoundManager> ("SoundManager", null);
	}

	static void BuildFacebook ()
	{
		FacebookInit facebook = Add<FacebookInit> ("FacebookInit", null);
		// This lookup needs the UI canvas active and at the root.
		Transform canvas = GameObject.Find ("UI").transform;
		// The leaderboard menu is another inactive panel under UI, with an empty container and a
		// back button that closes it.
		facebook.LeaderBoardMenu = Panel ("LeaderBoardMenu", canvas).transform;
		facebook.LeaderBoardCon = UI ("LeaderBoardCon", facebook.LeaderBoardMenu).transform;
		Image back;
		Btn ("btnBackLeaderBoard", facebook.LeaderBoardMenu, out back, null, 1).gameObject.AddComponent<CloseParent> ();
		// The back button's Image is handed to the UIController.
		canvas.GetComponent<UIController> ().imgBtnBackLeaderBoard = back;
		// Adding the leaderboard put a panel after BlockPanel, so BlockPanel is moved back to the
		// end to stay on top.
		canvas.GetComponent<UIController> ().BlockPanel.transform.SetAsLastSibling ();

		// The row is built parentless and passed through Engine.MakeAsset before its children are
		// added; FacebookInit gets it as LeaderBoardPrefab.
		Transform row = Engine.MakeAsset (UI ("LeaderBoardRow", null)).transform;
		Label ("txt", UI ("NumCon", row).transform, "");
		Transform data = UI ("DataCon", row).transform;
		Label ("txtName", data, "");
		Label ("txtScore", data, "");
		UI<RawImage> ("Image", data);
		facebook.LeaderBoardPrefab = row;
	}
}
