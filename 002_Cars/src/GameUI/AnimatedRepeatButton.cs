/*
 * Drives the Animator's "pressed" bool from the inherited pressed flag, setting it only when that
 * flag changes.
 */
using UnityEngine;

namespace GameUI
{
    [RequireComponent(typeof(Animator))]
    public class AnimatedRepeatButton : SimpleRepeatButton
    {
        private Animator animator;

        private bool wasLastPressed;

        private void Start()
        {
            animator = GetComponent<Animator>();
        }

        
        void Update()
        {
            if (!wasLastPressed && pressed)
            {
                StartPress();
            }
            else if(wasLastPressed && !pressed)
            {
                EndPress();
            }
            
            // Storing this frame's value makes the next Update act only on a change, so SetBool
            // runs once per press and once per release.
            wasLastPressed = pressed;
        }

        void StartPress()
        {
            animator.SetBool("pressed", true);
        }

        void EndPress()
        {
            animator.SetBool("pressed", false);
        }
    }
}
