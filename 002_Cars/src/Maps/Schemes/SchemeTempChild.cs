/*
 * Declares no members, so it adds no behaviour beyond MonoBehaviour.
 */
using UnityEngine;

namespace Maps.Schemes {
    public class SchemeTempChild : MonoBehaviour {
    }
}
