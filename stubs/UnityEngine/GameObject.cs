// Stand-in for the Unity engine: GameObject (components, activation, tags, lookup, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool activeSelfValue = true;
		Transform transformValue;

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		public GameObject(string name, params Type[] components)
		{
			objectName = name;
			Runtime.objects.Add(this);
			transformValue = Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
			Attach(transformValue);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			objectName = name;
			activeSelfValue = false;
			Runtime.objects.Add(this);
			transformValue = rect ? new RectTransform() : new Transform();
			Attach(transformValue);
		}

		public Transform transform { get { Check(); return transformValue; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is accepted and kept here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// Any int is kept here, unlike Unity, which rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf { get { Check(); return activeSelfValue; } }

		internal bool activeInHierarchy
		{
			get
			{
				Check();
				Transform p = transformValue.parentValue;
				return activeSelfValue && (p == null || p.go.activeInHierarchy);
			}
		}

		internal bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			Check();
			if (activeSelfValue == value)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy)
				Runtime.ActivationChanged(this, !was);
		}

		internal void SetActiveQuiet(bool value) { activeSelfValue = value; }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Runtime.components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Check();
			// Only the first type of each RequireComponent is added here; Unity also adds the
			// second and third types the attribute names.
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null)
					AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				Runtime.Wake(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in Check(components))
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in Check(components))
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, false);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}

		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (Transform t = transform; t != null; t = t.parentValue)
				if (includeInactive || t.go.activeInHierarchy)
					foreach (Component c in t.go.components)
						if (c is T found)
							return found;
			return default(T);
		}

		void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
		{
			Check();
			if (!selfOnly && !includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T t)
					list.Add(t);
			if (!selfOnly)
				foreach (Transform child in transformValue.children)
					child.go.Collect(list, includeInactive, false);
		}

		List<Component> Check(List<Component> list)
		{
			Check();
			return list;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Runtime.Send(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Runtime.objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				Transform t = g.transformValue;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.go.objectName == path[i])
				{
					t = t.parentValue;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || t == null))
					return g;
			}
			return null;
		}

		internal override void OnDestroyed() { Runtime.objects.Remove(this); }
	}
}
