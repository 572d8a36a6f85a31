/*
 * MonoBehaviour whose only member is an empty Awake, so it has no behaviour.
 */
using UnityEngine;

namespace States
{
    public class BackgroundController : MonoBehaviour
    {
        void Awake()
        {
        }
    }
}
