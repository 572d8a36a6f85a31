// Stand-in for the Unity engine: the player loop (life cycle messages, frames, animation events, rendering callbacks, destruction, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static float fixedOwed;

		// Methods named so on the type or its bases, any access level, most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 2 && !m.IsGenericMethodDefinition)
							list.Add(m);
				methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		internal static bool Send(MonoBehaviour target, string name, object value = null, bool allowArgument = false)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 2 || (ps.Length == 1 && (!allowArgument || (value != null && !ps[0].ParameterType.IsInstanceOfType(value)))))
					continue;
				Call(target, m, ps.Length == 0 ? null : new[] { value });
				return true;
			}
			return false;
		}

		static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && !target.destroyed && target.go.activeInHierarchy)
					StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		// Awake (once) and OnEnable when a behaviour first finds itself active.
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
				Send(mb, "OnEnable");
		}

		// The game object (and its subtree) just became active or inactive in the hierarchy.
		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb) || (active && !go.activeInHierarchy))
					continue;
				if (active)
					Wake(mb);
				else
				{
					StopCoroutines(mb);
					if (mb.awoken && mb.enabled)
						Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (!child.destroyed && child.go.activeSelf)
					ActivationChanged(child.go, active);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour mb && mb.enabled && mb.go.activeInHierarchy)
					yield return mb;
		}

		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(g))
					yield return g;
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c))
						yield return c;
			}
		}

		internal static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			SceneManagement.SceneManager.LoadPending();
			foreach (MonoBehaviour mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			for (fixedOwed += Time.deltaTime; fixedOwed >= Time.fixedDeltaTime; fixedOwed -= Time.fixedDeltaTime)
			{
				foreach (MonoBehaviour mb in Live())
					if (mb.started)
						Send(mb, "FixedUpdate");
				foreach (Component c in components.ToArray())
					if (!c.destroyed && c.go.activeInHierarchy)
						c.FixedStep();
			}
			Each("Update");
			RunCoroutines();
			foreach (Component c in components.ToArray())
				if (c is Animator a && !a.destroyed && a.isActiveAndEnabled)
					a.Advance(a.updateMode == AnimatorUpdateMode.UnscaledTime ? deltaTime : Time.deltaTime);
			Each("LateUpdate");
			Render();
			// OnGUI is sent once a frame here, while Unity sends it at least twice a frame (once
			// for layout and once for repaint) and again for each input event.
			Each("OnGUI");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time)
				{
					doomed.Remove(d);
					if (d.Key)
						DestroyNow(d.Key);
				}
		}

		// Nothing is drawn: dirty UI meshes are rebuilt, then each enabled camera's enabled behaviours get OnRenderImage.
		static void Render()
		{
			foreach (Component c in components.ToArray())
				if (c is UI.Graphic g && !g.destroyed && g.isActiveAndEnabled)
					g.Rebuild();
			foreach (Component c in components.ToArray())
				if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled)
					foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>())
					{
						// OnRenderImage gets a new, empty RenderTexture as its source and null as
						// its destination, and runs on every enabled behaviour of each active
						// camera with no check for scene content; in Unity the source holds the
						// image the camera has just rendered.
						MethodInfo m = Array.Find(Methods(mb.GetType(), "OnRenderImage"), x => x.GetParameters().Length == 2);
						if (m != null && !mb.destroyed && mb.enabled)
							Call(mb, m, new object[] { new RenderTexture(), null });
					}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
					Send(mb, message);
		}

		internal static void QueueDestroy(Object obj, float when) { doomed.Add(new KeyValuePair<Object, float>(obj, when)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					ActivationChanged(go, false);
				go.transform.SetParentQuiet(null);
				DestroyTree(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && mb.go.activeInHierarchy)
				{
					StopCoroutines(mb);
					Send(mb, "OnDisable");
				}
				Kill(c);
				c.go.components.Remove(c);
			}
			else
				Kill(obj);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.go);
			foreach (Component c in go.components.ToArray())
				Kill(c);
			go.components.Clear();
			Kill(go);
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				if (mb.awoken)
					Send(mb, "OnDestroy");
			}
			obj.destroyed = true;
			if (obj is Component c)
				components.Remove(c);
			obj.OnDestroyed();
		}

		// Everything is gone at once, without messages.
		internal static void Clear()
		{
			foreach (Component c in components)
				c.destroyed = true;
			foreach (GameObject go in objects)
				go.destroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			doomed.Clear();
			fixedOwed = 0f;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner)
					Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0)
				{
					Finish(c);
					foreach (Coroutine waiting in coroutines.ToArray())
						if (waiting.wait == c && !waiting.done)
							Step(waiting);
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = wait is Coroutine other && other.done ? null : wait;
				c.waitFrame = Time.frameCount;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (Time.frameCount <= c.waitFrame || w is Coroutine)
				return false;
			if (w is AsyncOperation op)
				return op.isDone;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
					Finish(c);
				else if (Ready(c))
					Step(c);
			}
		}
	}
}
