// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent listener lists).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners added at run time; Invoke calls those present when it starts, in the order added.
	public abstract class UnityEventBase
	{
		readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call) { listeners.Add(call); }

		internal Delegate[] Calls() { return listeners.ToArray(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		internal void Invoke()
		{
			foreach (Delegate call in Calls())
				((UnityAction)call)();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		internal void Invoke(T0 arg0)
		{
			foreach (Delegate call in Calls())
				((UnityAction<T0>)call)(arg0);
		}
	}
}
