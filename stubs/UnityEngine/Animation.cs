// Stand-in for the Unity engine: Animator (parameters, speed and state time kept; no clips are played), state machine behaviours, animation events.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		float stateTime;

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

		// No transition consumes it, so the trigger stays set (GetBool reads it).
		public void SetTrigger(string name) { bools[name] = true; }

		public void ForceStateNormalizedTime(float normalizedTime) { stateTime = normalizedTime; }
	}

	// What an animator's state calls on entering, each frame inside, and on leaving it.
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public sealed class AnimationEvent
	{
		public Object objectReferenceParameter { get; set; }
	}
}
