/*
 * Shows the level-failure screen after gameplay ends, works out why the level was lost, and offers
 * restarting, skipping the level for a shop price, or buying time or health to resume. StartState
 * reads the car and rules handed over by GameplayState, sets the failure type and price on the
 * connector, and may push one hint popup on top. The button handlers then replace this state with
 * LoadLevelState, give the same car and rules back to GameplayState with resuming set, or move on
 * to the next level through an optional rate-us popup. UpdateState only triggers one delayed ad.
 */
namespace States {
	using Cars;
	using Common.Managers;
	using Common.Managers.States;
	using Gameplay;
	using Maps;
	using Maps.Elements;
	using UnityEngine;
	using GameUI;
	
	public class FailureState : ParkingsonUIState<FailureStateConnector> {
		
		private FailureStateStartParameter startParameter;

		private FailureStateConnector.FailureType failureType;
		
		/// <summary>
		/// Stays -1 for a crashed car, which has no purchasable help. That keeps the price hidden
		/// in StartState and matches neither purchase branch in OnBuy.
		/// </summary>
		private int buyHelpPrice = -1;

		/// <summary>
		/// Real-time moment of the single ad attempt; float.MaxValue afterwards means it never
		/// fires again.
		/// </summary>
		private float showAdOn = 0.0f;

		protected override bool autoShowAds {
			get { return false; }
		}

		protected override TopBarController.TopBarMode topBarMode {
			get { return TopBarController.TopBarMode.BackAndSettings;	}
		}

		protected override TopBarController.OnReturnTransition topBarOnReturnTransition {
			get { return delegate {
				Manager.Get<StateMachineManager>().SetState<ChooseLevelState>(null);
			}; }
		}

		public FailureState() {
		}

		public override void StartState(StartParameter parameter) {
			base.StartState(parameter);
			// Expects a FailureStateStartParameter. With any other type startParameter is null,
			// and the damage check below throws.
			startParameter = parameter as FailureStateStartParameter;
			connector.onRestartButtonClicked = OnRestart;
			connector.onBuyButtonClicked = OnBuy;
			
			bool isSkippable = Manager.Get<LevelsManager>().IsChoosenLevelSkippable();
			if (!isSkippable) {
				connector.skipGameObject.SetActive(false);
			} else {
				connector.skipGameObject.SetActive(true);
				connector.onSkipButtonClicked = OnSkip;
				
			}
			
			LevelsManager levelsManager = Manager.Get<LevelsManager>();
			connector.SetSkipEnabled(levelsManager.IsChoosenLevelSkippable());
			
			// Checked first, so a destroyed car counts as crashed even if its time also ran out.
			bool destroyed = startParameter.playerCar.damages.wholeCarPercentageDamages >= 1.0f; 
			Debug.Log("car destoryed: "+destroyed);
			if (destroyed) {
				failureType = FailureStateConnector.FailureType.CarCrashed;
			} else if (Manager.Get<LevelsManager>().currentChoosedLevel.hasLimitedTime && startParameter.rules.secondsLeft <= 0.0f) {
				failureType = FailureStateConnector.FailureType.OutOfTime;
			} else {
				failureType = FailureStateConnector.FailureType.CarScratched;
			}
			
			int secondsTimeToBuy = Manager.Get<LevelsManager>().currentChoosedLevel.secondsLimit;
			connector.SetFailureType(failureType, secondsTimeToBuy);
			
			
			
			// Only OutOfTime and CarScratched have a help item; CarCrashed leaves buyHelpPrice at
			// -1.
			if (failureType == FailureStateConnector.FailureType.OutOfTime) {
				buyHelpPrice = Manager.Get<ShopManager>().GetPrice(ShopItems.GetIdForRenewTime());
				
			} else if (failureType == FailureStateConnector.FailureType.CarScratched) {
				// 'repair'/renew health 
				buyHelpPrice = Manager.Get<ShopManager>().GetPrice(ShopItems.GetIdForRenewHealth());
			
			}
			
			if (buyHelpPrice >= 0) {
				connector.SetPrice(buyHelpPrice);
			}
			
			// Time.timeScale does not affect real time since startup, so the ad comes about one
			// second after the screen opens even if game time is stopped.
			showAdOn = Time.realtimeSinceStartup + 1.0f;
			
			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			ModelManager modelManager = Manager.Get<ModelManager>();
			int curLevelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;
			
			// At most one popup is pushed. The checks run in this order and stop at the first one
			// due for the current level.
			if (modelManager.NeedsToShowPopupAfterLevelFailure("didyouknow", curLevelNo)) {
				stateMachineManager.PushState<DidYouKnowPopupState>(null);
				
			} else if (modelManager.NeedsToShowPopupAfterLevelFailure("isyourcarslow", curLevelNo)) {
				stateMachineManager.PushState<IsYourCarSlowPopupState>(null);
				
			} else if (modelManager.NeedsToShowPopupAfterLevelFailure("youfailedbadly", curLevelNo)) {
				stateMachineManager.PushState<YouFailedBadlyPopupState>(null);
			}
		}
		
