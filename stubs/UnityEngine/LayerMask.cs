// Stand-in for the Unity engine: LayerMask, a bit mask of layers, and the project's layer names.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		[SerializeField]
		int m_Mask;

		// Unity's built-in layers, then the game's own layers on the first free user slots.
		static readonly string[] layerNames =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Car", "Player Car",
		};

		public int value { get { return m_Mask; } }

		public static implicit operator LayerMask(int mask)
		{
			LayerMask m;
			m.m_Mask = mask;
			return m;
		}

		// The index of the named layer, or -1 when no layer has that name.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(layerNames, layerName);
		}
	}
}
