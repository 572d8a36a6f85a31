// Stand-in for the Unity engine: SceneManager, loading scenes built by StandIn.RegisterScene builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
			operations.Add(op);
			return op;
		}

		// Called by the frame loop: builds each scene asked for since the last frame.
		internal static void LoadPending()
		{
			while (pending.Count > 0)
			{
				KeyValuePair<string, LoadSceneMode> load = pending[0];
				AsyncOperation op = operations[0];
				pending.RemoveAt(0);
				operations.RemoveAt(0);
				if (load.Value == LoadSceneMode.Single)
					foreach (GameObject go in Runtime.objects.ToArray())
						if (!go.destroyed && go.transform.parentValue == null && !go.keep)
							Runtime.DestroyNow(go);
				builders[load.Key]();
				// isDone turns true as soon as the builder returns, within one frame, while Unity
				// loads scenes in the background, often across several frames, with progress
				// reported meanwhile.
				op.isDone = true;
			}
		}

		internal static void Clear()
		{
			builders.Clear();
			pending.Clear();
			operations.Clear();
		}
	}
}