		public override void UpdateState() {
			base.UpdateState();

			// Fires once, because after the first attempt the deadline becomes float.MaxValue.
			if (Time.realtimeSinceStartup > showAdOn) {
				TryToShowAd();
				showAdOn = float.MaxValue;
			}
		}
		
		private void OnRestart() {
			// The car is destroyed before the level loads anew. The buy paths keep it because
			// GameplayState reuses it when resuming.
			DestroyPlayer();
			
			Manager.Get<StateMachineManager>().SetState<LoadLevelState>(null);
			
		}
		
		private void OnBuy() {
			// Coins are compared first, and a player short of coins is sent to the coin screen
			// instead of buying.
			if (PlayerData.coins < buyHelpPrice) {
				GoToGetCoins();
			} else if (failureType == FailureStateConnector.FailureType.OutOfTime) {
				Manager.Get<ShopManager>().TryToBuy(ShopItems.GetIdForRenewTime());
				OnBuffOutOfTime();
			} else if (failureType == FailureStateConnector.FailureType.CarScratched) {
				Manager.Get<ShopManager>().TryToBuy(ShopItems.GetIdForRenewHealth());
				OnBuffCarScratched();
			}
		}
		
		private void GoToGetCoins() {
			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			
			AddCoinsStateStartParameter param = new AddCoinsStateStartParameter();
			param.noCoinsHeader = true;
			stateMachineManager.PushState<AddCoinsState>(param);
		}
		
		/// <summary>
		/// Both buff paths give the same car and rules back with resuming set. They differ only in
		/// goToLastCheckpoint, which is true when time ran out.
		/// </summary>
		private void OnBuffOutOfTime() {
			
			GameplayStateStartParameter param = new GameplayStateStartParameter();
			param.resuming = true;
			param.previousPlayerCar = startParameter.playerCar;
			param.previousRules = startParameter.rules;
			param.goToLastCheckpoint = true;
			Manager.Get<StateMachineManager>().SetState<GameplayState>(param);
		}
		
		
		private void OnBuffCarScratched() {
			
			GameplayStateStartParameter param = new GameplayStateStartParameter();
			param.resuming = true;
			param.previousPlayerCar = startParameter.playerCar;
			param.previousRules = startParameter.rules;
			param.goToLastCheckpoint = false;
			Manager.Get<StateMachineManager>().SetState<GameplayState>(param);
		}
		
		private void OnSkip() {
			// Skip depends on TryToBuy's result and sends the player for coins when the purchase
			// fails.
			bool success = Manager.Get<ShopManager>().TryToBuy(ShopItems.GetIdForSkipLevel());
			if (!success) {
				GoToGetCoins();
			} else {
				Manager.Get<LevelsManager>().SkipChoosenLevel();
								
				GotoNextLevel();
			}
		}
		
		private void GotoNextLevel() {
			int levelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;
			// A null config here means there is no next level; GotoLevel handles that case.
			LevelConfig nextConfig = Manager.Get<LevelsManager>().GetConfigWithNo(levelNo + 1);
						
			// When a rate reminder is due, the level change waits inside the RateUsState onDone
			// callback.
			if(Manager.Get<ModelManager>().HasToShowRateReminderForLevel(levelNo)) {
				
				StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
				
				RateUsStateStartParameter param = new RateUsStateStartParameter();
				param.onDone = delegate {
					GotoLevel(nextConfig);
				};
				stateMachineManager.PushState<RateUsState>(param);
				
				
			} else {
				GotoLevel(nextConfig); 
			}
		}
		
		private void GotoLevel(LevelConfig nextConfig) {
			DestroyPlayer();
			
			if (nextConfig == null) {  // no more levels
				Manager.Get<StateMachineManager>().SetState<ChooseLevelState>(null);
			} else {
				// The next level becomes the chosen one before LoadGarageState starts.
				Manager.Get<LevelsManager>().currentChoosedLevelNo = nextConfig.levelNo;
				Manager.Get<StateMachineManager>().SetState<LoadGarageState>(null);
			}
		}
		
		private void DestroyPlayer() {
			// Destroys the root of the car's transform hierarchy, so everything under that root
			// goes with it.
			UnityEngine.Object.Destroy(startParameter.playerCar.transform.root.gameObject);
		}
	}
}
