using UnityEngine;

namespace Gameplay {
	public static class RankingsHelper {

		public const float TIME_DIVIDER = 1000f;

		public static long TimeToScore( float time ) {
			long i = Mathf.FloorToInt( time * TIME_DIVIDER );
			return i;
		}

		public static float ScoreToTime( long score ) {
			float f = ((float)score) / TIME_DIVIDER;
			return f;
		}

		public static string FormatTime( float time ) {

			int i = Mathf.FloorToInt( time );
			int minutes = i / 60;
			int seconds = i % 60;
			return minutes.ToString( "00" ) + ":" + seconds.ToString( "00" );
		}
	}
}
