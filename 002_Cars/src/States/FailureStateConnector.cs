/*
 * Binds the failure screen's widgets. Awake routes the restart, skip and buy clicks to delegate
 * fields that FailureState fills later, and the setters change the title, buy label, price and
 * which groups are visible. The buy group starts hidden, and only SetPrice shows it.
 */
namespace States {
	using Gameplay;
    using Common.Managers;
    using Common.Managers.States.UI;
    using UnityEngine;
    using UnityEngine.UI;
	
	public class FailureStateConnector : UIConnector {
		public delegate void OnClick();

        public GameObject skipGameObject;
		public Button restartButton;
		public Button skipButton;

		public Button buyButton;
		public Text buyText;
		public Text failureTitleText;
		public Text priceText;
		public Text skipPriceText;

		public OnClick onRestartButtonClicked;
		public OnClick onSkipButtonClicked;
		public OnClick onBuyButtonClicked;

		public GameObject buyGroupGameObject;
		
		public enum FailureType {
			OutOfTime,
			CarCrashed,
			CarScratched
		}
		
		private void Awake() {
			// Each listener reads its delegate at click time and ignores the click while it is
			// null, so handlers can be assigned after Awake.
			buyButton.onClick.AddListener(delegate {
				if (onBuyButtonClicked != null) onBuyButtonClicked();
			});
			restartButton.onClick.AddListener(delegate {
				if (onRestartButtonClicked != null) onRestartButtonClicked();
			});
			skipButton.onClick.AddListener(delegate {
				if (onSkipButtonClicked != null) onSkipButtonClicked();
			});
			
			buyGroupGameObject.SetActive(false);
			
			// The skip price is read once here and is not refreshed afterwards.
			skipPriceText.text = Manager.Get<ShopManager>().GetPrice(ShopItems.GetIdForSkipLevel())+"";
		}
		
		public void SetFailureType(FailureType type, int secondsToBuy) {
			Debug.Log("setting failure type "+type);
			if (type == FailureType.CarCrashed) {
				failureTitleText.text = "CAR CRASHED!";
				buyText.text = "REPAIR";
				// Crashed hides the buy group. FailureState sends no price for this type, so the
				// group stays hidden.
				buyGroupGameObject.SetActive(false);
			} else if (type == FailureType.CarScratched) {
				failureTitleText.text = "CAR SCRATCHED!";
				buyText.text = "REPAIR";
			} else {
				failureTitleText.text = "OUT OF TIME!";
				buyText.text = "RENEW TIME";
			}
		}
		
		public void SetSkipEnabled(bool enabled) {
			skipGameObject.SetActive(enabled);
			
		}
		
		public void SetPrice(int price) {
			priceText.text = price + "";
			buyGroupGameObject.SetActive(true);	
		}
	}
}
