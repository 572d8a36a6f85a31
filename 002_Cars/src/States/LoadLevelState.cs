using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Maps;

namespace States
{
	/// <summary>
	/// Shows the loading screen while the previous level goes away, then loads the chosen level
	/// and starts it.
	/// </summary>
	public class LoadLevelState : ParkingsonUIState<LoadingStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode
		{
			get
			{
				return TopBarController.TopBarMode.Hidden;
			}
		}

		private int startFrame;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			Singleton<RuntimeLevelLoader>.get.DestroyPreviouslyLoadedLevel();
			startFrame = Time.frameCount;
		}

		public override void UpdateState()
		{
			base.UpdateState();

			// Destroy takes effect at the end of a frame. Two frames on, the old level is surely
			// gone, so GameplayState cannot find its player spawner instead of the new one.
			if (Time.frameCount < startFrame + 2)
			{
				return;
			}

			var stateMachine = Manager.Get<StateMachineManager>();

			if (Singleton<RuntimeLevelLoader>.get.LoadCurrentLevel())
			{
				stateMachine.SetState<GameplayState>(new GameplayStateStartParameter());
			}
			else
			{
				Debug.LogError("Level " + Manager.Get<LevelsManager>().currentChoosedLevelNo + " has nothing to load");
				stateMachine.SetState<ChooseLevelState>();
			}
		}
	}
}
