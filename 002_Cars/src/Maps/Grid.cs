/*
 * Snaps X and Z to the nearest multiple of 25 and leaves Y unchanged; both axes use WIDTH.
 */
using UnityEngine;

namespace Maps {
	public static class Grid {
    public const float WIDTH = 25;
    public const float HEIGHT = 25;

    public static Vector3 Snap (Vector3 pos) {
      // Example: 37.6 becomes 50, and halves round to even, so 12.5 becomes 0.
      pos.x = Mathf.Round(pos.x / WIDTH) * WIDTH;
			pos.z = Mathf.Round(pos.z / WIDTH) * WIDTH;
			return pos;
		}
  }
}
