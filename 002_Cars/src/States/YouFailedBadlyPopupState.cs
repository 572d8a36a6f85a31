using Common.Managers;
using Common.Managers.States;
using GameUI;

namespace States
{
	/// <summary>
	/// Closed by its button or by the top bar's back.
	/// </summary>
	public class YouFailedBadlyPopupState : ParkingsonUIState<PopupStateConnector>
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

			connector.onCloseButtonClicked = OnClose;
		}

		private void OnClose()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
