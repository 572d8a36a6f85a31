/*
 * Rate prompt shown on top of another state, with a caller-supplied onDone callback. Low ratings
 * go to the feedback state, passing onDone along. High ratings open the store page, mark the game
 * as rated and pop the prompt before calling onDone.
 */
using UnityEngine;
using GameUI;
using Common.Managers.States;
using Gameplay.Audio;
using Common.Managers;
using Gameplay;

namespace States
{
	/// <summary>
	/// Carries the callback to run when the rate flow ends.
	/// </summary>
	public class RateUsStateStartParameter : StartParameter
	{
		public delegate void OnDone();

		public OnDone onDone;
	}

	[ExecuteInEditMode]
	public class RateUsState : ParkingsonUIState<RateUsStateConnector>
	{
		/// <summary>
		/// Appended to the market URL when opening the store page.
		/// </summary>
		public string bundleIdentifier;
		protected override TopBarController.TopBarMode topBarMode 
		{
			get
			{
				return TopBarController.TopBarMode.BackAndSettings;
			}
		}
		
		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			get
			{
				return OnReturn;
			}
		}

		private RateUsStateStartParameter.OnDone onDone;



		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			// The parameter must be a RateUsStateStartParameter. Any other type makes the as-cast
			// null, and reading onDone then throws.
			onDone = (parameter as RateUsStateStartParameter).onDone;
			connector.onApplyButtonClicked = OnApply;
			connector.onReturnButtonClicked = OnReturn;
		}

		private void OnApply(int starNo)
		{
			// Ratings below 4 (for example 1 to 3) push FeedbackState, which gets the same onDone.
			// A rating of 4 or more takes the store branch.
			if(starNo < 4)
			{
				var startParameter = new FeedbackStateStartParameter();
				startParameter.onDone = onDone;
				Manager.Get<StateMachineManager>().PushState<FeedbackState>(startParameter);
			}
			else
			{
				Application.OpenURL("market://details?id=" + bundleIdentifier);
				Manager.Get<ModelManager>().RatedAlready();
				Manager.Get<StateMachineManager>().PopState();
				// Runs after PopState, so the callback sees the state below as current.
				onDone();
			}
		}

		private void OnReturn()
		{
			// Back ends the flow by running the caller's onDone.
			onDone();
		}
	}
}
