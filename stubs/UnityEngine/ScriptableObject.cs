// Stand-in for the Unity engine: ScriptableObject (data assets) and CreateAssetMenu.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.objectName = "";
			return asset;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { }
}
