/*
 * Declares what a platform offers: CommonSocialPlatform implements only Init, signing in through
 * Social.localUser, and leaves every other member to each platform.
 */
namespace Common.Managers.SocialPlatforms
{
	/// <summary>
	/// The game's social platform: achievements and rankings (leaderboards).
	/// </summary>
	public interface ISocialPlatform
	{
		void Init();

		/// <summary>
		/// Score loads return nothing and hand their result to the given callback.
		/// </summary>
		void LoadPlayerScore(string rankingId, OnScoreLoaded onPlayerScoreLoaded);

		void LoadBestFriendScore(string rankingId, OnScoreLoaded onBestFriendScoreLoaded);

		void LoadBestScore(string rankingId, OnScoreLoaded onBestScoreLoaded);

		void ReportProgress(string achievementId, double progress);

		void ShowRanking(string rankingId);

		void ShowRankings();
	}
}
