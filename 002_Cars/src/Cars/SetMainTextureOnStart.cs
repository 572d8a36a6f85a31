/*
 * On Start, sets mainTexture on every material of every Renderer on this GameObject;
 * Renderer.materials hands back per-renderer material instances.
 */
using UnityEngine;

namespace Cars {
    public class SetMainTextureOnStart : MonoBehaviour {
        public Texture mainTexture;

        void Start() {
            var rends = GetComponents<Renderer>();
            foreach(var rend in rends) {
                foreach(var mat in rend.materials) {
                    mat.mainTexture = mainTexture;
                }
            }
        }
    }
}
