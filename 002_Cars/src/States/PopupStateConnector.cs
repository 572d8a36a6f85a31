using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	/// <summary>
	/// A popup whose one button closes it.
	/// </summary>
	public class PopupStateConnector : UIConnector
	{
		public delegate void OnClick();

		public Button closeButton;

		public OnClick onCloseButtonClicked = null;

		private void Awake()
		{
			AssertNotNull(closeButton);

			closeButton.onClick.AddListener(() =>
			{
				if (onCloseButtonClicked != null) onCloseButtonClicked();
			});
		}
	}
}
