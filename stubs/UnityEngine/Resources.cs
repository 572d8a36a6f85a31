// Stand-in for the Unity engine: Resources, holding the assets given by StandIn.AddResource.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(System.StringComparer.Ordinal);

		public static T Load<T>(string path) where T : Object
		{
			return assets.TryGetValue(path, out Object asset) && asset ? asset as T : null;
		}

		// Every asset of the type in the folder and its subfolders.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/') + "/";
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> pair in assets)
				if ((path == "" || pair.Key.StartsWith(folder)) && pair.Value is T t && t)
					found.Add(t);
			return found.ToArray();
		}
	}
}
