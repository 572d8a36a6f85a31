/*
 * Plays a clip passed in an animation event's object parameter by writing it into the shared sound
 * config, so that clip stays assigned afterwards; objects that are not clips are ignored.
 */
using UnityEngine;

namespace Gameplay.Audio
{
    public class AnimationSoundPlayer : MonoBehaviour
    {
        public Common.Managers.Audio.Sound soundConfig;

        public void Play(AnimationEvent ev)
        {
            if (ev.objectReferenceParameter != null)
            {
                AudioClip clip = ev.objectReferenceParameter as AudioClip;
                if (clip != null)
                {
                    this.soundConfig.clip = clip;
                    this.soundConfig.Play();
                }
            }     
        }
    }
}
