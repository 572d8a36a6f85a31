using UnityEngine;

namespace Common.Utils
{
	public static class TimeScaleHelper
	{
		/// <summary>
		/// The game's time scale; 0 stops the game clock, real time runs on.
		/// </summary>
		public static float value
		{
			get { return Time.timeScale; }
			set { Time.timeScale = value; }
		}
	}
}
