/*
 * Is the rating screen's view. The five star buttons report their star count through
 * onApplyButtonClicked, and return calls onReturnButtonClicked. A click does nothing while its
 * delegate is unset.
 */
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class RateUsStateConnector : UIConnector
	{
		public delegate void OnClick();
		public delegate void OnApplyButtonClicked(int starNo);

		public Button star1Button;
		public Button star2Button;
		public Button star3Button;
		public Button star4Button;
		public Button star5Button;
		public Button returnButton;

		public OnApplyButtonClicked onApplyButtonClicked = null;
		public OnClick onReturnButtonClicked = null;

		/// <summary>
		/// Each star button hands its number of stars, 1 to 5.
		/// </summary>
		private void Awake()
		{
			// Array order gives each button its number: star1Button sits at index 0 and reports 1.
			Button[] starButtons = { star1Button, star2Button, star3Button, star4Button, star5Button };

			AssertNotNull(starButtons);
			AssertNotNull(returnButton);

			for (int i = 0; i < starButtons.Length; i++)
			{
				// A fresh variable on each pass. A lambda reading i would see it after the loop
				// ended at 5 and report 6 for every star.
				int starNo = i + 1;
				starButtons[i].onClick.AddListener(() =>
				{
					if (onApplyButtonClicked != null) onApplyButtonClicked(starNo);
				});
			}

			returnButton.onClick.AddListener(() =>
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
		}
	}
}
