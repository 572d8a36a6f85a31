using Common.Managers;
using Common.Managers.States;
using GameUI;

namespace States
{
	/// <summary>
	/// Tells that coins can be had; get coins opens the coins screen over it. The top bar's back
	/// closes it.
	/// </summary>
	public class DidYouKnowPopupState : ParkingsonUIState<DidYouKnowPopupStateConnector>
	{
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

			connector.waitingOverlayGameObject.SetActive(false);
			connector.onGetCoinsButtonClicked = OnGetCoins;
		}

		private void OnGetCoins()
		{
			Manager.Get<StateMachineManager>().PushState<AddCoinsState>(new AddCoinsStateStartParameter());
		}
	}
}
