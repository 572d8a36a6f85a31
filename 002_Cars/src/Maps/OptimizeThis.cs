/*
 * Component with no members; it adds no behaviour of its own.
 */
using UnityEngine;

namespace Maps {
    public class OptimizeThis : MonoBehaviour {
    }
}
