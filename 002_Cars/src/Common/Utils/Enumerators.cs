using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils
{
	public static class Enumerators
	{
		/// <summary>
		/// A coroutine that waits `seconds` of real time, so it ends while the time scale is 0 too.
		/// </summary>
		public static IEnumerator WaitForRealSeconds(float seconds)
		{
			float endTime = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < endTime)
				yield return null;
		}

		/// <summary>
		/// Endless random picks from `items`, never the previous pick when there are two or more;
		/// nothing when there are none.
		/// </summary>
		public static IEnumerator<T> RandomButNotPrevious<T>(IList<T> items)
		{
			if (items.Count == 0)
				yield break;
			int previous = -1;
			while (true)
			{
				int index = Random.Range(0, items.Count);
				if (index == previous && items.Count > 1)
					index = (index + Random.Range(1, items.Count)) % items.Count;
				previous = index;
				yield return items[index];
			}
		}
	}
}
