/*
 * Pause overlay for a running level. Its three connector buttons either close the pause or leave
 * for the garage or the level loader. The top bar's back action works like the garage button. Each
 * way out pops the pause state first, and garage and restart then call SetState for the next
 * state.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;

namespace States
{
	/// <summary>
	/// Empty parameter type that carries no data.
	/// </summary>
	public class PauseStateStartParameter : StartParameter
	{
	}
	
	public class PauseState : ParkingsonUIState<PauseStateConnector>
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
				// Same sequence as OnGarage: pop the pause, then load the garage.
				return () => {
					Manager.Get<StateMachineManager>().PopState();
					Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
				};
			}
		}


		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			
			// Handlers are set after base.StartState. Clicks that arrive before this find null
			// delegates and do nothing.
			connector.onGarageButtonClicked = OnGarage;
			connector.onRestartButtonClicked = OnRestart;
			connector.onReturnButtonClicked = OnReturn;
		}

		private void OnGarage()
		{
			Manager.Get<StateMachineManager>().PopState();
			Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
		}

		private void OnRestart()
		{
			Manager.Get<StateMachineManager>().PopState();
			Manager.Get<StateMachineManager>().SetState<LoadLevelState>();
		}
		
		private void OnReturn()
		{
			// Resume only pops the pause and loads no new state.
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
