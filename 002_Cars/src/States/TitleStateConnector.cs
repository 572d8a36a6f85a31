/*
 * Is the title screen's view. Its play button calls onPlayButtonClicked, which stays null, and so
 * does nothing, until the state sets it.
 */
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class TitleStateConnector : UIConnector
	{
		public delegate void OnClick();

		public Button playButton;

		public OnClick onPlayButtonClicked = null;

		private void Awake()
		{
			AssertNotNull(playButton);

			playButton.onClick.AddListener(() =>
			{
				if (onPlayButtonClicked != null) onPlayButtonClicked();
			});
		}
	}
}
