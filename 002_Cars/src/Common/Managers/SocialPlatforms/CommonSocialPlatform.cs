using UnityEngine;

namespace Common.Managers.SocialPlatforms
{
	/// <summary>
	/// What every platform shares: Init signs the local user in through Social.localUser, once a
	/// platform has set Social.Active.
	/// </summary>
	public abstract class CommonSocialPlatform : ISocialPlatform
	{
		public virtual void Init()
		{
			Social.localUser.Authenticate((bool success) => {
				Debug.Log("Signed in to the social platform: " + success);
			});
		}

		public abstract void LoadPlayerScore(string rankingId, OnScoreLoaded onPlayerScoreLoaded);

		public abstract void LoadBestFriendScore(string rankingId, OnScoreLoaded onBestFriendScoreLoaded);

		public abstract void LoadBestScore(string rankingId, OnScoreLoaded onBestScoreLoaded);

		public abstract void ReportProgress(string achievementId, double progress);

		public abstract void ShowRanking(string rankingId);

		public abstract void ShowRankings();
	}
}
