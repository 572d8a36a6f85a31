/*
 * Is the garage screen's view. Awake wires the car-switch, buy and play buttons, plus every
 * upgrade item, to delegates that the garage state sets; a null delegate turns its click into a
 * no-op. Fill redraws the buttons and items for the car being shown. The state calls Fill again
 * after each car change and each purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	/// <summary>
	/// The upgrade items are the UpgradeItemControllers under this connector; each is clicked
	/// through the Button on it or its parent.
	/// </summary>
	public class GarageStateConnector : UIConnector
	{
		public delegate void OnClick();
		public delegate void OnUpgradeClicked(UpgradeItemController item);

		public Button previousCarButton;
		public Button nextCarButton;
		public GameObject buyGroupGameObject;
		public Button buyCarButton;
		public Text priceText;
		public Button playButton;

		public OnClick onPreviousCarButtonClicked = null;
		public OnClick onNextCarButtonClicked = null;
		public OnClick onBuyCarButtonClicked = null;
		public OnClick onPlayButtonClicked = null;
		public OnUpgradeClicked onUpgradeButtonClicked = null;

		/// <summary>
		/// Found once in Awake, inactive items included, and reused by each Fill.
		/// </summary>
		private UpgradeItemController[] upgradeItems;

		private void Awake()
		{
			AssertNotNull(previousCarButton, nextCarButton, buyGroupGameObject, buyCarButton, priceText, playButton);

			previousCarButton.onClick.AddListener(() =>
			{
				if (onPreviousCarButtonClicked != null) onPreviousCarButtonClicked();
			});

			nextCarButton.onClick.AddListener(() =>
			{
				if (onNextCarButtonClicked != null) onNextCarButtonClicked();
			});

			buyCarButton.onClick.AddListener(() =>
			{
				if (onBuyCarButtonClicked != null) onBuyCarButtonClicked();
			});

			playButton.onClick.AddListener(() =>
			{
				if (onPlayButtonClicked != null) onPlayButtonClicked();
			});

			upgradeItems = GetComponentsInChildren<UpgradeItemController>(true);

			foreach (UpgradeItemController item in upgradeItems)
			{
				// Each listener captures its own item, so a click reports the item that was
				// clicked.
				UpgradeItemController thatItem = item;
				// The Button is searched from the item upward, so each item needs a Button on
				// itself or on a parent.
				item.GetComponentInParent<Button>().onClick.AddListener(() =>
				{
					if (onUpgradeButtonClicked != null) onUpgradeButtonClicked(thatItem);
				});
			}
		}

		/// <summary>
		/// A car not bought yet shows its price and buy button; it cannot be played or upgraded.
		/// </summary>
		public void Fill(int carIndex, int carsCount, bool carBought, int carPrice)
		{
			// Example: with 3 cars, index 0 disables previous and index 2 disables next. With a
			// single car, both are disabled.
			previousCarButton.interactable = carIndex > 0;
			nextCarButton.interactable = carIndex < carsCount - 1;

			buyGroupGameObject.SetActive(!carBought);
			priceText.text = carPrice.ToString();
			playButton.interactable = carBought;

			foreach (UpgradeItemController item in upgradeItems)
			{
				// Each item refreshes its own price and status first.
				item.SetPrice();
				item.SetStatus();

				// This runs after SetStatus, so for a car not yet bought the disabled button wins
				// over whatever SetStatus set.
				if (!carBought)
				{
					item.GetComponentInParent<Button>().interactable = false;
				}
			}
		}
	}
}
