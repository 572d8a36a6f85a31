/*
 * View side of the success screen. It exposes write-only switches for the ranking, time and coins
 * parts, and setters that fill in time, coins and stars. Its buttons call delegates assigned by
 * SuccessState. SetNoTimeNoCoinsMode hides the score group and shrinks the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;
using GameUI;
using Gameplay;

namespace States
{
	public class SuccessStateConnector : UIConnector
	{
		public delegate void OnClick();
		
		public GameObject coinsGameObject;
		public GameObject timeGameObject;
		public GameObject scoresGroupGameObject;
		public GameObject leaderboardGroupButton;
		public GameObject panel;
		public Sprite smallPanelBackground;
		public GameObject star2GameObject;
		public GameObject star3GameObject;
		
		public Button leaderboardButton;
		public Button restartButton;
		public Button nextLevelButton;
		
		public OnClick onLeaderboardButtonClicked = null;
		public OnClick onRestartButtonClicked = null;
		public OnClick onNextLevelButtonClicked = null;
		
		/// <summary>
		/// Write-only setters that just activate or deactivate their objects.
		/// </summary>
		public bool rankingMode { set { leaderboardGroupButton.SetActive(value); } }
		public bool timedMode { set { timeGameObject.SetActive(value); } }
		public bool coinsMode { set { coinsGameObject.SetActive(value); } }
		
		/// <summary>
		/// Listeners are attached once and read the delegate fields at click time.
		/// </summary>
		private void Awake()
		{

			leaderboardButton.onClick.AddListener(() =>
			                                      {
				if (onLeaderboardButtonClicked != null) onLeaderboardButtonClicked();
			});
			
			restartButton.onClick.AddListener(() =>
			                                  {
				if (onRestartButtonClicked != null) onRestartButtonClicked();
			});
			
			nextLevelButton.onClick.AddListener(() =>
			{
				if (onNextLevelButtonClicked != null) onNextLevelButtonClicked();
			});
		}
		
		public void SetTime(float time)
		{
			// Formats the value with the same helper as ranking times.
			var formattedTime = RankingsHelper.FormatTime(time);

			timeGameObject.GetComponentInChildren<Text>().text = formattedTime;
		}

		public void SetCoins(int coins)
		{
			// Counts the coin label up from 0 to the amount gained.
			coinsGameObject.GetComponentInChildren<AnimatedTextCounter>().Animate(0, coins);
		}	

		/// <summary>
		/// Compact layout: hides the scores group and switches to the small background sprite. It
		/// also sets minimum height 400, spacing 40 and top padding 115 on the panel.
		/// </summary>
		public void SetNoTimeNoCoinsMode()
		{
			scoresGroupGameObject.SetActive(false);

			var imageComponent = panel.GetComponent<Image>();
			var layoutElement = panel.GetComponent<LayoutElement>();
			var layoutGroup = panel.GetComponent<VerticalLayoutGroup>();

			imageComponent.sprite = smallPanelBackground;
			layoutElement.minHeight = 400;
			layoutGroup.spacing = 40;
			layoutGroup.padding.top = 115;
		}

		public void SetStars(int stars)
		{
			// The first star isn't touched here. For example, 2 stars shows star2 and hides star3,
			// while 1 star hides both.
			star2GameObject.SetActive(stars >= 2);
			star3GameObject.SetActive(stars >= 3);
			
			// Requires a SuccessStateAnimationSoundPlayer under this object. Without one,
			// GetComponentInChildren returns null and this call throws.
			GetComponentInChildren<SuccessStateAnimationSoundPlayer>().SetGottenStars(stars);
		}
	}	
}
