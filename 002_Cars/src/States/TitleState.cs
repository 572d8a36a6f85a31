using Common.Managers;
using Common.Managers.States;

namespace States
{
	/// <summary>
	/// The first screen after loading. Play leads to the level choice.
	/// </summary>
	public class TitleState : ParkingsonUIState<TitleStateConnector>
	{
		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			connector.onPlayButtonClicked = OnPlay;
		}

		private void OnPlay()
		{
			Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
		}
	}
}
