// Stand-in for the Unity engine: Input, fed by StandIn.SetAxis / SetTouches / SetAcceleration.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Touch[] touches { get; internal set; } = new Touch[0];

		public static Vector3 acceleration { get; internal set; }

		/// <summary>
		/// Unknown axes give 0 here, where Unity throws for an undefined axis.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

		internal static void Clear()
		{
			axes.Clear();
			touches = new Touch[0];
			acceleration = Vector3.zero;
		}
	}
}
