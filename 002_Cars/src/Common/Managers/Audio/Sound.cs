using System;
using UnityEngine;
using UnityEngine.Audio;

namespace Common.Managers.Audio
{
	/// <summary>
	/// A clip and the mixer group it plays through.
	/// </summary>
	[Serializable]
	public class Sound
	{
		public AudioClip clip;
		public AudioMixerGroup mixerGroup;

		/// <summary>
		/// Plays once on one of the SoundsManager's audio sources.
		/// </summary>
		public void Play()
		{
			Manager.Get<SoundsManager>().Play(this);
		}
	}
}
