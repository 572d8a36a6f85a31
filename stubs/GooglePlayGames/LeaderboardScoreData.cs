// Stand-in for the Play Games plugin: the answer to PlayGamesPlatform.LoadScores.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		// Every leaderboard can be read: the data is valid.
		internal LeaderboardScoreData(IScore[] scores)
		{
			Valid = true;
			Scores = scores;
		}

		public bool Valid { get; private set; }

		public IScore[] Scores { get; private set; }
	}
}
