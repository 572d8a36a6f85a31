// Stand-in for the Unity engine: Behaviour (enabled flag) and MonoBehaviour (scripts, messages, coroutines).
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledSelf = true;

		public bool enabled
		{
			get { Check(); return enabledSelf; }
			set
			{
				Check();
				if (enabledSelf == value)
					return;
				enabledSelf = value;
				if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
					Runtime.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Runtime.StartCoroutine(this, routine);
		}

		// Calls the method named so on this behaviour once the delay has passed, in a later frame.
		public void Invoke(string methodName, float time)
		{
			StartCoroutine(Invoked(methodName, Time.time + time));
		}

		IEnumerator Invoked(string methodName, float when)
		{
			do
				yield return null;
			while (Time.time < when);
			Runtime.Send(this, methodName);
		}
	}
}
