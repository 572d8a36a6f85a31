using Common.Managers;
using Common.Managers.States;
using GameUI;

namespace States
{
	/// <summary>
	/// Settings menu that opens the control, sound and support screens with PushState, so each one
	/// returns here when popped. Back pops this menu.
	/// </summary>
	public class SettingsState : ParkingsonUIState<SettingsStateConnector>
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
			
			// Handlers are wired after base.StartState. The sub-screens are pushed rather than
			// set, so this menu stays under them on the stack.
			connector.onControlSettingsButton = OnControlSettings;
			connector.onSoundSettingsButtonClicked = OnSoundSettings;
			connector.onSupportButtonClicked = OnSupport;
			connector.onReturnButtonClicked = OnReturn;
		}
		
		private void OnControlSettings()
		{
			Manager.Get<StateMachineManager>().PushState<ControlSettingsState>();
		}
		
		private void OnSoundSettings()
		{
			Manager.Get<StateMachineManager>().PushState<SoundSettingsState>();
		}
		
		private void OnSupport()
		{
			Manager.Get<StateMachineManager>().PushState<SupportState>();
		}
		
		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
