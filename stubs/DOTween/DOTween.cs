// Replacement for DOTween (DG.Tweening): tweens change their value over game time each frame with
// their ease, delay and loops; OnComplete runs at the end. Only the calls the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public delegate void TweenCallback ();

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool unscaled, started, playing = true, active = true, backwards;
		internal TweenCallback onComplete;
		internal AnimationCurve curve;

		internal abstract void Setup ();
		internal abstract void Apply (float eased);

		/// <summary>Advances the tween; false once it has completed.</summary>
		internal bool Advance (float dt)
		{
			if (!playing) return true;
			if (target is UnityEngine.Object o && o == null) return false;
			if (delay > 0) {
				delay -= dt;
				if (delay > 0) return true;
				dt = -delay;
				delay = 0;
			}
			if (!started) { started = true; Setup (); }
			elapsed += dt;
			float total = loops < 0 ? float.MaxValue : duration * loops;
			bool done = elapsed >= total - 1e-5f;
			float t = done ? (duration <= 0 ? 1 : total / duration) : (duration <= 0 ? 1 : elapsed / duration);
			int loop = Math.Min ((int)Math.Floor (t), loops < 0 ? int.MaxValue : loops - 1);
			float p = done ? 1 : t - loop;
			if (done && loopType == LoopType.Yoyo && loops % 2 == 0) p = 0;
			else if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			if (backwards) p = 1 - p;
			Apply (curve != null ? curve.Evaluate (p) : Eases.Evaluate (ease, p));
			return !done;
		}

		internal void Finish ()
		{
			active = false;
			onComplete?.Invoke ();
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Action<float>> setup;
		Action<float> apply;
		internal Tweener (object target, float duration, Func<Action<float>> setup)
		{
			this.target = target;
			this.duration = duration;
			this.setup = setup;
			DOTween.Add (this);
		}
		internal override void Setup () { apply = setup (); }
		internal override void Apply (float eased) { apply (eased); }
	}

	static class Eases
	{
		const float S = 1.70158f;
		internal static float Evaluate (Ease e, float t)
		{
			switch (e) {
			case Ease.Linear: return t;
			case Ease.InSine: return 1 - (float)Math.Cos (t * Math.PI / 2);
			case Ease.OutSine: return (float)Math.Sin (t * Math.PI / 2);
			case Ease.InOutSine: return -0.5f * ((float)Math.Cos (Math.PI * t) - 1);
			case Ease.InQuad: return t * t;
			case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case Ease.InCubic: return t * t * t;
			case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			case Ease.InBack: return t * t * ((S + 1) * t - S);
			case Ease.OutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
			case Ease.InOutBack: {
				float s = S * 1.525f;
				if (t < 0.5f) { t *= 2; return 0.5f * (t * t * ((s + 1) * t - s)); }
				t = t * 2 - 2; return 0.5f * (t * t * ((s + 1) * t + s) + 2);
			}
			default: return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween> ();
		static bool hooked;

		internal static void Add (Tween t)
		{
			if (!hooked) {
				hooked = true;
				Engine.AfterUpdate += Update;
				Engine.OnReset += () => tweens.Clear ();
			}
			tweens.Add (t);
		}

		static void Update ()
		{
			foreach (Tween t in tweens.ToList ()) {
				if (!t.active) { tweens.Remove (t); continue; }
				bool running;
				try {
					running = t.Advance (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
				} catch (Exception e) {
					Debug.LogException (e);
					running = false;
				}
				if (running) continue;
				tweens.Remove (t);
				if (t.target is UnityEngine.Object o && o == null) t.active = false;
				else t.Finish ();
			}
		}

		internal static void Remove (Tween t) { t.active = false; tweens.Remove (t); }

		public static int KillAll (bool complete = false)
		{
			var all = tweens.ToList ();
			foreach (Tween t in all) t.Kill (complete);
			return all.Count;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T> (this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetEase<T> (this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T> (this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T> (this T t, int loops, LoopType type) where T : Tween { t.loopType = type; return t.SetLoops (loops); }
		public static T SetUpdate<T> (this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class TweenExtensions
	{
		/// <summary>Safe on a null or finished tween, as DOTween is.</summary>
		public static void Kill (this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete) {
				if (!t.started) { t.started = true; t.Setup (); }
				t.Apply (t.loopType == LoopType.Yoyo && t.loops % 2 == 0 ? 0 : 1);
				DOTween.Remove (t);
				t.onComplete?.Invoke ();
			} else DOTween.Remove (t);
		}
		public static void Pause (this Tween t) { if (t != null) t.playing = false; }
		public static void Play (this Tween t) { if (t != null) t.playing = true; }
		public static bool IsPlaying (this Tween t) { return t != null && t.active && t.playing; }
		public static bool IsActive (this Tween t) { return t != null && t.active; }
	}

	public static class ShortcutExtensions
	{
		static Tweener To (object target, float duration, Func<Action<float>> setup) { return new Tweener (target, duration, setup); }

		static Func<Action<float>> Lerp (Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
		{
			return () => { Vector3 a = get (), b = end (a); return p => set (Vector3.LerpUnclamped (a, b, p)); };
		}

		static Func<Action<float>> Lerp (Func<float> get, Action<float> set, float end)
		{
			return () => { float a = get (); return p => set (a + (end - a) * p); };
		}

		static Func<Action<float>> Lerp (Func<Color> get, Action<Color> set, Func<Color, Color> end)
		{
			return () => {
				Color a = get (), b = end (a);
				return p => set (new Color (a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));
			};
		}

		public static Tweener DOScale (this Transform t, Vector3 end, float duration) { return To (t, duration, Lerp (() => t.localScale, v => t.localScale = v, a => end)); }
		public static Tweener DOScale (this Transform t, float end, float duration) { return t.DOScale (new Vector3 (end, end, end), duration); }
		public static Tweener DOScaleY (this Transform t, float end, float duration) { return To (t, duration, Lerp (() => t.localScale, v => t.localScale = v, a => new Vector3 (a.x, end, a.z))); }
		/// <summary>
		/// The snapping argument is ignored here, so positions always move smoothly; in DOTween,
		/// passing true rounds each value to whole numbers. DOLocalMove below does the same.
		/// </summary>
		public static Tweener DOMove (this Transform t, Vector3 end, float duration, bool snapping = false) { return To (t, duration, Lerp (() => t.position, v => t.position = v, a => end)); }
		public static Tweener DOLocalMove (this Transform t, Vector3 end, float duration, bool snapping = false) { return To (t, duration, Lerp (() => t.localPosition, v => t.localPosition = v, a => end)); }
		/// <summary>
		/// In Fast mode this stub lerps the Euler angles as numbers, so going from 350 to 10
		/// degrees turns 340 degrees through 180. DOTween's Fast mode takes the shortest way, which
		/// here is 20 degrees.
		/// </summary>
		public static Tweener DORotate (this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
		{
			return To (t, duration, () => {
				Quaternion a = t.rotation;
				Vector3 ea = a.eulerAngles;
				return p => {
					if (mode == RotateMode.WorldAxisAdd) t.rotation = Quaternion.Euler (end * p) * a;
					else if (mode == RotateMode.LocalAxisAdd) t.rotation = a * Quaternion.Euler (end * p);
					else t.rotation = Quaternion.Euler (Vector3.LerpUnclamped (ea, end, p));
				};
			});
		}

		public static Tweener DOFade (this CanvasGroup g, float end, float duration) { return To (g, duration, Lerp (() => g.alpha, v => g.alpha = v, end)); }
		public static Tweener DOFade (this Graphic g, float end, float duration) { return To (g, duration, Lerp (() => g.color, c => g.color = c, a => new Color (a.r, a.g, a.b, end))); }
		public static Tweener DOColor (this Graphic g, Color end, float duration) { return To (g, duration, Lerp (() => g.color, c => g.color = c, a => end)); }
		/// <summary>
		/// The snapping argument is ignored here too, so the slider value is never rounded to whole
		/// numbers as DOTween would round it.
		/// </summary>
		public static Tweener DOValue (this Slider s, float end, float duration, bool snapping = false) { return To (s, duration, Lerp (() => s.value, v => s.value = v, end)); }
		public static Tweener DOFade (this AudioSource s, float end, float duration) { return To (s, duration, Lerp (() => s.volume, v => s.volume = v, end)); }
	}
}

namespace DG.Tweening
{
	public enum DOTweenAnimationType { Move, LocalMove, Scale, Fade }

	/// <summary>A tween set up in the inspector, played forward to its end value and backward to where it began.</summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public DOTweenAnimationType animationType;
		public Vector3 endValueV3;
		public float endValueFloat, duration = 1, delay;
		public Ease easeType = Ease.OutQuad;
		bool captured;
		Vector3 startV3;
		float startFloat;
		Tween current;

		void Capture ()
		{
			if (captured) return;
			captured = true;
			startV3 = animationType == DOTweenAnimationType.Scale ? transform.localScale : animationType == DOTweenAnimationType.Move ? transform.position : transform.localPosition;
			CanvasGroup g = GetComponent<CanvasGroup> ();
			startFloat = g != null ? g.alpha : GetComponent<Graphic> () != null ? GetComponent<Graphic> ().color.a : 1;
		}

		Tween To (Vector3 v, float f)
		{
			switch (animationType) {
			case DOTweenAnimationType.Move: return transform.DOMove (v, duration);
			case DOTweenAnimationType.LocalMove: return transform.DOLocalMove (v, duration);
			case DOTweenAnimationType.Scale: return transform.DOScale (v, duration);
			default: return GetComponent<CanvasGroup> () != null ? GetComponent<CanvasGroup> ().DOFade (f, duration) : GetComponent<Graphic> ().DOFade (f, duration);
			}
		}

		void PlayTo (Vector3 v, float f)
		{
			Capture ();
			current.Kill ();
			current = To (v, f).SetEase (easeType).SetDelay (delay);
		}

		/// <summary>
		/// Nothing plays until DOPlayForward or DOPlayBackwards is called. With its default
		/// autoPlay, DOTween's component plays its tween on its own at start. Each call here also
		/// builds a new tween from the current value, rather than running one stored tween forward
		/// or back.
		/// </summary>
		public void DOPlayForward () { PlayTo (endValueV3, endValueFloat); }
		public void DOPlayBackwards () { Capture (); PlayTo (startV3, startFloat); }
	}
}

namespace DG.Tweening.Plugins
{
	/// <summary>The namespace of DOTween's value plugins, which UIController imports.</summary>
	public class PluginsManager { }
}
