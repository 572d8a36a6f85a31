/*
 * Keeps the GameObject it is attached to alive across scene loads.
 */
using UnityEngine;

namespace Gameplay
{
    public class DontDestroyOnLoad : MonoBehaviour
    {

        private void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
