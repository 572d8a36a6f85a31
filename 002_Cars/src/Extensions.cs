using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Extension methods in the global namespace, so every file sees them.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// The first descendant named `name`, searched depth first; null when there is none.
	/// </summary>
	public static Transform FindChildRecursively(this Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
				return child;
			Transform found = child.FindChildRecursively(name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Every descendant named `name`, depth first.
	/// </summary>
	public static Transform[] FindChildrenRecursively(this Transform parent, string name)
	{
		var found = new List<Transform>();
		AddChildrenNamed(parent, name, found);
		return found.ToArray();
	}

	private static void AddChildrenNamed(Transform parent, string name, List<Transform> found)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
				found.Add(child);
			AddChildrenNamed(child, name, found);
		}
	}

	/// <summary>
	/// Each word's first letter in upper case, e.g. "small" gives "Small".
	/// </summary>
	public static string ToTitleCase(this string text)
	{
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
	}
}
