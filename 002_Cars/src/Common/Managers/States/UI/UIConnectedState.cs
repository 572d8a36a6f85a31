using UnityEngine;

namespace Common.Managers.States.UI
{
	/// <summary>
	/// A state with its UI: the T under it. The connector's object is active while the state is on
	/// the stack, frozen ones included (a popup pushed over a screen leaves the screen shown), and
	/// inactive otherwise.
	/// </summary>
	public abstract class UIConnectedState<T> : State where T : UIConnector
	{
		private T foundConnector;
		private bool onStack;

		protected T connector
		{
			get
			{
				if (foundConnector == null)
					foundConnector = GetComponentInChildren<T>(true);
				return foundConnector;
			}
		}

		/// <summary>
		/// The UI of a state that has not started stays hidden.
		/// </summary>
		protected virtual void Start()
		{
			if (!onStack)
				connector.gameObject.SetActive(false);
		}

		public override void StartState(StartParameter startParameter)
		{
			onStack = true;
			connector.gameObject.SetActive(true);
		}

		public override void UpdateState()
		{
		}

		public override void FreezeState()
		{
		}

		public override void UnfreezeState()
		{
		}

		public override void FinishState()
		{
			onStack = false;
			connector.gameObject.SetActive(false);
		}
	}
}
