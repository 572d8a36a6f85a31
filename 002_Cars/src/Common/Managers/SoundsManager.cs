using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Common.Managers.Audio;

namespace Common.Managers
{
	/// <summary>
	/// Plays sounds on audio sources of its own: a free one, else a new one while there are fewer
	/// than maxSources, else the one that started longest ago.
	/// </summary>
	public class SoundsManager : Manager
	{
		public AudioMixerGroup masterMixerGroup;
		public int maxSources = 8;

		private readonly List<AudioSource> sources = new List<AudioSource>();
		private int nextToReuse;

		public override void Init()
		{
			sources.AddRange(GetComponents<AudioSource>());
		}

		public bool IsPlayingClip(AudioClip clip)
		{
			return sources.Exists(source => source.isPlaying && source.clip == clip);
		}

		public void Play(Sound sound)
		{
			AudioSource source = sources.Find(each => !each.isPlaying);
			if (source == null && sources.Count < maxSources)
			{
				source = gameObject.AddComponent<AudioSource>();
				sources.Add(source);
			}
			else if (source == null)
			{
				source = sources[nextToReuse];
				nextToReuse = (nextToReuse + 1) % sources.Count;
			}
			source.clip = sound.clip;
			source.outputAudioMixerGroup = sound.mixerGroup != null ? sound.mixerGroup : masterMixerGroup;
			source.Play();
		}
	}
}
