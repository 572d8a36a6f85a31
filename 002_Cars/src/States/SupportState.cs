/*
 * Support form screen. Sending passes the entered address and text to FeedbackManager and closes
 * the screen, and back closes it without sending.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;

namespace States
{
	public class SupportState : ParkingsonUIState<SupportStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode 
		{
			get
			{
				return TopBarController.TopBarMode.Back;
			}
		}

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			
			connector.onSendButtonClicked = OnSend;
			connector.onReturnButtonClicked = OnReturn;
		}
		
		private void OnSend(string mail ,string feedback)
		{
			// The screen is popped right after the send call returns.
			Manager.Get<FeedbackManager>().SendFeedbackWithMail(mail ,feedback);
			Manager.Get<StateMachineManager>().PopState();
		}
		
		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
