/*
 * Reports achievement progress through a native Game Center hook when running on iPhone with Game
 * Center active. Only that path can show the completion banner. Otherwise it falls back to
 * Social.ReportProgress with no callback.
 */
using System.Runtime.InteropServices;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine.SocialPlatforms
{
	public class GKAchievementReporter
	{
		[DllImport("__Internal")]
		private static extern void _ReportAchievement(string achievementID, float progress, bool showsCompletionBanner);
		
		public static void ReportAchievement(string achievementID, float progress, bool showsCompletionBanner)
		{
			if (Social.Active is GameCenterPlatform && Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_ReportAchievement(achievementID, progress, showsCompletionBanner);
			}
			else
			{
				Social.ReportProgress(achievementID, progress, null);
			}
		}
	}
}
