using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Managers.States;

namespace Common.Managers
{
	/// <summary>
	/// A stack of states made from the State components under this object, the templates: each start
	/// runs on a new copy of the template, its UI with it, destroyed when that state finishes. Each
	/// frame the top state gets UpdateState.
	/// A change asked for while another change or an update runs (from a state's own callback) waits
	/// until that one has finished, and the changes then run in the order they were asked for.
	/// </summary>
	public class StateMachineManager : Manager
	{
		private State[] states;
		private readonly List<State> stack = new List<State>();
		private readonly Queue<Action> changes = new Queue<Action>();
		private bool changing;

		public State currentState
		{
			get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
		}

		public override void Init()
		{
			states = GetComponentsInChildren<State>(true);
		}

		/// <summary>
		/// Finishes every state on the stack, top first, then starts T.
		/// </summary>
		public void SetState<T>(StartParameter startParameter = null) where T : State
		{
			Change(() =>
			{
				while (stack.Count > 0)
					FinishTop();
				Begin(Find<T>(), startParameter);
			});
		}

		/// <summary>
		/// Freezes the top state and starts T above it.
		/// </summary>
		public void PushState<T>(StartParameter startParameter = null) where T : State
		{
			Change(() =>
			{
				if (currentState != null)
					currentState.FreezeState();
				Begin(Find<T>(), startParameter);
			});
		}

		/// <summary>
		/// Finishes the top state and unfreezes the one below.
		/// </summary>
		public void PopState()
		{
			Change(() =>
			{
				if (stack.Count == 0)
					return;
				FinishTop();
				if (currentState != null)
					currentState.UnfreezeState();
			});
		}

		private void Update()
		{
			Change(() =>
			{
				if (currentState != null)
					currentState.UpdateState();
			});
		}

		private void Change(Action change)
		{
			changes.Enqueue(change);
			if (changing)
				return;
			changing = true;
			try
			{
				while (changes.Count > 0)
					changes.Dequeue()();
			}
			finally
			{
				changing = false;
			}
		}

		private T Find<T>() where T : State
		{
			foreach (State state in states)
			{
				if (state is T)
					return (T)state;
			}
			throw new Exception("No " + typeof(T).Name + " under the state machine " + name);
		}

		private void Begin(State template, StartParameter startParameter)
		{
			State state = Instantiate(template, template.transform.parent);
			stack.Add(state);
			state.gameObject.SetActive(true);
			state.StartState(startParameter);
		}

		private void FinishTop()
		{
			State top = currentState;
			stack.RemoveAt(stack.Count - 1);
			top.FinishState();
			Destroy(top.gameObject);
		}
	}
}
