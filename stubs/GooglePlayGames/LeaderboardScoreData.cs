// Stand-in for the Play Games plugin: the answer to PlayGamesPlatform.LoadScores.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		// Null scores mean the leaderboard could not be read: the data is not valid.
		internal LeaderboardScoreData(IScore[] scores)
		{
			Valid = scores != null;
			Scores = scores ?? new IScore[0];
		}

		public bool Valid { get; private set; }

		public IScore[] Scores { get; private set; }
	}
}
