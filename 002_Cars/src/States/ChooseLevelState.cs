using Common.Managers;
using Common.Managers.States;
using Common.Waterfall;
using GameUI;
using Gameplay;
using Maps;

namespace States
{
	/// <summary>
	/// The level grid. A level that is not blocked becomes the chosen one and the garage loads;
	/// an ad level first plays a rewarded ad behind the waiting overlay.
	/// </summary>
	public class ChooseLevelState : ParkingsonUIState<ChooseLevelStateConnector>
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
					Manager.Get<StateMachineManager>().SetState<TitleState>();
				};
			}
		}

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			connector.onLevelClicked = OnLevelClicked;
			connector.waitingOverlayGameObject.SetActive(false);
			connector.FillWithLevels(Manager.Get<LevelsManager>().levels);
		}

		private void OnLevelClicked(LevelConfig levelConfig)
		{
			if (Manager.Get<LevelsManager>().GetStateFor(levelConfig) == LevelsManager.LevelState.BLOCKED)
			{
				return;
			}

			if (!levelConfig.showAdLevel)
			{
				ChooseLevel(levelConfig);
				return;
			}

			connector.waitingOverlayGameObject.SetActive(true);

			// A player who leaves the ad early stays here; when no ad can be shown at all the
			// level opens anyway.
			AdWaterfall.get.ShowRewardedAd(AdsContext.StateToStringId(this), (bool watchedAdTillTheEnd) =>
			{
				connector.waitingOverlayGameObject.SetActive(false);

				if (watchedAdTillTheEnd)
				{
					ChooseLevel(levelConfig);
				}
			}, () =>
			{
				connector.waitingOverlayGameObject.SetActive(false);
				ChooseLevel(levelConfig);
			});
		}

		private void ChooseLevel(LevelConfig levelConfig)
		{
			Manager.Get<LevelsManager>().currentChoosedLevelNo = levelConfig.levelNo;
			Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
		}
	}
}
