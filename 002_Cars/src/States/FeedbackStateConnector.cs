/*
 * Wires the feedback screen's return and send buttons to delegate fields. Send passes the input
 * field's text as it is at the moment of the click, and each click is ignored while its delegate
 * is null.
 */
namespace States {
    using Common.Managers.States.UI;
    using UnityEngine.UI;
	
	public class FeedbackStateConnector : UIConnector {
		public delegate void OnClick();
		public delegate void OnSendButtonClicked(string feedback);

		public Button returnButton;
		public InputField feedbackInputField;
		public Button sendButton;
		public OnSendButtonClicked onSendButtonClicked;
		public OnClick onReturnButtonClicked;
		
		private void Awake() {
			returnButton.onClick.AddListener(delegate {
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
			sendButton.onClick.AddListener(delegate {
				if (onSendButtonClicked != null) onSendButtonClicked(feedbackInputField.text);
			});
		}
	}
}
