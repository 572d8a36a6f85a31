// Stand-in for the Unity engine: Component (what every part of a GameObject derives from).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver }

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { Check(); return go; } }

		public Transform transform { get { Check(); return go.transform; } }

		internal bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>(bool includeInactive = false) { return gameObject.GetComponentInParent<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }

		// One fixed physics step of this component (the math/physics stand-in overrides it, e.g. Rigidbody).
		internal virtual void FixedStep() { }
	}
}
