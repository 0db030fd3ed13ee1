// Stand-in for UnityEngine's object model: Object (destroyed objects compare equal to null),
// GameObject, Component, Transform/RectTransform (a plain 2D tree), Behaviour, MonoBehaviour,
// Coroutine, the yield instructions and Time. The frame loop itself is in UnityEngine.Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Marks engine bookkeeping that Instantiate must not copy field by field.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NotCopiedAttribute : Attribute { }

	public class Object
	{
		[NotCopied] internal string m_name = "";
		[NotCopied] internal bool m_destroyed;

		public string name { get { var c = this as Component; return c != null && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>At the end of the current frame (EngineHost.RunFrame).</summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }
	}

	public sealed class GameObject : Object
	{
		[NotCopied] internal readonly List<Component> m_components = new List<Component>();
		[NotCopied] internal RectTransform m_transform;
		[NotCopied] internal bool m_activeSelf = true;
		[NotCopied] internal SceneData m_scene;	// meaningful for root objects only
		[NotCopied] internal bool m_prefab;		// EngineHost.MarkAsPrefab

		public GameObject(string name)
		{
			m_name = name;
			m_transform = new RectTransform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf || t.m_gameObject.m_prefab) return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T t) return t;
			return default;
		}

		public T AddComponent<T>() where T : Component
		{
			if (typeof(Transform).IsAssignableFrom(typeof(T))) return (T)(Component)m_transform;
			Component c = Engine.Attach(this, typeof(T));
			if (c is MonoBehaviour b) Engine.Refresh(b);
			return (T)c;
		}
	}

	public class Component : Object
	{
		[NotCopied] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.m_transform : null; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
	}

	/// <summary>
	/// A plain 2D tree: position = parent.TransformPoint(localPosition), where TransformPoint scales
	/// by the accumulated localScale and adds the parent's position (rotation is kept, not applied).
	/// </summary>
	public class Transform : Component
	{
		[NotCopied] internal Transform m_parent;
		[NotCopied] internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform p = m_parent; p != null; p = p.m_parent)
					s = new Vector3(s.x * p.m_localScale.x, s.y * p.m_localScale.y, s.z * p.m_localScale.z);
				return s;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			return position + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = p - position;
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return m_parent; } }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A direct child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (c.m_gameObject.m_name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		/// <summary>Keeps the world position and scale (worldPositionStays = true, the only way the code calls it).</summary>
		public void SetParent(Transform p)
		{
			if (m_parent == p) return;
			Vector3 world = position, worldScale = lossyScale;
			SceneData scene = Engine.SceneOf(m_gameObject);
			bool wasActive = m_gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			else m_gameObject.m_scene = scene;
			Vector3 ps = p != null ? p.lossyScale : Vector3.one;
			m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			position = world;
			if (wasActive != m_gameObject.activeInHierarchy) Engine.Refresh(m_gameObject);
		}

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null) return;
			List<Transform> list = m_parent.m_children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	/// <summary>
	/// anchoredPosition is localPosition's x/y (anchors are taken as meeting at the parent's pivot);
	/// the size (set by SetSizeWithCurrentAnchors) is 100 x 100 at first as in Unity.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_localPosition.x, m_localPosition.y); }
			set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
		}
		public Vector3 anchoredPosition3D { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get { return m_pivot; } }

		public Rect rect
		{
			get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) m_sizeDelta.x = size; else m_sizeDelta.y = size;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour b) Engine.Refresh(b);
			}
		}
	}

	/// <summary>
	/// Its Awake/OnEnable/Start/Update/OnDisable/OnDestroy (any access) are called by the engine
	/// (UnityEngine.Host.cs) in Unity's order.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NotCopied] internal bool m_awoken, m_on, m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(routine); }

		// Unity stops by name only coroutines started by name; the code starts none that way.
		public void StopCoroutine(string methodName) { }

		public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;			// what it yielded last
		internal int waitFrame;			// frame in which it yielded
		internal bool waitInEndOfFrame;	// yielded while end-of-frame coroutines were running
		internal double resumeAt;		// WaitForSeconds: Time.time to resume at
		internal List<Coroutine> waiters;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Every frame lasts 1/60 s of unscaled time; deltaTime is that times timeScale.</summary>
	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value < 0f ? 0f : value; }
		}
	}
}
