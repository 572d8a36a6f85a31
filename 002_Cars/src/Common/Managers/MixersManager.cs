using UnityEngine;
using UnityEngine.Audio;

namespace Common.Managers
{
	/// <summary>
	/// The sound on/off setting, kept in PlayerPrefs and applied to the mixer's exposed volume.
	/// </summary>
	public class MixersManager : Manager
	{
		private const string MAIN_MUTED = "mainMuted";
		private const float MUTED_VOLUME = -80f;

		public AudioMixer mainMixer;
		public string mainVolumeParameter = "MainVolume";
		public AudioMixerGroup uiMixerGroup;

		public bool mainMuted
		{
			get { return PlayerPrefs.GetInt(MAIN_MUTED, 0) == 1; }
			set
			{
				PlayerPrefs.SetInt(MAIN_MUTED, value ? 1 : 0);
				PlayerPrefs.Save();
				ApplyMainMuted();
			}
		}

		public override void Init()
		{
			ApplyMainMuted();
		}

		private void ApplyMainMuted()
		{
			mainMixer.SetFloat(mainVolumeParameter, mainMuted ? MUTED_VOLUME : 0f);
		}
	}
}
