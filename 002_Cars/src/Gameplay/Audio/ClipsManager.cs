/*
 * Returns sound clips by GameSound value by delegating to the EnumToClip component, which
 * RequireComponent keeps on the same object and Init caches.
 */
using Common.Managers;
using Common.Managers.Audio;
using UnityEngine;

namespace Gameplay.Audio
{
    [RequireComponent(typeof(EnumToClip))]
    public class ClipsManager : Manager
    {
        private EnumToClip enumToClip;

        public override void Init()
        {
            this.enumToClip = GetComponent<EnumToClip>();
        }

        public AudioClip GetClipFor(GameSound soundType)
        {
            return enumToClip.GetValueFor(soundType);
        }
    }
}
