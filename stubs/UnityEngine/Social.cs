// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms (the active platform, its local user, achievement progress, scores).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		long value { get; set; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ReportScore(long score, string board, Action<bool> callback);
	}

	// The platform Social starts with where no store service is present: its user cannot sign in and nothing is reported.
	public class Local : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}

		public ILocalUser localUser { get; } = new LocalUser();

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }

		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// No Game Center here: it behaves as the local platform.
	public class GameCenterPlatform : Local { }
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}

	public static partial class StandIn
	{
		static partial void ResetSocial() { Social.Active = new Local(); }
	}
}
