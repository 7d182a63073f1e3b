// Stand-in for the Unity engine's events (UnityEngine.Events: UnityEvent, UnityAction) and the
// editor's UnityEventTools, which a scene setup uses to wire persistent listeners as a scene file does.
// A listener whose target object was destroyed is skipped; Instantiate copies persistent listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		// persistent listeners: (target, method), remapped by Instantiate; runtime ones: delegates
		[NonSerialized] internal List<KeyValuePair<Object, MethodInfo>> persistent = new List<KeyValuePair<Object, MethodInfo>>();
		[NonSerialized] protected List<Delegate> calls = new List<Delegate>();

		internal void AddPersistent(Delegate call) { persistent.Add(new KeyValuePair<Object, MethodInfo>((Object)call.Target, call.Method)); }

		internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var p in persistent)
				copy.persistent.Add(new KeyValuePair<Object, MethodInfo>(map != null && map.TryGetValue(p.Key, out Object m) ? m : p.Key, p.Value));
			return copy;
		}

		public int GetPersistentEventCount() { return persistent.Count; }
		public void RemoveAllListeners() { calls.Clear(); }

		protected void InvokeAll(object[] args)
		{
			foreach (var p in persistent.ToArray())
			{
				if (!p.Key) continue;
				p.Value.Invoke(p.Key, p.Value.GetParameters().Length == 0 ? null : args);
			}
			foreach (Delegate d in calls.ToArray())
			{
				if (d.Target is Object o && !o) continue;
				d.DynamicInvoke(args);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	/// <summary>Wires a listener as a scene file would: it is kept through Instantiate, pointed at the copy.</summary>
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent ev, UnityAction call) { ev.AddPersistent(call); }
		public static void AddPersistentListener<T0>(UnityEvent<T0> ev, UnityAction<T0> call) { ev.AddPersistent(call); }
	}
}
