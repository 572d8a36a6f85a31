/*
 * Collects written feedback at the end of a rate-us flow. Sending passes the text to
 * FeedbackManager, records the game as rated, pops two states and then calls onDone, while
 * returning pops only this one.
 */
namespace States {
	using Common.Managers;
	using Common.Managers.States;
	using Gameplay;
		
	public class FeedbackStateStartParameter : StartParameter {
		public RateUsStateStartParameter.OnDone onDone;
	}
	
	public class FeedbackState : ParkingsonUIState<FeedbackStateConnector> {
		private RateUsStateStartParameter.OnDone onDone;
		
		public override void StartState(StartParameter parameter) {
			base.StartState(parameter);
			
			// A null parameter or one of any other type makes this line throw.
			onDone = (parameter as FeedbackStateStartParameter).onDone;      
			
			connector.onSendButtonClicked = OnSend;
			connector.onReturnButtonClicked = OnReturn;
		}
		
		private void OnSend(string feedback) {
			
			Manager.Get<FeedbackManager>().SendFeedback(feedback);
			
			// Mark that the player has already rated the game:
			Manager.Get<ModelManager>().RatedAlready();
						
			Manager.Get<StateMachineManager>().PopState();
			Manager.Get<StateMachineManager>().PopState();
			// Runs only after both pops, and throws if the caller passed no callback.
			onDone();
		}
		
		private void OnReturn() {
			Manager.Get<StateMachineManager>().PopState();
		}
		
		
	}
}
