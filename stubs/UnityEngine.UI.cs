// Stand-in for UnityEngine.Events (UnityAction, UnityEvent), UnityEngine.EventSystems (EventSystem,
// EventTrigger, PointerEventData, the pointer handler interfaces, UIBehaviour) and UnityEngine.UI
// (Graphic, Image, Text, Selectable, Button, Toggle, ToggleGroup, Slider, ScrollRect, InputField, layout
// components, and the mesh effects BaseMeshEffect/Shadow/Outline over a real VertexHelper), plus
// UnityEngine.UIVertex. Nothing is drawn; values are remembered and events invoked.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>
	/// Instantiate carries the listeners over to the copy, aiming those aimed into the copied tree (a
	/// component's method, or a lambda capturing its objects) at the copies, as Unity does with
	/// inspector-wired listeners.
	/// </summary>
	[Serializable]
	public class UnityEvent<T0>
	{
		List<Delegate> m_calls;

		List<Delegate> calls { get { return m_calls ??= new List<Delegate>(); } }

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
	}

	/// <summary>One default instance, attached to no object.</summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem s_current;

		public static EventSystem current { get { return s_current ??= new EventSystem { m_name = "EventSystem" }; } }

		public override string ToString() { return "EventSystem"; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5 }

	/// <summary>Its On... methods invoke the entries of that type, as Unity's do (the inspector's wiring is the host's part).</summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> m_Delegates;

		public List<Entry> triggers { get { return m_Delegates ??= new List<Entry>(); } }

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == id) e.callback?.Invoke(eventData);
		}

		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
	}
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.UI
{
	/// <summary>A real vertex list with triangle indices, as Unity's.</summary>
	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }

		public void AddVert(UIVertex v) { m_Verts.Add(v); }

		public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

		/// <summary>One vertex per triangle corner, in triangle order.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices) stream.Add(m_Verts[i]);
		}

		/// <summary>Adds the vertices; each three of them make a triangle.</summary>
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			int start = m_Verts.Count;
			m_Verts.AddRange(verts);
			for (int i = 0; i + 2 < verts.Count; i += 3) AddTriangle(start + i, start + i + 1, start + i + 2);
		}
	}

	/// <summary>
	/// SetVerticesDirty rebuilds the mesh at once: a quad over rectTransform.rect in color, then every
	/// enabled mesh effect on the object in order (nothing draws it).
	/// </summary>
	public class Graphic : UIBehaviour
	{
		[NotCopied] internal readonly VertexHelper m_Mesh = new VertexHelper();
		internal Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get; set; }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual void SetNativeSize() { }

		public virtual void SetVerticesDirty()
		{
			m_Mesh.Clear();
			Rect r = rectTransform.rect;
			Color32 c = color;
			AddCorner(r.x, r.y, c);
			AddCorner(r.x, r.y + r.height, c);
			AddCorner(r.x + r.width, r.y + r.height, c);
			AddCorner(r.x + r.width, r.y, c);
			m_Mesh.AddTriangle(0, 1, 2);
			m_Mesh.AddTriangle(2, 3, 0);
			foreach (Component comp in gameObject.m_components.ToArray())
				if (comp is BaseMeshEffect m && m.enabled) m.ModifyMesh(m_Mesh);
		}

		void AddCorner(float x, float y, Color32 c)
		{
			m_Mesh.AddVert(new UIVertex { position = new Vector3(x, y, 0f), color = c });
		}
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		/// <summary>Clamped to 0..1 as in Unity.</summary>
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : MaskableGraphic
	{
		string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		/// <summary>The object's Image (Unity's editor makes it the target graphic when the component is added).</summary>
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleGroup group { set { m_Group = value; value.toggles.Add(this); } }

		/// <summary>A change invokes onValueChanged. In a group, a toggle turned on turns the others
		/// off, and the group's last toggle on stays on (invoking true).</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && (m_IsOn || !m_Group.toggles.Exists(t => t.m_IsOn)))
				{
					m_IsOn = true;
					foreach (Toggle t in m_Group.toggles) if (t != this) t.isOn = false;
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	/// <summary>The toggles whose group it is; allowSwitchOff is false.</summary>
	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
	}

	public class Slider : Selectable
	{
		float m_Value;

		/// <summary>Clamped to 0..1 (the default range).</summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class ScrollRect : UIBehaviour
	{
		public Vector2 normalizedPosition { get; set; }
	}

	public class InputField : Selectable
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class ContentSizeFitter : UIBehaviour { }

	public class HorizontalLayoutGroup : UIBehaviour { }
	public class VerticalLayoutGroup : UIBehaviour { }
	public class GridLayoutGroup : UIBehaviour { }

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>Unity's Shadow: one copy of the mesh offset by effectDistance in effectColor, drawn under it.</summary>
	public class Shadow : BaseMeshEffect
	{
		Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		Vector2 m_EffectDistance = new Vector2(1f, -1f);

		protected Shadow() { }

		public Color effectColor
		{
			get { return m_EffectColor; }
			set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set
			{
				m_EffectDistance = value;
				if (graphic != null) graphic.SetVerticesDirty();
			}
		}

		/// <summary>
		/// Appends a copy of verts[start, end) and turns the originals into the shadow: moved by (x, y)
		/// and colored (alpha times the vertex's own, as with useGraphicAlpha).
		/// </summary>
		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			int needed = verts.Count + end - start;
			if (verts.Capacity < needed) verts.Capacity = needed;
			for (int i = start; i < end; ++i)
			{
				UIVertex vt = verts[i];
				verts.Add(vt);
				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				Color32 c = color;
				c.a = (byte)(c.a * verts[i].color.a / 255);
				vt.color = c;
				verts[i] = vt;
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}

	/// <summary>Unity's Outline: four shadow copies, at (±x, ±y) of effectDistance.</summary>
	public class Outline : Shadow
	{
		protected Outline() { }

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			if (verts.Capacity < verts.Count * 5) verts.Capacity = verts.Count * 5;
			float x = effectDistance.x, y = effectDistance.y;
			int start = 0, end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, y);
			start = end; end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, -y);
			start = end; end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, y);
			start = end;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
