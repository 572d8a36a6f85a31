/*
 * Screen that shows and changes the main mute flag on MixersManager through two toggles in the
 * connector. Back pops it.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay.Audio;

namespace States
{
	public class SoundSettingsState : ParkingsonUIState<SoundSettingsStateConnector>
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

			// The current mute value is shown before the change handler is attached. On the first
			// start, the toggle events this raises don't write back to the mixer.
			connector.soundMode = Manager.Get<MixersManager>().mainMuted;

			connector.onSoundModeChanged = OnSoundChanged;
			connector.onReturnButtonClicked = OnReturn;
		}
		
		private void OnSoundChanged(bool soundMute)
		{
			// True mutes the main mix. It arrives when the first toggle turns on.
			Manager.Get<MixersManager>().mainMuted = soundMute;
		}
		
		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
