// Stand-in for the Unity engine's scene components: colliders, Rigidbody and Physics (not simulated:
// contacts come from the start program, Raycast tests collider bounds), Camera with one fixed
// projection, Animator, Animation, Renderer, Material and ParticleSystem, which keep what is set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains (Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
		public bool IntersectRay (Ray r, out float distance)
		{
			float tmin = 0, tmax = float.MaxValue;
			Vector3 a = min, b = max;
			for (int i = 0; i < 3; i++) {
				float o = r.origin [i], d = r.direction [i];
				if (Math.Abs (d) < 1e-8f) {
					if (o < a [i] || o > b [i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (a [i] - o) / d, t2 = (b [i] - o) / d;
				tmin = Math.Max (tmin, Math.Min (t1, t2));
				tmax = Math.Min (tmax, Math.Max (t1, t2));
			}
			distance = tmin;
			return tmin <= tmax;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint (float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component
	{
		bool on = true;
		public bool isTrigger;
		public bool enabled { get { return on; } set { on = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody> (); } }
		protected virtual Vector3 LocalSize { get { return Vector3.one; } }
		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		/// <summary>The world box around the collider's corners.</summary>
		public Bounds bounds {
			get {
				Vector3 c = LocalCenter, e = LocalSize * 0.5f;
				Vector3 lo = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue), hi = lo * -1;
				for (int i = 0; i < 8; i++) {
					Vector3 p = transform.TransformPoint (c + new Vector3 ((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					lo = new Vector3 (Math.Min (lo.x, p.x), Math.Min (lo.y, p.y), Math.Min (lo.z, p.z));
					hi = new Vector3 (Math.Max (hi.x, p.x), Math.Max (hi.y, p.y), Math.Max (hi.z, p.z));
				}
				return new Bounds ((lo + hi) * 0.5f, hi - lo);
			}
		}
		internal bool Live { get { return on && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		protected override Vector3 LocalSize { get { return size; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		protected override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		protected override Vector3 LocalSize { get { return new Vector3 (radius * 2, Math.Max (height, radius * 2), radius * 2); } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	/// <summary>
	/// A mesh collider keeps the base unit box around its object, so its bounds and raycasts ignore
	/// the mesh, unlike Unity, which uses the mesh's shape.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
		public float mass = 1, drag, angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The transform moves at once, unlike Unity, where MovePosition takes effect during the
		/// next physics step.
		/// </summary>
		public void MovePosition (Vector3 p) { transform.position = p; }
		public void MoveRotation (Quaternion r) { transform.rotation = r; }
		public void AddForce (Vector3 f) { AddForce (f, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once, unlike Unity, which applies forces in the next physics step:
		/// with mass 2, (4,0,0) as Impulse adds (2,0,0) and as Force adds (0.04,0,0) at
		/// fixedDeltaTime 0.02.
		/// </summary>
		public void AddForce (Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
			velocity += f * dt / (mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1);
		}
		public void AddForce (float x, float y, float z) { AddForce (new Vector3 (x, y, z)); }
		public void AddTorque (Vector3 t) { if (!isKinematic) angularVelocity += t * Time.fixedDeltaTime / mass; }
		public void Sleep () { velocity = angularVelocity = Vector3.zero; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static readonly List<(Collider a, Collider b)> contacts = new List<(Collider, Collider)> ();

		static Physics ()
		{
			Engine.OnReset += contacts.Clear;
			Engine.FixedStep += Stay;
		}

		static Collider[] All () { return Object.FindObjectsOfType<Collider> ().Where (c => c.Live).ToArray (); }

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers)
		{
			hit = default (RaycastHit);
			float best = maxDistance;
			foreach (Collider c in All ()) {
				if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
				// A ray starting inside a box hits it at distance 0, unlike Unity, which skips
				// colliders holding the origin; the normal is the reversed ray, not Unity's
				// surface normal.
				if (c.bounds.IntersectRay (ray, out float d) && d <= best) {
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint (d), normal = -ray.direction };
				}
			}
			return hit.collider != null;
		}
		public static bool Raycast (Ray ray, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers) { return Raycast (ray, out RaycastHit h, maxDistance, layerMask); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers) { return Raycast (new Ray (origin, direction), out hit, maxDistance, layerMask); }
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance = float.MaxValue, int layerMask = DefaultRaycastLayers) { return Raycast (new Ray (origin, direction), out RaycastHit h, maxDistance, layerMask); }

		static bool IsTrigger (Collider a, Collider b) { return a.isTrigger || b.isTrigger; }

		static void Notify (Collider self, Collider other, string trigger, string collision)
		{
			object arg = trigger != null ? (object)other : new Collision { collider = other };
			string msg = trigger ?? collision;
			Engine.SendTo (self.gameObject, msg, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Engine.SendTo (rb.gameObject, msg, arg);
		}

		static void Send ((Collider a, Collider b) c, string trigger, string collision)
		{
			bool t = IsTrigger (c.a, c.b);
			Notify (c.a, c.b, t ? trigger : null, collision);
			Notify (c.b, c.a, t ? trigger : null, collision);
		}

		/// <summary>The start program: two colliders begin to touch, after the pending Start calls, as physics runs after them in Unity.</summary>
		public static bool BeginContact (Collider a, Collider b)
		{
			Engine.RunStarts ();
			if (!a.Live || !b.Live || contacts.Contains ((a, b)) || contacts.Contains ((b, a))) return false;
			contacts.Add ((a, b));
			// Messages go out whether or not either collider has a Rigidbody, unlike Unity, which
			// needs one for trigger and collision messages.
			Send ((a, b), "OnTriggerEnter", "OnCollisionEnter");
			return true;
		}

		/// <summary>The start program: two colliders stop touching.</summary>
		public static bool EndContact (Collider a, Collider b)
		{
			int i = contacts.FindIndex (c => c == (a, b) || c == (b, a));
			if (i < 0) return false;
			var pair = contacts [i];
			contacts.RemoveAt (i);
			if (a.Live && b.Live) Send (pair, "OnTriggerExit", "OnCollisionExit");
			return true;
		}

		/// <summary>Each physics step: a contact whose collider was switched off or whose object went inactive ends without a message, as in Unity.</summary>
		static void Stay ()
		{
			contacts.RemoveAll (c => !c.a.Live || !c.b.Live);
			foreach (var c in contacts.ToList ())
				Send (c, "OnTriggerStay", "OnCollisionStay");
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}
		float Focal { get { return Screen.height * 0.5f / (float)Math.Tan (fieldOfView * Mathf.Deg2Rad * 0.5f); } }
		/// <summary>A plain pinhole projection: the screen centre looks along the camera's forward.</summary>
		public Ray ScreenPointToRay (Vector3 p)
		{
			Vector3 local = new Vector3 (p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f, Focal);
			return new Ray (transform.position, transform.rotation * local);
		}
		public Vector3 WorldToScreenPoint (Vector3 w)
		{
			Vector3 l = Quaternion.Inverse (transform.rotation) * (w - transform.position);
			return new Vector3 (Screen.width * 0.5f + l.x * Focal / l.z, Screen.height * 0.5f + l.y * Focal / l.z, l.z);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material (Shader shader) { this.shader = shader; }
		public Material (Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
		public Dictionary<string, object> properties = new Dictionary<string, object> ();
		/// <summary>
		/// Whatever the property name, the colour also goes to color, unlike Unity, where only the
		/// main colour property does.
		/// </summary>
		public void SetColor (string property, Color c) { color = c; properties [property] = c; }
		public void SetTexture (string property, Texture t) { properties [property] = t; }
		public void SetFloat (string property, float f) { properties [property] = f; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared0, instance;
		public Material sharedMaterial { get { return shared0; } set { shared0 = value; instance = null; } }
		Material[] shared = new Material[0];
		bool own;
		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared (or default) material.</summary>
		public Material material {
			get { if (instance == null) instance = sharedMaterial != null ? new Material (sharedMaterial) : new Material ((Shader)null) { name = "Default-Material" }; return instance; }
			set { instance = value; sharedMaterial = value; }
		}
		/// <summary>As in Unity, the first read gives this renderer its own copies, so clones of one prefab do not share them.</summary>
		public Material[] materials {
			get {
				if (!own) {
					shared = shared.Length == 0 ? new[] { material } : shared.Select (m => new Material (m)).ToArray ();
					instance = shared [0];
					own = true;
				}
				return shared;
			}
			set { shared = value; own = false; if (value.Length > 0) material = value [0]; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void Clear () { }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>The parameters as set, and the state last played, for the start program's screen.</summary>
		public Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public string currentState = "";

		/// <summary>
		/// string.GetHashCode differs from Unity's hash, and on .NET Core it changes between runs,
		/// so stored hash numbers match neither.
		/// </summary>
		public static int StringToHash (string name) { return name.GetHashCode (); }
		string Key (int hash) { return parameters.Keys.FirstOrDefault (k => StringToHash (k) == hash) ?? hash.ToString (); }
		public void SetBool (string n, bool v) { parameters [n] = v; }
		public void SetBool (int h, bool v) { parameters [Key (h)] = v; }
		public bool GetBool (string n) { return parameters.TryGetValue (n, out object v) && v is bool b && b; }
		public bool GetBool (int h) { return GetBool (Key (h)); }
		public void SetFloat (string n, float v) { parameters [n] = v; }
		public void SetFloat (int h, float v) { parameters [Key (h)] = v; }
		public float GetFloat (string n) { return parameters.TryGetValue (n, out object v) && v is float f ? f : 0; }
		public void SetInteger (string n, int v) { parameters [n] = v; }
		public void SetInteger (int h, int v) { parameters [Key (h)] = v; }
		public void SetLayerWeight (int layer, float weight) { parameters ["layer " + layer] = weight; }
		/// <summary>
		/// The trigger stays true until set otherwise, unlike Unity, where a transition that
		/// consumes it resets it.
		/// </summary>
		public void SetTrigger (string n) { parameters [n] = true; }
		public void SetTrigger (int h) { parameters [Key (h)] = true; }
		public void Play (string state) { currentState = state; }
		public void Play (string state, int layer) { Play (state); }
		public void Play (string state, int layer, float normalizedTime) { Play (state); }
		public void CrossFade (string state, float t) { Play (state); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		string playing;
		double endsAt;
		public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || Engine.time < endsAt); } }
		public bool IsPlaying (string name) { return isPlaying && playing == name; }
		public bool Play () { return Play (clip == null ? "" : clip.name); }
		/// <summary>
		/// Gives true even with no clip or an unknown name, unlike Unity, which then gives false;
		/// the end time always uses clip's length.
		/// </summary>
		public bool Play (string name)
		{
			playing = name;
			endsAt = Engine.time + (clip == null ? 1 : clip.length);
			return true;
		}
		public void Stop () { playing = null; }
		public void Stop (string name) { if (playing == name) playing = null; }
		public void CrossFade (string name) { Play (name); }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear (float t0, float v0, float t1, float v1) { return new AnimationCurve (new Keyframe (t0, v0), new Keyframe (t1, v1)); }
		public float Evaluate (float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys [0].time) return keys [0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys [i].time) {
					Keyframe a = keys [i - 1], b = keys [i];
					// Spans ease in and out as if tangents were flat, unlike Unity, which uses
					// each key's tangents, so a Linear curve does not change at a steady rate
					// here.
					return Mathf.SmoothStep (a.value, b.value, (t - a.time) / (b.time - a.time));
				}
			return keys [keys.Length - 1].value;
		}
	}
}

namespace UnityEngine
{
	public class MeshFilter : Component { }

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	/// <summary>The legacy screen-space image: its pixel rectangle decides what a touch hits.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset;
		public bool HitTest (Vector3 screenPosition) { return enabled && gameObject.activeInHierarchy && pixelInset.Contains (screenPosition); }
	}
}

namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public string text = "";
		public TextAsset (string text) { this.text = text; }
	}

	/// <summary>A web request: this machine is offline, so each one ends at once with an error.</summary>
	public class WWW : CustomYieldInstruction
	{
		public readonly string url;
		public WWW (string url) { this.url = url; }
		public string error { get { return "no network"; } }
		public bool isDone { get { return true; } }
		public string text { get { return ""; } }
	}

	/// <summary>The immediate-mode GUI: nothing is drawn, so no button is ever pressed.</summary>
	public static class GUILayout
	{
		public static void Label (string text) { }
		public static bool Button (string text) { return false; }
		public static void BeginHorizontal () { }
		public static void EndHorizontal () { }
	}
}
