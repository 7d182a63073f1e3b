// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, messages, Invoke, coroutines and the frame loop.
// No engine exists on this machine; EngineLoop plays the engine's part for the example and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { None }
	public enum Space { World, Self }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName = "";
		static int nextId;
		[NonSerialized] readonly int instanceId = ++nextId;

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return instanceId; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) EngineLoop.ScheduleDestroy(obj, Time.time + t); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			var result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return EngineLoop.Clone(original, parent, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return EngineLoop.Clone(original, parent, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, null, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return EngineLoop.Clone(original, parent, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)EngineLoop.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineLoop.Clone(original, null, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent, position, rotation); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool persistent;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool everActive;
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components) : this(name, components != null && components.Contains(typeof(RectTransform)), components) { }
		internal GameObject(string name, bool rect, params Type[] types)
		{
			this.name = name;
			isAsset = EngineLoop.BuildingAsset;
			transform = rect ? new RectTransform() : new Transform();
			Attach(transform);
			EngineLoop.Register(this);
			if (types != null) foreach (Type t in types) if (t != typeof(RectTransform)) AddComponent(t);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !isAsset && activeInTree; } }
		// active up to the root; a prefab's children are looked at this way too
		internal bool activeInTree
		{
			get
			{
				if (destroyed || !active) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInTree;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (!value)
			{
				bool was = activeInHierarchy;
				active = false;
				if (was) EngineLoop.Deactivated(this);
			}
			else
			{
				active = true;
				if (activeInHierarchy) EngineLoop.Activated(this);
			}
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			EngineLoop.InitSerialized(c);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && transform is RectTransform) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is RectTransform rt)
			{
				// a RectTransform takes the Transform's place
				Transform old = transform;
				rt.parentTransform = old.parentTransform;
				rt.children.AddRange(old.children);
				foreach (Transform child in old.children) child.parentTransform = rt;
				old.parentTransform?.children.Insert(old.parentTransform.children.IndexOf(old), rt);
				old.parentTransform?.children.Remove(old);
				rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
				components.Remove(rt);
				components[components.IndexOf(old)] = rt;
				transform = rt;
				old.destroyed = true;
			}
			EngineLoop.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInTree) return;
			list.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.children) Collect(child.gameObject, type, includeInactive, list);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= EngineLoop.Call(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == path[i];
				}
				if (ok && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return owner.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return owner.GetComponentInParent(type); }
		public bool CompareTag(string t) { return owner.tag == t; }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken)
					EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;


		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
		public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = (IEnumerator)EngineLoop.Method(GetType(), methodName, value != null ? 1 : 0).Invoke(this, value != null ? new[] { value } : null);
			Coroutine c = EngineLoop.StartCoroutine(this, routine);
			c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.Holds(routine)); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.methodName == methodName); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal float wakeTime;
		internal bool endOfFrame, done;
		internal Coroutine waitFor;
		internal AsyncOperation waitOp;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal string sceneName;
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTransform) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (p != null && p.gameObject.isAsset) EngineLoop.MarkAsset(gameObject);
			if (worldPositionStays) position = world;
			bool nowActive = gameObject.activeInHierarchy;
			if (wasActive && !nowActive) EngineLoop.Deactivated(gameObject);
			else if (!wasActive && nowActive) EngineLoop.Activated(gameObject);
		}
		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			var list = parentTransform.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		// the engine takes a zero quaternion (new Quaternion()) as no rotation
		static Quaternion Valid(Quaternion q) { return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q; }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); } }
		public Vector3 position
		{
			get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentTransform == null ? Valid(value) : Quaternion.Inverse(parentTransform.rotation) * Valid(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}
		public void Rotate(Vector3 euler) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
}
