/*
 * Runs the coins screen. StartState sets the no-coins header, hides the waiting overlay, writes
 * the reward text and wires both clicks. Watch-ad shows the overlay and asks the ad waterfall for
 * a rewarded ad. Either callback hides the overlay again, and only a finished ad adds coinsForAd
 * and refreshes the top bar's coins.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Waterfall;
using GameUI;
using Gameplay;

namespace States
{
	/// <summary>
	/// Coins for a rewarded ad watched to the end. Pushed over the screen that lacked coins; back
	/// returns to it.
	/// </summary>
	public class AddCoinsState : ParkingsonUIState<AddCoinsStateConnector>
	{
		/// <summary>
		/// With the default, the reward text reads "+50".
		/// </summary>
		public int coinsForAd = 50;

		protected override TopBarController.TopBarMode topBarMode
		{
			get
			{
				return TopBarController.TopBarMode.Back;
			}
		}

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			// The as-cast yields null for a null or other parameter type, which leaves the header
			// hidden.
			var startParameter = parameter as AddCoinsStateStartParameter;
			connector.noCoinsHeaderGameObject.SetActive(startParameter != null && startParameter.noCoinsHeader);
			connector.waitingOverlayGameObject.SetActive(false);
			connector.rewardText.text = "+" + coinsForAd;

			connector.onWatchAdButtonClicked = OnWatchAd;
			connector.onReturnButtonClicked = OnReturn;
		}

		private void OnWatchAd()
		{
			connector.waitingOverlayGameObject.SetActive(true);

			AdWaterfall.get.ShowRewardedAd("addcoins", (bool watchedAdTillTheEnd) =>
			{
				connector.waitingOverlayGameObject.SetActive(false);

				if (watchedAdTillTheEnd)
				{
					PlayerData.coins += coinsForAd;
					Manager.Get<CommonUIManager>().RefreshTopBarCoins(true);
				}
			}, () =>
			{
				// When no ad can be shown, this callback only hides the overlay and gives no
				// coins.
				connector.waitingOverlayGameObject.SetActive(false);
			});
		}

		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
