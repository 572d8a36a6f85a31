/*
 * On entering the state, jumps to a random normalized time in 0 to 1, so objects that share one
 * animation do not play in step.
 */
using UnityEngine;

namespace Common.Behaviours.StateMachineBehaviours {
    public class RandomFrameOnStart : StateMachineBehaviour {
        override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            animator.ForceStateNormalizedTime (Random.value);
        }
    }
}
