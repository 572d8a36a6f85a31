using System;

namespace Common.Utils
{
	/// <summary>
	/// A range of floats set in the inspector.
	/// </summary>
	[Serializable]
	public class MinMax
	{
		public float min;
		public float max;

		/// <summary>
		/// A random value from min to max, both included.
		/// </summary>
		public float GetRandom()
		{
			return UnityEngine.Random.Range(min, max);
		}
	}
}
