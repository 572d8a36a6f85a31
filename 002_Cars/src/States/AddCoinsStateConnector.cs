/*
 * Holds the coins screen's UI references and passes its two button clicks to delegates that the
 * state sets. A click whose delegate is still null does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class AddCoinsStateConnector : UIConnector
	{
		public delegate void OnClick();

		public GameObject noCoinsHeaderGameObject;
		public GameObject waitingOverlayGameObject;
		public Text rewardText;
		public Button watchAdButton;
		public Button returnButton;

		public OnClick onWatchAdButtonClicked = null;
		public OnClick onReturnButtonClicked = null;

		private void Awake()
		{
			// Checks all five inspector references before any listener is added.
			AssertNotNull(noCoinsHeaderGameObject, waitingOverlayGameObject, rewardText, watchAdButton, returnButton);

			watchAdButton.onClick.AddListener(() =>
			{
				if (onWatchAdButtonClicked != null) onWatchAdButtonClicked();
			});

			returnButton.onClick.AddListener(() =>
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
		}
	}
}
