/*
 * Pair of mutually exclusive toggles that shows and edits one boolean. The first toggle stands for
 * true and the second for false. Setting soundMode turns on the matching toggle in the group. Each
 * toggle's change listener swaps its background sprite and, when it turns on, reports its value
 * through onSoundModeChanged. A return button calls its own delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class SoundSettingsStateConnector : UIConnector
	{
		public delegate void OnClick();
		public delegate void OnToggleChanged(bool soundMute);
		
		public ToggleGroup soundToggleGroup;
		public Toggle scheme1Toggle;
		public Toggle scheme2Toggle;
		public Button returnButton;
		
		public OnClick onReturnButtonClicked = null;
		
		public OnToggleChanged onSoundModeChanged = null;
		

		[SerializeField] private Sprite toggleOnBackground1;
		[SerializeField] private Sprite toggleOffBackground1;

		/// <summary>
		/// Last value written through soundMode. User clicks don't update it.
		/// </summary>
		private bool lastShownMode;
		
		/// <summary>
		/// True turns on scheme1Toggle and false turns on scheme2Toggle. NotifyToggleOn lets the
		/// group switch the other toggle off.
		/// </summary>
		public bool soundMode
		{
			set
			{
				lastShownMode = value;
				
				if(lastShownMode == true)
				{
					scheme1Toggle.isOn = true;
					soundToggleGroup.NotifyToggleOn(scheme1Toggle);
				}
				else
				{
					scheme2Toggle.isOn = true;
					soundToggleGroup.NotifyToggleOn(scheme2Toggle);
				}
			}
			get
			{
				return lastShownMode;
			}
		}
		
		private void Awake()
		{
			// Turning on shows the on sprite and reports true. Turning off only swaps to the off
			// sprite and reports nothing.
			scheme1Toggle.onValueChanged.AddListener((on) => {
				if(on)
				{
					scheme1Toggle.GetComponent<Image>().sprite = toggleOnBackground1;

					if(onSoundModeChanged != null)
					{
						onSoundModeChanged(true);
					}
				}
				else
				{
					scheme1Toggle.GetComponent<Image>().sprite = toggleOffBackground1;
				}
			});
			
			// Mirror of the first toggle, except it reports false. Both toggles use the same pair
			// of sprites.
			scheme2Toggle.onValueChanged.AddListener((on) => {
				if(on)
				{
					scheme2Toggle.GetComponent<Image>().sprite = toggleOnBackground1;

					if(onSoundModeChanged != null)
					{
						onSoundModeChanged(false);
					}
				}
				else
				{
					scheme2Toggle.GetComponent<Image>().sprite = toggleOffBackground1;
				}
			});
			
			returnButton.onClick.AddListener(() =>
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
		}
	}
}
