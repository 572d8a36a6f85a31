/*
 * Keeps the loading screen up until the ad manager reports ads available or a time limit runs out,
 * then switches to TitleState. StartState sets the deadline from the real clock, and UpdateState
 * checks it and the ad manager every frame.
 */
using UnityEngine;
using GameUI;
using Common.Managers.States;
using Gameplay.Audio;
using Gameplay;
using Common.Managers;
using Maps;
using States;

namespace States
{
	public class LoadingState : ParkingsonUIState<LoadingStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode
		{
			get
			{
				return TopBarController.TopBarMode.Hidden;
			}
		}
		
		protected override bool hasBackground
		{
			get
			{
				return false;
			}
		}

		private float endTime;
		private HeyzapManagerV2 heyzapManager;
		/// <summary>
		/// Seconds to wait for ads before going on anyway.
		/// </summary>
		public float tooMuchTimeOnAdsDownload = 8f;


		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			heyzapManager = Manager.Get<HeyzapManagerV2>();
			// Uses unscaled real time, so pausing or slowing the game doesn't stretch the wait.
			// For example, starting at 12.5 s with the default 8 s gives a deadline of 20.5 s.
			endTime = Time.realtimeSinceStartup + tooMuchTimeOnAdsDownload;
		}

		public override void UpdateState()
		{	
			base.UpdateState();
			bool available = false;
			
			bool tooMuchTime = Time.realtimeSinceStartup > endTime;
			
			if(tooMuchTime || available || heyzapManager.AreAnyAdsAvaible())
			{
				// Ads are ready or time is out just change state;
				Manager.Get<StateMachineManager>().SetState<TitleState>();
			}
		}
	}

}
