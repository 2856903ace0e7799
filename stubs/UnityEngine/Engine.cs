// Stand-in for the Unity player loop: messages found by reflection, coroutines, Invoke, Destroy,
// Instantiate, scenes and a simulated clock that advances by a fixed frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)> ();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		internal static int building;
		internal static double time, unscaledTime, fixedAccum;
		internal static int frame;
		internal static AsyncOperation loading;

		/// <summary>Called once a frame after Update (the DOTween replacement), each physics step, and on Reset.</summary>
		public static event Action AfterUpdate, FixedStep, OnReset;

		class Invocation { public MonoBehaviour owner; public string method; public double at; }

		public static void Reset ()
		{
			foreach (GameObject go in objects.ToList ()) go.destroyed = true;
			objects.Clear (); behaviours.Clear (); coroutines.Clear (); invokes.Clear (); destroyQueue.Clear ();
			building = 0; time = unscaledTime = fixedAccum = 0; frame = 0; loading = null;
			Time.timeScale = 1;
			SceneManager.Clear ();
			OnReset?.Invoke ();
		}

		internal static IEnumerable<GameObject> AllObjects () { return objects.Where (g => !g.destroyed).ToList (); }
		internal static IEnumerable<GameObject> Roots () { return AllObjects ().Where (g => g.transform.parent == null); }

		internal static void Register (GameObject go)
		{
			go.scene = SceneManager.GetActiveScene ();
			objects.Add (go);
		}

		/// <summary>Marks a root object as an asset (a prefab): it gets no messages and Find does not see it.</summary>
		public static T MakeAsset<T> (T go) where T : Object
		{
			GameObject g = go as GameObject ?? (go as Component).gameObject;
			g.isAsset = true;
			return go;
		}

		internal static void ComponentAdded (Component c)
		{
			if (c is MonoBehaviour mb) {
				behaviours.Add (mb);
				if (building == 0 && mb.gameObject.activeInHierarchy) Wake (mb);
			}
		}

		static void Wake (MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) {
				mb.awoken = true;
				Send (mb, "Awake");
			}
			if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				mb.live = true;
				Send (mb, "OnEnable");
			}
		}

		static void Sleep (MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Send (mb, "OnDisable");
		}

		internal static void WakeTree (Transform t)
		{
			foreach (Transform d in t.SelfAndDescendants ().ToList ())
				if (d.gameObject.activeInHierarchy)
					foreach (MonoBehaviour mb in d.gameObject.components.OfType<MonoBehaviour> ().ToList ()) Wake (mb);
		}

		internal static void ActivationChanged (Transform t, List<bool> before)
		{
			if (building > 0) return;
			var all = t.SelfAndDescendants ().ToList ();
			for (int i = 0; i < all.Count && i < before.Count; i++) {
				GameObject go = all [i].gameObject;
				bool now = go.activeInHierarchy;
				if (now == before [i]) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToList ()) {
					if (now) Wake (mb);
					else {
						Sleep (mb);
						StopCoroutines (mb, c => true);
					}
				}
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || building > 0 || !mb.awoken) return;
			if (mb.enabled && mb.gameObject.activeInHierarchy) Wake (mb);
			else Sleep (mb);
		}

		internal static MethodInfo FindMethod (Type t, string name, int args)
		{
			var key = (t, name, args);
			if (!methods.TryGetValue (key, out MethodInfo m)) {
				for (Type k = t; k != null && m == null; k = k.BaseType)
					m = k.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == args);
				methods [key] = m;
			}
			return m;
		}

		internal static object Send (Component c, string name, params object[] args)
		{
			MethodInfo m = FindMethod (c.GetType (), name, args.Length);
			if (m == null) return null;
			try {
				object r = m.Invoke (c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) return StartCoroutine (mb, e, name);
				return r;
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		/// <summary>Sends a message to every live behaviour, as the engine does for OnLevelWasLoaded.</summary>
		static void Broadcast (string name, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToList ())
				if (mb.live && mb.started && !mb.destroyed) Send (mb, name, args);
		}

		/// <summary>Sends a message to the live behaviours of one object, as physics contacts do.</summary>
		public static void SendTo (GameObject go, string name, params object[] args)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToList ())
				if (mb.live && !mb.destroyed) Send (mb, name, args);
		}

		internal static void RunStarts ()
		{
			foreach (MonoBehaviour mb in behaviours.ToList ())
				if (mb.live && !mb.started && !mb.destroyed) {
					mb.started = true;
					Send (mb, "Start");
				}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine (owner, routine, method);
			coroutines.Add (c);
			c.Step ();
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToList ())
				if (c.owner == (object)owner && which (c)) { c.done = true; coroutines.Remove (c); }
		}

		static void RunCoroutines (Coroutine.Phase phase)
		{
			bool again = true;
			for (int pass = 0; again && pass < 8; pass++) {
				again = false;
				foreach (Coroutine c in coroutines.ToList ()) {
					if (c.done || c.owner.destroyed) { coroutines.Remove (c); continue; }
					if (c.Ready (phase)) { c.Step (); again |= c.done; }
					if (c.done) coroutines.Remove (c);
				}
			}
		}

		internal static void Invoke (MonoBehaviour owner, string method, float t)
		{
			invokes.Add (new Invocation { owner = owner, method = method, at = time + t });
		}
		internal static void CancelInvoke (MonoBehaviour owner, string method) { invokes.RemoveAll (i => i.owner == (object)owner && (method == null || i.method == method)); }
		internal static bool IsInvoking (MonoBehaviour owner, string method) { return invokes.Any (i => i.owner == (object)owner && (method == null || i.method == method)); }

		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.OrderBy (i => i.at).ToList ()) {
				if (!invokes.Contains (i) || i.at > time + 1e-6) continue;
				if (i.owner.destroyed) { invokes.Remove (i); continue; }
				invokes.Remove (i);
				if (i.owner.gameObject.activeInHierarchy) Send (i.owner, i.method);
			}
		}

		internal static void Destroy (Object obj, float t)
		{
			if (!ReferenceEquals (obj, null)) destroyQueue.Add ((obj, t <= 0 ? -1 : time + t));
		}

		internal static void DestroyNow (Object obj)
		{
			if (ReferenceEquals (obj, null) || obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform t in go.transform.SelfAndDescendants ().Reverse ().ToList ())
					foreach (Component c in t.gameObject.components.ToList ()) DestroyComponent (c);
				foreach (Transform t in go.transform.SelfAndDescendants ().ToList ()) {
					t.gameObject.destroyed = true;
					objects.Remove (t.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
			} else if (obj is Transform tr) {
				DestroyNow (tr.gameObject);
			} else if (obj is Component c) {
				DestroyComponent (c);
				c.gameObject.components.Remove (c);
			} else obj.destroyed = true;
		}

		static void DestroyComponent (Component c)
		{
			if (c is MonoBehaviour mb) {
				Sleep (mb);
				if (mb.awoken) Send (mb, "OnDestroy");
				StopCoroutines (mb, x => true);
				CancelInvoke (mb, null);
				behaviours.Remove (mb);
			}
			c.destroyed = true;
		}

		/// <summary>Instantiate: clones a whole object tree with its components, pointing references inside the tree at the clones.</summary>
		internal static Object Clone (Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (original is Component oc && !(original is Transform) || original is GameObject || original is Transform) {
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object> ();
				building++;
				GameObject copy;
				try {
					copy = CloneTree (src, map);
					foreach (var pair in map.ToList ())
						if (pair.Key is Component sc && !(sc is Transform)) CopyFields (sc, pair.Value, map);
					copy.name = src.name + "(Clone)";
					if (parent != null) copy.transform.SetParent (parent, pos.HasValue);
					if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
				} finally { building--; }
				if (building == 0) WakeTree (copy.transform);
				return map [original];
			}
			return original.CloneAsset ();
		}

		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject (src.name) { tag = src.tag, layer = src.layer };
			go.active = src.active;
			if (src.transform is RectTransform) go.AddComponent<RectTransform> ();
			Transform s = src.transform, d = go.transform;
			d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
			map [src] = go; map [s] = d;
			if (s is RectTransform sr) CopyFields (sr, d, map);
			foreach (Component c in src.components.Skip (1)) {
				Component n = go.AddComponent (c.GetType ());
				map [c] = n;
			}
			foreach (Transform child in s.children) {
				GameObject cc = CloneTree (child.gameObject, map);
				cc.transform.SetParent (d, false);
			}
			return go;
		}

		static bool FromStubs (Type t) { return t.Assembly == typeof (Engine).Assembly; }

		static void CopyFields (object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType (); t != null && t != typeof (Object) && t != typeof (Component) && t != typeof (MonoBehaviour) && t != typeof (Transform); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (t == typeof (Behaviour) && f.Name != "isEnabled") continue;
					bool serialized = FromStubs (t) || f.IsPublic || f.IsDefined (typeof (SerializeField));
					if (!serialized || !Serializable (f.FieldType)) continue;
					f.SetValue (dst, Remap (f.GetValue (src), map));
				}
			}
		}

		static bool Serializable (Type t)
		{
			// Every struct counts as serializable here, so Instantiate copies its fields, unlike
			// Unity, which copies only built-in structs and those marked Serializable.
			if (t.IsPrimitive || t.IsEnum || t == typeof (string) || t.IsValueType || typeof (Object).IsAssignableFrom (t)) return true;
			if (t.IsArray) return Serializable (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) return Serializable (t.GetGenericArguments () [0]);
			// Dictionaries from the system library or these stubs are copied into clones, unlike
			// Unity, which does not serialize dictionaries and leaves such a field on a clone as
			// its field initializer sets it.
			if (typeof (IDictionary).IsAssignableFrom (t)) return FromStubs (t) || t.Assembly == typeof (Dictionary<,>).Assembly;
			return t.IsDefined (typeof (SerializableAttribute), false) && !typeof (Delegate).IsAssignableFrom (t) && t.Assembly != typeof (object).Assembly;
		}

		static object Remap (object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType ().IsValueType) return v;
			if (v is Object o) return map.TryGetValue (o, out Object m) ? m : o;
			if (v is Array a) {
				Array n = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue (Remap (a.GetValue (i), map), i);
				return n;
			}
			if (v is IDictionary d) {
				var n = (IDictionary)Activator.CreateInstance (v.GetType ());
				foreach (DictionaryEntry e in d) n [e.Key] = Remap (e.Value, map);
				return n;
			}
			if (v is IList l) {
				var n = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in l) n.Add (Remap (e, map));
				return n;
			}
			object copy = Activator.CreateInstance (v.GetType (), true);
			CopyFields (v, copy, map);
			return copy;
		}

		/// <summary>Builds a scene: the start program's builder runs, then every active object wakes and gets OnLevelWasLoaded.</summary>
		internal static void LoadNow (Scene scene, Action build)
		{
			foreach (GameObject go in Roots ().ToList ())
				if (!go.persistent) DestroyNow (go);
			SceneManager.active = scene;
			building++;
			try { build (); } finally { building--; }
			foreach (GameObject go in Roots ().ToList ())
				if (go.scene.buildIndex == scene.buildIndex) WakeTree (go.transform);
			foreach (MonoBehaviour mb in behaviours.ToList ())
				if (mb.live && !mb.destroyed) Send (mb, "OnLevelWasLoaded", scene.buildIndex);
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame ()
		{
			frame++;
			unscaledTime += FrameStep;
			time += FrameStep * Time.timeScale;
			RunStarts ();
			fixedAccum += FrameStep * Time.timeScale;
			// With a 0.02 frame step and fixedDeltaTime 0.02, each frame runs exactly one physics
			// step; at timeScale 0.5 the accumulator reaches 0.02 only every second frame, and the
			// 1e-6 slack keeps float rounding from skipping a step.
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6) {
				fixedAccum -= Time.fixedDeltaTime;
				Broadcast ("FixedUpdate");
				FixedStep?.Invoke ();
				RunCoroutines (Coroutine.Phase.Fixed);
			}
			Broadcast ("Update");
			AfterUpdate?.Invoke ();
			RunCoroutines (Coroutine.Phase.Update);
			RunInvokes ();
			Broadcast ("LateUpdate");
			RunCoroutines (Coroutine.Phase.EndOfFrame);
			foreach (var d in destroyQueue.ToList ())
				if (d.at <= time + 1e-6) { destroyQueue.Remove (d); DestroyNow (d.obj); }
			SceneManager.Advance ();
			Input.EndFrame ();
		}
	}

	public class YieldInstruction { }

	public class CustomYieldInstruction : YieldInstruction
	{
		public virtual bool keepWaiting { get { return false; } }
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>As in Unity, one that dies by an exception never resumes a coroutine that waits on it.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, Fixed, EndOfFrame }
		internal readonly MonoBehaviour owner;
		internal readonly string method;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal bool done, failed;
		object waitFor;
		double until;
		int yieldFrame;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.method = method;
			stack.Push (routine);
		}

		internal bool Runs (IEnumerator e) { return stack.Contains (e); }

		internal bool Ready (Phase phase)
		{
			switch (waitFor) {
			case WaitForFixedUpdate _: return phase == Phase.Fixed;
			case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
			case WaitForSeconds _: return phase == Phase.Update && Engine.time >= until - 1e-4;
			case WaitForSecondsRealtime _: return phase == Phase.Update && Engine.unscaledTime >= until - 1e-4;
			case Coroutine c: return phase == Phase.Update && c.done && !c.failed;
			case AsyncOperation a: return phase == Phase.Update && a.isDone;
			case CustomYieldInstruction y: return phase == Phase.Update && !y.keepWaiting;
			default: return phase == Phase.Update && Engine.frame > yieldFrame;
			}
		}

		internal void Step ()
		{
			while (!done) {
				IEnumerator top = stack.Peek ();
				bool moved;
				try {
					moved = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					done = failed = true;
					return;
				}
				if (done) return;
				if (!moved) {
					stack.Pop ();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push (nested); continue; }
				waitFor = y;
				yieldFrame = Engine.frame;
				if (y is WaitForSeconds w) until = Engine.time + w.seconds;
				if (y is WaitForSecondsRealtime r) until = Engine.unscaledTime + r.seconds;
				return;
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.FrameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
		public static float unscaledTime { get { return (float)Engine.unscaledTime; } }
	}

	public static class Debug
	{
		/// <summary>Where Debug.Log writes; the console unless a test sets it.</summary>
		public static TextWriter Output = Console.Out;
		public static void Log (object message) { Output.WriteLine (message); }
		public static void Log (object message, Object context) { Log (message); }
		public static void LogError (object message) { Output.WriteLine ("Error: " + message); }
		public static void LogError (object message, Object context) { LogError (message); }
		public static void LogException (Exception e) { Output.WriteLine ("Exception: " + e); }
		public static void DrawRay (Vector3 a, Vector3 d) { }
		public static void DrawRay (Vector3 a, Vector3 d, Color c) { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)> ();
		internal static Scene active;
		static string pending;
		static AsyncOperation pendingOp;

		internal static void Clear () { scenes.Clear (); active = default (Scene); pending = null; pendingOp = null; }

		/// <summary>The start program registers each scene with its build index and the code that builds it.</summary>
		public static void Register (string name, int buildIndex, Action build) { scenes [name] = (buildIndex, build); }

		public static Scene GetActiveScene () { return active; }

		/// <summary>
		/// An index no scene was registered with makes First throw InvalidOperationException,
		/// unlike Unity, which logs an error.
		/// </summary>
		static string NameOf (int index) { return scenes.First (s => s.Value.index == index).Key; }

		/// <summary>As in Unity, the load happens at the end of the frame.</summary>
		public static void LoadScene (string name) { Check (name); pending = name; }
		public static void LoadScene (int index) { LoadScene (NameOf (index)); }
		public static AsyncOperation LoadSceneAsync (string name)
		{
			Check (name);
			pendingOp = new AsyncOperation ();
			pending = name;
			return pendingOp;
		}
		public static AsyncOperation LoadSceneAsync (int index) { return LoadSceneAsync (NameOf (index)); }

		static void Check (string name)
		{
			// Unity logs this message as an error and carries on; here it throws, so the caller's
			// code after the load call does not run.
			if (!scenes.ContainsKey (name)) throw new ArgumentException ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadNow (string name)
		{
			var s = scenes [name];
			Engine.LoadNow (new Scene { name = name, buildIndex = s.index }, s.build);
		}

		internal static void Advance ()
		{
			if (pending == null) return;
			// An async load adds 0.3 progress at each frame end, 0 to 0.3 to 0.6 to 0.9, and loads
			// on the fourth; there is no allowSceneActivation, and progress jumps from 0.9 to 1
			// when the load completes.
			if (pendingOp != null && pendingOp.progress < 0.9f) {
				pendingOp.progress = Math.Min (0.9f, pendingOp.progress + 0.3f);
				return;
			}
			string name = pending;
			AsyncOperation op = pendingOp;
			pending = null;
			pendingOp = null;
			LoadNow (name);
			if (op != null) { op.progress = 1; op.isDone = true; }
		}
	}
}
