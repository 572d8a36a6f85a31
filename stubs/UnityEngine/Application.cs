// Stand-in for the Unity engine: Application (a playing Android build; OpenURL prints `url: URL`).
namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static string productName { get { return "Cars"; } }

		public static string identifier { get { return "com.example.cars"; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL(string url) { StandIn.Print("url: " + url); }
	}
}
