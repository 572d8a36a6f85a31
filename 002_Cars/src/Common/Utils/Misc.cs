using UnityEngine;

namespace Common.Utils
{
	public static class Misc
	{
		/// <summary>
		/// Destroy while playing, DestroyImmediate in the editor, where Destroy is not allowed.
		/// </summary>
		public static void ContextIndependendDestroy(Object obj)
		{
			if (Application.isPlaying)
				Object.Destroy(obj);
			else
				Object.DestroyImmediate(obj);
		}
	}
}
