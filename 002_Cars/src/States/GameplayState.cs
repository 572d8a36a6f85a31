/*
 * Runs a level's driving phase. StartState either spawns a new car and Rules or takes both back
 * from FailureState to resume, and UpdateState lets Rules update the HUD and decide win or loss
 * each frame. The outcome leaves this state through SetState to SuccessState or FailureState,
 * carrying the rules and car along. The waitingToFinish flag keeps a pending delayed outcome from
 * starting twice. Freezing or finishing sets TimeScaleHelper.value to zero, and unfreezing sets it
 * back to one.
 */
namespace States {
	using System.Collections;
	using System.Collections.Generic;
	using GameUI;
	using Gameplay;
	using Cars;
	using Common.Crosspromo;
	using Common.Managers;
	using Common.Managers.States;
	using Common.Utils;
	using Maps;
	using Maps.Elements;
	using UnityEngine;
	using Object = UnityEngine.Object;
	
	/// <summary>
	/// FailureState fills these to resume. A fresh start leaves resuming false and ignores the
	/// other fields.
	/// </summary>
	public class GameplayStateStartParameter : StartParameter {
		public bool resuming = false;
		public Car previousPlayerCar;
		public Rules previousRules;
		/// <summary>
		/// True restarts from the last registered checkpoint; FailureState sets it after time is
		/// bought.
		/// </summary>
		public bool goToLastCheckpoint;
	}
	
	public class GameplayState : ParkingsonUIState<GameplayStateConnector> {
		private GameplayStateStartParameter gameplayParameters;
		
		private Rules rules;
		private AchievementsManager achievementsManager;
		
		private LevelConfig levelConfig;
		
		private Car playerCar;
		
		// Flag used to know if we have shown the rules to the player yet
		private bool shownRules = false;
		
		protected override bool hasBackground {
			get {
				return false;
			}
		}
		
		protected override bool hasBackgroundOverlay {
			get {
				return false;
			}
		}
		
		protected override TopBarController.TopBarMode topBarMode {
			get { return TopBarController.TopBarMode.Hidden;	}
		}
		
		public void RegisterCheckpoint() {
			rules.RegisterCheckpoint();
		}
		
		public override void StartState(StartParameter parameter) {
			base.StartState(parameter);
			gameplayParameters = parameter as GameplayStateStartParameter;
			
			// Set back to one here because FreezeState and FinishState leave it at zero.
			TimeScaleHelper.value = 1.0f;
			
			achievementsManager = Manager.Get<AchievementsManager>();
			
			connector.onPauseButtonClicked = OnPause;
			
			achievementsManager.NotifyNewSession();
			
			PlayerCarSpawner playerCarSpawner = Object.FindObjectOfType<PlayerCarSpawner>();
			// Without a spawner the method returns before any car or Rules exist.
			if (playerCarSpawner == null) {
				Debug.LogWarning("Where's the player?");
				return;
			}
			
			levelConfig = Manager.Get<LevelsManager>().currentChoosedLevel;
			if (gameplayParameters.resuming == false) {
				playerCar = playerCarSpawner.Spawn(levelConfig.startingDamages);
				rules = new Rules(levelConfig, playerCar, connector);
				// On a fresh start a checkpoint is registered right after the Rules are built.
				RegisterCheckpoint();
			} else {
				playerCar = gameplayParameters.previousPlayerCar;
				// Resuming reuses the earlier car with its health restored and gives the old Rules
				// this state's connector.
				playerCar.RestoreHealth();
				rules = gameplayParameters.previousRules;
				rules.Restart(connector, gameplayParameters.goToLastCheckpoint);
			}
			
			playerCar.playerInput.PrepareSteeringMechanism();
			
			connector.nightVignetteEnabled = Manager.Get<WeatherManager>().currentWeatherInfo.hasNightVignette;
			
			// Reset here so each fresh start shows the rules popup once, on its first update.
			shownRules = false;
			
			Manager.Get<CrosspromoManager>().TryToShowIconAt(this, connector.crosspromoPivot);
		}
		
