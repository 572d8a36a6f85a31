/*
 * Turns the pause screen's three Unity buttons into plain delegate calls that PauseState assigns
 * when it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class PauseStateConnector : UIConnector
	{
		public delegate void OnClick();

		public Button garageButton;
		public Button restartButton;
		public Button returnButton;

		/// <summary>
		/// Public delegates, replaced on each StartState. Null means a click is ignored.
		/// </summary>
		public OnClick onGarageButtonClicked = null;
		public OnClick onRestartButtonClicked = null;
		public OnClick onReturnButtonClicked = null;

		/// <summary>
		/// Listeners are added once, in Awake. They read the delegate fields at click time, so
		/// later assignments still take effect.
		/// </summary>
		private void Awake()
		{
			garageButton.onClick.AddListener(() =>
			{
				if (onGarageButtonClicked != null) onGarageButtonClicked();
			});

			restartButton.onClick.AddListener(() =>
			{
				if (onRestartButtonClicked != null) onRestartButtonClicked();
			});

			returnButton.onClick.AddListener(() =>
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
		}
	}
	
}
