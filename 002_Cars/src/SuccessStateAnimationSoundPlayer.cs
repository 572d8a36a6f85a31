/*
 * Plays a success clip chosen by star count through the inherited Play, passing the clip as the
 * AnimationEvent's object parameter. SetGottenStars must be called before PlayStarsSound, or the
 * count stays 0.
 */
using Common.Managers;
using Gameplay.Audio;
using UnityEngine;

public class SuccessStateAnimationSoundPlayer : AnimationSoundPlayer
{
    private int gottenStars;

    public void SetGottenStars(int stars)
    {
        gottenStars = stars;
    }

    public void PlayStarsSound()
    {
        // Only 1, 2 or 3 stars select a clip; 2, for example, picks SUCCESS_2STAR. Any other count
        // plays nothing.
        if (gottenStars == 1)
        {
            AnimationEvent evt = new AnimationEvent();
            evt.objectReferenceParameter = Manager.Get<ClipsManager>().GetClipFor(GameSound.SUCCESS_1STAR);
            Play(evt);
        }
        else if (gottenStars == 2)
        {
            AnimationEvent evt = new AnimationEvent();
            evt.objectReferenceParameter = Manager.Get<ClipsManager>().GetClipFor(GameSound.SUCCESS_2STAR);
            Play(evt);
        }
        else if (gottenStars == 3)
        {
            AnimationEvent evt = new AnimationEvent();
            evt.objectReferenceParameter = Manager.Get<ClipsManager>().GetClipFor(GameSound.SUCCESS_3STAR);
            Play(evt);
        }
    }
}
