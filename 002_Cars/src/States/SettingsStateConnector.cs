/*
 * Connects the settings menu's four buttons to delegates that SettingsState fills in when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class SettingsStateConnector : UIConnector
	{
		public delegate void OnClick();
		
		public Button controlSettingsButton;
		public Button soundSettingsButton;
		public Button supportButton;
		public Button returnButton;
		
		/// <summary>
		/// Null delegates make the matching button do nothing.
		/// </summary>
		public OnClick onControlSettingsButton = null;
		public OnClick onSoundSettingsButtonClicked = null;
		public OnClick onSupportButtonClicked = null;
		public OnClick onReturnButtonClicked = null;
		
		/// <summary>
		/// Added once. Each listener reads its field when clicked, so a reassignment on a later
		/// StartState is picked up.
		/// </summary>
		private void Awake()
		{
			controlSettingsButton.onClick.AddListener(() =>
			{
				if (onControlSettingsButton != null) onControlSettingsButton();
			});
			
			soundSettingsButton.onClick.AddListener(() =>
			{
				if (onSoundSettingsButtonClicked != null) onSoundSettingsButtonClicked();
			});
			
			supportButton.onClick.AddListener(() =>
			{
				if (onSupportButtonClicked != null) onSupportButtonClicked();
			});
			
			returnButton.onClick.AddListener(() =>
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
		}
	}	
}
