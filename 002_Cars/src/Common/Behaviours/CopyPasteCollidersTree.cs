/*
 * An empty MonoBehaviour component that declares no fields or methods.
 */
using UnityEngine;

namespace Common.Behaviours
{
    public class CopyPasteCollidersTree : MonoBehaviour {
    }
}
