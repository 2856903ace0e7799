// Replacement for Lean Touch (namespace Lean): a LeanTouch component that reads Input's touches each
// frame and raises its static events from what the fingers did.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean
{
	public class LeanFinger
	{
		public int Index;
		public Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;
		public float Age;
		public bool Tap;
		public int TapCount;
		public Vector2 SwipeDelta { get { return ScreenPosition - StartScreenPosition; } }
		public Vector2 ScreenDelta { get { return ScreenPosition - LastScreenPosition; } }
	}

	public class LeanTouch : MonoBehaviour
	{
		/// <summary>A finger is a tap when it is lifted within this time and moved less than SwipeThreshold pixels.</summary>
		public float TapThreshold = 0.5f, SwipeThreshold = 50;
		public static event Action<LeanFinger> OnFingerDown, OnFingerUp, OnFingerTap, OnFingerSwipe;
		public static event Action<Vector2> OnDrag;
		public static event Action<int> OnMultiTap;
		public static List<LeanFinger> Fingers = new List<LeanFinger> ();

		static LeanTouch ()
		{
			Engine.OnReset += () => {
				OnFingerDown = OnFingerUp = OnFingerTap = OnFingerSwipe = null;
				OnDrag = null;
				OnMultiTap = null;
				Fingers.Clear ();
			};
		}

		void Update ()
		{
			var seen = new HashSet<int> ();
			// Only Input.touches is read, so a mouse makes no fingers. Lean Touch can also
			// simulate a finger from the mouse.
			foreach (Touch t in Input.touches) {
				seen.Add (t.fingerId);
				LeanFinger f = Fingers.FirstOrDefault (x => x.Index == t.fingerId);
				if (f == null || t.phase == TouchPhase.Began) {
					Fingers.Remove (f);
					f = new LeanFinger { Index = t.fingerId, StartScreenPosition = t.position, LastScreenPosition = t.position, ScreenPosition = t.position };
					Fingers.Add (f);
					OnFingerDown?.Invoke (f);
				}
				f.LastScreenPosition = f.ScreenPosition;
				f.ScreenPosition = t.position;
				f.Age += Time.unscaledDeltaTime;
				if (f.ScreenDelta.magnitude > 0) OnDrag?.Invoke (f.ScreenDelta);
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) Release (f);
			}
			foreach (LeanFinger f in Fingers.Where (x => !seen.Contains (x.Index)).ToList ()) Release (f);
		}

		void Release (LeanFinger f)
		{
			Fingers.Remove (f);
			if (f.SwipeDelta.magnitude >= SwipeThreshold)
				OnFingerSwipe?.Invoke (f);
			else if (f.Age <= TapThreshold) {
				f.Tap = true;
				// TapCount is always 1, and OnMultiTap always gets 1, so quick repeated taps are
				// never counted together as Lean Touch counts them.
				f.TapCount = 1;
				OnFingerTap?.Invoke (f);
				OnMultiTap?.Invoke (1);
			}
			OnFingerUp?.Invoke (f);
		}
	}
}
