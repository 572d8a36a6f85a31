// Stand-in for the Unity engine: UnityEngine.Object (names, fake null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's HideFlags has more members; only DontSave is defined here.
	/// </summary>
	[Flags]
	public enum HideFlags { DontSave = 52 }

	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		internal string objectName;

		// A component shares the name of its game object, as in Unity.
		public string name
		{
			get { Check(); return this is Component c ? c.gameObject.objectName : objectName; }
			set { Check(); if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		internal static int NewId() { return ++nextId; }

		/// <summary>
		/// The flags are only stored, unlike Unity, where DontSave keeps an object out of the saved
		/// scene and alive across scene loads.
		/// </summary>
		public HideFlags hideFlags { get; set; }

		internal void Check()
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb)
				return la == lb;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null)
				return !Alive(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return id; }

		public override string ToString() { return (destroyed ? "null" : objectName) + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (Alive(obj))
				Runtime.QueueDestroy(obj, Time.time);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (Alive(obj))
				Runtime.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Runtime.FindActive(typeof(T)))
				return (T)o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Runtime.FindActive(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		// Called when the object is destroyed (after OnDestroy); components and game objects clean up here.
		internal virtual void OnDestroyed() { }
	}

	public class MissingReferenceException : Exception
	{
		internal MissingReferenceException(string message) : base(message) { }
	}
}

namespace UnityEngine
{
	using System.Collections;
	using System.Reflection;
	using System.Runtime.CompilerServices;

	// Instantiate: copies a hierarchy (or an asset) the way Unity's serialization would.
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent)
		{
			original.Check();
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}
			GameObject root = Shell(source, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			root.objectName = source.objectName + "(Clone)";
			if (parent != null)
				root.transform.SetParent(parent, false);
			if (root.activeInHierarchy)
				Runtime.ActivationChanged(root, true);
			return (Object)map[original];
		}

		// The clone of one game object and its children with fresh components, nothing woken yet.
		static GameObject Shell(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.objectName, source.transform is RectTransform);
			go.SetActiveQuiet(source.activeSelf);
			go.tag = source.tag;
			go.layer = source.layer;
			go.isStatic = source.isStatic;
			map[source] = go;
			Transform from = source.transform, to = go.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (from is RectTransform)
				CopyFields(from, to, map);
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					if (c is Behaviour b)
						((Behaviour)copy).enabledSelf = b.enabledSelf;
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in from.children)
				Shell(child.go, map).transform.SetParentQuiet(to);
			return go;
		}

		static Object New(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Object)Activator.CreateInstance(type, true);
			Object o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			o.id = Object.NewId();
			return o;
		}

		static bool Engine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// Serialized fields of the type and its bases; every field of the engine's own types.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!Engine(t) && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)))
						continue;
					object value = Copy(f.GetValue(from), map, Engine(t));
					if (value != Skip)
						f.SetValue(to, value);
				}
		}

		static readonly object Skip = new object();

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (Engine(t) || (!t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false))));
		}

		static object Copy(object value, Dictionary<object, object> map, bool engine, int depth = 0)
		{
			// A null array, list or [Serializable] class field stays null in the clone, unlike
			// Unity's serializer, which gives such a field a new empty value.
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out object clone) ? clone : o;
			if (value is Delegate || depth > 10)
				return Skip;
			Type t = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item = Copy(array.GetValue(i), map, engine, depth + 1);
					copy.SetValue(item == Skip ? null : item, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					object c = Copy(item, map, engine, depth + 1);
					if (c != Skip)
						copy.Add(c);
				}
				return copy;
			}
			// [Serializable] classes and the engine's own (UnityEvent, AnimationCurve...) are copied member by member.
			if (t.IsDefined(typeof(SerializableAttribute), false) || Engine(t))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map);
				return copy;
			}
			if (engine && value is IDictionary dict && t.IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict)
				{
					object item = Copy(e.Value, map, engine, depth + 1);
					if (item != Skip)
						copy[e.Key] = item;
				}
				return copy;
			}
			return engine ? value : Skip;
		}
	}
}
