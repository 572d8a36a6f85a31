/*
 * Base class for the game's UI states. On start, and again on unfreeze, it pushes the top-bar
 * mode, back transition and background flags to the shared CommonUIManager. Those values come from
 * virtual properties that subclasses override. Start also asks ModelManager whether to request an
 * interstitial ad for this state, and shows or hides the global banner. If the inspector flag is
 * set, it then plays a GUI sound.
 */
using Common.Managers.States.UI;
using GameUI;
using Common.Managers.States;
using Gameplay.Audio;
using Gameplay;
using Common.Managers;
using Maps;
using Common.Waterfall;

namespace States
{
	public abstract class ParkingsonUIState<T> : UIConnectedState<T> where T : UIConnector 
	{
		// --- Abstract Part

		protected virtual bool hasBackground { get { return !Singleton<RuntimeLevelLoader>.get.anyLevelLoaded; } }

		/// <summary>
		/// Passed to SetBackground together with hasBackground.
		/// </summary>
		protected virtual bool hasBackgroundOverlay { get { return true; } }

		protected virtual TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.Settings; } }

		/// <summary>
		/// Null means the top bar gets no custom back action for this state.
		/// </summary>
		protected virtual TopBarController.OnReturnTransition topBarOnReturnTransition { get { return null; } }

		/// <summary>
		/// Subclasses return false to decide for themselves when TryToShowAd runs.
		/// </summary>
		protected virtual bool autoShowAds { get { return true; } }

		public bool playSoundOnStart = false;
		public GameSound playSoundOnStartSound = GameSound.WINDOW_SLIDE_IN;


		public override void StartState(StartParameter startParameter)
		{
			base.StartState(startParameter);
			// Runs after base.StartState, so the shared UI is set before any ad or banner call.
			ResetCommonUI();

			if(autoShowAds)
			{
				TryToShowAd();
			}

			if(Manager.Get<ModelManager>().HasToShowGlobalBanner())
			{
				AdWaterfall.get.ShowBanner("banner");
			}
			else
			{
				AdWaterfall.get.HideBanner();
			}

			if(playSoundOnStart)
			{
				PlayGUISound(playSoundOnStartSound);
			}
		}

		/// <summary>
		/// Asks for an interstitial only when ModelManager allows it for this state, keyed by the
		/// state's string id. The result callback is ignored.
		/// </summary>
		protected void TryToShowAd()
		{
			if(Manager.Get<ModelManager>().HasToShowAdForState(this))
			{
				Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(AdsContext.StateToStringId(this), (HeyzapManagerV2.InterstitialAdCallbackType callbackType) =>
				{
					// Nothing
				});
			}
		}

		public override void UpdateState()
		{
			base.UpdateState();
		}
		
		public override void FreezeState()
		{
			base.FreezeState();
		}
		
		public override void UnfreezeState()
		{
			base.UnfreezeState();
			// A state pushed above this one may have changed the shared top bar and background
			// through its own ResetCommonUI. Reapplying here restores this state's settings when
			// it is back on top.
			ResetCommonUI();
		}
		
		public override void FinishState()
		{
			base.FinishState();
		}

		void ResetCommonUI()
		{
			var commonUI = Manager.Get<CommonUIManager>();

			commonUI.SetTopBarMode(topBarMode);
			commonUI.SetTopBarBackTransition(topBarOnReturnTransition);
			commonUI.SetBackground(hasBackground, hasBackgroundOverlay);
		}

		protected void PlayGUISound (GameSound gameSound)
		{
			// Builds a one-off sound from the clip mapped to the enum and sends it to the UI mixer
			// group.
			var sound = new Common.Managers.Audio.Sound ()
			{
				clip = Manager.Get<ClipsManager> ().GetClipFor (gameSound),
				mixerGroup = Manager.Get<MixersManager> ().uiMixerGroup
			};

			sound.Play ();
		}
	}
}
