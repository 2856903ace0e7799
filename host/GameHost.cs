// The start program's commands: each typed line becomes frames, camera tracking and input for the
// engine stand-in, and `screen` prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
	/// <summary>
	/// Filled on the first Start and replayed on every Start after it: each writable static field
	/// of the game's assembly, mapped to the value it held once its type's static constructor had
	/// run.
	/// </summary>
	static Dictionary<FieldInfo, object> launchStatics;
	readonly TextWriter output;
	/// <summary>
	/// Tag of the card the simulated camera sees, or null. While it is set and tracked is null,
	/// every frame of Wait looks for an object with that tag.
	/// </summary>
	string cardInView;
	/// <summary>
	/// Handler that received OnTrackingFound for cardInView. Scan and Lose reset it to null so the
	/// next Wait can attach a target built by a newly loaded scene.
	/// </summary>
	TargetTrackingHandler tracked;
	/// <summary>
	/// Object pressed by hold and not yet released; Hold releases it before pressing another, so
	/// only one is held at a time.
	/// </summary>
	GameObject held;

	public GameHost (TextWriter output)
	{
		this.output = output;
	}

	/// <summary>A fresh launch: the game's static fields as at start, the engine reset, the scenes registered and SplashScreen (build index 0) loaded.</summary>
	public void Start ()
	{
		// Statics go back to their launch values before the engine reset and scene load, so the
		// splash scene's scripts never see values left by an earlier run.
		RestoreLaunchStatics ();
		Engine.Reset ();
		Debug.Output = output;
		Scenes.Register ();
		SceneManager.LoadNow ("SplashScreen");
	}

	static void RestoreLaunchStatics ()
	{
		// The snapshot is taken on the first call only; that call and every later one then write
		// all recorded values back.
		if (launchStatics == null) {
			launchStatics = new Dictionary<FieldInfo, object> ();
			foreach (Type t in typeof (DetectorManager).Assembly.GetTypes ()) {
				// Open generic definitions are skipped; their static fields belong to each
				// constructed type rather than to the definition.
				if (t.ContainsGenericParameters)
					continue;
				// Running the static constructor first makes the recorded values the ones its
				// initializers set, not the defaults a type holds before first use.
				RuntimeHelpers.RunClassConstructor (t.TypeHandle);
				// DeclaredOnly records each field once, under the type that declares it; constants
				// and static readonly fields are left out.
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						launchStatics [f] = f.GetValue (null);
			}
		}
		foreach (var kv in launchStatics)
			kv.Key.SetValue (null, kv.Value);
	}

	/// <summary>Runs frames for that many game seconds; the AR camera reports a card in view to each new scene's target.</summary>
	public void Wait (float seconds)
	{
		// Seconds become a whole number of frames, never fewer than one. For a step of 0.02 s,
		// wait 1 runs 50 frames, while wait 0 or a negative time still runs one.
		int frames = Math.Max (1, (int)Math.Round (seconds / Engine.FrameStep));
		for (int i = 0; i < frames; i++) {
			Engine.Frame ();
			// The lookup runs after each frame, so a target created by a scene loaded during the
			// wait is attached on the first frame it exists; once tracked is set, later frames
			// skip it.
			if (cardInView != null && tracked == null) {
				// Each card target in DemoTarget carries its card tag as its GameObject tag.
				GameObject target = GameObject.FindGameObjectWithTag (cardInView);
				tracked = target == null ? null : target.GetComponent<TargetTrackingHandler> ();
				if (tracked != null)
					tracked.OnTrackingFound ();
			}
		}
	}

	/// <summary>Runs one typed command; false on quit.</summary>
	public bool Execute (string line)
	{
		string[] words = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// The words after the command are rejoined with single spaces, so an object path
		// containing spaces reaches Find as one argument; null when only the command was typed.
		string arg = words.Length > 1 ? string.Join (" ", words.Skip (1)) : null;
		switch (words [0]) {
		case "quit":
			return false;
		case "wait":
			float seconds;
			if (arg == null || !float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				output.WriteLine ("wait needs a number of seconds");
			else
				Wait (seconds);
			break;
		case "screen":
			PrintScreen ();
			break;
		case "scan":
			Scan (arg);
			break;
		case "lose":
			Lose ();
			break;
		case "click":
			Click (arg);
			break;
		case "hold":
			Hold (arg);
			break;
		case "release":
			Release ();
			break;
		case "tap":
			Tap (words.Skip (1).ToArray ());
			break;
		case "swipe":
			Swipe (arg);
			break;
		case "touch":
		case "leave":
			// Each name is either a double-quoted string, taken without its quotes, or a run of
			// non-space characters: touch "Heavy Male2 (1)" Dog gives the two names Heavy Male2
			// (1) and Dog.
			Contact (words [0] == "touch", Regex.Matches (arg ?? "", "\"([^\"]*)\"|(\\S+)").Select (m => m.Groups [1].Success ? m.Groups [1].Value : m.Groups [2].Value).ToArray ());
			break;
		case "key":
			KeyCode key;
			if (arg == null || !Enum.TryParse (arg, out key))
				output.WriteLine ("no such key: " + arg);
			else {
				Input.PressKey (key);
				Wait (Engine.FrameStep);
			}
			break;
		default:
			output.WriteLine ("unknown command: " + words [0]);
			break;
		}
		return true;
	}

	void Scan (string tag)
	{
		// Only the tags in Scenes.CardTags are accepted; a missing or unknown tag prints that list
		// and changes nothing.
		if (!Scenes.CardTags.Contains (tag)) {
			output.WriteLine ("no such card: " + tag + " (cards: " + string.Join (", ", Scenes.CardTags) + ")");
			return;
		}
		// A card already in view is lost first, so its handler gets OnTrackingLost before the new
		// card can be attached.
		if (cardInView != null)
			Lose ();
		cardInView = tag;
		tracked = null;
		// With tracked cleared, this frame attaches the new card's target if the current scene has
		// one; otherwise later waits keep looking.
		Wait (Engine.FrameStep);
	}

	void Lose ()
	{
		if (cardInView == null) {
			output.WriteLine ("no card in view");
			return;
		}
		// cardInView is cleared before the frame runs, so Wait cannot attach the same target
		// again.
		cardInView = null;
		if (tracked != null)
			tracked.OnTrackingLost ();
		tracked = null;
		Wait (Engine.FrameStep);
	}

	/// <summary>The first active object of that name or path; says why when there is none.</summary>
	GameObject Find (string name)
	{
		if (name == null) {
			output.WriteLine ("which object?");
			return null;
		}
		GameObject found = GameObject.Find (name);
		if (found == null)
			output.WriteLine ((AnyNamed (name) ? "inactive: " : "no such object: ") + name);
		return found;
	}

	static bool AnyNamed (string name)
	{
		// Only the last path segment is compared: for UI/StartScreen/btnPlay, any object anywhere
		// named btnPlay makes the reply "inactive".
		string last = name.Split ('/').Last ();
		return Resources.FindObjectsOfTypeAll<Transform> ().Any (t => t.name == last);
	}

	/// <summary>An active full-screen blocker drawn over the UI takes every press.</summary>
	bool Blocked (GameObject target)
	{
		GameObject blocker = GameObject.Find ("UI/BlockPanel");
		// GameObject.Find returns BlockPanel only while it is active. The panel itself and its own
		// children stay pressable; every other object is refused while it is up.
		if (blocker == null || target.transform.IsChildOf (blocker.transform))
			return false;
		output.WriteLine ("blocked by BlockPanel: " + target.name);
		return true;
	}

	GameObject Press (string name)
	{
		GameObject go = Find (name);
		if (go == null || Blocked (go))
			return null;
		Button button = go.GetComponent<Button> ();
		// Objects without a Button can still be pressed; only a Button's interactable flag
		// refuses.
		if (button != null && !button.interactable) {
			output.WriteLine ("not interactable: " + name);
			return null;
		}
		// pressed stays set from here until after the frame that sees the release in Unpress.
		EventSystem.pressed = go;
		Input.SetPointer (Input.mousePosition, true);
		// Every IPointerDownHandler on the object gets the event, such as the EventTrigger that
		// ShotButton carries.
		foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler> ())
			h.OnPointerDown (new PointerEventData { pointerPress = go });
		return go;
	}

	/// <summary>The release, then the frame that sees it, with the pointer still over the object as Unity's raycast saw it.</summary>
	void Unpress (GameObject go, bool click)
	{
		Input.SetPointer (Input.mousePosition, false);
		// If the press deactivated the object, pressed is cleared before the release frame rather
		// than after it.
		if (!go.activeInHierarchy)
			EventSystem.pressed = null;
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler> ())
			h.OnPointerUp (new PointerEventData { pointerPress = go });
		Button button = go.GetComponent<Button> ();
		// The click is checked at release time, so a button that became non-interactable or
		// inactive since the press gets pointer-up but no onClick.
		if (click && button != null && button.interactable && go.activeInHierarchy)
			button.onClick.Invoke ();
		Wait (Engine.FrameStep);
		EventSystem.pressed = null;
	}

	void Click (string name)
	{
		GameObject go = Press (name);
		if (go == null)
			return;
		// One frame runs between down and up so scripts that poll the pointer see it held.
		Wait (Engine.FrameStep);
		Unpress (go, true);
	}

	void Hold (string name)
	{
		if (held != null)
			Release ();
		held = Press (name);
		if (held != null)
			Wait (Engine.FrameStep);
	}

	void Release ()
	{
		if (held == null) {
			output.WriteLine ("nothing held");
			return;
		}
		// Release clicks like Click does, so hold then release behaves as a click with any number
		// of frames between.
		Unpress (held, true);
		held = null;
	}

	/// <summary>A finger down and up at a screen point (pixels from the bottom left).</summary>
	void Tap (string[] xy)
	{
		float x, y;
		if (xy.Length != 2 || !float.TryParse (xy [0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse (xy [1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
			output.WriteLine ("tap needs x and y");
			return;
		}
		Input.SetPointer (new Vector3 (x, y, 0), true);
		Wait (Engine.FrameStep);
		Input.SetPointer (new Vector3 (x, y, 0), false);
		Wait (Engine.FrameStep);
	}

	static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2> {
		{ "left", new Vector2 (-1, 0) }, { "right", new Vector2 (1, 0) }, { "up", new Vector2 (0, 1) }, { "down", new Vector2 (0, -1) }
	};

	/// <summary>A quick 300-pixel stroke across the middle of the screen.</summary>
	void Swipe (string direction)
	{
		Vector2 d;
		if (direction == null || !Directions.TryGetValue (direction, out d)) {
			output.WriteLine ("swipe left, right, up or down");
			return;
		}
		// The stroke starts at the screen centre using integer halves: on a 1080 by 1920 screen,
		// swipe left runs from (540, 960) through (390, 960) to (240, 960), lifting only at the
		// last point.
		Vector3 from = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		Input.SetPointer (from, true);
		Wait (Engine.FrameStep);
		Input.SetPointer (from + (Vector3)(d * 150), true);
		Wait (Engine.FrameStep);
		Input.SetPointer (from + (Vector3)(d * 300), false);
		Wait (Engine.FrameStep);
	}

	/// <summary>Of the active objects of that name, the first whose collider is on.</summary>
	GameObject Touchable (string name)
	{
		GameObject first = Find (name);
		// The found object is kept when it has no collider or its collider is on. Otherwise the
		// first enabled collider on an object with the same name and the same parent is used, with
		// the first object as the fallback.
		if (first == null || first.GetComponent<Collider> () == null || first.GetComponent<Collider> ().enabled)
			return first;
		return UnityEngine.Object.FindObjectsOfType<Collider> ().Where (c => c.enabled && c.gameObject.name == first.name && c.transform.parent == first.transform.parent)
			.Select (c => c.gameObject).FirstOrDefault () ?? first;
	}

	/// <summary>Two objects' colliders begin or stop touching; a name with spaces goes in double quotes.</summary>
	void Contact (bool begin, string[] names)
	{
		if (names.Length != 2) {
			output.WriteLine ("name two objects");
			return;
		}
		GameObject a = Touchable (names [0]), b = Touchable (names [1]);
		if (a == null || b == null)
			return;
		Collider ca = a.GetComponent<Collider> (), cb = b.GetComponent<Collider> ();
		if (ca == null || cb == null)
			output.WriteLine ("no collider on " + (ca == null ? a.name : b.name));
		else if (begin ? !Physics.BeginContact (ca, cb) : !Physics.EndContact (ca, cb))
			output.WriteLine (begin ? "no contact: a collider is off or they touch already" : "they were not touching");
		// A frame runs even after a failure, so touch and leave always advance one step.
		Wait (Engine.FrameStep);
	}

	void PrintScreen ()
	{
		output.WriteLine ("scene " + SceneManager.GetActiveScene ().name + (Time.timeScale == 0 ? " (time stopped)" : ""));
		if (cardInView != null)
			output.WriteLine ("card " + cardInView);
		foreach (AudioSource music in UnityEngine.Object.FindObjectsOfType<AudioSource> ().Where (a => a.loop && a.isPlaying && a.clip != null))
			output.WriteLine ("music " + music.clip.name + (music.mute ? " (muted)" : ""));
		foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas> ())
			if (canvas.transform.parent == null)
				PrintTree (canvas.transform, 0);
		// The tracked card's target is printed with world positions; objects under untracked
		// targets are left out.
		if (tracked != null)
			PrintObjects (tracked.transform, 0);
		// Root objects with an Animator are the characters standing free of any target.
		foreach (Animator character in UnityEngine.Object.FindObjectsOfType<Animator> ())
			if (character.transform.parent == null)
				PrintObjects (character.transform, 0);
		if (Camera.main != null)
			foreach (Transform child in Camera.main.transform)
				PrintObjects (child, 0);
	}

	/// <summary>The active game objects under the card (and characters standing free), four levels deep, with their canvases' UI; the last level shows the kit of what lies below it.</summary>
	void PrintObjects (Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy || depth > 4)
			return;
		if (t.GetComponent<Canvas> () != null) {
			PrintTree (t, depth);
			return;
		}
		// Below depth 4 the kit covers the object's own renderers; at depth 4 it gathers every
		// renderer beneath it, since its children won't be printed.
		string kit = Kit (depth < 4 ? t.GetComponents<Renderer> () : t.GetComponentsInChildren<Renderer> ());
		output.WriteLine (new string (' ', depth * 2) + t.name + Position (t) + (kit == null ? "" : " [" + kit + "]"));
		foreach (Transform child in t)
			PrintObjects (child, depth + 1);
	}

	/// <summary>The colours the game set on the renderers' materials (a kit), red, green and blue from 0 to 255; null when none.</summary>
	static string Kit (Renderer[] renderers)
	{
		// Only materials with a _Color property count. A colour of (1, 0.5, 0) prints as
		// 255,127.5,0.
		var colours = renderers.SelectMany (r => r.materials).Where (m => m.properties.ContainsKey ("_Color"))
			.Select (m => Number (m.color.r * 255) + "," + Number (m.color.g * 255) + "," + Number (m.color.b * 255)).ToList ();
		return colours.Count == 0 ? null : "kit " + string.Join (" ", colours);
	}

	static string Position (Transform t)
	{
		Vector3 p = t.position;
		return " (" + Number (p.x) + ", " + Number (p.y) + ", " + Number (p.z) + ")";
	}

	/// <summary>Active objects at a visible scale, with what their UI components show.</summary>
	void PrintTree (Transform t, int depth)
	{
		// Only the x scale is tested: an object below 0.01, such as a button Btn built at its
		// default scale 0, is hidden along with all its children.
		if (!t.gameObject.activeInHierarchy || t.localScale.x < 0.01f)
			return;
		output.WriteLine (new string (' ', depth * 2) + t.name + Describe (t.gameObject));
		foreach (Transform child in t)
			PrintTree (child, depth + 1);
	}

	static string Number (float f)
	{
		// At most two decimals, trailing zeros dropped: 1.5 prints 1.5 and 2.0 prints 2.
		return f.ToString ("0.##", CultureInfo.InvariantCulture);
	}

	static string Describe (GameObject go)
	{
		var parts = new List<string> ();
		Text text = go.GetComponent<Text> ();
		if (text != null)
			parts.Add ("\"" + text.text + "\"" + (text.font != null ? " " + text.font.name : ""));
		Image image = go.GetComponent<Image> ();
		if (image != null && image.sprite != null)
			parts.Add ("image " + image.sprite.name);
		if (image != null && image.type == Image.Type.Filled)
			parts.Add ("fill " + Number (image.fillAmount));
		if (image != null && image.color.a < 1)
			parts.Add ("alpha " + Number (image.color.a));
		string kit = Kit (go.GetComponents<Renderer> ());
		if (kit != null)
			parts.Add (kit);
		Slider slider = go.GetComponent<Slider> ();
		if (slider != null)
			parts.Add ("value " + Number (slider.value));
		Button button = go.GetComponent<Button> ();
		if (button != null)
			parts.Add (button.interactable ? "button" : "button, not interactable");
		CanvasGroup group = go.GetComponent<CanvasGroup> ();
		if (group != null)
			parts.Add ("alpha " + Number (group.alpha));
		// Scale is shown when x differs from 1 by more than 0.01.
		if (Math.Abs (go.transform.localScale.x - 1) > 0.01f)
			parts.Add ("scale " + Number (go.transform.localScale.x));
		return parts.Count == 0 ? "" : " [" + string.Join (", ", parts) + "]";
	}
}
