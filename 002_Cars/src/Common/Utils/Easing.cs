using UnityEngine;

namespace Common.Utils
{
	public static class Easing
	{
		private const float BACK_OVERSHOOT = 1.70158f;

		/// <summary>
		/// The value between `from` and `to` at `t`, clamped to 0..1, along the curve of `type`.
		/// OutBack overshoots `to` a little before it settles.
		/// </summary>
		public static float Ease(EaseType type, float from, float to, float t)
		{
			return from + (to - from) * Curve(type, Mathf.Clamp01(t));
		}

		private static float Curve(EaseType type, float t)
		{
			switch (type)
			{
				case EaseType.OutBack:
					float u = t - 1f;
					return 1f + (BACK_OVERSHOOT + 1f) * u * u * u + BACK_OVERSHOOT * u * u;
				default:
					return t;
			}
		}
	}
}
