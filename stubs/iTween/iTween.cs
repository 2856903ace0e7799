// Replacement for iTween, for the calls of its demo scripts: Hash, MoveBy and RotateBy, tweening for
// real through the DOTween replacement with the "x" amount, ease, loop type and delay asked for.
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash (params object[] args)
	{
		var h = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) h [args [i]] = args [i + 1];
		return h;
	}

	static float Number (Hashtable h, string key) { return h.ContainsKey (key) ? System.Convert.ToSingle (h [key]) : 0; }

	static void Configure (Tween t, Hashtable h)
	{
		t.SetDelay (Number (h, "delay"));
		string ease = h ["easeType"] as string ?? "";
		t.SetEase (ease.Contains ("Back") ? Ease.InOutBack : ease.Contains ("InOut") ? Ease.InOutCubic : Ease.Linear);
		string loop = h ["loopType"] as string ?? "none";
		if (loop == "pingPong") t.SetLoops (-1, LoopType.Yoyo);
		else if (loop == "loop") t.SetLoops (-1, LoopType.Restart);
	}

	/// <summary>Moves the object by "x" (and "y", "z") in its own space over "time" seconds (1 by default).</summary>
	public static void MoveBy (GameObject target, Hashtable h)
	{
		Transform t = target.transform;
		Vector3 by = new Vector3 (Number (h, "x"), Number (h, "y"), Number (h, "z"));
		Configure (t.DOLocalMove (t.localPosition + t.localRotation * by, h.ContainsKey ("time") ? Number (h, "time") : 1), h);
	}

	/// <summary>Rotates the object by "x" (and "y", "z") full turns over "time" seconds (1 by default).</summary>
	public static void RotateBy (GameObject target, Hashtable h)
	{
		Vector3 by = new Vector3 (Number (h, "x"), Number (h, "y"), Number (h, "z")) * 360;
		Configure (target.transform.DORotate (by, h.ContainsKey ("time") ? Number (h, "time") : 1, RotateMode.LocalAxisAdd), h);
	}
}
