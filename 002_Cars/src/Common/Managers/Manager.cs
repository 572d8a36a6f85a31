using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
	/// <summary>
	/// A manager registers under its own type when it awakes. Init runs once for each, in the order
	/// they registered, at the first Get or Start after registering, so every manager of a loaded
	/// scene is initialised before anything asks for one. A destroyed manager unregisters.
	/// </summary>
	public abstract class Manager : MonoBehaviour
	{
		private static readonly Dictionary<Type, Manager> registered = new Dictionary<Type, Manager>();
		private static readonly List<Manager> toInit = new List<Manager>();
		private static bool initializing;

		public abstract void Init();

		/// <summary>
		/// The registered manager of type T; null when none is.
		/// </summary>
		public static T Get<T>() where T : Manager
		{
			InitRegistered();
			Manager manager;
			if (registered.TryGetValue(typeof(T), out manager) && manager != null)
				return (T)manager;
			return null;
		}

		/// <summary>
		/// A Get made from inside an Init returns the manager without initialising others, so the
		/// registration order holds.
		/// </summary>
		private static void InitRegistered()
		{
			if (initializing)
				return;
			initializing = true;
			while (toInit.Count > 0)
			{
				Manager manager = toInit[0];
				toInit.RemoveAt(0);
				if (manager != null)
					manager.Init();
			}
			initializing = false;
		}

		protected virtual void Awake()
		{
			registered[GetType()] = this;
			toInit.Add(this);
		}

		protected virtual void Start()
		{
			InitRegistered();
		}

		protected virtual void OnDestroy()
		{
			Manager current;
			if (registered.TryGetValue(GetType(), out current) && ReferenceEquals(current, this))
				registered.Remove(GetType());
			toInit.Remove(this);
		}
	}
}
