/*
 * Is the support screen's view. Send passes the current texts of the mail and message fields to
 * onSendButtonClicked, and return calls onReturnButtonClicked. Either click does nothing while its
 * delegate is unset.
 */
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{
	public class SupportStateConnector : UIConnector
	{
		public delegate void OnClick();
		public delegate void OnSendButtonClicked(string mail, string feedback);

		public InputField mailInputField;
		public InputField messageInputField;
		public Button sendButton;
		public Button returnButton;

		public OnSendButtonClicked onSendButtonClicked = null;
		public OnClick onReturnButtonClicked = null;

		private void Awake()
		{
			AssertNotNull(mailInputField, messageInputField, sendButton, returnButton);

			sendButton.onClick.AddListener(() =>
			{
				// Both texts are read at the moment of the click, so edits made up to that point
				// are sent.
				if (onSendButtonClicked != null) onSendButtonClicked(mailInputField.text, messageInputField.text);
			});

			returnButton.onClick.AddListener(() =>
			{
				if (onReturnButtonClicked != null) onReturnButtonClicked();
			});
		}
	}
}
