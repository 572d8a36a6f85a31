using Common.Managers;
using Common.Managers.States;
using GameUI;
using Maps;

namespace States
{
	public class LoadGarageStateStartParameter : StartParameter
	{
		public delegate void OnGarageLoaded();

		/// <summary>
		/// Called once the garage is the current state, e.g. to push a popup over it.
		/// </summary>
		public OnGarageLoaded onGarageLoaded;
	}

	/// <summary>
	/// Shows the loading screen while the loaded level goes away, then sets the garage. The
	/// parameter may be null.
	/// </summary>
	public class LoadGarageState : ParkingsonUIState<LoadingStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode
		{
			get
			{
				return TopBarController.TopBarMode.Hidden;
			}
		}

		private LoadGarageStateStartParameter startParameter;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			startParameter = parameter as LoadGarageStateStartParameter;
			Singleton<RuntimeLevelLoader>.get.DestroyPreviouslyLoadedLevel();
		}

		public override void UpdateState()
		{
			base.UpdateState();

			Manager.Get<StateMachineManager>().SetState<GarageState>();

			if (startParameter != null && startParameter.onGarageLoaded != null)
			{
				startParameter.onGarageLoaded();
			}
		}
	}
}
