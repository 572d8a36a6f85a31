// Stand-in for the Unity engine: ParticleSystem (play state and start values kept; no particles are simulated).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// A system plays from the start, as with Unity's default Play On Awake.
		bool stopped;

		public bool isStopped { get { return stopped; } }

		public Color startColor { get; set; } = Color.white;

		public float startSpeed { get; set; } = 5f;

		public void Play() { stopped = false; }

		public void Stop() { stopped = true; }
	}
}
