// Stand-in for the Play Games plugin: the social platform Social.Active points at once activated.
// Each leaderboard holds the player's best reported score alone; reported progress and scores and
// shown leaderboards print `social: ` lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform sInstance;

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null)
					InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
				return sInstance;
			}
		}

		// The stand-in has no client options to apply; the first configuration makes the instance.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (sInstance == null)
				sInstance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			DebugLog("activated");
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		// The player is alone on every leaderboard: any query answers the player's entry, or no
		// entry where the player reported no score.
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount,
			LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			long best;
			if (bestScores.TryGetValue(leaderboardId, out best))
				callback(new LeaderboardScoreData(new IScore[] { new PlayGamesScore { value = best } }));
			else
			{
				DebugLog("no score on " + leaderboardId);
				callback(new LeaderboardScoreData(new IScore[0]));
			}
		}

		public void ShowLeaderboardUI()
		{
			StandIn.Print("social: leaderboard all");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			StandIn.Print("social: leaderboard " + leaderboardId);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			StandIn.Print("social: progress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			if (callback != null)
				callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			StandIn.Print("social: score " + board + " " + score);
			long best;
			if (!bestScores.TryGetValue(board, out best) || score > best)
				bestScores[board] = score;
			if (callback != null)
				callback(true);
		}

		private static void DebugLog(string message)
		{
			if (DebugLogEnabled)
				Debug.Log("PlayGames: " + message);
		}
	}

	public class PlayGamesScore : IScore
	{
		public long value { get; set; }
	}

	// The player signed in to Play Games: Authenticate always succeeds here.
	public class PlayGamesLocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			StandIn.Print("social: signed in");
			if (callback != null)
				callback(true);
		}
	}
}
