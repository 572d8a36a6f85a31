// Stand-in for the Unity engine: Bounds, an axis-aligned box, kept by its size (the part the game reads).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.size = size;
		}

		public Vector3 size { get; }
	}
}
