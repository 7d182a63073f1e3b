// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, Canvas, CanvasGroup,
// RectTransform): the components keep the values the code sets; Button, Slider, Toggle and EventTrigger
// call their listeners; EventSystem.Click plays a finger on a UI object for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchoredPosition;
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		/// <summary>
		/// The size is sizeDelta alone, placed around the pivot, and the anchors are ignored; in
		/// Unity, stretched anchors add part of the parent's size. For example, sizeDelta (100,
		/// 100) with pivot (0.5, 0.5) gives a rect at (-50, -50) that is 100 by 100.
		/// </summary>
		public Rect rect { get { return new Rect(-m_SizeDelta.x * m_Pivot.x, -m_SizeDelta.y * m_Pivot.y, m_SizeDelta.x, m_SizeDelta.y); } }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public float scaleFactor { get; set; } = 1f;
		public int sortingOrder { get; set; }
	}
	public class CanvasGroup : Component
	{
		[SerializeField] float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
		public bool interactable { get; set; } = true;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	/// <summary>
	/// Only PointerDown, PointerUp and PointerClick entries ever run here. Unity's EventTrigger
	/// also handles enter, exit and the other event types, but entries for those are never called
	/// in this stub.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		[SerializeField] List<Entry> m_Delegates;
		public List<Entry> triggers { get { return m_Delegates ?? (m_Delegates = new List<Entry>()); } set { m_Delegates = value; } }

		void Execute(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
		}
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }

		/// <summary>Not a Unity API: a finger presses and lifts on an active UI object, as on a phone: the
		/// pointer handlers of the object (or the nearest parent that has them) run, then a Button's onClick.</summary>
		public static string Click(GameObject target)
		{
			if (target == null || !target.activeInHierarchy) return "no active object";
			var data = new PointerEventData { position = Vector2.zero, pointerPress = target };
			GameObject handlerObject = target;
			while (handlerObject != null && handlerObject.GetComponent<IEventSystemHandler>() == null)
				handlerObject = handlerObject.transform.parent != null ? handlerObject.transform.parent.gameObject : null;
			if (handlerObject == null) return "nothing on " + target.name + " takes a click";
			var selectable = handlerObject.GetComponent<UnityEngine.UI.Selectable>();
			if (selectable != null && !selectable.IsInteractable()) return handlerObject.name + " is not interactable";
			foreach (IPointerDownHandler h in handlerObject.GetComponents<IPointerDownHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerDown(data);
			foreach (IPointerUpHandler h in handlerObject.GetComponents<IPointerUpHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerUp(data);
			foreach (IPointerClickHandler h in handlerObject.GetComponents<IPointerClickHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerClick(data);
			return null;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		[SerializeField] Material m_Material;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public float lineSpacing { get; set; } = 1f;
		/// <summary>
		/// The height counts only line breaks: the number of lines times fontSize times
		/// lineSpacing, with no wrapping and no font metrics, unlike Unity. For example, "a\nb" at
		/// size 14 gives 2 * 14 * 1 = 28.
		/// </summary>
		public float preferredHeight { get { return (m_Text.Count(c => c == '\n') + 1) * m_FontSize * lineSpacing; } }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public static class LayoutUtility
	{
		public static float GetPreferredHeight(RectTransform rect)
		{
			Text text = rect.GetComponent<Text>();
			// Only a Text component is asked for its height; otherwise sizeDelta.y is returned.
			// Unity instead takes the preferred height from the object's layout components.
			return text != null ? text.preferredHeight : rect.sizeDelta.y;
		}
	}

	public class Mask : UIBehaviour { }

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			foreach (CanvasGroup g in GetComponentsInParentGroups()) if (!g.interactable) return false;
			return true;
		}
		/// <summary>
		/// Every CanvasGroup up to the root counts, because this stub has no ignoreParentGroups to
		/// stop the walk as Unity does.
		/// </summary>
		IEnumerable<CanvasGroup> GetComponentsInParentGroups()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>()) yield return g;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		/// <summary>
		/// Any pointer triggers the click here; Unity's Button ignores clicks that are not from the
		/// left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		public void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		[SerializeField] Vector2 m_NormalizedPosition;
		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		/// <summary>
		/// Setting this property does not move the content, and onValueChanged fires on every set,
		/// even when the value is unchanged; in Unity the setter moves the content.
		/// </summary>
		public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; onValueChanged.Invoke(value); } }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineLoop.RequestLoad(sceneName, false); }
	}
}

namespace UnityEngine.Networking
{
	// only imported by the game
	internal static class Placeholder { }
}
