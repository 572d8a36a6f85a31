/*
 * Connects Google Play Games to the common social platform methods. Init configures the platform
 * and activates it. Three loaders each request a single leaderboard entry and pass it to a
 * callback. The remaining methods report achievement progress or open the leaderboard UI.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

namespace Common.Managers.SocialPlatforms
{
	public class GooglePlayGamesSocialPlatform : CommonSocialPlatform 
	{
		public override void Init()
		{
			var builder = new PlayGamesClientConfiguration.Builder();

			PlayGamesClientConfiguration config = builder.Build();

			PlayGamesPlatform.InitializeInstance(config);
			// recommended for debugging:

			if (Debug.isDebugBuild) PlayGamesPlatform.DebugLogEnabled = true;

			// Activate the Google Play Games platform
			PlayGamesPlatform.Activate();
			base.Init();
		}
		
		public override void LoadPlayerScore(string rankingId, OnScoreLoaded onPlayerScoreLoaded)
		{
			// PlayerCentered with one row over the Social collection asks for the signed-in
			// player's own entry.
			PlayGamesPlatform.Instance.LoadScores(rankingId, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Social, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) => {
				
				if (data.Valid && data.Scores.Length > 0)
				{
					// Invalid data, or a leaderboard with no score yet, never invokes the callback.
					IScore score = data.Scores[0];
					onPlayerScoreLoaded(score);
				}
			});
		}
		
		public override void LoadBestFriendScore(string rankingId, OnScoreLoaded onBestFriendScoreLoaded)
		{
			// TopScores with one row over the Social collection returns the highest score among
			// the player's friends.
			PlayGamesPlatform.Instance.LoadScores(rankingId, LeaderboardStart.TopScores, 1, LeaderboardCollection.Social, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) => {
				
				if (data.Valid && data.Scores.Length > 0)
				{
					IScore score = data.Scores[0];
					onBestFriendScoreLoaded(score);
				}
			});
		}
		
		public override void LoadBestScore(string rankingId, OnScoreLoaded onBestScoreLoaded)
		{
			// This is the same query over the Public collection, so it returns the global top
			// score.
			PlayGamesPlatform.Instance.LoadScores(rankingId, LeaderboardStart.TopScores, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) => {
				
				if (data.Valid && data.Scores.Length > 0)
				{
					IScore score = data.Scores[0];
					onBestScoreLoaded(score);
				}
			});
		}
		
		public override void ReportProgress(string achievementId, double progress)
		{
			// This goes through Social, so it reaches Play Games only after Init has activated it,
			// and the result is only logged.
			Social.ReportProgress(achievementId, progress, (bool success) => {
				Debug.Log("Achievement finished reporting: " + success);
			});
		}
		
		public override void ShowRanking(string rankingId)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(rankingId);
		}
		
		public override void ShowRankings()
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
	}
}
