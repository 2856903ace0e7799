// Stand-in for the Unity engine's platform services: Input (set by the start program for the current
// frame), PlayerPrefs (a dictionary), Application (offline), Resources (what the start program
// registers), Screen and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Space, Return, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, S, W }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static Vector3 mouse;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> (), keysHeld = new HashSet<KeyCode> ();
		static Touch[] current = new Touch[0];

		static Input () { Engine.OnReset += Clear; }

		static void Clear ()
		{
			mouse = Vector3.zero;
			Array.Clear (held, 0, 3);
			keysDown.Clear (); keysHeld.Clear ();
			EndFrame ();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton (int b) { return held [b]; }
		public static bool GetMouseButtonDown (int b) { return down [b]; }
		public static bool GetMouseButtonUp (int b) { return up [b]; }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return current.ToArray (); } }
		public static Touch GetTouch (int i) { return current [i]; }
		public static bool GetKeyDown (KeyCode k) { return keysDown.Contains (k); }

		/// <summary>The start program: the pointer at a screen point, pressed or not, for the next frame.</summary>
		public static void SetPointer (Vector3 position, bool pressed)
		{
			mouse = position;
			down [0] = pressed && !held [0];
			up [0] = !pressed && held [0];
			held [0] = pressed;
			var phase = down [0] ? TouchPhase.Began : up [0] ? TouchPhase.Ended : TouchPhase.Stationary;
			current = pressed || up [0] ? new[] { new Touch { position = position, phase = phase, tapCount = 1 } } : new Touch[0];
		}

		/// <summary>The start program: a key pressed in the next frame.</summary>
		public static void PressKey (KeyCode k) { keysDown.Add (k); keysHeld.Add (k); }

		internal static void EndFrame ()
		{
			Array.Clear (down, 0, 3);
			Array.Clear (up, 0, 3);
			foreach (KeyCode k in keysDown) keysHeld.Remove (k);
			keysDown.Clear ();
			current = current.Where (t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select (t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray ();
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and are cleared on each engine reset, unlike Unity, which
		/// saves PlayerPrefs to disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		static PlayerPrefs () { Engine.OnReset += prefs.Clear; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static int GetInt (string key, int d = 0) { return prefs.TryGetValue (key, out object v) && v is int i ? i : d; }
		public static float GetFloat (string key, float d = 0) { return prefs.TryGetValue (key, out object v) && v is float f ? f : d; }
		public static string GetString (string key, string d = "") { return prefs.TryGetValue (key, out object v) && v is string s ? s : d; }
		public static void SetInt (string key, int v) { prefs [key] = v; }
		public static void SetFloat (string key, float v) { prefs [key] = v; }
		public static void SetString (string key, string v) { prefs [key] = v; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// Always reports NotReachable in this stub, unlike Unity, which reports the device's
		/// actual network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Only logs the address in this stub, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }
		public static void LoadLevel (int index) { SceneManagement.SceneManager.LoadScene (index); }
		public static void LoadLevel (string name) { SceneManagement.SceneManager.LoadScene (name); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();
		static Resources () { Engine.OnReset += assets.Clear; }
		/// <summary>The start program registers what the project's Resources folder would hold.</summary>
		public static void Register (string path, Object asset) { assets [path] = asset; }
		public static Object Load (string path) { return assets.TryGetValue (path, out Object o) ? o : null; }
		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
		/// <summary>Every object of the type, inactive ones and assets included.</summary>
		public static T[] FindObjectsOfTypeAll<T> () where T : Object
		{
			return Engine.AllObjects ().SelectMany (g => g.components.Cast<Object> ().Prepend (g)).OfType<T> ().ToArray ();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields in this stub, unlike Unity, where these are read-only properties
		/// that report the real screen size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int (LayerMask m) { return m.value; }
		public static implicit operator LayerMask (int v) { return new LayerMask { value = v }; }
		/// <summary>Layers from 8 on are the project's; each new name takes the next one, as in its tag manager.</summary>
		public static int NameToLayer (string name)
		{
			// An unknown name is added as the next layer in this stub, unlike Unity, which returns
			// -1 for a name that is not defined.
			if (!names.Contains (name)) names.Add (name);
			return names.IndexOf (name);
		}
		public static int GetMask (params string[] layers) { return layers.Aggregate (0, (m, n) => m | 1 << NameToLayer (n)); }
	}
}