		private void OnPause() {
			PauseStateStartParameter param = new PauseStateStartParameter();
			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			stateMachineManager.PushState<PauseState>(param);
		}
		
		public override void UpdateState() {
			base.UpdateState();
			
			
			// Rules
			if (gameplayParameters.resuming == false && !shownRules) {
				StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
				DisplayRulesStateStartParameter param = new DisplayRulesStateStartParameter();
				param.hasMoreThanOneParkingPlace = rules.hasMoreThanOneTargetPlace;
				stateMachineManager.PushState<DisplayRulesState>(param);
				shownRules = true;
			}
			
			rules.UpdateAndApplyRulesToGameplayConnector();
			
			// Win is checked before loss, so a frame that satisfies both counts as a success.
			if (!waitingToFinish) {
				if (rules.CheckWin()) {
					// Success waits 3.5 seconds before switching, INSTANT loss switches at once,
					// and WAIT_AND_FAIL waits one second. The flag blocks new checks while a
					// coroutine waits.
					StartCoroutine(SuccessCoroutine());
					waitingToFinish = true;
				} else {
					Rules.LoseType loseResult = rules.CheckLose();
					if (loseResult == Rules.LoseType.INSTANT) {
						Failure();
					} else if (loseResult == Rules.LoseType.WAIT_AND_FAIL) {
						StartCoroutine(FailureCoroutine());
						waitingToFinish = true;
					}
				}
			}
		}
		
		private bool waitingToFinish = false;
		
		private IEnumerator SuccessCoroutine() {
			yield return StartCoroutine(Enumerators.WaitForRealSeconds(3.5f));
			Success();
			waitingToFinish = false;
		}
		
		private IEnumerator FailureCoroutine() {
			waitingToFinish = true;
			yield return StartCoroutine(Enumerators.WaitForRealSeconds(1.0f));
			// Win is checked again after the wait, so parking completed during that second still
			// succeeds.
			if (rules.CheckWin()) {
				Success();
			} else {
				Failure();
			}
			waitingToFinish = false;
		}
		
		private void Success() {
			int curLevelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;
			
			// Achievement
			achievementsManager.NotifyLevelFinished(levelConfig.levelNo, true, rules);


			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			SuccessStateStartParameter param = new SuccessStateStartParameter();
			param.rules = rules;
			param.playerCar = playerCar;
			param.rankingPlay = RankingsIdentifiers.RankingsEnabledForLevelNo(curLevelNo);
			stateMachineManager.SetState<SuccessState>(param);
		}
		
		private void Failure() {

			
			// Achievement
			achievementsManager.NotifyLevelFinished(levelConfig.levelNo, false, rules);

            int curLevelNo = Manager.Get<LevelsManager>().currentChoosedLevelNo;


			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			FailureStateStartParameter param = new FailureStateStartParameter();
			param.rules = rules;
			param.playerCar = playerCar;
			param.rankingPlay = RankingsIdentifiers.RankingsEnabledForLevelNo(curLevelNo);
			stateMachineManager.SetState<FailureState>(param);
		}
		
		public override void FreezeState() {
			base.FreezeState();
			// Freezing, for example while PauseState is pushed on top, stops game time through
			// TimeScaleHelper.
			TimeScaleHelper.value = 0.0f;
		}
		
		public override void UnfreezeState() {
			TimeScaleHelper.value = 1.0f;
			// Steering is prepared again on return, as it is at the end of StartState.
			playerCar.playerInput.PrepareSteeringMechanism();
			
			base.UnfreezeState();
		}
		
		public override void FinishState() {
			// Left at zero after the state ends; the next GameplayState start sets it back to one.
			TimeScaleHelper.value = 0.0f;
			
			base.FinishState();
		}
	}
}
