/*
 * Settings screen where the player picks a steering mode. Each choice is written straight into
 * PlayerData.steeringMode, and the screen pops itself on return.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using GameUI;

namespace States
{
	public class ControlSettingsState : ParkingsonUIState<ControlSettingsStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.Back; } }

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			connector.onReturnButtonClicked = OnReturn;

			// Until the controlsSetted key exists, the mode is reset to WHEEL. DisplayRulesState
			// stores that key.
			if (!PlayerPrefs.HasKey("controlsSetted"))
			{
				Gameplay.PlayerData.steeringMode = Gameplay.PlayerData.SteeringMode.WHEEL;
			}

			// The connector treats this int as toggle index 0, 1 or 2.
			connector.currentMode = (int)Gameplay.PlayerData.steeringMode;
			// This is assigned after currentMode. If no handler was set earlier, showing the
			// initial mode then writes nothing back.
			connector.onSettingsModeChanged = OnModeChanged;
		}

		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}

		private void OnModeChanged(int newMode)
		{
			Gameplay.PlayerData.steeringMode = (Gameplay.PlayerData.SteeringMode)newMode; 
		}
	}
}
