// Stand-in for the Unity engine: audio (clips, sources that keep their settings and play position, mixers). No sound is made.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}
}

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	// A playing source's position runs with real time times pitch; one that is not looping stops at the clip's end.
	public class AudioSource : Behaviour
	{
		bool playing;
		float startPosition, startTime;

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		float Position { get { return playing ? startPosition + (Time.realtimeSinceStartup - startTime) * pitch : startPosition; } }

		public float time
		{
			get { return clip == null ? 0f : loop ? Mathf.Repeat(Position, clip.length) : Mathf.Min(Position, clip.length); }
			set
			{
				startPosition = value;
				startTime = Time.realtimeSinceStartup;
			}
		}

		public bool isPlaying { get { return playing && clip != null && (loop || Position < clip.length); } }

		// From the position set while stopped; a source already playing (or played out) starts again from 0.
		public void Play()
		{
			if (playing)
				startPosition = 0f;
			startTime = Time.realtimeSinceStartup;
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
			startPosition = 0f;
		}
	}
}
