// Stand-in for the Unity engine's object model: Object with Unity's fake null, GameObject, Component,
// Behaviour, MonoBehaviour and the Transform tree. Messages and the frame loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute (string h) { } }
	[AttributeUsage (AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute (string t) { } }
	[AttributeUsage (AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float a, float b) { } }
	[AttributeUsage (AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute () { } public SpaceAttribute (float h) { } }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent (Type t) { } }

	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string objName = "";
		static int nextId = 1;
		readonly int id = nextId++;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID () { return id; }
		internal virtual Object CloneAsset () { return (Object)MemberwiseClone (); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) { bool an = IsNull (a), bn = IsNull (b); return an || bn ? an && bn : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object u ? this == u : o == null && IsNull (this); }
		public override int GetHashCode () { return id; }

		public static void Destroy (Object obj) { Engine.Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { Engine.Destroy (obj, t); }
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone (original, null, null, null); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Engine.Clone (original, null, null, parent); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone (original, position, rotation, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone (original, position, rotation, parent); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, position, rotation, null); }

		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
		public static Object FindObjectOfType (Type t) { return FindObjectsOfType (t).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType (typeof (T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type t)
		{
			var found = new List<Object> ();
			foreach (GameObject go in Engine.AllObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType (go)) found.Add (go);
				foreach (Component c in go.components)
					if (t.IsInstanceOfType (c) && (!(c is Behaviour b) || b.enabled)) found.Add (c);
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, persistent, isAsset;
		internal SceneManagement.Scene scene;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			bool rect = types.Contains (typeof (RectTransform));
			Attach (rect ? new RectTransform () : new Transform ());
			Engine.Register (this);
			foreach (Type t in types)
				if (t != typeof (RectTransform) && t != typeof (Transform)) AddComponent (t);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				return !destroyed && ActiveChain && !transform.root.gameObject.isAsset;
			}
		}
		internal bool ActiveChain { get { Transform p = transform.parent; return active && (p == null || p.gameObject.ActiveChain); } }
		public bool CompareTag (string t) { return tag == t; }

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public void SetActive (bool value)
		{
			if (active == value || destroyed) return;
			var before = transform.SelfAndDescendants ().Select (t => t.gameObject.activeInHierarchy).ToList ();
			active = value;
			Engine.ActivationChanged (transform, before);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type t)
		{
			if (t == typeof (RectTransform) && !(transform is RectTransform)) {
				var rt = new RectTransform ();
				transform.MoveInto (rt);
				rt.owner = this;
				components [0] = rt;
				return rt;
			}
			var c = (Component)Activator.CreateInstance (t, true);
			Attach (c);
			Engine.ComponentAdded (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type t) { return components.FirstOrDefault (c => t.IsInstanceOfType (c) && !c.destroyed); }
		public Component GetComponent (string type) { return components.FirstOrDefault (c => c.GetType ().Name == type && !c.destroyed); }
		public T[] GetComponents<T> () { return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			if (!includeInactive && !ActiveChain) return new T[0];
			var found = new List<T> ();
			Collect (transform, includeInactive, found);
			return found.ToArray ();
		}
		static void Collect<T> (Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.active) return;
			found.AddRange (t.gameObject.GetComponents<T> ());
			foreach (Transform c in t.children.ToList ()) Collect (c, includeInactive, found);
		}
		public T GetComponentInParent<T> () { return GetComponentsInParent<T> ().FirstOrDefault (); }
		public T[] GetComponentsInParent<T> (bool includeInactive = false)
		{
			var found = new List<T> ();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange (t.gameObject.GetComponents<T> ());
			return found.ToArray ();
		}

		/// <summary>
		/// The SendMessageOptions argument is ignored in this stub. With RequireReceiver, Unity
		/// logs an error when no component has the method; here a message with no receiver passes
		/// silently.
		/// </summary>
		public void SendMessage (string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			foreach (var c in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Send (c, method, value == null ? new object[0] : new[] { value });
		}
		public void SendMessage (string method, SendMessageOptions o) { SendMessage (method, null, o); }

		public static GameObject Find (string path)
		{
			string[] parts = path.TrimStart ('/').Split ('/');
			foreach (GameObject go in path.StartsWith ("/") ? Engine.Roots () : Engine.AllObjects ()) {
				if (go.name != parts [0]) continue;
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find (string.Join ("/", parts.Skip (1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
		/// <summary>
		/// An undefined tag gives an empty result in this stub, and FindWithTag gives null; Unity
		/// throws a UnityException for a tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.AllObjects ().Where (g => g.tag == tag && g.activeInHierarchy).ToArray (); }
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag (string t) { return owner.tag == t; }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public Component GetComponent (Type t) { return owner.GetComponent (t); }
		public Component GetComponent (string t) { return owner.GetComponent (t); }
		public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return owner.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return owner.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }
		public T[] GetComponentsInParent<T> (bool includeInactive = false) { return owner.GetComponentsInParent<T> (includeInactive); }
		public void SendMessage (string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { owner.SendMessage (method, value, o); }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started, live;
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.EnabledChanged (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log (message); }
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string method) { return StartCoroutine (method, null); }
		public Coroutine StartCoroutine (string method, object value)
		{
			var m = Engine.FindMethod (GetType (), method, value == null ? 0 : 1);
			return Engine.StartCoroutine (this, (IEnumerator)m.Invoke (this, value == null ? null : new[] { value }), method);
		}
		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutines (this, c => c == routine); }
		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutines (this, c => c.Runs (routine)); }
		public void StopCoroutine (string method) { Engine.StopCoroutines (this, c => c.method == method); }
		public void StopAllCoroutines () { Engine.StopCoroutines (this, c => true); }
		public void Invoke (string method, float time) { Engine.Invoke (this, method, time); }
		public void CancelInvoke () { Engine.CancelInvoke (this, null); }
		public void CancelInvoke (string method) { Engine.CancelInvoke (this, method); }
		public bool IsInvoking () { return Engine.IsInvoking (this, null); }
		public bool IsInvoking (string method) { return Engine.IsInvoking (this, method); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentT;
		public Vector3 localPosition = Vector3.zero;
		Quaternion rotationLocal = Quaternion.identity;
		/// <summary>Normalised on assignment, as Unity does; a zero quaternion reads as no rotation.</summary>
		public Quaternion localRotation {
			get { return rotationLocal; }
			set { rotationLocal = value.normalized; }
		}
		public Vector3 localScale = Vector3.one;

		internal void MoveInto (Transform t)
		{
			t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
			t.parentT = parentT;
			if (parentT != null) parentT.children [parentT.children.IndexOf (this)] = t;
			t.children.AddRange (children);
			foreach (Transform c in children) c.parentT = t;
		}

		internal IEnumerable<Transform> SelfAndDescendants ()
		{
			yield return this;
			foreach (Transform c in children.ToList ())
				foreach (Transform d in c.SelfAndDescendants ()) yield return d;
		}

		public Transform parent { get { return parentT; } set { SetParent (value, true); } }
		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			var before = SelfAndDescendants ().Select (t => t.gameObject.activeInHierarchy).ToList ();
			if (parentT != null) parentT.children.Remove (this);
			parentT = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			Engine.ActivationChanged (this, before);
		}
		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		/// <summary>
		/// A transform with no parent keeps its place in this stub, where Unity reorders it among
		/// the scene's root objects. An index past the end puts the transform last here.
		/// </summary>
		public void SetSiblingIndex (int i) { if (parentT != null) { parentT.children.Remove (this); parentT.children.Insert (Math.Min (i, parentT.children.Count), this); } }
		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		public bool IsChildOf (Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild (string path) { return Find (path); }

		public Vector3 lossyScale { get { Vector3 s = parentT == null ? Vector3.one : parentT.lossyScale; return Vector3.Scale (s, localScale); } }
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value; }
		}
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint (localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint (value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (l.x, s.x), Div (l.y, s.y), Div (l.z, s.z));
		}
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }

		public void Translate (Vector3 d) { Translate (d, Space.Self); }
		public void Translate (Vector3 d, Space space) { position += space == Space.Self ? rotation * d : d; }
		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z)); }
		public void Rotate (Vector3 euler) { Rotate (euler, Space.Self); }
		public void Rotate (Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler (euler);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		public void Rotate (Vector3 axis, float angle) { Rotate (axis, angle, Space.Self); }
		public void Rotate (Vector3 axis, float angle, Space space)
		{
			if (space == Space.Self) localRotation = localRotation * Quaternion.AngleAxis (angle, axis);
			else rotation = Quaternion.AngleAxis (angle, axis) * rotation;
		}
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt (Vector3 target) { LookAt (target, Vector3.up); }
		public void LookAt (Vector3 target, Vector3 up) { Vector3 d = target - position; if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation (d, up); }
		public void LookAt (Transform target) { LookAt (target.position); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// These are plain fields with no effect on position, size or layout in this stub, unlike
		/// Unity's RectTransform properties, which drive the rect and its layout.
		/// </summary>
		public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax;
	}
}
