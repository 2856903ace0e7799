// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): the components keep what is set; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class Canvas : Behaviour { }
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	/// <summary>A call set in the scene: the method by name on a target object, with an optional argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public object argument;
	}

	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall> ();
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction> ();
		List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction> ()); } }

		public void AddListener (UnityAction call) { Listeners.Add (call); }
		public void RemoveListener (UnityAction call) { Listeners.Remove (call); }
		public void RemoveAllListeners () { Listeners.Clear (); }
		/// <summary>What the editor's inspector does: a call kept with the scene and copied with Instantiate.</summary>
		public void AddPersistentListener (Object target, string method, object argument = null)
		{
			persistentCalls.Add (new PersistentCall { target = target, method = method, argument = argument });
		}

		public void Invoke ()
		{
			foreach (PersistentCall c in persistentCalls.ToList ()) {
				if (c.target == null) continue;
				object[] args = c.argument == null ? new object[0] : new[] { c.argument };
				var m = Engine.FindMethod (c.target.GetType (), c.method, args.Length);
				if (c.target is Component comp) Engine.Send (comp, c.method, args);
				else m.Invoke (c.target, args);
			}
			foreach (UnityAction a in Listeners.ToList ()) a ();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();
		List<UnityAction<T0>> Listeners { get { return listeners ?? (listeners = new List<UnityAction<T0>> ()); } }
		public void AddListener (UnityAction<T0> call) { Listeners.Add (call); }
		public void RemoveListener (UnityAction<T0> call) { Listeners.Remove (call); }
		public void RemoveAllListeners () { Listeners.Clear (); }
		public void Invoke (T0 arg) { foreach (var a in Listeners.ToList ()) a (arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public GameObject pointerPress;
	}
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour { }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	/// <summary>Calls set in the scene for pointer events on this object.</summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public UnityEvent callback = new UnityEvent ();
		}

		public List<Entry> triggers = new List<Entry> ();

		void Raise (EventTriggerType type)
		{
			foreach (Entry e in triggers.ToList ())
				if (e.eventID == type) e.callback.Invoke ();
		}

		/// <summary>
		/// Only pointer down and pointer up entries ever fire in this stub, unlike Unity's
		/// EventTrigger, which also dispatches click, enter and exit entries.
		/// </summary>
		public void OnPointerDown (PointerEventData eventData) { Raise (EventTriggerType.PointerDown); }
		public void OnPointerUp (PointerEventData eventData) { Raise (EventTriggerType.PointerUp); }
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>The UI object under the current press, set by the start program's input; in the frame of its release the pointer is still over it, even when its click hid it.</summary>
		public static GameObject pressed;
		static EventSystem current_;
		public static EventSystem current {
			// Creates an EventSystem when none is found in this stub, unlike Unity, where current
			// stays null until one exists.
			get { return current_ != null ? current_ : (current_ = FindObjectOfType<EventSystem> () ?? new GameObject ("EventSystem").AddComponent<EventSystem> ()); }
		}
		/// <summary>
		/// Decided from the static pressed object in this stub, unlike Unity, which raycasts the
		/// pointer against the UI.
		/// </summary>
		public bool IsPointerOverGameObject () { return pressed != null && (pressed.activeInHierarchy || Input.GetMouseButtonUp (0)); }
		public bool IsPointerOverGameObject (int pointerId) { return IsPointerOverGameObject (); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public float fillAmount = 1;
		public Type type;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		/// <summary>
		/// Falls back to the object's own Image in this stub, unlike Unity, which only casts
		/// targetGraphic and gives null when that is not an Image.
		/// </summary>
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image> (); } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public float minValue, maxValue = 1;
		float current;
		public SliderEvent onValueChanged = new SliderEvent ();
		public float value {
			get { return current; }
			set {
				float v = Mathf.Clamp (value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke (v);
			}
		}
	}

	public class BaseMeshEffect : UIBehaviour { }
	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color (0, 0, 0, 0.5f);
		public Vector2 effectDistance = new Vector2 (1, -1);
	}
	public class Outline : Shadow { }
}
