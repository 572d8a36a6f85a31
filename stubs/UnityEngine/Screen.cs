// Stand-in for the Unity engine: Screen, a phone screen of baseline density whose orientation settings are kept.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1, AutoRotation = 5 }

	public static class Screen
	{
		public static float dpi { get { return 160f; } }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

		public static bool autorotateToPortrait { get; set; } = true;

		public static bool autorotateToPortraitUpsideDown { get; set; } = true;

		public static bool autorotateToLandscapeLeft { get; set; } = true;

		public static bool autorotateToLandscapeRight { get; set; } = true;
	}
}
