/*
 * Level-complete screen. On start it shows the stars earned and the time left on timed levels. It
 * pays coins only for stars above the level's previous best, then saves the new stars and finished
 * result to LevelsManager. One second later it tries to show an ad once. Next, restart and
 * leaderboard buttons lead on. Next may first push the rate prompt and, after loading the garage,
 * a follow-up popup.
 */
using System;
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay.Audio;
using Cars;
using Gameplay;
using Maps;

namespace States
{
	public class SuccessStateStartParameter : StartParameter
	{
		/// <summary>
		/// Rules of the finished run, used for the time left and the star count.
		/// </summary>
		public Rules rules;
		/// <summary>
		/// The player's car. Its root object is destroyed before leaving for the next level or a
		/// restart.
		/// </summary>
		public Car playerCar;
		public bool rankingPlay;
	}
	
	public class SuccessState : ParkingsonUIState<SuccessStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode 
		{
			get
			{
				return TopBarController.TopBarMode.BackAndSettings;
			}
		}

		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			get
			{
				return () =>
				{
					Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
				};
			}
		}

		/// <summary>
		/// Turned off so the ad is shown after a delay in UpdateState instead of right at start.
		/// </summary>
		protected override bool autoShowAds
		{
			get
			{
				return false;
			}
		}

		private SuccessStateStartParameter startParameter;
		/// <summary>
		/// Real time at which one ad attempt is made. float.MaxValue afterwards stops further
		/// attempts.
		/// </summary>
		private float showAdOn;
		
		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			// Assumes a SuccessStateStartParameter. Any other type leaves this null, and the next
			// reads throw.
			startParameter = parameter as SuccessStateStartParameter;
			
			connector.onLeaderboardButtonClicked = OnRanking;
			connector.onNextLevelButtonClicked = OnNextLevel;
			connector.onRestartButtonClicked = OnRestart;

			if(startParameter.rankingPlay)
			{
				connector.rankingMode = true;
			}
			else
			{
				connector.rankingMode = false;
			}

			var levelManager = Manager.Get<LevelsManager>();

			if(levelManager.currentChoosedLevel.hasLimitedTime)
			{
				connector.timedMode = true;
				// Rounds the time left up. For example, 12.3 s left shows as 13.
				connector.SetTime(Mathf.CeilToInt(startParameter.rules.secondsLeftForSuccessStateAndRankings));
			}
			else
			{
				connector.timedMode = false;
			}

			// The level's best stars from before this run. It must be read before
			// SetNewStarsForChoosenLevel overwrites it.
			int currentStars = levelManager.GetStarsForChoosenLevel();

			int gottenStars = startParameter.rules.GetStarsForCurrentTime();
			connector.SetStars(gottenStars);


			// Coins reward only improvement. A previous best of 1 and 3 stars now gives 2, which
			// is passed to GetRewardForStars. Matching or falling short gives 0 or less, so no
			// coins.
			int starsToAdd = gottenStars - currentStars;

			if(starsToAdd > 0)
			{
				connector.coinsMode = true;

				int coinsToAdd = Manager.Get<ModelManager>().GetRewardForStars(starsToAdd);

				connector.SetCoins(coinsToAdd);
				
				PlayerData.coins += coinsToAdd;
			}
			else
			{
				connector.coinsMode = false;

				// If there are no coins, no timer and no ranking to show, the panel switches to
				// its compact layout.
				if(!levelManager.currentChoosedLevel.hasLimitedTime)
				{
					if(!startParameter.rankingPlay)
					{
						connector.SetNoTimeNoCoinsMode();
					}
				}
				
			}

			levelManager.SetNewStarsForChoosenLevel(gottenStars);

			Manager.Get<LevelsManager>().FinishedChoosenLevel(startParameter.rules);
			// Starts the one-second delay before the ad attempt.
			showAdOn = Time.realtimeSinceStartup + 1f;
		}
		
		public override void UpdateState()
		{
			base.UpdateState();
			if(Time.realtimeSinceStartup > showAdOn)
			{
				TryToShowAd();
				// Sets the next attempt beyond reach so the ad is tried only once.
				showAdOn = float.MaxValue;
			}
		}

		void DestroyPlayer()
		{
			// Destroys the whole hierarchy the car belongs to, not just the car object.
			UnityEngine.Object.Destroy(startParameter.playerCar.transform.root.gameObject);
		}
		
		private void OnNextLevel()
		{
			int lastLevelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;

			// Returns null when there is no config for the following number. GotoLevel handles
			// that case.
			LevelConfig nextConfig = Manager.Get<LevelsManager>().GetConfigWithNo(lastLevelNo + 1);

			if(Manager.Get<ModelManager>().HasToShowRateReminderForLevel(lastLevelNo))
			{
				var stateMachine = Manager.Get<StateMachineManager>();
				var parameter = new RateUsStateStartParameter();
				// When the rate prompt is shown, moving on is put off until the prompt calls
				// onDone.
				parameter.onDone = () =>
				{
					GotoLevel(nextConfig);

				};
				stateMachine.PushState<RateUsState>(parameter);
			}
			else
			{
				GotoLevel(nextConfig);
			}
		}

		void GotoLevel(LevelConfig nextConfig)
		{
			DestroyPlayer();
			
			var stateMachine = Manager.Get<StateMachineManager>();
			var modelManager = Manager.Get<ModelManager>();
			
			// If no next level exists or the next one is marked as an ad level, the player goes
			// back to level selection instead of the garage.
			if(nextConfig == null || nextConfig.showAdLevel)
			{
				stateMachine.SetState<ChooseLevelState>();
				return;
			}

			// Captured before the current level number is replaced, so the popup checks below use
			// the level just finished.
			int lastLevelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;

			Manager.Get<LevelsManager>().currentChoosedLevelNo = nextConfig.levelNo;

			var parameter = new LoadGarageStateStartParameter();
			
			// Runs after the garage has loaded. At most one popup is pushed, checked in this
			// order: did-you-know, then car-too-slow, then failed-badly.
			parameter.onGarageLoaded = () =>
			{
				if(modelManager.NeedsToShowPopupAfterLevelSuccess("didyouknow", lastLevelNo))
				{
					stateMachine.PushState<DidYouKnowPopupState>(); 
					
				}
				else if(modelManager.NeedsToShowPopupAfterLevelSuccess("isyourcarslow", lastLevelNo))
				{
					stateMachine.PushState<IsYourCarSlowPopupState>();
					
				}
				else if(modelManager.NeedsToShowPopupAfterLevelSuccess("youfailedbadly", lastLevelNo))
				{
					stateMachine.PushState<YouFailedBadlyPopupState>();
				}
			};
			
			stateMachine.SetState<LoadGarageState>(parameter);
		}
		
		private void OnRestart()
		{
			DestroyPlayer();
			
			// Reloads the current level, since the chosen level number is left unchanged.
			Manager.Get<StateMachineManager>().SetState<LoadLevelState>();
		}
		
		private void OnRanking()
		{
			int currentLevelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;

			// Maps the current level number to its leaderboard id and opens it on the social
			// platform.
			string rankingId = RankingsIdentifiers.RankingIdForLevelNo(currentLevelNo);

			Manager.Get<SocialPlatformManager>().social.ShowRanking(rankingId);
		}
	}
}
