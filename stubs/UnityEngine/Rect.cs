// Stand-in for the Unity engine: Rect, a screen rectangle, kept by its top (the part the game moves).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
			this.y = y;
		}

		public float y { get; set; }
	}
}
