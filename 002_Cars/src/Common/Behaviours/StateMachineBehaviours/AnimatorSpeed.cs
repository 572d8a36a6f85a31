/*
 * Sets the Animator to a fixed playback speed while this state is active and reapplies it every
 * frame. When the state exits, it restores the speed the Animator had on entry.
 */
using UnityEngine;

namespace Common.Behaviours.StateMachineBehaviours {

    public class AnimatorSpeed : StateMachineBehaviour {
        /// <summary>
        /// Speed captured on entry and restored on exit.
        /// </summary>
        float baseAnimatorSpeed;
        public float speed = 1;

        override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            baseAnimatorSpeed = animator.speed;
            UpdateSpeed (animator);
        }

        override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            UpdateSpeed (animator);
        }

        override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            animator.speed = baseAnimatorSpeed;
        }

        private void UpdateSpeed (Animator animator) {
            animator.speed = speed;
        }
    }
}
