// Stand-in for the Unity engine: Time, a simulated clock moved by StandIn.Frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float delta)
		{
			frameCount++;
			deltaTime = delta * timeScale;
			time += deltaTime;
			// Unity reads this from the real clock; here it only sums unscaled frame deltas.
			realtimeSinceStartup += delta;
		}

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
