// The start program's commands: each typed line becomes frames and input for the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
	readonly TextWriter output;

	public GameHost (TextWriter output)
	{
		this.output = output;
	}

	/// <summary>Resets the engine, registers the scenes and loads SplashScreen (build index 0).</summary>
	public void Start ()
	{
		Engine.Reset ();
		Debug.Output = output;
		Scenes.Register ();
		SceneManager.LoadNow ("SplashScreen");
	}

	/// <summary>Runs one typed command; false on quit.</summary>
	public bool Execute (string line)
	{
		string[] words = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words [0]) {
		case "quit":
			return false;
		case "wait":
			float seconds;
			if (words.Length < 2 || !float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				output.WriteLine ("wait needs a number of seconds");
			else
				Engine.Run (seconds);
			break;
		case "screen":
			PrintScreen ();
			break;
		default:
			output.WriteLine ("unknown command: " + words [0]);
			break;
		}
		return true;
	}

	void PrintScreen ()
	{
		output.WriteLine ("scene " + SceneManager.GetActiveScene ().name);
		foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas> ())
			PrintTree (canvas.transform, 1);
	}

	void PrintTree (Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		output.WriteLine (new string (' ', depth * 2) + t.name + Describe (t.gameObject));
		foreach (Transform child in t)
			PrintTree (child, depth + 1);
	}

	static string Describe (GameObject go)
	{
		var parts = new List<string> ();
		Text text = go.GetComponent<Text> ();
		if (text != null)
			parts.Add ("\"" + text.text + "\"");
		Image image = go.GetComponent<Image> ();
		if (image != null) {
			parts.Add ("image" + (image.sprite != null ? " " + image.sprite.name : ""));
			if (image.type == Image.Type.Filled)
				parts.Add ("fill " + image.fillAmount.ToString ("0.##", CultureInfo.InvariantCulture));
			if (image.color.a < 1)
				parts.Add ("alpha " + image.color.a.ToString ("0.##", CultureInfo.InvariantCulture));
		}
		Button button = go.GetComponent<Button> ();
		if (button != null)
			parts.Add (button.interactable ? "button" : "button, not interactable");
		CanvasGroup group = go.GetComponent<CanvasGroup> ();
		if (group != null)
			parts.Add ("alpha " + group.alpha.ToString ("0.##", CultureInfo.InvariantCulture));
		return parts.Count == 0 ? "" : " [" + string.Join (", ", parts) + "]";
	}
}
