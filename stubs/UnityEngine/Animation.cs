// Stand-in for the Unity engine: Animator (parameters, speed and state time kept; a clip set by the host plays only for its events), state machine behaviours, animation clips and events.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo { }

	public enum AnimatorUpdateMode { UnscaledTime = 2 }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		float stateTime, clipTime;
		internal AnimationClip clip;

		public float speed { get; set; } = 1f;

		public AnimatorUpdateMode updateMode { get; set; }

		// One animation step: the clip's events whose time it passes are sent to the behaviours on the animator's object.
		internal void Advance(float deltaTime)
		{
			float from = clipTime;
			clipTime += deltaTime * speed;
			if (clip != null)
				foreach (AnimationEvent e in clip.events)
					if (e.time >= from && e.time < clipTime)
						gameObject.SendMessage(e.functionName, e);
		}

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
		public string functionName { get; set; }

		public float time { get; set; }

		public Object objectReferenceParameter { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public static partial class StandIn
	{
		// The clip the animator's controller plays in its default state.
		public static void SetClip(Animator animator, AnimationClip clip) { animator.clip = clip; }
	}
}
