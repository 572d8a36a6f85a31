/*
 * Score box that starts hidden and becomes visible the first time a score is set. It shows the
 * score as a formatted time, converted through RankingsHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using Common.Managers;
using Gameplay;

namespace States
{
	public class ScoreGroupController : MonoBehaviour
	{
		public Text scoreText;
		public bool activated
		{
			get
			{
				// Reports only this object's own active flag, not whether a parent is active.
				return gameObject.activeSelf;
			}
		}

		private void Awake()
		{
			// Hidden until SetScore is called.
			gameObject.SetActive(false);
		}

		public void SetScore(long score)
		{
			gameObject.SetActive(true);

			var time = RankingsHelper.ScoreToTime(score);
			var formattedTime = RankingsHelper.FormatTime(time);

			scoreText.text = formattedTime;
		}
	}
}
