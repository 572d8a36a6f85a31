// Stand-in for the Unity engine: StandIn, the calls a host or test makes in place of the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class StandIn
	{
		// Every printed line (log:, warn:, error:, url:, ad:, social:, server:) goes here.
		public static Action<string> Output = Console.WriteLine;

		public static void Print(string line) { Output?.Invoke(line); }

		// One frame: scene loads, Start for new behaviours, fixed steps owed, Update, coroutines, LateUpdate, OnGUI, end of frame.
		public static void Frame(float deltaTime = 1f / 60f) { Runtime.Frame(deltaTime); }

		// Destroys every object at once and clears scenes, resources, input and clock; PlayerPrefs are read again from the file.
		public static void Reset()
		{
			Runtime.Clear();
			SceneManagement.SceneManager.Clear();
			Resources.assets.Clear();
			Input.Clear();
			Time.Reset();
			PlayerPrefs.Load();
			ResetPhysics();
			ResetSocial();
		}

		// Written by the other stand-in parts in their own StandIn files when they hold state to clear.
		static partial void ResetPhysics();

		static partial void ResetSocial();

		public static void RegisterScene(string name, Action build) { SceneManagement.SceneManager.builders[name] = build; }

		public static void AddResource(string path, Object asset) { Resources.assets[path] = asset; }

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void SetTouches(params Touch[] touches) { Input.touches = touches ?? new Touch[0]; }

		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
	}
}
