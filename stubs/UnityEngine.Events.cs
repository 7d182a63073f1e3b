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
		// persistent listeners: (target, method, argument set in the scene or null), remapped by Instantiate; runtime ones: delegates
		[NonSerialized] internal List<(Object target, MethodInfo method, object arg)> persistent = new List<(Object, MethodInfo, object)>();
		[NonSerialized] protected List<Delegate> calls = new List<Delegate>();

		internal void AddPersistent(Delegate call, object arg = null) { persistent.Add(((Object)call.Target, call.Method, arg)); }

		internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var p in persistent)
				copy.persistent.Add((map != null && map.TryGetValue(p.target, out Object m) ? m : p.target, p.method, p.arg));
			return copy;
		}


		protected void InvokeAll(object[] args)
		{
			foreach (var p in persistent.ToArray())
			{
				if (!p.target) continue;
				p.method.Invoke(p.target, p.method.GetParameters().Length == 0 ? null : p.arg != null ? new[] { p.arg } : args);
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
		public static void AddVoidPersistentListener(UnityEventBase ev, UnityAction call) { ev.AddPersistent(call); }
		public static void AddIntPersistentListener(UnityEventBase ev, UnityAction<int> call, int argument) { ev.AddPersistent(call, argument); }
	}
}
